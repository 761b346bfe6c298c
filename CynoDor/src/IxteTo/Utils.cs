using System;
using System.Runtime.InteropServices;
using Microsoft.Win32;

namespace IxteTo
{
	/// <summary>
	/// HRESULT values handed to the host.
	/// </summary>
	public static class TSErrors
	{
		public const int S_FALSE = 1;
	}

	/// <summary>
	/// The BridaRo connection settings kept per user, and COM reference release.
	/// </summary>
	public static class Utils
	{
		public const string PropName_TCPAddress = "TCPAddress";
		public const string PropName_TCPPort = "TCPPort";
		public const string PropName_HttpAddress = "HttpAddress";
		public const string PropName_HttpPort = "HttpPort";

		const string RegistryKeyName = "Software\\TS Support\\BridaRo";

		/// <summary>
		/// Reads the named settings; false when any of them is not saved.
		/// </summary>
		public static bool ReadSettings(string[] names, out string[] values)
		{
			values = new string[names.Length];
			using (RegistryKey key = Registry.CurrentUser.OpenSubKey(RegistryKeyName))
			{
				for (int i = 0; i < names.Length; i++)
				{
					values[i] = key == null ? null : key.GetValue(names[i]) as string;
					if (values[i] == null)
						return false;
				}
			}
			return true;
		}

		public static void SaveSettings(string[] names, string[] values)
		{
			using (RegistryKey key = Registry.CurrentUser.CreateSubKey(RegistryKeyName))
			{
				for (int i = 0; i < names.Length; i++)
					key.SetValue(names[i], values[i]);
			}
		}

		public static void ReleaseComRef<T>(ref T _ptr) where T : class
		{
			if (_ptr != null)
				Marshal.ReleaseComObject(_ptr);
			_ptr = null;
		}
	}
}
