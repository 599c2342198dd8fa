/*
 * Hosts the variable naming preferences page in the preference dialog and forwards each dialog
 * lifecycle call to a VariablePreferencesViewModel, which also serves as the view's data context.
 * The constructor links the model's modification notifications to the host's preference object, so
 * edits made on the page mark that preference as modified.
 */
using torneTec.SystemDesk.Components.VariableDescriptionServices.Properties;
using System.Windows;
using System.Windows.Controls;

namespace torneTec.SystemDesk.Components.VariableDescriptionServices.McSupportDataHandling.Preferences.GUI
{
    /// <summary>
    /// Interaction logic for VariablePreferencesControl.xaml
    /// </summary>
    public partial class VariablePreferencesControl : PreferenceControlBase
    {
        private readonly VariablePreferencesViewModel model;
        private readonly IPreference pref;

        public VariablePreferencesControl(IPreference preference)
        {
            InitializeComponent();
            pref = preference;
            DataContext = model = new VariablePreferencesViewModel();
            // Each time the model raises this event, its argument is copied onto the host
            // preference's PreferencesModified property, which keeps the dialog's modified state
            // in step with the page.
            model.PreferencesModified += e => pref.PreferencesModified = e;
        }

        public override void Initialize()
        {
            model.Initialize();
        }

        public override bool CanApply()
        {
            return model.CanApply();
        }

        public override void Apply()
        {
            model.Apply();
        }

        public override bool CanClose()
        {
            return model.CanClose();
        }

        public override void Ok()
        {
            model.Ok();
        }

        public override void Help()
        {
            VariableEditorComponent.ShowHelp(1000);
        }

        public override void Cancel()
        {
            model.Cancel();
        }
    }
}
