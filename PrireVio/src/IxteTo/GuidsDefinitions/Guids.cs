/*
 * Holds the GUID strings that the plugin's COM-visible structs, properties window class and proxy
 * interface take through Guid attributes; being const, they can serve as attribute arguments.
 */
namespace IxteTo.GuidsDefinitions {
	public static class GUIDS {
		public const string CLSID_DEFINE_BridaRoPluginPlugin = "A73C7709-E293-481f-BB28-7C9102D0D722";
		public const string CLSID_DEFINE_BridaRoPlugin = "b6f06a5f-a412-4f97-931e-43a8eb38411b";
		public const string CLSID_DEFINE_PropWindow = "bfdd38b8-7a42-48ce-bc91-cb297fd217e5";
		public const string CLSID_DEFINE_ConnectionParams = "a80b697f-af4e-46f6-af3a-15c838d5cbf6";
		public const string CLSID_DEFINE_AdditionalParams = "487915eb-bf48-4b26-84cc-42e00adfc475";
		/// <summary>
		/// Kept in braced form, unlike the other entries.
		/// </summary>
		public const string CLSID_BridaRoServer = "{a1940402-fd13-457e-8e86-0ad5f2b3d4be}";
		public const string UUID_IBridaRoServerHost = "5420a6b2-2d56-4dc0-962d-509f7065448e";
		public const string UUID_CBridaRoServerHost = "b5c6981f-4021-4786-9b32-e96099c6f55c";
	}
}
