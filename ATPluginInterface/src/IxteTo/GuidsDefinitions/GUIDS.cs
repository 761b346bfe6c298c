/*
 * Keeps fixed GUID strings as public constants, so other code can refer to each identifier by name
 * instead of repeating the literal.
 */
namespace IxteTo.GuidsDefinitions
{
    /// <summary>
    /// Class that defines UUIDs for all components in solution
    /// </summary>
    public static class GUIDS
    {
        /// <summary>
        /// Being const, these values are copied into any assembly that uses them when it is
        /// compiled, so changing one needs those assemblies rebuilt.
        /// </summary>
        public const string UUID_DEFINE_LannoViaDatafeedTypeLib = "4CD821CE-74A0-46D2-936B-03B99C7A25B2";
        public const string UUID_DEFINE_AlvoLinTypeLib = "6FB015BE-92E1-4a26-953A-ECAEC53CC9CF";

        public const string CLSID_LannoViaConnectionParams = "60A955E7-09A4-4878-8E37-9E451FE2E04A";
        public const string CLSID_LannoViaAdditionalParams = "0A2458F8-A570-47C1-8218-1CD0DFE3CF2F";

        public const string CLSID_LannoViaSolasProAT = "D221FD30-ABED-452C-A852-130A9E85DA69";
        public const string CLSID_LannoViaPropWnd = "CC95B91D-7308-45C8-9258-FA44A4939FB2";
        public const string CLSID_LannoViaDatafeed = "C89EF9DE-D520-4905-8FA2-3D9741B35094";

        //TS Logger
        public const string CLSID_TSLogger = "ecb56699-63e2-4843-9166-30a0f5cc0f9a";
    }
}
