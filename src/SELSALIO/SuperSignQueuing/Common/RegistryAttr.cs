/*
 * Registry subkey path and value names held as constants; the path is relative, which matches the
 * regPath that GetRegistryValue opens beneath LocalMachine.
 */
namespace SELSALIO.SuperSignQueuing.Common
{
    class RegistryAttr
    {
        // Registry Key
        public const string LANG_REGISTRY_KEY = "Software\\SELSALIO SuperSign Q-Manager";
        public const string LANG_REGISTRY_VALUENAME = "Installer_Language";
        public const string VERSION_REGISTRY_VALUE = "Version";
        public const string PRODUCT_NAME = "SELSALIO SuperSign Q-Manager";
    }
}
