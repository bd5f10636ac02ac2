/*
 * Holds the identifier, name and version passed to the BepInEx plugin attribute.
 */
namespace Sort
{
    public class ConstInfo
    {
        public const string PLUGIN_GUID = "com.selnovan.plugins.storagesort";
        public const string PLUGIN_NAME = "Sort";
        public const string PLUGIN_VERSION = "0.0.1";
    }
}
