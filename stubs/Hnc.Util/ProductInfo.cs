/*
 * Stand-in for Hnc.Configuration of the frame library: the product a frame engine was started for
 * (product, version, application name), from which the engine finds the application's folders.
 */
namespace Hnc.Configuration
{
    public static class ProductInfo
    {
        public static string ProductName { get; set; }
        public static string VersionName { get; set; }
        public static string AppName { get; set; }
    }
}
