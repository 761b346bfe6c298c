/*
 * Collects GUID strings as compile-time constants so they can appear in Guid attributes.
 * SAdditionalParams and SConnectionParams take their identities from here, so changing a value
 * changes the COM identity of any type that uses it.
 */
namespace IxteTo.GuidsDefinitions
{
    public static class GUIDS
    {
        public const string CLSID_TRADINGPLUGIN_MODULE = "DF3A62FB-9339-4bad-B5AA-B257EFC02B4A";
        public const string CLSID_DEFINE_PRILABEX_TRADING_PLUGIN = "67E66C2F-43D6-4a3f-9F79-D264798F7CA7";

        public const string CLSID_DEFINE_ConnectionParams = "F1DF4CEB-93BC-4226-BFF4-7FC8F55A9687";
        public const string CLSID_DEFINE_AdditionalParams = "559435CA-2C35-45fd-9081-B31B234BC780";
        public const string CLSID_DEFINE_PropWindow = "4DABFCDC-F218-4d3d-944E-EA9BB8A12128";
        public const string CLSID_DEFINE_IPrilabexPluginParams = "8006A521-493B-4ee3-9C22-568DA9CE536A";
    }
}
