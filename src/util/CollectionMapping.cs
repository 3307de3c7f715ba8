using LockyWinBlocker.Models.dto;
using System.Collections.Generic;
using System.Linq;

namespace LockyWinBlocker.util
{
    class CollectionMapping
    {
        /// <summary>
        /// Application id to display name, the body of the applications upload.
        /// </summary>
        public static Dictionary<string, string> List_to_Dictionary(List<InstalledAppDto> list)
        {
            Dictionary<string, string> map = new Dictionary<string, string>();
            foreach (InstalledAppDto item in list)
            {
                map[item.key] = item.DisplayName;
            }
            return map;
        }

        /// <summary>
        /// The items of previous that current no longer holds.
        /// </summary>
        public static List<string> Comparer(List<string> current, List<string> previous)
        {
            return previous.Where(item => !current.Contains(item)).ToList();
        }
    }
}
