/*
 * Two integer states, with Combined equal to Off and Separate to On.
 */
namespace App
{
    public enum Toggle : int
    {
        Off = 0,
        On = 1,
        Combined = Off,
        Separate = On,
    }
}
