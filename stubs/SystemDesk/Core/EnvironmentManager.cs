// Stand-in for the host SystemDesk's environment service (torneTec.SystemDesk.Core): where the host is installed
// (Tools/A2LGenerator, Bsw/Shared) and keeps its program data.
// The host registers it; the example and the tests register an EnvironmentManager.
namespace torneTec.SystemDesk.Core
{
    public interface IEnvironmentManager
    {
        /// <summary>The installation directory of the host (&lt;InstallationDir&gt;).</summary>
        string ApplicationRoot { get; }

        /// <summary>The machine-wide program data directory of the host (holds Automation/).</summary>
        string ApplicationProgramData { get; }
    }

    /// <summary>The stand-in host's environment (not a host type).</summary>
    public class EnvironmentManager : IEnvironmentManager
    {
        public EnvironmentManager(string applicationRoot)
        {
            ApplicationRoot = applicationRoot;
        }

        public string ApplicationRoot { get; }

        public string ApplicationProgramData => System.IO.Path.Combine(ApplicationRoot, "ProgramData");
    }
}
