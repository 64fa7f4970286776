/*
 * Three integer modes, with None, Optional and Required reusing First, Second and Third.
 */
namespace App
{
    public enum Mode : int
    {
        First = 0,
        Second = 1,
        Third = 2,
        None = First,
        Optional = Second,
        Required = Third,
    }
}
