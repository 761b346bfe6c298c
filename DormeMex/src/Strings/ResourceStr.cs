/*
 * Holds constant user-facing texts: a missing-workspace error and two progress menu captions.
 */
namespace DormeMex.Strings
{
    public static class ResourceStr
    {
        public const string ErrorNotExistWorkspaceFile = "The workspace file does not exist any more.";
        public const string RTProgressMenu = "RT progress";
        public const string ATProgressMenu = "AT progress";
    }
}
