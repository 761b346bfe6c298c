/// <summary>
/// Gathers GUID strings as compile-time constants: one under a TypeLib name, one per data,
/// parameter or event type, one each under interface and events names, and one under a class name.
/// Each value is written in the 36-character hyphenated form without braces, which Guid.Parse and
/// the Guid(string) constructor accept. The braced comment above each data-type constant repeats
/// the same value. Because these are const fields, the strings are copied into callers at compile
/// time, so callers in other assemblies must be rebuilt after a value changes. One value is upper
/// case and the rest are lower case; Guid parsing ignores case, but a plain string comparison
/// against these constants would not.
/// </summary>
internal class TORLAFEN_UIDS
{
    /// <summary>
    /// Unlike the per-type values below, this one has no braced copy in a comment above it.
    /// </summary>
    public const string UUID_DEFINE_TypeLib = "158d7783-5cfc-4ee2-9b71-82089f9f6753";

    // {dc923f56-f952-4fd7-8177-b8795fa0e27c}
    public const string UUID_DEFINE_OECDOMData = "dc923f56-f952-4fd7-8177-b8795fa0e27c";

    // {5b5a8766-e28f-43cf-9373-abafce795947}
    public const string UUID_DEFINE_TORLAFENOrderType = "5b5a8766-e28f-43cf-9373-abafce795947";

    // {5a09adb5-6537-4faf-ba37-b68a55429474}
    public const string UUID_DEFINE_TORLAFENOrderState = "5a09adb5-6537-4faf-ba37-b68a55429474";

    // {4316fd1c-ba42-44c8-8a7d-8433f3f09f34}
    public const string UUID_DEFINE_TORLAFENOrderTIF   = "4316fd1c-ba42-44c8-8a7d-8433f3f09f34";

    // {220f33fb-2589-462e-a1c6-efbde4f9f6d2}
    public const string UUID_DEFINE_TORLAFENOrderAddParams  = "220f33fb-2589-462e-a1c6-efbde4f9f6d2";

    // {b08ecc5d-feb3-484c-baeb-80981a19cad1}
    public const string UUID_DEFINE_TORLAFENOrderParams = "b08ecc5d-feb3-484c-baeb-80981a19cad1";

    // {135062dd-954d-4e00-b315-ddf0a1fa7959}
    public const string UUID_DEFINE_TORLAFENOrderBaseData = "135062dd-954d-4e00-b315-ddf0a1fa7959";

    // {e7052ba9-a6a7-479b-b845-b224e2e6732e}
    public const string UUID_DEFINE_TORLAFENOrderCollType = "e7052ba9-a6a7-479b-b845-b224e2e6732e";

    // {8b170e14-ec0e-49d2-a06b-006ac5693ebc}
    public const string UUID_DEFINE_TORLAFENOrderCollParams = "8b170e14-ec0e-49d2-a06b-006ac5693ebc";

    // {87c51e93-89df-41ab-b774-e97953899851}
    public const string UUID_DEFINE_TORLAFENConnectParams = "87c51e93-89df-41ab-b774-e97953899851";

    // {a830beef-51ec-4752-b6c2-a64fe5eb69e4}
    public const string UUID_DEFINE_TORLAFENHistoryType  = "a830beef-51ec-4752-b6c2-a64fe5eb69e4";

    // {c1ad2335-281e-47bf-9c1e-f7be61653c8f}
    public const string UUID_DEFINE_TORLAFENHistoryRequestParams = "c1ad2335-281e-47bf-9c1e-f7be61653c8f";

    // {e8291e27-d337-4df1-bbba-09566df2a11d}
    public const string UUID_DEFINE_OECRTData = "e8291e27-d337-4df1-bbba-09566df2a11d";

    // {cc46edf0-cf13-4b39-8311-f513bb587d1a}
    public const string UUID_DEFINE_TORLAFENDataInfo = "cc46edf0-cf13-4b39-8311-f513bb587d1a";

    // {407635fa-0b64-4cde-bfed-f21367900186}
    public const string UUID_DEFINE_TORLAFENTickData = "407635fa-0b64-4cde-bfed-f21367900186";

    // {c28f087e-6cb9-41a9-9766-57deb9d998ab}
    public const string UUID_DEFINE_TORLAFENBarData = "c28f087e-6cb9-41a9-9766-57deb9d998ab";

    // {5b4eda09-f175-41eb-9176-a2df8013a8d2}
    public const string UUID_DEFINE_TORLAFENContractType = "5b4eda09-f175-41eb-9176-a2df8013a8d2";

    // {1a1acf4f-6c2f-4022-894f-8f5d022a8f5e}
    public const string UUID_DEFINE_TORLAFENContractData = "1a1acf4f-6c2f-4022-894f-8f5d022a8f5e";

    // {C19EDB6A-0018-475A-87AA-4D6FDEBE9361}
    public const string UUID_DEFINE_TORLAFENSubscrType = "C19EDB6A-0018-475A-87AA-4D6FDEBE9361";

    // {a5013799-0bbd-47b4-8dca-abe21f6cc152}
    public const string UUID_DEFINE_TORLAFENReplayType   = "a5013799-0bbd-47b4-8dca-abe21f6cc152";

    // {5f7cfb16-922a-4d98-8380-e8c132e13700}
    public const string UUID_DEFINE_TORLAFENOrderStateEvent         = "5f7cfb16-922a-4d98-8380-e8c132e13700";

    // {a0c8e54d-ce72-40cc-91eb-caa9d0de7612}
    public const string UUID_DEFINE_TORLAFENOrderFill               = "a0c8e54d-ce72-40cc-91eb-caa9d0de7612";

    // {54479173-535e-4bb0-af3e-537709a5cd61}
    public const string UUID_DEFINE_TORLAFENOrderFilledEvent        = "54479173-535e-4bb0-af3e-537709a5cd61";

    // {9c2fd9a7-2522-4d77-b72f-4d5bb8a53eba}
    public const string UUID_DEFINE_TORLAFENOrderConfirmedEvent     = "9c2fd9a7-2522-4d77-b72f-4d5bb8a53eba";

    // {b5674bbe-17d0-4f23-b7ce-ff7af4e8d350}
    public const string UUID_DEFINE_TORLAFENAvgPositionChangedEvent = "b5674bbe-17d0-4f23-b7ce-ff7af4e8d350";

    /// <summary>
    /// Together with the next constant, this names the interface and its events counterpart. Both
    /// must stay distinct from every other value here, since two entries sharing one GUID could not
    /// be told apart by it.
    /// </summary>
    public const string UUID_DEFINE_API4Interface = "a082ce93-f600-4e66-835c-3d046d0b837b";
    public const string UUID_DEFINE_API4Events = "ad1285b7-4a0a-4848-9a8b-bd13b544ed4c"; 

    /// <summary>
    /// The last constant, kept under a CLSID prefix rather than the UUID prefix used above. Like
    /// the three values before it, it has no braced comment copy.
    /// </summary>
    public const string CLSID_DEFINE_APIClass= "bee90340-a395-45fe-8a76-4f73e28beeb9";
};
