/*
 * Constants that combine into a forced taskkill command line; {0} in the format takes the process
 * image name.
 */
namespace SELSALIO.SuperSignQueuing.Common
{
    public static class Executable
    {
        public static string SuperSignQManager = "SELSALIO SuperSign Q-Manager";
        public static string TerminateCommandFormat = "/F /IM \"{0}\"";
        public static string TaskKill = "taskkill";
    }
}
