using System;
using System.Security.Cryptography;
using System.Text;

namespace Galvonix.DesktopTodo.Util
{
    public static class Util
    {
        /// <summary>
        /// Lowercase hex MD5 of the UTF-8 bytes, as the service computes it; null counts as "".
        /// </summary>
        public static string md5(string s)
        {
            using (var md5 = MD5.Create())
            {
                var hash = md5.ComputeHash(Encoding.UTF8.GetBytes(s ?? ""));
                var sb = new StringBuilder();
                foreach (var b in hash)
                    sb.Append(b.ToString("x2"));
                return sb.ToString();
            }
        }

        /// <summary>
        /// Any mix of \r\n, \r and \n becomes the platform's line break, so the text shows its
        /// lines in a multiline editor; applying it twice changes nothing.
        /// </summary>
        public static string DecodeNewLine(string s)
        {
            if (s == null)
                return null;
            return s.Replace("\r\n", "\n").Replace("\r", "\n").Replace("\n", Environment.NewLine);
        }
    }
}
