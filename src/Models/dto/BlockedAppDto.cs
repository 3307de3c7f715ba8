using System.Collections.Generic;

namespace LockyWinBlocker.Models.dto
{
    class BlockedAppDto
    {
        public string key;
        public string DisplayName { get; set; }
        public List<string> exePath {get; set;}

        public BlockedAppDto(string param1, string param2, List<string> param3 = null)
        {
            key = param1;
            DisplayName = param2;
            exePath = param3;
        }
    }
}
