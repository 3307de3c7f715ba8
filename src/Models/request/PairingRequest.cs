/*
 * Request body for pairing: a pairing token plus the PIN, serialized as pairingToken and pin.
 */
namespace LockyWinBlocker.Models.request
{
    class PairingRequest
    {
        public string pairingToken { get; set; }
        public string pin { get; set; }
        public PairingRequest(string token, string passwd)
        {
            pairingToken = token;
            pin = passwd;
        }
    }
}
