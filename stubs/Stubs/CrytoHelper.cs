// Stand-in for CyviVio.Utils' crypto helper: the data protection API (machine scope), as Base64.
using System;
using System.Security.Cryptography;
using System.Text;

namespace CyviVio.Utils
{
    public static class CrytoHelper
    {
        public static string Encrypt(string text)
        {
            return Convert.ToBase64String(ProtectedData.Protect(Encoding.UTF8.GetBytes(text), null, DataProtectionScope.LocalMachine));
        }

        public static string Decrypt(string text)
        {
            return Encoding.UTF8.GetString(ProtectedData.Unprotect(Convert.FromBase64String(text), null, DataProtectionScope.LocalMachine));
        }
    }
}
