// Stand-in for the host SystemDesk's preference manager, GUI side (torneTec.SystemDesk.Components): the
// preferences dialog hosts the pages components register (PreferenceControlBase, a WPF control) and the
// scripting API reaches their tabs. The automation types are in stubs/SystemDesk/Components/PreferenceManager.cs.
using System.Windows.Controls;

namespace torneTec.SystemDesk.Components
{
    /// <summary>A page of the preferences dialog; the dialog calls these members.</summary>
    public class PreferenceControlBase : UserControl
    {
        public virtual void Initialize()
        {
        }

        public virtual bool CanApply() => true;

        public virtual void Apply()
        {
        }

        public virtual bool CanClose() => true;

        public virtual void Ok()
        {
        }

        public virtual void Cancel()
        {
        }

        public virtual void Help()
        {
        }
    }

    public interface IPreference
    {
        /// <summary>Set by a page when its values were changed (the dialog then enables Apply).</summary>
        bool PreferencesModified { get; set; }

        void RegisterPreferenceControl(string title, string description, Func<PreferenceControlBase> createControl);

        void RegisterPreferenceTab(IPreferenceTab tab);
    }

    public static class PreferenceManagerComponentAccess
    {
        public static IPreference Preference { get; } = new StandInPreferenceManager();

        /// <summary>No preferences dialog or script host here: registrations are not kept.</summary>
        private sealed class StandInPreferenceManager : IPreference
        {
            public bool PreferencesModified { get; set; }

            public void RegisterPreferenceControl(string title, string description, Func<PreferenceControlBase> createControl)
            {
            }

            public void RegisterPreferenceTab(IPreferenceTab tab)
            {
            }
        }
    }
}
