/*
 * Two-state switch values, Off and On.
 */
namespace App
{
    public enum ToggleState2
    {
        Off = 0,
        On = 1,
        /// <summary>
        /// Alias of On, sharing its value 1.
        /// </summary>
        IntegratedUcsx = On,
    }
}
