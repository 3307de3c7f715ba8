/*
 * Holds an id and a locked-application string, both unset after construction.
 */
namespace LockyWinBlocker.Models.dto
{
    class ApplicationWindowsDto
    {
        public string id { get; set; }
        public string applicationLocked { get; set; }

        public ApplicationWindowsDto()
        {
        }
    }
}
