/*
 * Size categories stored as integers in order from Small to Large; a default value is Small.
 */
namespace App
{
    public enum SizeClass : int
    {
        Small = 0,
        Medium = 1,
        Large = 2,
    }
}
