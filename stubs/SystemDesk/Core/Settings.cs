// Stand-in for the host SystemDesk's settings manager (torneTec.SystemDesk.Core): saves a component's
// .NET application settings (user scope) and reports whether that worked.
using System.Configuration;

namespace torneTec.SystemDesk.Core
{
    public static class SettingsManager
    {
        public static bool TrySave(ApplicationSettingsBase settings)
        {
            try
            {
                settings.Save();
                return true;
            }
            catch (Exception exception)
            {
                Console.WriteLine($"settings not saved: {exception.Message}");
                return false;
            }
        }
    }
}
