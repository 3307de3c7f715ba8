using System.Security.Cryptography;
using System.Text;

namespace LockyWinBlocker.util
{
    class HashHelper
    {
        /// <summary>
        /// SHA-256 of the text with the salt appended, as lowercase hex; a null salt adds nothing.
        /// </summary>
        public static string HashString(string text, string salt)
        {
            using (SHA256 sha = SHA256.Create())
            {
                byte[] hash = sha.ComputeHash(Encoding.UTF8.GetBytes(text + (salt ?? "")));
                StringBuilder hex = new StringBuilder();
                foreach (byte b in hash)
                {
                    hex.Append(b.ToString("x2"));
                }
                return hex.ToString();
            }
        }
    }
}
