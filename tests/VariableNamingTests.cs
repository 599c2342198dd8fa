/*
 * Tests VariableNaming on flat instance descriptors built with ModelFactory outside any project.
 * The context is prototype Swc1 of type SwcType, port PortA and operation Op1, followed by the
 * target. The tests cover the default pattern of each target type, user patterns from Settings,
 * macros that cannot be resolved, and the 128-character limit. The constructor registers a
 * MacroReplacer and clears any user naming configuration, and Dispose resets Settings so a pattern
 * set by one test does not reach the next.
 */
using torneTec.SystemDesk.Components.VariableDescriptionServices.McSupportDataHandling.Preferences;
using torneTec.SystemDesk.Components.VariableDescriptionServices.McSupportDataHandling.VariableNaming;
using torneTec.SystemDesk.Components.VariableDescriptionServices.Properties;
using torneTec.SystemDesk.Core;
using torneTec.SystemDesk.Core.Macros;
using torneTec.SystemDesk.Core.Services;
using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.FlatMap;
using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.ModeDeclaration;
using torneTec.SystemDesk.DomainModel.AUTOSAR.GenericStructure.GeneralTemplateClasses;
using torneTec.SystemDesk.DomainModel.AUTOSAR.GenericStructure.GeneralTemplateClasses.AnyInstanceRefSubtypes;
using torneTec.SystemDesk.DomainModel.AUTOSAR.SWComponentTemplate.Components;
using torneTec.SystemDesk.DomainModel.AUTOSAR.SWComponentTemplate.Composition;
using torneTec.SystemDesk.DomainModel.AUTOSAR.SWComponentTemplate.Datatype;
using torneTec.SystemDesk.DomainModel.AUTOSAR.SWComponentTemplate.PortInterface;
using torneTec.SystemDesk.DomainModel.EntityFoundation.Core;
using Xunit;

namespace VariableDescriptionServices.Tests
{
    /// <summary>The naming service as VariableEditorComponent registers it, on flat instances of the stand-in model.</summary>
    public class VariableNamingTests : IDisposable
    {
        private readonly IVariableNamingService naming = new VariableNaming();

        public VariableNamingTests()
        {
            ServiceProvider.RegisterService<IMacroReplacer>(new MacroReplacer());
            Settings.Default.VariableNamingConfiguration = null;
        }

        public void Dispose() => Settings.Default.Reset();

        /// <summary>
        /// Elements are created unattached; naming reads only their short names and references.
        /// </summary>
        internal static T Element<T>(string name) where T : IReferrable
        {
            var element = ModelFactory.Create<T>();
            element.ShortName.Set(name);
            return element;
        }

        /// <summary>A flat instance of <paramref name="target"/> in SWC prototype Swc1 (type SwcType) at port PortA, operation Op1.</summary>
        internal static IFlatInstanceDescriptor Instance(ITargetRef target, string swc = "Swc1", string port = "PortA")
        {
            // The context order is prototype, port, operation, and the target comes last. The type
            // reference gives the <SwcT>-style macros a value.
            var prototype = Element<ISwComponentPrototype>(swc);
            prototype.TypeTref.Set(Element<ISwComponentType>("SwcType"));
            var instance = ModelFactory.Create<IFlatInstanceDescriptor>();
            var iref = instance.UpstreamReferenceIref.SetNew();
            iref.ContextElementRef.Add(prototype);
            iref.ContextElementRef.Add(Element<IPortPrototype>(port));
            iref.ContextElementRef.Add(Element<IClientServerOperation>("Op1"));
            iref.TargetRef.Set(target);
            return instance;
        }

        [Theory]
        [InlineData(VariableTargetType.DataElement, "Swc1_PortA_Target")]
        [InlineData(VariableTargetType.NvDataElement, "Swc1_PortA_Target")]
        [InlineData(VariableTargetType.ParameterElement, "Swc1_PortA_Target")]
        [InlineData(VariableTargetType.SharedParameters, "SwcType_CalPrm_Target")]
        [InlineData(VariableTargetType.PerInstanceParameters, "Swc1_CalPrm_Target")]
        [InlineData(VariableTargetType.ModeSwitchGroup, "Swc1_PortA_Target")]
        [InlineData(VariableTargetType.OperationArg, "Swc1_PortA_Op1_Target")]
        [InlineData(VariableTargetType.InterrunnableVar, "Swc1_Irv_Target")]
        [InlineData(VariableTargetType.PerInstanceMemory, "Swc1_Pim_Target")]
        public void DefaultPatternNamesEachTargetType(VariableTargetType targetType, string expected)
        {
            // The target kind follows the target type. SharedParameters names use the type
            // "SwcType" where PerInstanceParameters use the prototype "Swc1". OperationArg adds
            // "Op1", and Irv and Pim use fixed infixes without the port.
            ITargetRef target = targetType switch
            {
                VariableTargetType.ParameterElement or VariableTargetType.SharedParameters or VariableTargetType.PerInstanceParameters => Element<IParameterDataPrototype>("Target"),
                VariableTargetType.ModeSwitchGroup => Element<IModeDeclarationGroupPrototype>("Target"),
                VariableTargetType.OperationArg => Element<IArgumentDataPrototype>("Target"),
                _ => Element<IVariableDataPrototype>("Target"),
            };

            Assert.True(naming.TryGenerateVariableName(Instance(target), targetType, out var name));
            Assert.Equal(expected, name);
        }

        [Fact]
        public void UserPatternFromSettingsIsUsedAndUnknownMacrosOrNonInstancesFail()
        {
            var instance = Instance(Element<IVariableDataPrototype>("De1"));
            // A copy of the default configuration with only DataElement replaced, giving
            // "SwcType_De1".
            Settings.Default.VariableNamingConfiguration = new VariableNamingConfiguration(Settings.Default.DefaultNamingConfiguration) { DataElement = "<SwcT>_<De>" };
            Assert.Equal("SwcType_De1", naming.GenerateVariableName(instance, VariableTargetType.DataElement));

            Settings.Default.VariableNamingConfiguration.DataElement = "<Swc>_<Pim>";
            // The <Pim> macro has no value for a data element, so generation fails and the out
            // name is null.
            Assert.False(naming.TryGenerateVariableName(instance, VariableTargetType.DataElement, out var name));
            Assert.Null(name);
            // Passing the instance reference instead of the flat instance also fails.
            Assert.False(naming.TryGenerateVariableName(instance.UpstreamReferenceIref.Value, VariableTargetType.DataElement, out _));
        }

        [Fact]
        public void UnresolvedReferencesGiveTheMacroName()
        {
            // With no target and no SWC type, the missing parts fall back to the macro names "De",
            // "SwcT" and "Par".
            var instance = Instance(null);
            ((ISwComponentPrototype)instance.UpstreamReferenceIref.Value.ContextElementRef[0]).TypeTref.Set(null);

            Assert.Equal("Swc1_PortA_De", naming.GenerateVariableName(instance, VariableTargetType.DataElement));
            Assert.Equal("SwcT_CalPrm_Par", naming.GenerateVariableName(instance, VariableTargetType.SharedParameters));
        }

        [Fact]
        public void LongNamesAreShortenedTo128CharactersOrRefused()
        {
            // 60 + 40 + 40 characters plus separators exceed 128, so the name must be shortened;
            // it still begins with the prototype's "s" run.
            var instance = Instance(Element<IVariableDataPrototype>(new string('d', 40)), new string('s', 60), new string('p', 40));

            Assert.True(naming.TryGenerateVariableName(instance, VariableTargetType.DataElement, out var name));
            Assert.True(name.Length <= 128, $"{name.Length} characters");
            Assert.StartsWith("sss", name);

            // only the macros may be shortened, and these cannot give enough
            Settings.Default.VariableNamingConfiguration = new VariableNamingConfiguration(Settings.Default.DefaultNamingConfiguration) { DataElement = "<De>_" + new string('x', 130) };
            // The 130 literal characters alone exceed 128, so shortening the macros cannot help
            // and the result is null.
            Assert.Null(naming.GenerateVariableName(Instance(Element<IVariableDataPrototype>("De1")), VariableTargetType.DataElement));
        }
    }
}
