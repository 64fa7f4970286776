/*
 * Names integer levels 0 through 6 and 8; value 7 has no named member.
 */
namespace App
{
    public enum LevelCode
    {
        Value0 = 0,
        Value1 = 1,
        Value2 = 2,
        Value3 = 3,
        Value4 = 4,
        Value5 = 5,
        Value6 = 6,
        Value8 = 8,
    }
}
