// Stand-in for the usage-reporting (analytics) service, which is not in the tree and is not
// rebuilt: starting it sends nothing.
namespace App
{
    /// <summary>AppInfo.UsageReporter: started once the main window has loaded.</summary>
    internal sealed class UsageReporter
    {
        public void Start()
        {
        }
    }
}
