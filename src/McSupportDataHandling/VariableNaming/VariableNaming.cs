/*
 * Builds variable names for flat instances from naming templates, with one template per target
 * type, and each template contains macros. TryGenerateVariableName takes the template for the
 * target type from the stored configuration, or from the default configuration if none is stored.
 * It collects the identifiable elements along the instance's upstream instance reference, adds the
 * type of each component prototype among them, and gets macros bound to those elements from
 * CreateRealMacros. The IMacroReplacer service expands the template. If the result is longer than
 * Helper.IdentifierMaximumLength, every macro value is cut by a growing number of characters and
 * the template is expanded again, until the name fits or stops getting shorter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using torneTec.SystemDesk.Components.VariableDescriptionServices.McSupportDataHandling.Preferences;
using torneTec.SystemDesk.Components.VariableDescriptionServices.Properties;
using torneTec.SystemDesk.Core;
using torneTec.SystemDesk.Core.Enumerations;
using torneTec.SystemDesk.Core.Macros;
using torneTec.SystemDesk.Core.Services;
using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.FlatMap;
using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.InternalBehavior;
using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.ModeDeclaration;
using torneTec.SystemDesk.DomainModel.AUTOSAR.GenericStructure.GeneralTemplateClasses;
using torneTec.SystemDesk.DomainModel.AUTOSAR.SWComponentTemplate.Components;
using torneTec.SystemDesk.DomainModel.AUTOSAR.SWComponentTemplate.Composition;
using torneTec.SystemDesk.DomainModel.AUTOSAR.SWComponentTemplate.Datatype;
using torneTec.SystemDesk.DomainModel.AUTOSAR.SWComponentTemplate.PortInterface;
using torneTec.SystemDesk.DomainModel.EntityFoundation.EntityDescriptors;

namespace torneTec.SystemDesk.Components.VariableDescriptionServices.McSupportDataHandling.VariableNaming
{
    /// <summary>
    /// The class holds no instance state: all tables are static and the settings are read on every
    /// call, so a change to the stored configuration affects the next generated name.
    /// </summary>
    class VariableNaming : IVariableNamingService
    {

        // macros
        public static readonly Macro SwcMacro = new Macro("Swc", Properties.Resources.MacroDescription_Swc, () => "Swc");
        public static readonly Macro SwcTypeMacro = new Macro("SwcT", Properties.Resources.MacroDescription_SwcT, () => "SwcT");
        public static readonly Macro PortMacro = new Macro("Port", Properties.Resources.MacroDescription_Port, () => "Port");
        public static readonly Macro OperationMacro = new Macro("Op", Properties.Resources.MacroDescription_Operation, () => "Op");
        public static readonly Macro ArgumentMacro = new Macro("Arg", Properties.Resources.MacroDescription_Argument, () => "Arg");
        public static readonly Macro DataElementMacro =
            new Macro("De", Properties.Resources.MacroDescription_DataElement, () => "De");
        public static readonly Macro NvDataElementMacro =
            new Macro("Nv", Properties.Resources.MacroDescription_NvDataElement, () => "Nv");
        public static readonly Macro ModeMacro = new Macro("Mode", Properties.Resources.MacroDescription_ModeDeclaration, () => "Mode");
        public static readonly Macro ParameterMacro = new Macro("Par", Properties.Resources.MacroDescription_Parameter, () => "Par");
        public static readonly Macro BehaviorMacro = new Macro("Ib", Properties.Resources.MacroDescription_Behavior, () => "Ib");
        public static readonly Macro IrvMacro = new Macro("Irv", Properties.Resources.MacroDescription_InterrunnableVar, () => "Irv");
        public static readonly Macro PimMacro = new Macro("Pim", Properties.Resources.MacroDescription_PerInstanceMemory, () => "Pim");

        /// <summary>
        /// Name generation below does not consult this list; CreateRealMacros builds its macros
        /// only from ValidMacros.
        /// </summary>
        public static readonly List<Macro> AvailableMacros = new List<Macro>
        {
            SwcMacro,
            SwcTypeMacro,
            PortMacro,
            OperationMacro,
            ArgumentMacro,
            DataElementMacro,
            NvDataElementMacro,
            ModeMacro,
            ParameterMacro,
            BehaviorMacro,
            IrvMacro,
            PimMacro
        };

        // mapping from macro to used arxml metamodel class
        private static readonly Dictionary<string, Type> MacroToArType = new Dictionary<string, Type>
        {
            {SwcMacro.Name, typeof(ISwComponentPrototype)},
            {SwcTypeMacro.Name, typeof(ISwComponentType)},
            {PortMacro.Name, typeof(IPortPrototype)},
            {DataElementMacro.Name, typeof(IVariableDataPrototype)},
            {ModeMacro.Name, typeof(IModeDeclarationGroupPrototype)},
            {ParameterMacro.Name, typeof(IParameterDataPrototype)},
            {NvDataElementMacro.Name, typeof(IVariableDataPrototype)},
            {OperationMacro.Name, typeof(IClientServerOperation)},
            {ArgumentMacro.Name, typeof(IArgumentDataPrototype)},
            {BehaviorMacro.Name, typeof(IInternalBehavior)},
            {IrvMacro.Name, typeof(IVariableDataPrototype)},
            {PimMacro.Name, typeof(IVariableDataPrototype)}
        };

        // mapping from variable target type to variable naming configuration property name
        private static readonly Dictionary<VariableTargetType, string> keyMapping =
            new Dictionary<VariableTargetType, string>
            {
                {VariableTargetType.DataElement, "DataElement"},
                {VariableTargetType.NvDataElement, "NvDataElement"},
                {VariableTargetType.ParameterElement, "ParameterElement"},
                {VariableTargetType.SharedParameters, "SharedParameters"},
                {VariableTargetType.PerInstanceParameters, "PerInstanceParameters"},
                {VariableTargetType.ModeSwitchGroup, "ModeSwitchGroup"},
                {VariableTargetType.OperationArg, "OperationArg"},
                {VariableTargetType.InterrunnableVar, "InterrunnableVar"},
                {VariableTargetType.PerInstanceMemory, "PerInstanceMemory"}
            };

        /// <summary>
        /// The keys are the values in keyMapping, which match the VariableNamingConfiguration
        /// property names. Each array lists the macros that a template for that target can resolve,
        /// and its length is the divisor in the shortening step, for example 4 for DataElement.
        /// </summary>
        public static Dictionary<string, IEnumerable<Macro>> ValidMacros = new Dictionary<string, IEnumerable<Macro>>
        {
            {"DataElement", new[] {SwcMacro, SwcTypeMacro, PortMacro, DataElementMacro}},
            {"NvDataElement", new[] {SwcMacro, SwcTypeMacro, PortMacro, NvDataElementMacro}},
            {"ModeSwitchGroup", new[] {SwcMacro, SwcTypeMacro, PortMacro, ModeMacro}},
            {"ParameterElement", new[] {SwcMacro, SwcTypeMacro, PortMacro, ParameterMacro}},
            {"SharedParameters", new[] {SwcMacro, SwcTypeMacro, ParameterMacro}},
            {"PerInstanceParameters", new[] {SwcMacro, SwcTypeMacro, ParameterMacro}},
            {"OperationArg", new[] {SwcMacro, SwcTypeMacro, PortMacro, OperationMacro, ArgumentMacro}},
            {"InterrunnableVar", new[] {SwcMacro, SwcTypeMacro, BehaviorMacro, IrvMacro}},
            {"PerInstanceMemory", new[] {SwcMacro, SwcTypeMacro, BehaviorMacro, PimMacro}}
        };

        /// <summary>
        /// Returns the generated name, or null when generation fails; the success flag is
        /// discarded.
        /// </summary>
        public string GenerateVariableName(object instance, VariableTargetType targetType)
        {
            string res;
            TryGenerateVariableName(instance, targetType, out res);
            return res;
        }

        public bool TryGenerateVariableName(object instance, VariableTargetType targetType, out string name)
        {
            name = null;

            // Only flat instance descriptors can be named; any other input fails and name stays
            // null.
            if (!(instance is IFlatInstanceDescriptor instanceDescriptor))
            {
                return false;
            }

            // The default configuration is used only when no user configuration has been stored.
            var config = Settings.Default.VariableNamingConfiguration ?? Settings.Default.DefaultNamingConfiguration;

            string namingConfiguration;
            switch (targetType)
            {
                case VariableTargetType.DataElement:
                    namingConfiguration = config.DataElement;
                    break;
                case VariableTargetType.NvDataElement:
                    namingConfiguration = config.NvDataElement;
                    break;
                case VariableTargetType.ParameterElement:
                    namingConfiguration = config.ParameterElement;
                    break;
                case VariableTargetType.SharedParameters:
                    namingConfiguration = config.SharedParameters;
                    break;
                case VariableTargetType.PerInstanceParameters:
                    namingConfiguration = config.PerInstanceParameters;
                    break;
                case VariableTargetType.ModeSwitchGroup:
                    namingConfiguration = config.ModeSwitchGroup;
                    break;
                case VariableTargetType.OperationArg:
                    namingConfiguration = config.OperationArg;
                    break;
                case VariableTargetType.InterrunnableVar:
                    namingConfiguration = config.InterrunnableVar;
                    break;
                case VariableTargetType.PerInstanceMemory:
                    namingConfiguration = config.PerInstanceMemory;
                    break;
                // A target type with no template property fails here, before the instance
                // reference is inspected.
                default:
                    return false;
            }

            // Without an upstream instance reference there are no elements to resolve macros from.
            if (instanceDescriptor.UpstreamReferenceIref.Value == null)
            {
                return false;
            }

            // Context elements come first and the target comes last. Because CreateRealMacros
            // takes the last matching element for each macro, the target wins over any context
            // element that implements the same interface.
            var elements = instanceDescriptor.UpstreamReferenceIref.Value.ContextElementRef.OfType<IIdentifiable>().ToList();
            elements.Add(instanceDescriptor.UpstreamReferenceIref.Value.TargetRef.Value);

            // The loop iterates over a copy because it appends to elements while running. Each
            // component prototype adds its component type, so the SwcT macro can resolve.
            foreach (var element in elements.ToList())
            {
                if (element is ISwComponentPrototype swComponentPrototype)
                {
                    elements.Add(swComponentPrototype.TypeTref.Value);
                }
            }

            // The macros are materialized into a list so that the Count call in the shortening
            // loop does not re-run the iterator.
            IEnumerable<Macro> realMacros = CreateRealMacros(targetType, elements).ToList();

            // replace macros
            var macroReplacer = ServiceProvider.TryGetService<IMacroReplacer>();
            // The result converts to bool to report success and carries the expanded string in
            // Value.
            var nameResult = macroReplacer.ReplaceMacros(namingConfiguration, realMacros);

            if (nameResult)
            {
                name = nameResult.Value;
            }

            // check if length exceeds limit
            var shortenLen = 0;
            // If the first expansion failed, name is still null and shortening is skipped.
            while (name != null && name.Length > Helper.Helper.IdentifierMaximumLength)
            {
                // shorten referenced entityNames until matching the limit
                var longName = name;
                // The cut grows by the excess length divided by the number of macros, rounded up.
                // For example, a name 12 characters over the limit with 4 macros raises shortenLen
                // by 3. Later passes add to this amount, so the cuts accumulate.
                shortenLen += (int)Math.Ceiling((double)(name.Length - Helper.Helper.IdentifierMaximumLength) / realMacros.Count());
                // The macros are rebuilt from the same elements with the larger cut, and each
                // value is trimmed on its own.
                realMacros = CreateRealMacros(targetType, elements, shortenLen);

                // replace macros again
                nameResult = macroReplacer.ReplaceMacros(namingConfiguration, realMacros);

                if (nameResult)
                {
                    name = nameResult.Value;
                }

                // Generation fails when a pass produces no shorter name, for example when every
                // value is already at most shortenLen characters long and so is kept whole. This
                // keeps the loop from running forever.
                if (name.Length >= longName.Length)
                {
                    name = null; // the macros cannot be shortened enough
                    return false;
                }
            }

                // The replacer result converts to the returned bool; after shortening, it reflects
                // the last expansion.
                return nameResult;
        }

        /// <summary>
        /// Yields one macro for each valid macro of the target type. Each one resolves to the short
        /// name of the last element that implements the macro's model interface, or to the static
        /// macro's own text, such as "Swc", when no element matches.
        /// </summary>
        private IEnumerable<Macro> CreateRealMacros(VariableTargetType targetType, List<IIdentifiable> elements, int shortenLen = 0)
        {
            // If the mapped property name has no entry in ValidMacros, no macros are yielded.
            if (ValidMacros.TryGetValue(keyMapping[targetType], out var macros))
            {
                foreach (var macro in macros)
                {
                    var type = MacroToArType[macro.Name];
                    // The match checks every interface the runtime type implements. De, Nv, Irv
                    // and Pim all map to IVariableDataPrototype, so they all resolve to the same
                    // last matching element.
                    var entity = elements.LastOrDefault(e => e != null && e.GetType().GetInterfaces().Contains(type));
                    yield return new Macro(macro.Name, "",
                        () =>
                        {
                            // The element is chosen when the macro is yielded, but its short name
                            // is read only when the replacer invokes the macro.
                            var macroString = entity?.ShortName.Value ?? macro.MacroResolveFunc();
                            // This cuts characters from the end: with shortenLen 3, "EngineSpeed"
                            // (11 characters) becomes "EngineSp". A value of 3 characters or fewer
                            // is kept whole.
                            return shortenLen > 0 && macroString.Length > shortenLen ? macroString.Remove(macroString.Length - shortenLen) : macroString;
                        });
                }
            }
        }
    }
}
