// Stand-in for the host SystemDesk's preference manager, automation side (torneTec.SystemDesk.Components,
// ...PreferenceManager.Exceptions): the tabs through which scripts read and write a component's preferences.
// The GUI side (preference pages, registration) is in stubs/GuiFoundation/PreferenceManager.cs.
using System.Text;

namespace torneTec.SystemDesk.Components
{
    public interface IPreferenceCollection
    {
    }

    public interface IPreferenceTab
    {
        string Name { get; }

        string[] Preferences { get; }

        object GetPreference(string name);

        void SetPreference(string name, object value);

        void CallMethod(string name, object[] parameters);

        IPreferenceCollection GetCollection(string name);
    }

    public static class PreferenceHelper
    {
        /// <summary>The name a script uses for a label: its letters and digits, each word capitalised ("Data elements:" gives "DataElements").</summary>
        public static string ConvertToPreferenceName(string label)
        {
            var name = new StringBuilder();
            var newWord = true;
            foreach (var character in label ?? string.Empty)
            {
                if (char.IsLetterOrDigit(character))
                {
                    name.Append(newWord ? char.ToUpperInvariant(character) : character);
                }
                newWord = !char.IsLetterOrDigit(character);
            }
            return name.ToString();
        }
    }
}

namespace torneTec.SystemDesk.Components.PreferenceManager.Exceptions
{
    public class PropertyNotFoundException : Exception
    {
        public PropertyNotFoundException(string name) : base($"Preference '{name}' not found.")
        {
        }
    }

    public class MethodNotFoundException : Exception
    {
        public MethodNotFoundException(string name) : base($"Method '{name}' not found.")
        {
        }
    }

    public class CollectionNotFoundException : Exception
    {
        public CollectionNotFoundException(string name) : base($"Collection '{name}' not found.")
        {
        }
    }
}
