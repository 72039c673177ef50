/*
 * Decrypts Base64 AES-encrypted passwords. Both methods build the key by walking the ciphertext
 * from its last character to its first. Each character whose position in a lookup table is a
 * multiple of four adds a letter, which a running counter picks from a fixed alphabet. The IV is
 * the ASCII bytes of a seed string plus a fixed suffix. DecryptForUser uses a user name as the
 * seed, or the current OS user when that is empty, while DecryptForDb uses the database password
 * and falls back to DecryptForUser.
 */
using System.IO;
using System.Text.RegularExpressions;
using System.Security.Cryptography;
using System.Text;

namespace Zentafen.Core.Db
{
    public static class PasswordDecryptor
    {
        public static string? DecryptForUser(string? password, string? usr)
        {
            if (password == null) return null;

            char[] dkChars;
            int len;
            
            // Lookup table; a character's position in it decides whether that ciphertext character
            // adds a key letter.
            const string bad = "<decryption-table>";

            // Fifty-two letters, the lowercase alphabet twice; key letters are picked from it at
            // the counter's value modulo 52.
            const string good = "abcdefghijklmnopqrstuvwxyzabcdefghijklmnopqrstuvwxyz";

            dkChars = good.ToCharArray();

            string? result = null;
            // A null user becomes empty, which later makes the IV use the current OS user name.
            usr ??= "";
            len = password.Length;
            // Removes whitespace in pairs: two adjacent spaces vanish, three leave one, and a
            // single space stays.
            usr = Regex.Replace(usr, @"[\s]\s", "");

            int c = 0;
            int b;
            int ind;

            bool exists = false;
            // With c still 0, this asks whether some character of the user name is the table's
            // first entry.
            foreach (var us in usr)
            {
                ind = System.Convert.ToInt32(bad.IndexOf(us));
                if (ind == c)
                {
                    exists = true;
                    break;
                }
            }

            // If one is, c grows by one for each user-name character, which shifts where the key
            // letters start; a cleaned name longer than 52 characters runs past dkChars and throws
            // IndexOutOfRangeException.
            if (exists)
            {
                int l = 0;
                foreach (var us in usr)
                {
                    ind = System.Convert.ToInt32(bad.IndexOf(us));
                    {
                        dkChars[l] = good.ToCharArray()[l];
                        l += 1;
                        c += 1;
                    }
                }
            }

            StringBuilder sb = new();
            while (len > 0)
            {
                // A character missing from the table gives -1, and -1 / 4 is 0, so it never counts
                // as a multiple of four and is skipped.
                ind = System.Convert.ToInt32(bad.IndexOf(password[len - 1]));
                b = System.Convert.ToInt32(ind / 4);
                if ((b * 4) == ind)
                {
                    // E.g. with c at 3, the next two qualifying characters add "d" and "e"; the
                    // key has one byte for each qualifying character.
                    var convertIndex = c % good.Length;
                    sb.Append(good.ToCharArray()[convertIndex]);
                    c += 1;
                }
                len -= 1;
            }

            var key = Encoding.ASCII.GetBytes(sb.ToString()); ;
            // A password that is not valid Base64 throws FormatException here.
            var buffer = System.Convert.FromBase64String(password);

            var usrDecode = Regex.Replace(usr, @"[\s]\s", "");

            if (usrDecode == "")
                usrDecode = Environment.UserName;

            var iv = Encoding.ASCII.GetBytes(usrDecode + "<iv-salt>");

            // Aes accepts only 16-, 24- or 32-byte keys and a 16-byte IV, so other lengths throw
            // when they are assigned.
            using (Aes aes = Aes.Create())
            {
                aes.Key = key;
                aes.IV = iv;

                // Decrypt the message
                using MemoryStream ms = new(buffer);
                using CryptoStream cs = new(ms, aes.CreateDecryptor(), CryptoStreamMode.Read);
                using StreamReader sr = new(cs);
                result = sr.ReadToEnd();
            }
            return result;
        }

        // Uses the database's inner password to build the AES key/IV.
        // Falls back to DecryptForUser when the inner password is null or empty.
        public static string? DecryptForDb(string? encryptedUserPassword, string? dbPassword)
        {
            if (encryptedUserPassword == null) return null;

            const string bad = "<decryption-table>";
            const string good = "abcdefghijklmnopqrstuvwxyzabcdefghijklmnopqrstuvwxyz";

            var dkChars = good.ToCharArray();
            string? usr = dbPassword; // This is the database inner password
            var len = encryptedUserPassword.Length;
            // A null or empty database password becomes empty, which later sends the call to the
            // DecryptForUser fallback.
            usr = string.IsNullOrEmpty(usr) ? "" : Regex.Replace(usr, @"[\s]\s", "");

            int c = 0;

            bool exists = false;
            foreach (char us in usr)
            {
                int ind = Convert.ToInt32(bad.IndexOf(us));
                if (ind == c)
                {
                    exists = true;
                    break;
                }
            }

            if (exists)
            {
                int l = 0;
                // Unlike in DecryptForUser, c counts every character here, so when a match exists
                // c ends at the cleaned password's length.
                foreach (char us in usr)
                {
                    int ind = Convert.ToInt32(bad.IndexOf(us));
                    if (ind == c)
                    {
                        dkChars[l] = good.ToCharArray()[l];
                        l += 1;
                    }

                    c += 1;
                }
            }

            var sb = new System.Text.StringBuilder();
            while (len > 0)
            {
                // c is incremented before use, so from c = 0 a 24-character ciphertext picks
                // positions 1 to 24, "b" through "y", giving a 24-byte key.
                c += 1;
                int ind = Convert.ToInt32(bad.IndexOf(encryptedUserPassword[len - 1]));
                int b = Convert.ToInt32(ind / 4);
                if ((b * 4) == ind)
                {
                    sb.Append(good.ToCharArray()[c % good.Length]);
                }
                else
                {
                    // Any ciphertext character whose table index is not a multiple of four makes
                    // the method return null at once, where DecryptForUser would skip that
                    // character.
                    return null;
                }
                len -= 1;
            }

            // Fallbacks when db password or user-derived password is missing
            if (string.IsNullOrEmpty(usr) || string.IsNullOrEmpty(sb.ToString()))
                return DecryptForUser(encryptedUserPassword, "");

            var key = System.Text.Encoding.ASCII.GetBytes(sb.ToString());
            var buffer = Convert.FromBase64String(encryptedUserPassword);

            var usrDecode = Regex.Replace(usr, @"[\s]\s", "");
            // The IV is seeded with the cleaned database password rather than a user name.
            var iv = System.Text.Encoding.ASCII.GetBytes(usrDecode + "<iv-salt>");

            string? result = null;
            using (var aes = Aes.Create())
            {
                aes.Key = key;
                aes.IV = iv;

                using (var ms = new MemoryStream(buffer))
                using (var cs = new CryptoStream(ms, aes.CreateDecryptor(), CryptoStreamMode.Read))
                using (var sr = new StreamReader(cs))
                {
                    result = sr.ReadToEnd();
                }
            }

            return result;
        }
    }
}
