/*
 * Sets up .NET Remoting for the server side and holds the identifier constants that other
 * components share. Configure marks the process as server side and formats a configuration
 * template from this assembly's resources with a new GUID. It then writes the result to a file
 * through LMAX.Common.Utils.CreateClientCfgFile, loads it with RemotingConfiguration.Configure,
 * deletes the file whether or not loading succeeded, and returns the GUID. Resource is the
 * generated accessor that supplies the template, and GUIDS is a flat list of string constants.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Lifetime;
using System.Windows.Forms;
using IxteTo.GuidsDefinitions;
using LMAX.Common;

namespace DORSANIX.Server
{
    /// <summary>
    /// Generated strongly typed resource wrapper; regenerating it from the resource file replaces
    /// anything edited here by hand.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class Resource
    {
        /// <summary>
        /// Created on the first read of ResourceManager and reused after that.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;

        /// <summary>
        /// Null until someone sets Culture; ResourceManager.GetString given a null culture uses the
        /// current UI culture.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resource()
        {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                // No lock: two first calls on different threads can each build a manager, and the
                // one assigned last is kept.
                if (object.ReferenceEquals(resourceMan, null))
                {
                    // The base name "LMAX.Server.Resource" must match the embedded resource's
                    // manifest name in this assembly, or GetString throws
                    // MissingManifestResourceException.
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("LMAX.Server.Resource", typeof(Resource).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }

        /// <summary>
        /// Returns the LMAXServer_dll string. Configure uses it as a format template, and its
        /// placeholder receives the new GUID, so the resource text must keep format syntax valid
        /// for one argument.
        /// </summary>
        internal static string LMAXServer_dll
        {
            get
            {
                return ResourceManager.GetString("LMAXServer_dll", resourceCulture);
            }
        }
    }

    public static class Configurator
    {
        /// <summary>
        /// Sets ServerSide.Value before any configuration is loaded. The returned GUID is the same
        /// value that was formatted into the configuration.
        /// </summary>
        static public string Configure()
        {
            ServerSide.Value = true;
            // A new GUID on each call, so every call formats a different configuration.
            string _guid = Guid.NewGuid().ToString();
            FileInfo _config = LMAX.Common.Utils.CreateClientCfgFile(string.Format(DORSANIX.Server.Resource.LMAXServer_dll, _guid));
            try
            {
                // The second argument turns off ensureSecurity for the channels this file
                // configures.
                RemotingConfiguration.Configure(_config.FullName, false);
            }
            finally
            {
                // The file is removed even when Configure throws; the exception still propagates
                // and no GUID is returned.
                _config.Delete();
            }
            return _guid;
        }
    }
}

namespace IxteTo.GuidsDefinitions
{
    /// <summary>
    /// Public const strings are copied into each assembly that compiles against them, so a changed
    /// value reaches other assemblies only after they are rebuilt.
    /// </summary>
    public static class GUIDS
    {
        /// <summary>
        /// Most entries are bare hyphenated strings in lower case. The Guid(string) constructor
        /// parses them regardless of case or braces, but comparing them as plain text is
        /// case-sensitive.
        /// </summary>
        public const string _DEFINE_ITradingCenter_UUID_ = "ca6a637e-e6e7-4e66-a733-409440d8e0b8";
        public const string _DEFINE_ITC_TradeInfo_UUID_ = "37f57e35-641f-4a43-be8a-66a729976df1";
        public const string _DEFINE_ITC_OrderS_UUID_ = "ca948cdf-03c9-47ab-ad0c-16af7de34705";
        public const string _DEFINE_ITC_Order_UUID_ = "ccf70743-328c-42f1-989e-5c3ef8263817";
        public const string _DEFINE_ITC_StrategyOrder_UUID_ = "a2b195f0-a466-4651-841b-6a72766dd2df";
        public const string _DEFINE_ITC_StrategyInfo_UUID_ = "150d9696-3d46-432e-a9cf-b915849514ed";
        public const string _DEFINE_ITC_Position_UUID_ = "65a8f45a-6ab9-466f-a29c-97e19ecd9491";
        public const string _DEFINE_ITC_OpenPositionS_UUID_ = "a805b0fc-4fbc-4ceb-a183-17365270d254";
        public const string _DEFINE_ITC_ListItemsChanged_UUID_ = "095e784d-0bde-4277-99d3-ac726da3ec8b";
        public const string _DEFINE_ITC_Log_UUID_ = "b9738d7c-4996-4e56-a455-317e8ac63538";
        public const string _DEFINE_ITC_ItemsChanged_UUID_ = "12f79556-ce3d-4f17-99c5-a063d1c6d23a";
        public const string _DEFINE_ITC_TradeManagement_UUID_ = "b1d623d3-3dd9-424f-92e4-677099704f1f";
        public const string _DEFINE_ITC_LogItem_UUID_ = "1a9e4c52-2ac8-423c-bd94-987dee8dfb71";
        public const string _DEFINE_ITC_Clearable_UUID_ = "437f8726-5922-458f-b92f-aaeca5a0f858";
        public const string _DEFINE_ITC_Serializable_UUID_ = "7f4672fc-1a36-4d5b-bcb9-4b1fcb9cb950";
        public const string _DEFINE_ITC_ListLikeFilterContent_UUID_ = "8c6e5750-5e14-44fb-878e-e7c1c21f9239";
        public const string _DEFINE_ITC_ListLikeFilter_UUID_ = "1dc6084c-1697-4ce9-ac55-372b82c9b669";
        public const string _DEFINE_ITC_DateIntervalFilter_UUID_ = "49e894d7-32cd-462c-8e91-1d3bc561fbad";
        public const string _DEFINE_ITC_LogFilter_UUID_ = "f90b40a4-d732-4fbb-9ac4-12ca47d5c492";
        public const string _DEFINE_ITC_OrderSFilter_UUID_ = "191a30ce-2f17-4516-b6ba-62f232f1edcf";
        public const string _DEFINE_ITC_PositionsFilter_UUID_ = "fbdf9568-c7b3-4cf6-9696-1b2e42affb17";
        /// <summary>
        /// The _CLSID_ entries use the same bare hyphenated format as the interface entries above
        /// them.
        /// </summary>
        public const string _DEFINE_ATCenterProxy_CLSID_ = "71ded9ae-05da-4c91-b35b-cf2b58979591";
        public const string _DEFINE_ITC_Log_CLSID_ = "0ab32ff4-c384-4a2b-b3ed-767e2eb50195";
        public const string _DEFINE_ITC_OrderS_CLSID_ = "306fb674-8745-4e2c-b3f4-80d9692c34d2";
        public const string _DEFINE_ITC_OpenPositionS_CLSID_ = "f42520fa-b1e0-40e7-b1fc-8d0b8a4de352";
        public const string _DEFINE_ITC_LogList_CLSID_ = "aec58a60-bfb3-4d62-a362-35b53347c6b4";
        public const string _DEFINE_ITC_OrderList_CLSID_ = "a7416b4e-e05f-45eb-afba-3c07657fb4e1";
        public const string _DEFINE_ITC_OpenPositionList_CLSID_ = "21901c89-11f9-4c6d-ac9c-4eb0ccabd530";
        public const string _DEFINE_ITC_ListLikeStringFilter_CLSID_ = "68f6c318-42f3-4ba3-be21-3ae1c7d708a2";
        public const string _DEFINE_ITC_ListLikeIntFilter_CLSID_ = "22c46926-d7d1-4282-9eed-346fca911ccc";
        public const string _DEFINE_ITC_ListLikeMaskFilter_CLSID_ = "4274d1bb-0511-4f67-a694-e080a63ee601";
        /// <summary>
        /// This entry and the other _MODULE_CLSID_ entries include curly braces, unlike the rest.
        /// Guid(string) accepts both forms, but code that joins or compares the text must allow for
        /// the difference.
        /// </summary>
        public const string _DEFINE_ATCenterProxy_MODULE_CLSID_ = "{bf9ca6dc-3b7e-49f2-8779-8050bed5c8e3}";
        public const string _DEFINE_ITC_AccountItem_UUID_ = "8654edea-9ad4-42f2-9dc6-a5939ec21f68";
        public const string _DEFINE_ITC_AccountList_UUID_ = "e2ef75a2-bfd3-493c-a898-65bdb0abce6c";
        public const string _DEFINE_ITC_AccountList_CLSID_ = "bc691a8a-5e2f-4d05-b252-efe56be338df";
        public const string _DEFINE_ITC_ItemContent_UUID_ = "a89fa890-7eae-48ab-98b9-5b1fbf08f578";
        public const string _DEFINE_ITC_ManualTrading_UUID_ = "887bc8f3-ebe4-4c1d-880d-186e2a7f5502";
        /// <summary>
        /// These three entries have no _UUID_ suffix, unlike their neighbours, so references must
        /// use the names exactly as written.
        /// </summary>
        public const string _DEFINE_ITC_TradingProfile = "0a37219c-6ad8-4d41-98aa-3bf14d94ecf1";
        public const string _DEFINE_ITC_TradingProfileDataChange = "02afd92b-65de-4c10-b0d9-dec0867de6e1";
        public const string _DEFINE_ITC_TradingProfileS = "8bd9c42d-3b6c-4a24-952a-a141a10f71c6";
        public const string _DEFINE_ITC_TradingInfoContext_UUID_ = "99ef880c-6982-49df-9edf-c0b5655175f4";
        public const string _DEFINE_ITC_ATMTrading_UUID_ = "25eaf09a-1522-4542-917a-f6ce3b631add";
        public const string _DEFINE_ITC_ATMTradingDataChange = "83f28875-65f4-4291-8605-dc823f5abba7";
        public const string _DEFINE_ITC_ATMTradingContext_UUID_ = "703aa32b-b62d-452f-939f-d97d4437d82e";
        public const string _DEFINE_ITC_PauseAAState_UUID_ = "150e4a9d-83f6-4bf4-bb00-a6d5b4093f50";
        public const string _DEFINE_ITC_ManualTradingInfoA_UUID_ = "1ad370e9-d4a9-473d-878d-66d77b1f8ec3";
        public const string _DEFINE_ITC_ManualTradingInfoH_UUID_ = "33134471-8166-4ce0-92bc-99d108e4381f";
        /// <summary>
        /// This value uses upper-case hex digits, as do several alert entries below; it is the same
        /// Guid as its lower-case form but differs as text.
        /// </summary>
        public const string _DEFINE_ITC_PositionH_UUID_ = "50201CEB-6974-4ea5-8678-CFD37A804EAC";
        public const string _DEFINE_ITC_ManualTradingInfo_UUID_ = "64972dd2-8809-475d-a8c7-10c5e3420df6";
        public const string _DEFINE_ITC_CommandsFactory_UUID_ = "436c1b9b-1d90-47f4-99dc-83a55e095c5b";
        public const string _DEFINE_ITC_Command_UUID_ = "e4675059-9f4c-49c1-a54c-f79319dcf56f";
        public const string _DEFINE_ITC_CommandChanged_UUID_ = "7185f9a8-2f39-45de-85bc-9b93f7060fc9";
        public const string _DEFINE_ITC_OrderPriceModifyCommand_UUID_ = "d48d1327-f5af-41c7-bad0-83ce45bc5927";
        public const string _DEFINE_ITC_AttachATMStrategyCommand_UUID_ = "69deade7-0cd2-4afb-bbbf-8a98fdf4a565";
        public const string _DEFINE_ITC_ATMStrategyItem_GUID_ = "6596d562-ae8d-4e59-ae1c-17d032d07357";
        public const string _DEFINE_ITC_ATMStrategiesList_GUID_ = "01788b7f-7c33-4a8f-9cef-e846a316bdf6";
        public const string _DEFINE_ITC_ATMStrategiesStorage_GUID_ = "50b8cf7e-a657-4ebc-bd65-05ea2cf2f3fc";
        public const string _DEFINE_ITC_ATMStrategyContext_GUID_ = "15344a13-dc03-4cf1-9280-a3d8facf1fcc";
        public const string _DEFINE_ITC_ATMActiveStrategy_GUID_ = "e99a4827-1f6d-4206-b162-02a70f71534f";
        public const string _DEFINE_ITC_ATM_Level_GUID_ = "42820585-e319-423e-a971-4125c08406bd";
        public const string _DEFINE_ITC_ATM_Level2_GUID_ = "caab8b55-59fd-4f1d-81d9-b7053e3203e5";
        public const string _DEFINE_ITC_ATMStrategyStopLoss_GUID_ = "073930ce-5f40-4a9c-b353-5b79c291bfd8";
        public const string _DEFINE_StopLossOrderParams_GUID_ = "3be2b8fc-3a82-46ca-afba-5fa423aa017a";
        public const string _DEFINE_ITC_ATMStrategyProfitTarget_GUID_ = "55e11988-cb3d-464d-b48b-98991259b0fc";
        public const string _DEFINE_ITC_ATMStrategyBreakEven_GUID_ = "5763ac83-8aef-4224-ae32-da762b2d4e9f";
        public const string _DEFINE_ITC_ATMStrategyBrackets_GUID_ = "c4c758eb-73f2-418d-aa22-7134320e8880";
        public const string _DEFINE_ATM_Offset_GUID_ = "bafcbaa6-46ab-4361-89c6-bde130045882";
        public const string _DEFINE_ATM_Quantity_GUID_ = "839b55f7-6940-46ce-8d89-4a3676e989b2";
        public const string _DEFINE_ITC_ATMStrategyBracketsLegs_GUID_ = "410bc2fb-31a6-4fe3-959d-c7fc6d3a054b";
        public const string _DEFINE_ITC_ActiveATMsList_UUID_ = "f1db3ead-00ba-45d1-a7cc-9bb5257a6c02";
        public const string _DEFINE_ITC_ATMStrategyTrailingsLegs_GUID_ = "e85f0224-cd87-4725-baad-6a52bc5c52a1";
        public const string _DEFINE_ITC_ATMStrategyTrailingStop_GUID_ = "822be15d-5848-4984-b4ba-980cedd4511b";
        public const string _DEFINE_ITC_ActiveATMsList_CLSID_ = "44ae6cf4-40a5-41ab-8e8a-a792874a7ace";
        public const string _DEFINE_ITC_ATMStrategyBreakOut_GUID_ = "87635d83-c520-4390-bdc0-aefddfa92259";
        public const string _DEFINE_ITC_ATMStrategyBreakOutFade_GUID_ = "792d5f18-21e0-45fa-a4a4-ed672bcacaf7";
        public const string _DEFINE_ITC_ATMStrategyBOutFadeLong_GUID_ = "ffe819ba-fe7f-4ed1-b7d1-58d2e8b0c2e6";
        public const string _DEFINE_ITC_ATMStrategyBOutFadeShort_GUID_ = "31c9098e-f286-4109-abcc-dcdb9ea6996a";
        public const string _DEFINE_ITC_ATMStrategyFade_GUID_ = "58b68453-9591-4f2b-b279-ad898e4dbdd6";
        public const string _DEFINE_ITC_OrderListEx_UUID_ = "43d3d5c5-5ac9-4860-b651-a8281dfa1832";
        public const string _DEFINE_ITC_OrderEx_UUID_ = "c461845a-8261-483a-a230-cea29b6131f8";
        public const string _DEFINE_ITC_PositionEx_UUID_ = "b4ee8be5-3cb0-46f4-9083-aa1d1ba8bf0f";
        /// <summary>
        /// The alert entries mix upper and lower case within the values, so keep them byte for byte
        /// when copying.
        /// </summary>
        public const string _DEFINE_ITC_AlertItem_UUID_ = "2708CD94-0DBE-4979-8FD2-4994D1322720";
        public const string _DEFINE_ITC_AlertItem2_UUID_ = "94F0006B-1B12-48fd-B0BC-4E45DA8F5CFA";
        public const string _DEFINE_ITC_AlertList_UUID_ = "737AC4AE-8A03-4F7B-B1D3-2C4E3BA16E5A";
        public const string _DEFINE_ITC_AlertFilter_UUID_ = "D1031374-D2DB-414A-973B-3160E8213E64";
        public const string _DEFINE_ITC_AlertList_CLSID_ = "ED46FEB8-ED77-41BA-843D-4BE063FD7560";
        /// <summary>
        /// From here the names belong to the ITradingCenterServer and ITCS groups, in the same bare
        /// format apart from the braced module entry.
        /// </summary>
        public const string _DEFINE_ITradingCenterServer_UUID_ = "95622a3b-8287-4680-9e38-7533c8840aaf";
        public const string _DEFINE_ITCS_GlobalDataAcceptor_UUID_ = "d2112925-d5df-4cee-8e78-4e1506e105c3";
        public const string _DEFINE_ITCS_StrategyDataAcceptor_UUID_ = "bd7806cf-892e-46dc-8431-b8e3c76618f9";
        public const string _DEFINE_ITCS_StrategyDataAcceptorsManager_UUID_ = "7f757e4e-513f-4bc8-b21d-447fe7f76aaa";
        public const string _DEFINE_ITCS_DataProviderRequest_UUID_ = "076fd7da-288e-4084-b0a8-8b39d5a7efa6";
        public const string _DEFINE_ITC_DataChangesReciever_UUID_ = "893e6510-108b-493f-9143-35784296672d";
        public const string _DEFINE_ITCS_DataProvider_UUID_ = "33d27c4c-9cf0-46e6-9da9-1e54d2b341c6";
        public const string _DEFINE_ITCS_StrategyCommands_UUID_ = "4245e83f-2d4d-46af-9c57-ae816c0c687b";
        public const string _DEFINE_ITCS_CommandsProvider_UUID_ = "7356a5b8-18b2-481c-85e9-6c536a52a9d4";
        public const string _DEFINE_TradingCenterServer_CLSID_ = "b6530041-747c-4cad-b1d1-26d273ed786c";
        public const string _DEFINE_ATCenterServer_MODULE_CLSID_ = "{b6e1121a-1523-49be-ac1c-fc7b8b93c619}";
        public const string _DEFINE_ITCS_ProfileDataAcceptor_UUID_ = "aa193297-f906-4d6a-bdf9-dc52adf06469";

        /// <summary>
        /// This last group drops the _DEFINE_ prefix and ends in _UUID or _CLSID without a trailing
        /// underscore.
        /// </summary>
        public const string IATOnPTCreator_UUID = "27be1f38-ee1c-49a9-9a45-2ac5bda1bcde";
        public const string IATOnPTAccess_UUID = "d16ec260-4ff5-4e51-9c08-b62b813a0f88";
        public const string IATOnPViewSettings_UUID = "fd661cb3-838b-4a1b-abf7-7e761d9ae1b7";
        public const string IATOnPViewEventSink_UUID = "5d996c87-07a8-4a13-b754-7f81be793d1c";
        public const string IATOnPViewCmd_UUID = "0d58c205-5862-470d-a29b-055c491c7457";
        public const string CATPTViewController_CLSID = "1c1d3629-e4fc-4f1d-9d54-5d7ecef916e6";
        public const string CAccountViewAdapter_CLSID = "8ea66f20-d084-43a2-8d09-7bd48276f242";
        /// <summary>
        /// Braced like the other _MODULE_CLSID_ entries, unlike the bare values just above it.
        /// </summary>
        public const string _DEFINE_MCATOnPTracker_MODULE_CLSID_ = "{b9688113-be3a-4cf0-ab78-afb00ee9d2db}";
    }
}
