/*
 * Pairs a process name (file) with the display name (appName) shown to the user.
 */
namespace LockyWinBlocker.Models
{
    class BlockedFileStructure
    {
        public string file { get; set; }
        public string appName { get; set; }
        public BlockedFileStructure(string processName, string displayName)
        {
            file = processName;
            appName = displayName;
        }
    }
}
