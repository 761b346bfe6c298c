/*
 * Exposes to COM what the trading host exchanges with this plugin: connection and extra parameter
 * structs, a properties window that fills Host.ConnectionParams, and an imported proxy interface
 * with Advise and Unadvise. ShowProperties takes settings from a modal BridaRoSettings dialog,
 * while SetDefaultProperties reads four saved values through Utils.ReadSettings or falls back to
 * localhost ports 5333 and 8333.
 */
using System;
using System.ServiceModel;
using IxteTo.GuidsDefinitions;
using ATPluginInterfaceInterop;
using IxteTo;
using PrireVio.BridaRoServiceRef;
using System.Runtime.InteropServices;

[System.Serializable]
[ComVisible(true)]
[Guid(GUIDS.CLSID_DEFINE_AdditionalParams)]
public struct AdditionalParams {
	[MarshalAs(UnmanagedType.BStr)]
	public string Account;
}

[System.Serializable]
[ComVisible(true)]
[Guid(GUIDS.CLSID_DEFINE_ConnectionParams)]
public struct SConnectionParams {
	/// <summary>
	/// The BStr and U2 attributes marshal these fields as COM BSTR strings and unsigned 16-bit
	/// ports.
	/// </summary>
	[MarshalAs(UnmanagedType.BStr)]
	public string m_IP;
	[MarshalAs(UnmanagedType.U2)]
	public ushort m_port;
	[MarshalAs(UnmanagedType.BStr)]
	public string m_http_IP;
	[MarshalAs(UnmanagedType.U2)]
	public ushort m_http_port;
}

namespace PrireVio {
	#region AixteTo

	[ComVisible(true)]
		[Guid(GUIDS.CLSID_DEFINE_PropWindow)]
		[ClassInterface(ClassInterfaceType.AutoDual)]
		public sealed class BridaRoPropertiesWindow : ATPluginInterfaceInterop.MTPA_ITradingPluginPropertiesWindow2 {
			#region Interface Members

			/// <summary>
			/// Show properties
			/// </summary>
			public bool ShowProperties(ulong ParentHWND, MTPA_HOST_ITradingPlugin Host, MTPA_MCSymbolInfo2 MCSymbolInfo) {
				using BridaRoSettings w = new BridaRoSettings();
				if (w.ShowDialog() == System.Windows.Forms.DialogResult.OK) {
					Host.ConnectionParams = w.GetSettings();                    
				}
				else {
					// A cancelled dialog reports S_FALSE to the COM caller through a COMException
					// rather than returning false, and leaves Host.ConnectionParams unchanged.
					throw new COMException(string.Empty, TSErrors.S_FALSE);
				}
				return true;
			}

			/// <summary>
			/// Set default connection properties in Host.ConnectionParams, read from the saved settings when present;
			/// </summary>
			public bool SetDefaultProperties(MTPA_HOST_ITradingPlugin Host, MTPA_MCSymbolInfo2 MCSymbolInfo) {
				SConnectionParams sp = new SConnectionParams();
				// The order of these names fixes the indices read back below: TCP address, TCP
				// port, HTTP address, HTTP port.
				string[] values, names = new string[] {
                                                             Utils.PropName_TCPAddress,
                                                             Utils.PropName_TCPPort,
                                                             Utils.PropName_HttpAddress,
                                                             Utils.PropName_HttpPort};
				if (!Utils.ReadSettings(names, out values)) {
					sp.m_IP = "localhost";
					sp.m_port = 5333;
					sp.m_http_IP = "localhost";
					sp.m_http_port = 8333;
				}
				else {
					sp.m_IP = values[0];
					// ushort.Parse throws on a saved port that is not a number from 0 to 65535, so
					// the host gets the exception instead of the defaults.
					sp.m_port = ushort.Parse(values[1]);
					sp.m_http_IP = values[2];
					sp.m_http_port = ushort.Parse(values[3]);
				}


				Host.ConnectionParams = sp;

				return true;
			}
			#endregion
		}
		#endregion AixteTo
	}

#region BridaRoProxy

[ComImport()]
[Guid(GUIDS.UUID_IBridaRoServerHost)]
public interface IBridaRoProxy {
	[DispId(1)]
	long Advise();

	[DispId(2)]
	long Unadvise();
}
#endregion BridaRoProxy
