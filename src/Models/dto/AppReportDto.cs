/*
 * Usage entry for one application; duration starts at zero when created from a name.
 */
namespace LockyWinBlocker.Models.dto
{
    class AppReportDto
    {
        public string name { get; set; }
        public int duration { get; set; }
        public AppReportDto(string appname)
        {
            name = appname;
            duration = 0;
        }
    }
}
