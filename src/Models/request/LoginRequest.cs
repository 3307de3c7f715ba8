/*
 * Request body with the refresh token that login sends to obtain an access token.
 */
namespace LockyWinBlocker.Models.request
{
    class LoginRequest
    {
        public string refreshToken { get; set; }
        public LoginRequest(string token)
        {
            refreshToken = token;
        }
    }
}
