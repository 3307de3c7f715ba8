/*
 * Response body from pairing; its refreshToken becomes the service's stored refresh token.
 */
namespace LockyWinBlocker.Models.response
{
    class PairingResponse
    {
        public string refreshToken { get; set; }
    }
}
