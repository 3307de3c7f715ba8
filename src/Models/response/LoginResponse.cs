/*
 * Response body from login; its accessToken becomes the service's stored access token.
 */
namespace LockyWinBlocker.Models.response
{
    class LoginResponse
    {
        public string accessToken { get; set; }
    }
}
