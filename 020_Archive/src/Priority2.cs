/*
 * Named priority levels, ordered by numeric value from Low to Maximum.
 */
namespace Archive
{
    public enum Priority2
    {
        /// <summary>
        /// Numbering starts at 1, so the default value 0 matches no member.
        /// </summary>
        Low = 1,
        Medium = 2,
        High = 3,
        Maximum = 255
    }

}
