/*
 * Request body holding only a PIN; the constructor argument is stored as pin.
 */
namespace LockyWinBlocker.Models.request
{
    class SecurityPasswdRequest
    {
        public string pin { get; set; }
        public SecurityPasswdRequest(string token)
        {
            pin = token;
        }
    }
}
