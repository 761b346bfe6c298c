/*
 * A serializable broker login with value equality over all four fields. Equal logins give the same
 * SHA-256 hex Hash, which GetHashCode and any map keyed by a login rely on. ParamsStorage keeps
 * one login per context under the current user's registry, as XML produced by Utils.AsString.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Microsoft.Win32;

namespace LMAX.Common
{
    /// <summary>
    /// A broker login: the broker's address, the user and password, and demo or live.
    /// </summary>
    [Serializable]
    public class LoginParams
    {
        /// <summary>
        /// Empty rather than null by default, so IsFull and Hash can read Length and Join without a
        /// null check on a new object.
        /// </summary>
        public string Url = string.Empty;
        public string User = string.Empty;
        public string Password = string.Empty;
        /// <summary>
        /// A new login targets the demo product unless this is cleared.
        /// </summary>
        public bool Demo = true;

        public bool IsFull
        {
            // Demo is not checked here, because it always has a value.
            get { return Url.Length > 0 && User.Length > 0 && Password.Length > 0; }
        }

        /// <summary>Identifies the login: equal parameters give the same hash.</summary>
        public string Hash
        {
            get
            {
                // The four fields are joined with newlines, with Demo as "True" or "False", and
                // the 32 hash bytes become 64 lowercase hex characters. The password is part of
                // the hash, so changing it changes the Hash.
                using (var sha = SHA256.Create())
                    return string.Concat(sha.ComputeHash(Encoding.UTF8.GetBytes(string.Join("\n", Url, User, Password, Demo)))
                        .Select(b => b.ToString("x2")));
            }
        }

        public override bool Equals(object obj)
        {
            var other = obj as LoginParams;
            // Strings are compared ordinally and case-sensitively, field by field.
            return other != null && Url == other.Url && User == other.User && Password == other.Password && Demo == other.Demo;
        }

        public override int GetHashCode()
        {
            // This agrees with Equals, because equal fields give the same Hash string.
            return Hash.GetHashCode();
        }

        public static bool operator ==(LoginParams a, LoginParams b)
        {
            // Two null references are equal, and a null is never equal to an object.
            return ReferenceEquals(a, null) ? ReferenceEquals(b, null) : a.Equals(b);
        }

        public static bool operator !=(LoginParams a, LoginParams b)
        {
            return !(a == b);
        }
    }

    /// <summary>The login parameters saved per user and context.</summary>
    public static class ParamsStorage
    {
        const string RegistryKeyName = "Software\\TS Support\\DORSANIX\\";

        /// <summary>The saved parameters, or empty ones when none are saved.</summary>
        public static LoginParams Load(string _ctx)
        {
            // The context becomes a subkey, so "Trading" reads from ...\DORSANIX\Trading.
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(RegistryKeyName + _ctx))
            {
                string saved = key == null ? null : key.GetValue("Login") as string;
                // A missing key or value gives a new LoginParams. A value that cannot be
                // deserialized makes FromString throw, and Load lets that exception pass.
                return saved == null ? new LoginParams() : Utils.FromString<LoginParams>(saved);
            }
        }

        public static void Save(string _ctx, LoginParams _params)
        {
            // CreateSubKey opens the key or creates it. The whole object is written as XML text,
            // password included.
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(RegistryKeyName + _ctx))
                key.SetValue("Login", Utils.AsString(_params));
        }
    }
}
