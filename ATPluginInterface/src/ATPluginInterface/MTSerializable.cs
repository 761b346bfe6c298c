/*
 * Declares the COM interface that turns connection parameters and trader additional parameters
 * into byte arrays and back, each value passed as a VARIANT, plus the connection state codes.
 */
using System;
using System.Runtime.InteropServices;
namespace ATPluginInterface
{
	#region ITPSerializable
	[ComImport]
	[TypeIdentifier()]
	[Guid("963E6FBC-6ECB-4ACD-A0D2-3F6370090A55")] 
	public interface MTPA_ITPSerializable
	{
		[DispId(1)] 
		byte [] SerializeConnectionParams( [In,MarshalAs(UnmanagedType.Struct)]object Val ); 
		[DispId(2)] 
		[return:MarshalAs( UnmanagedType.Struct)]
		object DeSerializeConnectionParams( [In]byte [] Stream ); 
		[DispId(3)] 
		byte [] SerializeTraderAdditionalParams( [In,MarshalAs(UnmanagedType.Struct)]object Val ); 
		[DispId(4)] 
		[return:MarshalAs( UnmanagedType.Struct)]
		object DeSerializeTraderAdditionalParams( [In]byte [] Stream );
	}
	#endregion //ITPSerializable

	#region ConnectionState
	[TypeIdentifier("89b47394-d030-496d-96e0-e81b9e07be8a", "ATPluginInterface.MTPA_ConnectionState")]
	public enum MTPA_ConnectionState
	{
		/// <summary>
		/// States are 0x100, 0x200 and 0x300; since 0x300 equals 0x100 | 0x200, they compare by
		/// equality, not as flags.
		/// </summary>
		eMTPA_CS_Disconnected=0x100,
		eMTPA_CS_Connecting=0x200,
		eMTPA_CS_Connected=0x300,
	}
	#endregion		
}
