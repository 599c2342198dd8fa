/*
 * Backs a preferences dialog for variable naming patterns by holding an editable copy of the
 * stored naming configuration and exposing each pattern as a bindable string. Each getter
 * revalidates its pattern against the macros allowed for that property, and each setter writes
 * through to the copy and raises PreferencesModified. Initialize must run before the properties
 * are read, because it sets both the copy and the macro replacer they use. Apply and Ok write the
 * copy back to the settings and save only while no errors are recorded. Cancel reloads from the
 * settings.
 */
using torneTec.SystemDesk.Components.VariableDescriptionServices.McSupportDataHandling.Helper;
using torneTec.SystemDesk.Components.VariableDescriptionServices.McSupportDataHandling.VariableNaming;
using torneTec.SystemDesk.Components.VariableDescriptionServices.Messages;
using torneTec.SystemDesk.Components.VariableDescriptionServices.Properties;
using torneTec.SystemDesk.Core;
using torneTec.SystemDesk.Core.Macros;
using torneTec.SystemDesk.Core.Severities;
using torneTec.SystemDesk.GuiFoundation.Helper;
using torneTec.SystemDesk.GuiFoundation.Helper.PropertyChanged;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;

namespace torneTec.SystemDesk.Components.VariableDescriptionServices.McSupportDataHandling.Preferences.GUI
{
	/// <summary>
	/// ViewModel of variablePreferencesControl UI.
	/// </summary>
	internal class VariablePreferencesViewModel : BasePropertyChanged
	{
		/// <summary>
		/// First Macro Replacer from SD
		/// </summary>
		private IMacroReplacer macroReplacer;
		private ICommand resetCommand;

		#region EVENTS

		/// <summary>
		/// Raised with true by every setter and by a confirmed reset, so the host dialog can tell
		/// that unsaved edits exist.
		/// </summary>
		public event Action<bool> PreferencesModified;

		private void NotifyChange(bool value = true)
		{
			PreferencesModified?.Invoke(value);
		}

		#endregion

		#region PROPS

		/// <summary>
		/// This is a copy of the stored configuration, so edits stay local until Apply copies them
		/// back.
		/// </summary>
		public VariableNamingConfiguration NamingPreferences
		{
			get;
			private set;
		}
		public string DataElement
		{
			get
			{
				// Validating in the getter reruns the check each time the view reads the value.
				// CallerMemberName passes "DataElement" as the key for the allowed macros.
				ValidateProperty(NamingPreferences.DataElement);
				return NamingPreferences.DataElement;
			}
			set
			{
				NamingPreferences.DataElement = value;
				// The change notification makes the view read the property again, and that read
				// validates the new value.
				OnPropertyChanged();
				NotifyChange();
			}
		}
		public string NvDataElement
		{
			get
			{
				ValidateProperty(NamingPreferences.NvDataElement);
				return NamingPreferences.NvDataElement;
			}
			set
			{
				NamingPreferences.NvDataElement = value;
				OnPropertyChanged();
				NotifyChange();
			}
		}

		public string ParameterElement
		{
			get
			{
				ValidateProperty(NamingPreferences.ParameterElement);
				return NamingPreferences.ParameterElement;
			}
			set
			{
				NamingPreferences.ParameterElement = value;
				OnPropertyChanged();
				NotifyChange();
			}
		}
		public string SharedParameters
		{
			get
			{
				ValidateProperty(NamingPreferences.SharedParameters);
				return NamingPreferences.SharedParameters;
			}
			set
			{
				NamingPreferences.SharedParameters = value;
				OnPropertyChanged();
				NotifyChange();
			}
		}
		public string PerInstanceParameters
		{
			get
			{
				ValidateProperty(NamingPreferences.PerInstanceParameters);
				return NamingPreferences.PerInstanceParameters;
			}
			set
			{
				NamingPreferences.PerInstanceParameters = value;
				OnPropertyChanged();
				NotifyChange();
			}
		}
		public string ModeSwitchGroup
		{
			get
			{
				ValidateProperty(NamingPreferences.ModeSwitchGroup);
				return NamingPreferences.ModeSwitchGroup;
			}
			set
			{
				NamingPreferences.ModeSwitchGroup = value;
				OnPropertyChanged();
				NotifyChange();
			}
		}
		public string OperationArg
		{
			get
			{
				ValidateProperty(NamingPreferences.OperationArg);
				return NamingPreferences.OperationArg;
			}
			set
			{
				NamingPreferences.OperationArg = value;
				OnPropertyChanged();
				NotifyChange();
			}
		}
		public string InterrunnableVar
		{
			get
			{
				ValidateProperty(NamingPreferences.InterrunnableVar);
				return NamingPreferences.InterrunnableVar;
			}
			set
			{
				NamingPreferences.InterrunnableVar = value;
				OnPropertyChanged();
				NotifyChange();
			}
		}
		public string PerInstanceMemory
		{
			get
			{
				ValidateProperty(NamingPreferences.PerInstanceMemory);
				return NamingPreferences.PerInstanceMemory;
			}
			set
			{
				NamingPreferences.PerInstanceMemory = value;
				OnPropertyChanged();
				NotifyChange();
			}
		}

		public ObservableCollection<Macro> VariableNameMacros { get; } = new ObservableCollection<Macro>();

		/// <summary>
		/// The command is created on first access and then reused.
		/// </summary>
		public ICommand ResetCommand => resetCommand ?? (resetCommand = new RelayCommand(HandleReset));

		#endregion

		#region METHODS

		/// <summary> Reset all settings. </summary>
		/// <param name="obj"> Not used. </param>
		private void HandleReset(object obj)
		{
			// The defaults are restored only when the user confirms with Yes.
			if (VariableDescriptionServicesMessages.ResetMcSupportPreferencesToDefaultSettingsMessage().Submit().Display().DialogResult == DialogResultCode.Yes)
			{
				// Only the working copy is replaced. The stored settings keep their values until
				// Apply.
				NamingPreferences = new VariableNamingConfiguration(Settings.Default.DefaultNamingConfiguration);
				// An empty property name signals that every property changed, so all getters run
				// again and revalidate.
				OnPropertyChanged(string.Empty);
				NotifyChange();
			}
		}

		/// <summary>
		/// A null value or a property with no entry in ValidMacros leaves that property's existing
		/// errors untouched.
		/// </summary>
		private void ValidateProperty(string value, [System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
		{
			if (propertyName == null || value == null)
			{
				return;
			}


			if (VariableNaming.VariableNaming.ValidMacros.TryGetValue(propertyName, out var allowedMacros))
			{
				// The old error is cleared first, so the recorded errors reflect only the current
				// value.
				DeleteError(propertyName);

				var replacementResult = macroReplacer.ReplaceMacros(value, allowedMacros);

				// A false result means the replacer found macros outside the allowed set. For
				// example, two unknown macros A and B are reported as "A, B".
				if (!replacementResult)
				{
					var unrecognizedMacros = string.Join(", ", replacementResult.UnrecognizedMacros);
					var message = string.Format(VariableDescriptionServices.Properties.Resources.ValidateError_UnsupportedMacro, unrecognizedMacros);
					AddError(propertyName, message);
				}
				else
				{
					// Only the text produced after macro replacement is checked. A non-null result
					// means it is not a valid identifier.
					var autosarCheckResult = Helper.Helper.CheckForAutosarIdentifier(replacementResult.Value);
					if (autosarCheckResult != null)
					{
						AddError(propertyName, autosarCheckResult.Message);
					}
				}
			}
		}

		///<summary>Will be called before the dialog displays the preference. Should initialize all visible preferences.</summary>
		public void Initialize()
		{
			try
			{
				macroReplacer = ServiceProvider.TryGetService<IMacroReplacer>();
				VariableNameMacros.Clear();
				foreach (var macro in VariableNaming.VariableNaming.AvailableMacros.OrderBy(m => m.Name))
				{
					VariableNameMacros.Add(macro);
				}

				// Saved configuration first, then the defaults, then an empty configuration if
				// neither exists.
				var namingConfiguration = Settings.Default.VariableNamingConfiguration ?? Settings.Default.DefaultNamingConfiguration ?? new VariableNamingConfiguration();
				NamingPreferences = new VariableNamingConfiguration(namingConfiguration);

			}
			catch (Exception)
			{
			}
		}

		public void Apply()
		{
			// Apply returns without saving while any validation error remains.
			if (!CanClose())
			{
				return;
			}

			// The first save creates the stored object. Later saves update that same instance in
			// place.
			if (Settings.Default.VariableNamingConfiguration == null)
			{
				Settings.Default.VariableNamingConfiguration = new VariableNamingConfiguration(NamingPreferences);
			}
			else
			{
				Settings.Default.VariableNamingConfiguration.CopyFrom(NamingPreferences);
			}
			SettingsManager.TrySave(Settings.Default);
		}

		public bool CanClose()
		{
			return ErrorCount == 0;
		}

		public bool CanApply()
		{
			return ErrorCount == 0;
		}

		public void Ok()
		{
			Apply();
		}
		public void Cancel()
		{
			// Reloading from the settings discards the unsaved edits. The change notification then
			// refreshes every binding and recomputes errors.
			Initialize();
			OnPropertyChanged(string.Empty);
		}

		#endregion
	}
}
