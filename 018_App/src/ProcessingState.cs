/*
 * Integer lifecycle states; Unset is zero, so a default ProcessingState value reads as Unset.
 */
namespace App
{
    public enum ProcessingState : int
    {
        Unset = 0,
        Draft = 1,
        Pending = 2,
        Active = 3,
        Paused = 4,
        Closed = 5,
        Archived = 6,
    }
}
