/*
 * Reads and writes the plugin's per-user settings under one HKEY_CURRENT_USER key, and also
 * releases COM references and XORs strings. The read methods open the key, parse the stored values
 * with fallbacks and catch exceptions, so a missing key or value yields defaults instead of an
 * exception. The write methods create the key when it is absent and store most values as text;
 * ReadSettings, ReadDefaultAccount and ReadGlobalOptions parse that text back. The methods share
 * only the static key path and value names, so they can be called in any order.
 */
using System;
using Microsoft.Win32;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Security.AccessControl;
using BugSlayer;
using System.Windows.Forms;

namespace Prilabex
{
    [ComVisible(false)]
    public class Utils
    {
        private const char xor_operand = (char)0xABAC;
        /// <summary>
        /// Value names are picked by index below, so reordering this array maps registry values to
        /// different fields; index 3 is neither read nor written in this class.
        /// </summary>
        private static string[] PrilabexSettingsNames = { "IP", "Port", "Login", "Password", "Certificate", "Debug" };
        private static string PrilabexDefaultAccountName = "DefaultAccount";
        /// <summary>
        /// Every read and write method uses this per-user key; its path includes the product name
        /// from ProductPathInfo.
        /// </summary>
        private static string m_registry_key = "Software\\TS Support\\" + ProductPathInfo.ProductPathInfo.ProductName + "\\TraderServer\\Systems\\Prilabex";
        private static string SSEGlobalOption = "SSEClassic";
        private static string OMGlobalOption = "OMClassic";

        /// <summary>
        /// Releases one COM reference when the argument is not null; Marshal.ReleaseComObject
        /// throws ArgumentException for an object that is not a COM object.
        /// </summary>
        static public void ReleaseComRef<T>(T _ptr)
        {
            if (!object.ReferenceEquals(null, _ptr))
            {
                Marshal.ReleaseComObject(_ptr);
            }
        }

        /// <summary>
        /// Releases the reference and then sets the caller's variable to its default, so a second
        /// call finds null and does nothing.
        /// </summary>
        static public void ReleaseComRef<T>(ref T _ptr)
        {
            ReleaseComRef(_ptr);
            _ptr = default(T);
        }

        /// <summary>
        /// Fills connParams from the registry and returns true only when the key existed and every
        /// read succeeded; m_password is never assigned here.
        /// </summary>
        static public bool ReadSettings(ref SConnectionParams connParams)
        {
            bool result = false;
            try
            {
                RegistryKey registry_key = Registry.CurrentUser.OpenSubKey(m_registry_key, RegistryKeyPermissionCheck.Default,
                    RegistryRights.QueryValues | RegistryRights.SetValue);
                if(registry_key == null)
                {
                    // A missing key is created empty for later saves, and the method returns false
                    // with connParams unchanged.
                    Registry.CurrentUser.CreateSubKey(m_registry_key).Close();
                    return false;
                }
                using (registry_key)
                if (registry_key != null)
                {
                    try
                    {
                        connParams.m_IP = registry_key.GetValue(PrilabexSettingsNames[0], null) as string;
                        // The fallback 0 is a boxed int, so "as string" gives null and TryParse
                        // fails, as it does for a non-string or out-of-range value: "8080" gives
                        // 8080, "70000" gives 0.
                        if (!ushort.TryParse(registry_key.GetValue(PrilabexSettingsNames[1], 0) as string, out connParams.m_port))
                        {
                            connParams.m_port = 0;
                        }
                        connParams.m_clientID = registry_key.GetValue(PrilabexSettingsNames[2], null) as string;
                        connParams.m_certificale = registry_key.GetValue(PrilabexSettingsNames[4], null) as string;
                        // TryParse accepts the "True"/"False" text that SaveSettings writes; any
                        // other value gives false.
                        if (!bool.TryParse(registry_key.GetValue(PrilabexSettingsNames[5], null) as string, out connParams.m_debug))
                        {
                            connParams.m_debug = false;
                        }
                        result = true;
                    }
                    catch (System.Exception)
                    {
                    }
                }
            }
            catch (System.Exception excpt)
            {
                // Exceptions from opening or creating the key end up here as a failed assertion
                // carrying the exception message, and the method then returns false.
                Trace.Assert(false, excpt.Message);
            }
            return result;
        }

        /// <summary>
        /// Writes every field except m_password as a string value and creates the key if needed.
        /// SetValue throws on a null value, and any throw returns false with the values written
        /// before it kept.
        /// </summary>
        static public bool SaveSettings(SConnectionParams connParams)
        {
            bool result = false;
            try
            {
                RegistryKey registry_key = Registry.CurrentUser.OpenSubKey(m_registry_key, RegistryKeyPermissionCheck.ReadWriteSubTree,
                    RegistryRights.SetValue);
                if (registry_key == null)
                {
                    registry_key = Registry.CurrentUser.CreateSubKey(m_registry_key);
                }
                using (registry_key)
                if (registry_key != null)
                {
                    registry_key.SetValue(PrilabexSettingsNames[0], connParams.m_IP, RegistryValueKind.String);
                    registry_key.SetValue(PrilabexSettingsNames[1], connParams.m_port.ToString(), RegistryValueKind.String);
                    registry_key.SetValue(PrilabexSettingsNames[2], connParams.m_clientID, RegistryValueKind.String);
                    registry_key.SetValue(PrilabexSettingsNames[4], connParams.m_certificale, RegistryValueKind.String);
                    registry_key.SetValue(PrilabexSettingsNames[5], connParams.m_debug.ToString(), RegistryValueKind.String);
                    result = true;
                }
            }
            catch (System.Exception)
            {
            }
            return result;
        }

        #region xor
        /// <summary>
        /// XORs each UTF-16 character with xor_operand, so applying it twice returns the original
        /// string; a null src throws NullReferenceException.
        /// </summary>
        static public string apply_xor(string src)
        {
            char[] result = src.ToCharArray();
            for (int i = 0; i < src.Length; ++i)
            {
                result[i] ^= xor_operand;
            }

            return new string(result);
        }
        #endregion

        public Utils()
        {
        }

        static public void ReadDefaultAccount(ref string defaultAccount)
        {
            try
            {
                // A missing key leaves the empty string, while a missing or non-string value makes
                // the "as string" below give null.
                defaultAccount = "";
                RegistryKey registry_key = Registry.CurrentUser.OpenSubKey(m_registry_key, RegistryKeyPermissionCheck.Default,
                        RegistryRights.QueryValues | RegistryRights.SetValue);
                if (registry_key == null)
                {
                    return;
                }
                using (registry_key)
                    defaultAccount = registry_key.GetValue(PrilabexDefaultAccountName, null) as string;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// A null defaultAccount makes SetValue throw; the exception is caught, so nothing is
        /// stored and the caller is not told.
        /// </summary>
        static public void SaveDefaultAccount(string defaultAccount)
        {
            try
            {
                RegistryKey registry_key = Registry.CurrentUser.OpenSubKey(m_registry_key, RegistryKeyPermissionCheck.ReadWriteSubTree,
                        RegistryRights.SetValue);
                if (registry_key == null)
                {
                    registry_key = Registry.CurrentUser.CreateSubKey(m_registry_key);
                }
                using (registry_key)
                if (registry_key != null)
                {
                    registry_key.SetValue(PrilabexDefaultAccountName, defaultAccount, RegistryValueKind.String);
                }
            }
            catch (Exception)
            {
            }
        }

        static public void ReadGlobalOptions(ref bool sse_classic, ref bool om_classic)
        {
            try
            {
                // Both options default to true, and a missing or unparsable value keeps the default.
                om_classic = sse_classic = true;
                RegistryKey registry_key = Registry.CurrentUser.OpenSubKey(m_registry_key, RegistryKeyPermissionCheck.Default,
                        RegistryRights.QueryValues | RegistryRights.SetValue);
                if (registry_key == null)
                {
                    return;
                }
                using (registry_key)
                {
                    // On failure TryParse sets its out argument to false, so the default of true
                    // has to be restored explicitly.
                    if (!bool.TryParse(registry_key.GetValue(SSEGlobalOption, null) as string, out sse_classic))
                    {
                        sse_classic = true;
                    }
                    if (!bool.TryParse(registry_key.GetValue(OMGlobalOption, null) as string, out om_classic))
                    {
                        om_classic = true;
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Stores the flags as "True"/"False" text, which ReadGlobalOptions parses back.
        /// </summary>
        public static void SaveGlobalOptions(bool sse_classic, bool om_classic)
        {
            try
            {
                RegistryKey registry_key = Registry.CurrentUser.OpenSubKey(m_registry_key, RegistryKeyPermissionCheck.ReadWriteSubTree,
                        RegistryRights.SetValue);
                if (registry_key == null)
                {
                    registry_key = Registry.CurrentUser.CreateSubKey(m_registry_key);
                }
                using (registry_key)
                {
                    registry_key.SetValue(SSEGlobalOption, sse_classic.ToString(), RegistryValueKind.String);
                    registry_key.SetValue(OMGlobalOption, om_classic.ToString(), RegistryValueKind.String);
                }
            }
            catch (Exception)
            {
            }
        }

        public static bool ReadLogPrice()
        {
            try
            {
                RegistryKey registry_key = Registry.CurrentUser.OpenSubKey(m_registry_key, RegistryKeyPermissionCheck.Default,
                        RegistryRights.QueryValues | RegistryRights.SetValue);
                if (registry_key == null)
                {
                    return false;
                }
                // LogPrice is read as a DWORD and only bit 0 counts, so 3 gives true and 2 gives
                // false. A missing value gives false, and a string value makes the int cast throw,
                // which the catch also turns into false.
                using (registry_key)
                    return ((int)registry_key.GetValue("LogPrice", 0) & 0x1) == 1;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
