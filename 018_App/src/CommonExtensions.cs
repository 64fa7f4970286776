/*
 * Log takes a format message and arguments; its body does nothing.
 */
namespace App
{
    public static partial class CommonExtensions
    {
        public static void Log(string message, params object[] args)
        {
        }
    }
}
