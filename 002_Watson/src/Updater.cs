using System;

namespace Watson
{
    internal static class Updater
    {
        // The folder of the running program; the log lives next to the binaries.
        internal static string currentbinpath = AppDomain.CurrentDomain.BaseDirectory;

        // The machine-wide data folder; the agent writes its logs to agentpath\AgentLogs.
        internal static string agentpath = Wizard.CommonData + "\\Daltedor\\Watson";
    }
}
