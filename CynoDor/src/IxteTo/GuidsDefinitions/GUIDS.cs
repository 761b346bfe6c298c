/*
 * Holds COM identity strings as compile-time constants: class IDs, interface IDs, type library
 * IDs, application IDs and one ProgID. It also declares two delegate types and an imported COM
 * interface with two dispatch methods. Consumers turn the strings into Guid values at run time, as
 * Logger does by passing the log writer class ID to new Guid and then to Type.GetTypeFromCLSID.
 * Because the fields are const, each value is copied into every assembly that reads it at compile
 * time, so changing one requires rebuilding those assemblies. Spellings vary between braced and
 * bare and between lower and upper case, and the Guid string constructor accepts all of these.
 */
using System;
using IxteTo.GuidsDefinitions;
using CynoDor.BridaRoServiceRef;

namespace IxteTo.GuidsDefinitions
{
	/// <summary>
	/// Holds only const fields, so nothing here runs at startup and no value can be changed by
	/// configuration.
	/// </summary>
	public static class GUIDS
	{
        /// <summary>
        /// A type library ID written with braces; the braced and bare forms parse to the same Guid.
        /// </summary>
        public const string LIBID_DEFINE_tsBridaRoDatafeed = "{4513cc1e-d442-4f53-a5ad-b5d5cfc8c4d3}";

        /// <summary>
        /// Uppercase and without braces, unlike its neighbours; Guid parsing ignores case, so the
        /// mixed spelling yields an equal value.
        /// </summary>
        public const string CLSID_DEFINE_BridaRoDataFeedPlugin = "9E854B89-D2BD-46ca-8BB8-B3161A80833B";

        public const string CLSID_DEFINE_BridaRoDataFeedProxy = "64f7db14-166d-4484-8b0f-e57d6cc54a3c";
        public const string CLSID_DEFINE_CynoDor = "da51d0cf-d5a7-47ca-8230-b9041d11594e";
        /// <summary>
        /// A ProgID, not a GUID: COM resolves this readable name to a class ID through the
        /// registry, and passing it to the Guid constructor would throw a FormatException.
        /// </summary>
        public const string BridaRoProgID = "CynoDor.x64.1";

        /// <summary>
        /// Braced while the nearby class IDs are bare; comparing these constants as text rather
        /// than as parsed Guid values would treat the two spellings as different.
        /// </summary>
        public const string CLSID_BridaRoServer = "{a1940402-fd13-457e-8e86-0ad5f2b3d4be}";

        /// <summary>
        /// Must equal the GuidAttribute on IBridaRoProxy below, because COM matches the interface
        /// by this ID.
        /// </summary>
        public const string UUID_IBridaRoServerHost = "5420a6b2-2d56-4dc0-962d-509f7065448e";
        /// <summary>
        /// Unlike UUID_IBridaRoServerHost, this value is not referenced by any GuidAttribute in
        /// this file.
        /// </summary>
        public const string UUID_CBridaRoServerHost = "b5c6981f-4021-4786-9b32-e96099c6f55c";

		public const string CLSID_DEFINE_QuoteManagerApp	                = "{d8ad2594-e5c5-4096-b1e0-b3dc383afab9}";
			public const string CLSID_DEFINE_QuoteManagerUniqueEvent	        = "{7e1de28c-9ae6-4722-86e9-365796b2e919}";

			/// <summary>
			/// Class IDs for plugins sharing the Cqm prefix; each must be distinct, because
			/// activation through a duplicated class ID would reach only one registered class.
			/// </summary>
			public const string CLSID_DEFINE_CqmAscMappingPlugin = "cf697a4f-1267-4aa3-b7ad-5ebde156adac";
			public const string CLSID_DEFINE_CqmAddSymbolPlugin		            = "b51c890e-a122-4b15-9da3-9a46054a489f";
			public const string CLSID_DEFINE_CqmAscExportPlugin		            = "d5e37e3c-2e9c-4b3a-be2b-a459226af9c2";
			public const string CLSID_DEFINE_CqmAscImportPlugin		            = "6e46de01-136e-4ef0-a043-02e1c9c6023b";
			public const string CLSID_DEFINE_CqmDownloaderPlugin			    = "6bf91a3c-6322-4910-a1bb-90a0df20fe96";
			public const string CLSID_DEFINE_CqmDataFeedsPlugin			        = "94588faf-0be2-42d3-8af5-123793a0c181";
			public const string CLSID_DEFINE_CqmDFAddSymbolPlugin 			    = "07cce934-e24b-43e0-8c6c-ee051ef44ff6";
			public const string CLSID_DEFINE_CqmEditSymbolPlugin			    = "0cea865a-7ade-49bb-a23e-7ca1e7109612";
			public const string CLSID_DEFINE_CqmCustomFuturePlugin		        = "8097ad04-6178-42c3-ad27-8c41e5fafe5f";
			public const string CLSID_DEFINE_CqmExchangesPlugin			        = "7b7e8cbd-3f8d-484b-b579-8809541bc1fe";
			public const string CLSID_DEFINE_CqmSessionTemplatesPlugin	        = "bf769fd5-e60d-4b00-99c5-359eb7ff92b0";
			public const string CLSID_DEFINE_CqmEditDataPlugin			        = "d0ddc7d5-2f82-4f21-8e08-30665a9b261b";
			public const string CLSID_DEFINE_CqmHolidaysPlugin			        = "b7cde062-0fbf-4c77-9e52-bc00c6fd83f4";
			public const string CLSID_DEFINE_CqmImportSymbolsPlugin		        = "ca65549c-bfed-439d-a42d-12cb7671ef82";
			public const string CLSID_DEFINE_CqmSymbolDictionaryPlugin		    = "eab00ad3-e99d-4367-b0b2-6b5c7b3a7468";
			public const string CLSID_DEFINE_CqmExpirationRulePlugin		    = "c109a69d-39d5-409f-ab80-bf726de6b079";
			public const string CLSID_DEFINE_CqmImportExportPlugin			    = "2fe6098e-7058-40b6-8244-fd2364909e38";

			/// <summary>
			/// Class IDs named as a class plus an underscore suffix; several suffixes match LIBID
			/// or APPID names below, such as AscMapping, qmExportData and qmDataFeeds.
			/// </summary>
			public const string CLSID_DEFINE_CCustomStorageNotifySink_AscMapping = "f5af46ae-0291-4b7e-9929-a3afa450a763";
			public const string CLSID_DEFINE_CtsPreviewListener_qmExportData     = "00177a59-b304-4874-9325-f67293e103c9";
			public const string CLSID_DEFINE_CtsStorageListener_qmExportData     = "288a82ae-7f23-488f-ac9d-75994ab9a7c1";
			public const string CLSID_DEFINE_CConnectionStatusListener_qmDataFeeds   = "543ce0af-d736-4e9a-bf7f-03b967a4b5f5";
			public const string CLSID_DEFINE_CItsStorageListener_qmEditData      = "fa42980e-0ae9-488f-b9e0-638a69013199";
			public const string CLSID_DEFINE_CCustomStorageNotifySink_DataCollect = "a5a3bae5-d8a2-4f9e-a6e4-8788c5feb7f9";
			public const string CLSID_DEFINE_CSymbolDownloaderListener           = "7b063f2d-fad5-4e12-b6fd-29474065b78e";
			public const string CLSID_DEFINE_CIqmDataSink_AscMapping			 = "c211a7d7-ed07-4bb7-8af9-b9507b8030fe";
			public const string CLSID_DEFINE_CItemStateInfoHolder			 = "8567e8b3-df8f-46e4-81b6-addba5834d9c";
			public const string CLSID_DEFINE_CSymbolList			 = "f2d68a4b-01e9-40a7-8cfb-b3ddf0135182";

			public const string CLSID_DEFINE_CtsSubMenu                          = "d98c99c5-a06d-4725-9a64-5308caa7d7db";

			/// <summary>
			/// CLSID_DEFINE_CLogWriter is the value Logger parses and activates; changing it points
			/// Logger at a different COM class, or at the console fallback if nothing is registered
			/// under the new ID.
			/// </summary>
			public const string CLSID_DEFINE_CLogReader            = "1e49a204-064d-446d-b28f-057d89538a46";
			public const string CLSID_DEFINE_CLogWriter            = "ecb56699-63e2-4843-9166-30a0f5cc0f9a";
			public const string CLSID_DEFINE_CtsPlugins            = "0e100f16-37fd-4241-ac5a-78e9ce2fbd7d";

			/// <summary>
			/// Uppercase class IDs for adapter classes; each pairs by name with an Its...DlgAdapt
			/// interface ID below.
			/// </summary>
			public const string CLSID_DEFINE_CExchangeEditAdpt     = "896F92A3-C683-4e99-B518-3D11920C3246";
			public const string CLSID_DEFINE_CAddSymbolAdpt        = "3A8F1D5A-608B-4b4a-91AD-A52BDC0A381A";
			public const string CLSID_DEFINE_CEditSymbolAdpt       = "E0FDF149-C493-4bee-AB32-56A509FF511C";

			/// <summary>
			/// Interface IDs name COM interfaces rather than creatable classes, so they cannot be
			/// activated through Type.GetTypeFromCLSID the way Logger uses a class ID.
			/// </summary>
			public const string UUID_DEFINE_ItsEditSymbolPlugin             = "5f7413f5-6e8e-4a21-b9e6-5ee39dbc9eaf";
			public const string UUID_DEFINE_ISessionTemplatesPlugin	            = "82982a4d-3faf-413a-b93b-3f141f0f4afb";
			public const string UUID_DEFINE_ILogReader             = "afee1479-14a9-4db5-a7df-85c4245a18de";
			public const string UUID_DEFINE_ILogWriter             = "f178bf9b-a478-4af8-93b1-05d1fe1c984f";
			public const string UUID_DEFINE_ItsPlugins             = "085f4709-e8d2-48f6-8879-34b13b5fb7f8";
			public const string UUID_DEFINE_ItsExchangeEditDlgAdapt     = "28063F22-4472-4568-BCF9-B1A03339A212";
			public const string UUID_DEFINE_ItsAddSymbolDlgAdapt        = "F60ED9C3-FF57-41d4-ADAC-8D3710CECD9F";
			public const string UUID_DEFINE_ItsEditSymbolDlgAdapt       = "85FF8891-206F-4593-AF63-F146886F0ACE";
			public const string UUID_DEFINE_ItsPlugin              = "2449364b-4059-432e-872c-d0641e2e041e";
			public const string UUID_DEFINE_ItsColumnProvider      = "f13c652e-0900-4e07-9e42-64f6b1b239e9";
			public const string UUID_DEFINE_ItsColumnContainer      = "f2b10e31-55f7-4e7c-855b-7807186447aa";

			public const string UUID_DEFINE_IqmExpirationRulesPlugin        = "c509e069-2cee-41f9-aa00-883838952731";
			public const string UUID_DEFINE_ImcCustomFutureInfo         = "aff9f2f0-0cf2-4f93-8af6-1e17d3766fd0";
			public const string UUID_DEFINE_ImcCustomFuturePlugin       = "0fc41193-3dac-4cdd-b7ff-c8d4137a722b";
			public const string UUID_DEFINE_IqmViewInfo = "72a5174b-59af-4143-9cbc-87049ddab5c1";

			/// <summary>
			/// Type library IDs, all braced; the names after LIBID_DEFINE_ follow the plugin areas
			/// above, for example qmExchanges beside CLSID_DEFINE_CqmExchangesPlugin.
			/// </summary>
			public const string LIBID_DEFINE_AscMapping = "{c1560e73-97c6-483d-aa83-38270980fbe4}";
			public const string LIBID_DEFINE_qmAddSymbol = "{6af0a89e-47fe-4aa2-a4bb-f144d7ac8dba}";
			public const string LIBID_DEFINE_qmExportData = "{7f3f2823-4480-43ad-91f2-8468932a7adc}";
			public const string LIBID_DEFINE_qmImportData = "{da98ed19-f1ef-4665-866d-7ac782478732}";
			public const string LIBID_DEFINE_qmSymbolDownLoader = "{8ca97c49-8dff-4e83-8ac7-23fb5468371b}";
			public const string LIBID_DEFINE_qmDataFeeds   = "{61997618-b826-466e-9df0-5f860984ad14}";
			public const string LIBID_DEFINE_qmDFAddSymbol = "{915522d1-266a-4871-ad78-508adb633003}";
			public const string LIBID_DEFINE_qmEditSymbol = "{e40d4adb-0d19-42c6-83ad-37732538c136}";
			public const string LIBID_DEFINE_qmExchanges   = "{325f61b2-4653-4a8c-82d0-b6fa90340b91}";
			public const string LIBID_DEFINE_qmSessionTemplates   = "{7c99a450-7575-47de-b519-1db3c0481776}";
			public const string LIBID_DEFINE_qmtsEditData = "{b54209fe-685e-49e0-aab2-34a0e91536d2}";
			public const string LIBID_DEFINE_qmHolidays = "{dd0d059a-69e4-4e24-a78e-0a9704257a6d}";
			public const string LIBID_DEFINE_qmImportSymbols = "{9210cdf3-49ce-43a6-aee8-e1699b102249}";
			public const string LIBID_DEFINE_qmSymbolDictionary = "{b0276fe0-03d0-46c2-a099-122973949f97}";
			public const string LIBID_DEFINE_qmExpirationRules = "{124f9300-7b8e-470b-9921-75ea2517dbb3}";
			public const string LIBID_DEFINE_qmIEPlugin = "{7b7afb87-df5c-41c5-97c7-d589ec1e5f50}";
			public const string LIBID_DEFINE_qmPortfolio = "{3e7bed83-8a0e-45e6-93fe-ebe8320e2c6a}";
			public const string LIBID_DEFINE_tsLogger = "{28eed477-3526-450c-ae45-1a448c054056}";
			public const string LIBID_DEFINE_tsPlugins = "{a6d5968e-62c1-48a2-b305-c02452c9b695}";

			/// <summary>
			/// Each application ID has a LIBID with the same suffix, except qmAscMapping, whose
			/// LIBID is spelled AscMapping.
			/// </summary>
			public const string APPID_DEFINE_qmAscMapping = "{00ec3c92-da6e-4cbd-9d01-ccea9dfba176}";
			public const string APPID_DEFINE_qmExportData = "{c84d762d-234e-407f-844d-5caa6303cff4}";
			public const string APPID_DEFINE_qmSymbolDownLoader = "{47a36d1b-763e-4fe7-994c-2caf28388418}";
			public const string APPID_DEFINE_qmDataFeeds   = "{1457387c-d4e6-4fc1-aa3c-b5964a8da413}";
			public const string APPID_DEFINE_qmDFAddSymbol = "{51d733a8-1024-47ec-abbf-92daa7d4a421}";
			public const string APPID_DEFINE_qmtsEditData  = "{589c46d2-620d-4339-b11f-fc4f0c25fca2}";
	}
}

namespace CynoDor
{
    /// <summary>
    /// A parameterless void delegate type; its lowercase name differs from System.Action only by
    /// case, and because C# is case-sensitive both can be referenced without ambiguity.
    /// </summary>
    public delegate void action();
    /// <summary>
    /// Matches the shape of IBridaRoService.SearchSymbols, one pattern string and no return value,
    /// so that method group converts to this delegate.
    /// </summary>
    public delegate void search_symbols(string pattern);
}

/// <summary>
/// Imported COM interface with no managed implementation; its GUID must stay equal to
/// UUID_IBridaRoServerHost, because the attribute needs a literal and cannot reference the
/// constant.
/// </summary>
[System.Runtime.InteropServices.ComImportAttribute()]
[System.Runtime.InteropServices.GuidAttribute("5420a6b2-2d56-4dc0-962d-509f7065448e")]
public interface IBridaRoProxy
{
    /// <summary>
    /// Dispatch ID 1; late-bound callers invoke by this number, so changing it, or swapping it with
    /// Unadvise's, would route calls to the wrong method.
    /// </summary>
    [System.Runtime.InteropServices.DispIdAttribute(1)]
    System.Int64 Advise();

    /// <summary>
    /// Dispatch ID 2; on a ComImport interface the declared Int64 is the out-retval value, and a
    /// failing HRESULT from the COM side surfaces as an exception.
    /// </summary>
    [System.Runtime.InteropServices.DispIdAttribute(2)]
    System.Int64 Unadvise();
}
