// Stand-in for the host SystemDesk's environment service (torneTec.SystemDesk.Core): where the host is installed.
// The host registers it; the example and the tests register an EnvironmentManager.
namespace torneTec.SystemDesk.Core
{
    public interface IEnvironmentManager
    {
        /// <summary>The installation directory of the host (&lt;InstallationDir&gt;).</summary>
        string ApplicationRoot { get; }
    }

    /// <summary>The stand-in host's environment (not a host type).</summary>
    public class EnvironmentManager : IEnvironmentManager
    {
        public EnvironmentManager(string applicationRoot)
        {
            ApplicationRoot = applicationRoot;
        }

        public string ApplicationRoot { get; }
    }
}
