/*
 * Tests the McSupport naming preferences through the automation tab, which reads and writes naming
 * patterns by preference name, and through the page's view model, which validates, applies and
 * resets them. The constructor registers a macro replacer and clears the saved
 * VariableNamingConfiguration, and Dispose resets the settings so the next test starts from
 * defaults. Applied patterns are checked end to end with the VariableNaming service.
 */
using System.ComponentModel;
using torneTec.SystemDesk.Components.PreferenceManager.Exceptions;
using torneTec.SystemDesk.Components.VariableDescriptionServices.McSupportDataHandling.Preferences.Automation;
using torneTec.SystemDesk.Components.VariableDescriptionServices.McSupportDataHandling.Preferences.GUI;
using torneTec.SystemDesk.Components.VariableDescriptionServices.McSupportDataHandling.VariableNaming;
using torneTec.SystemDesk.Components.VariableDescriptionServices.Properties;
using torneTec.SystemDesk.Core;
using torneTec.SystemDesk.Core.Macros;
using torneTec.SystemDesk.Core.Services;
using torneTec.SystemDesk.DomainModel.AUTOSAR.SWComponentTemplate.Datatype;
using Xunit;

namespace VariableDescriptionServices.Tests
{
    /// <summary>The McSupport preferences: the automation tab and the page's view model (the page itself is WPF).</summary>
    public class McSupportPreferencesTests : IDisposable
    {
        public McSupportPreferencesTests()
        {
            ServiceProvider.RegisterService<IMacroReplacer>(new MacroReplacer());
            // A null configuration makes the tab read the defaults, such as "<Swc>_<Port>_<De>"
            // for data elements.
            Settings.Default.VariableNamingConfiguration = null;
        }

        public void Dispose() => Settings.Default.Reset();

        [Fact]
        public void TabSetsAPatternThatIsSavedAndUsedByTheNamingService()
        {
            var tab = new VariablePreferencesTab();
            Assert.Equal("McSupport", tab.Name);
            // The tab exposes nine distinct preference names.
            Assert.Equal(9, tab.Preferences.Distinct().Count());
            Assert.Equal("<Swc>_<Port>_<De>", tab.GetPreference("DataElements"));

            tab.SetPreference("DataElements", "<SwcT>_<De>");

            Assert.Equal("<Swc>_<Port>_<De>", Settings.Default.DefaultNamingConfiguration.DataElement);
            // Setting a pattern leaves the default configuration untouched, and after Reload the
            // tab still reads the new pattern, so it was saved rather than only held in memory.
            Settings.Default.Reload();
            Assert.Equal("<SwcT>_<De>", tab.GetPreference("DataElements"));
            var instance = VariableNamingTests.Instance(VariableNamingTests.Element<IVariableDataPrototype>("De1"));
            // With "<SwcT>_<De>" the naming service builds "SwcType_De1" from the helper
            // instance's component type and data element.
            Assert.Equal("SwcType_De1", new VariableNaming().GenerateVariableName(instance, VariableTargetType.DataElement));
        }

        [Fact]
        public void TabRejectsInvalidPatternsAndUnknownNames()
        {
            var tab = new VariablePreferencesTab();

            // Each rule has its own message: unknown macros are listed by name, a hyphen is no C
            // identifier character, a leading underscore is an invalid first character, 129
            // characters are too long, and an empty pattern is refused.
            Assert.Equal("Unsupported macro(s): Pim", Assert.Throws<Exception>(() => tab.SetPreference("DataElements", "<Swc>_<Pim>")).Message);
            Assert.Equal(Resources.NameCIdentifierNotAllowedCharactersMessageText, Assert.Throws<Exception>(() => tab.SetPreference("OperationArguments", "<Op>-<Arg>")).Message);
            Assert.Equal(Resources.NameARIdentifierFirstCharacterInvalidMessageText, Assert.Throws<Exception>(() => tab.SetPreference("PerInstanceParameters", "_<Par>")).Message);
            Assert.Equal(Resources.NameCIdentifierExceedMaximumLengthsMessageText, Assert.Throws<Exception>(() => tab.SetPreference("PerInstanceMemory", new string('p', 129))).Message);
            Assert.Equal(Resources.StringEmptyMessageText, Assert.Throws<Exception>(() => tab.SetPreference("ModeSwitchGroups", "")).Message);
            Assert.Throws<Exception>(() => tab.SetPreference("SharedParameters", "<Port>_<Par>"));
            // A rejected pattern leaves the stored value as it was.
            Assert.Equal("<SwcT>_CalPrm_<Par>", tab.GetPreference("SharedParameters"));

            // Unknown names raise the preference manager's not-found exception for each kind of
            // access.
            Assert.Throws<PropertyNotFoundException>(() => tab.SetPreference("Unknown", "x"));
            Assert.Throws<PropertyNotFoundException>(() => tab.GetPreference("Unknown"));
            Assert.Throws<MethodNotFoundException>(() => tab.CallMethod("Unknown", null));
            Assert.Throws<CollectionNotFoundException>(() => tab.GetCollection("Unknown"));
        }

        [Fact]
        public void PageModelValidatesAppliesAndResetsToDefault()
        {
            var model = new VariablePreferencesViewModel();
            var modified = false;
            model.PreferencesModified += value => modified = value;
            model.Initialize();
            Assert.Equal(VariableNaming.AvailableMacros.Count, model.VariableNameMacros.Count);
            // The macro list has one entry per available macro, with Arg first.
            Assert.Equal("Arg", model.VariableNameMacros[0].Name);

            model.InterrunnableVar = "<Ib>_<Irv>_<De>";
            Assert.Equal("<Ib>_<Irv>_<De>", model.InterrunnableVar);
            Assert.True(modified);
            // An invalid value is still held and marks the page modified, but IDataErrorInfo
            // reports it and CanApply is false, so Apply saves nothing.
            Assert.Equal("Unsupported macro(s): De", ((IDataErrorInfo)model)[nameof(model.InterrunnableVar)]);
            Assert.False(model.CanApply());
            model.Apply();
            Assert.Null(Settings.Default.VariableNamingConfiguration);

            model.InterrunnableVar = "<Ib>_<Irv>";
            Assert.Equal("<Ib>_<Irv>", model.InterrunnableVar);
            Assert.True(model.CanApply());
            model.Apply();
            Assert.Equal("<Ib>_<Irv>", Settings.Default.VariableNamingConfiguration.InterrunnableVar);

            // Reset puts the default back into the view model only; the saved setting keeps the
            // applied pattern until the next Apply.
            model.ResetCommand.Execute(null);
            Assert.Equal("<Swc>_Irv_<Irv>", model.InterrunnableVar);
            Assert.Equal("<Ib>_<Irv>", Settings.Default.VariableNamingConfiguration.InterrunnableVar);
        }
    }
}
