/*
 * Holds a second set of plugin identity constants, with different identifier and version.
 */
namespace Sort
{
    public static class MyPluginInfo
    {
        public const string PLUGIN_GUID = "Sort";
        public const string PLUGIN_NAME = "Sort";
        public const string PLUGIN_VERSION = "1.0.0";
    }
}
