/*
 * Holds the parent's login, PIN and refresh token together.
 */
namespace LockyWinBlocker.Models
{
    class ParentInitData
    {
        public string login { get; set; }
        public string pin { get; set; }
        public string refreshToken { get; set; }
    }
}
