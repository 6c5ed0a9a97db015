using System;

namespace Privenex.Common.Cryptography
{
    public static class MD5
    {
        /// <summary>
        /// MD5 of the bytes as 32 lowercase hex digits.
        /// </summary>
        public static string GetHashString(byte[] data)
        {
            return Convert.ToHexStringLower(System.Security.Cryptography.MD5.HashData(data));
        }
    }
}
