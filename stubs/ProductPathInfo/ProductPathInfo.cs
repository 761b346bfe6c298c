// Stand-in for the platform's product information (ProductPathInfo): the product name that
// settings keys and window titles are built with.
namespace ProductPathInfo
{
    public static class ProductPathInfo
    {
        public const string ProductName = "Back end";
    }
}
