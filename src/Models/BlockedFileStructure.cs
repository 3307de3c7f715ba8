namespace LockyWinBlocker.Models
{
    class BlockedFileStructure
    {
        public string file { get; set; }
        public string appName { get; set; }
        public BlockedFileStructure(string x, string y)
        {
            file = x;
            appName = y;
        }
    }
}
