/*
 * Exposes the variable naming patterns as nine named preferences that an automation caller can
 * read and write by name. Each name is built from a resource label when the type loads, and both
 * SetPreference and GetPreference find the matching property by comparing the incoming name
 * against these fields in an if/else chain. A write is first checked by
 * ValidateAutomationProperty, then stored in the shared Settings.Default naming configuration and
 * saved. A read falls back to the defaults without changing the settings. Method calls and
 * collections are not supported and always throw.
 */
using torneTec.SystemDesk.Components.PreferenceManager.Exceptions;
using torneTec.SystemDesk.Components.VariableDescriptionServices.McSupportDataHandling.VariableNaming;
using torneTec.SystemDesk.Components.VariableDescriptionServices.Properties;
using torneTec.SystemDesk.Core;
using torneTec.SystemDesk.Core.Macros;
using System;

namespace torneTec.SystemDesk.Components.VariableDescriptionServices.McSupportDataHandling.Preferences.Automation
{
    public class VariablePreferencesTab : IPreferenceTab
    {
        /// <summary>
        /// Each name follows whatever text its resource label holds. SetPreference and
        /// GetPreference compare incoming names against these same fields, so the names are the
        /// only link between a caller and a property.
        /// </summary>
        internal static readonly string DataElementsPreference = PreferenceHelper.ConvertToPreferenceName(XamlResources.Label_DataElements);
        internal static readonly string NvElementsPreference = PreferenceHelper.ConvertToPreferenceName(XamlResources.Label_NvDataElements);
        internal static readonly string ParameterElementsPreference = PreferenceHelper.ConvertToPreferenceName(XamlResources.Label_ParameterElements);
        internal static readonly string SharedParametersPreference = PreferenceHelper.ConvertToPreferenceName(XamlResources.Label_SharedParameters);
        internal static readonly string PerInstanceParametersPreference = PreferenceHelper.ConvertToPreferenceName(XamlResources.Label_PerInstanceParameters);
        internal static readonly string ModeSwitchGroupElementsPreference = PreferenceHelper.ConvertToPreferenceName(XamlResources.Label_ModeSwitchGroups);
        internal static readonly string OperationElementsPreference = PreferenceHelper.ConvertToPreferenceName(XamlResources.Label_OpArguments);
        internal static readonly string InterrunnableVariableElementsPreference = PreferenceHelper.ConvertToPreferenceName(XamlResources.Label_InterrunnableVars);
        internal static readonly string PerInstanceMemoryElementsPreference = PreferenceHelper.ConvertToPreferenceName(XamlResources.Label_PerInstanceMemory);

        public string Name => PreferenceHelper.ConvertToPreferenceName(Properties.Resources.PreferenceDialogTitle_McSupport);

        /// <summary>
        /// A new array is built on each access, so a caller that modifies the returned array does
        /// not affect the tab.
        /// </summary>
        public string[] Preferences =>
            new[]
            {
                DataElementsPreference,
                NvElementsPreference,
                ParameterElementsPreference,
                SharedParametersPreference,
                PerInstanceParametersPreference,
                ModeSwitchGroupElementsPreference,
                OperationElementsPreference,
                InterrunnableVariableElementsPreference,
                PerInstanceMemoryElementsPreference,
            };

        public void SetPreference(string name, object value)
        {
            // When no configuration exists yet, the ??= creates one from the defaults and also
            // stores it in Settings.Default, so the first write turns the default patterns into
            // the user's own. Every branch below then edits this shared instance before saving.
            VariableNamingConfiguration namingConfiguration = Settings.Default.VariableNamingConfiguration ??= new VariableNamingConfiguration(Settings.Default.DefaultNamingConfiguration);

            if (name.Equals(DataElementsPreference))
            {
                // Validation runs before the assignment, so a rejected pattern throws and leaves
                // the stored value unchanged. A non-string value becomes null here and skips
                // validation, and the cast on the next line then throws InvalidCastException. A
                // null value passes both steps and clears the pattern.
                ValidateAutomationProperty(value as string, nameof(namingConfiguration.DataElement));
                namingConfiguration.DataElement = (string)value;
                SettingsManager.TrySave(Settings.Default);
            }
            else if (name.Equals(NvElementsPreference))
            {
                ValidateAutomationProperty(value as string, nameof(namingConfiguration.NvDataElement));
                namingConfiguration.NvDataElement = (string)value;
                SettingsManager.TrySave(Settings.Default);
            }
            else if (name.Equals(ParameterElementsPreference))
            {
                ValidateAutomationProperty(value as string, nameof(namingConfiguration.ParameterElement));
                namingConfiguration.ParameterElement = (string)value;
                SettingsManager.TrySave(Settings.Default);
            }
            else if (name.Equals(SharedParametersPreference))
            {
                // The key here is a literal rather than a nameof expression, but it still has to
                // match an entry in ValidMacros for any check to take place.
                ValidateAutomationProperty(value as string, "SharedParameters");
                namingConfiguration.SharedParameters = (string)value;
                SettingsManager.TrySave(Settings.Default);
            }
            else if (name.Equals(PerInstanceParametersPreference))
            {
                ValidateAutomationProperty(value as string, "PerInstanceParameters");
                namingConfiguration.PerInstanceParameters = (string)value;
                SettingsManager.TrySave(Settings.Default);
            }
            else if (name.Equals(ModeSwitchGroupElementsPreference))
            {
                ValidateAutomationProperty(value as string, nameof(namingConfiguration.ModeSwitchGroup));
                namingConfiguration.ModeSwitchGroup = (string)value;
                SettingsManager.TrySave(Settings.Default);
            }
            else if  (name.Equals(OperationElementsPreference))
            {
                ValidateAutomationProperty(value as string, nameof(namingConfiguration.OperationArg));
                namingConfiguration.OperationArg = (string)value;
                SettingsManager.TrySave(Settings.Default);
            }
            else if (name.Equals(InterrunnableVariableElementsPreference))
            {
                ValidateAutomationProperty(value as string, nameof(namingConfiguration.InterrunnableVar));
                namingConfiguration.InterrunnableVar = (string)value;
                SettingsManager.TrySave(Settings.Default);
            }
            else if (name.Equals(PerInstanceMemoryElementsPreference))
            {
                ValidateAutomationProperty(value as string, nameof(namingConfiguration.PerInstanceMemory));
                namingConfiguration.PerInstanceMemory = (string)value;
                SettingsManager.TrySave(Settings.Default);
            }
            else
            {
                // Names are compared with case-sensitive ordinal equality, so a name that differs
                // only in letter case ends up here.
                throw new PropertyNotFoundException(name);
            }

        }

        /// <summary>
        /// Checks a pattern in two stages: every macro in it must belong to the set allowed for the
        /// property, and the text produced by expanding the macros must pass the AUTOSAR identifier
        /// check. A null value or name, or a property with no entry in ValidMacros, is accepted
        /// without any check.
        /// </summary>
        private void ValidateAutomationProperty(string value, string propertyName)
        {
            if (propertyName == null || value == null)
            {
                return;
            }

            IMacroReplacer macroReplacer = ServiceProvider.TryGetService<IMacroReplacer>();

            if (VariableNaming.VariableNaming.ValidMacros.TryGetValue(propertyName, out var allowedMacros))
            {
               

                // Expansion is limited to allowedMacros. The result converts to false when the
                // pattern uses a macro outside that set.
                var replacementResult = macroReplacer.ReplaceMacros(value, allowedMacros);

                if (!replacementResult)
                {
                    // For example, two unrecognized macros A and B are joined into the text "A, B"
                    // inside the formatted message.
                    var unrecognizedMacros = string.Join(", ", replacementResult.UnrecognizedMacros);
                    var message = string.Format(VariableDescriptionServices.Properties.Resources.ValidateError_UnsupportedMacro, unrecognizedMacros);
                    throw new Exception(message);
                }

                // The check runs on the expanded text, not on the raw pattern. A null result means
                // the name passed; otherwise the result's message becomes the exception text.
                var autosarCheckResult = Helper.Helper.CheckForAutosarIdentifier(replacementResult.Value);
                if (autosarCheckResult != null)
                {
                    throw new Exception(autosarCheckResult.Message);
                }
                
            }
                
        }

        public object GetPreference(string name)
        {
            // Unlike SetPreference, this fallback chain only reads. Nothing is created in or
            // stored to the settings, and a fresh default instance is used when neither a user
            // configuration nor a default configuration exists.
            VariableNamingConfiguration namingConfiguration = Settings.Default.VariableNamingConfiguration ?? Settings.Default.DefaultNamingConfiguration ?? new VariableNamingConfiguration();

            if (name.Equals(DataElementsPreference))
            {
                return namingConfiguration.DataElement;
            }
            else if (name.Equals(NvElementsPreference))
            {
                return namingConfiguration.NvDataElement;
            }
            else if (name.Equals(ParameterElementsPreference))
            {
                return namingConfiguration.ParameterElement;
            }
            else if (name.Equals(PerInstanceParametersPreference))
            {
                return namingConfiguration.PerInstanceParameters;
            }
            else if (name.Equals(SharedParametersPreference))
            {
                return namingConfiguration.SharedParameters;
            }
            else if (name.Equals(ModeSwitchGroupElementsPreference))
            {
                return namingConfiguration.ModeSwitchGroup;
            }
            else if (name.Equals(OperationElementsPreference))
            {
                return namingConfiguration.OperationArg;
            }
            else if (name.Equals(InterrunnableVariableElementsPreference))
            {
                return namingConfiguration.InterrunnableVar;
            }
            else if (name.Equals(PerInstanceMemoryElementsPreference))
            {
                return namingConfiguration.PerInstanceMemory;
            }
            else
            {
                throw new PropertyNotFoundException(name);
            }
        }

        public void CallMethod(string name, object[] parameters)
        {
            // This tab offers no callable methods, so every name is rejected.
            throw new MethodNotFoundException(name);
        }

        public IPreferenceCollection GetCollection(string name)
        {
            // This tab has no preference collections, so every request fails.
            throw new CollectionNotFoundException(name);
        }
    }
}
