// The example's demo project: an ECU configuration whose system holds one
// application SWC type with an internal behaviour and an implementation, plus a VEcu implementation with one
// classic VEcu of that ECU configuration. The internal behaviour holds StaticMemorys and ConstantMemorys typed
// by implementation data types (a scalar, an array, a structure), so that McSupport generation yields
// instances, sub-elements and address formulas.
using torneTec.SystemDesk.Components;
using torneTec.SystemDesk.DomainModel.AUTOSAR.AsamHdo.BaseTypes;
using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.ImplementationDataTypes;
using torneTec.SystemDesk.DomainModel.AUTOSAR.DataDictionary;
using torneTec.SystemDesk.DomainModel.AUTOSAR.GenericStructure.GeneralTemplateClasses;
using torneTec.SystemDesk.DomainModel.AUTOSAR.SWComponentTemplate.Components;
using torneTec.SystemDesk.DomainModel.AUTOSAR.SWComponentTemplate.Composition;
using torneTec.SystemDesk.DomainModel.AUTOSAR.SWComponentTemplate.Datatype;
using torneTec.SystemDesk.DomainModel.AUTOSAR.SWComponentTemplate.SwcImplementation;
using torneTec.SystemDesk.DomainModel.AUTOSAR.SWComponentTemplate.SwcInternalBehavior;
using torneTec.SystemDesk.DomainModel.AUTOSAR.SystemTemplate;
using torneTec.SystemDesk.DomainModel.EntityFoundation.Core;
using torneTec.SystemDesk.DomainModel.VEcu;
using torneTec.SystemDesk.DomainModel.VEcu.General;

namespace Host
{
    internal static class DemoProject
    {
        /// <summary>Builds the demo project in the active project of the ProjectManager.</summary>
        public static void Build()
        {
            // Build reads the project from
            // ProjectManagerComponentAccess.ProjectManager.ActiveProject, so the host must set an
            // active project before calling it. Both the AUTOSAR root and the project-level lists
            // EcuConfigurations and VEcuImplementations are filled below.
            var project = ProjectManagerComponentAccess.ProjectManager.ActiveProject;
            var root = project.RootAUTOSAR.Value;

            // The data types come first because the sub-elements and memories below reference
            // them. Value wraps each base type in a VALUE implementation data type: UInt8 on an
            // 8-sized "NONE" base type and SInt16 on a 16-sized "2C" base type.
            var types = root.GetOrCreateArPackage("/Demo/DataTypes");
            var uint8 = Value(types, "UInt8", BaseType(types, "uint8", 8, "NONE"));
            var sint16 = Value(types, "SInt16", BaseType(types, "sint16", 16, "2C"));
            var samples = Idt(types, "Samples_4", "ARRAY");
            // Samples_4 is an ARRAY with one sub-element, Sample, that references UInt8. Element
            // returns the sub-element so that its ArraySize can be set to 4 here, which describes
            // four UInt8 entries.
            Element(samples, "Sample", "TYPE_REFERENCE", uint8).ArraySize.Set(4);
            // Sensor is a STRUCTURE whose members are added in this order: Raw (UInt8), then Value
            // (SInt16).
            var sensor = Idt(types, "Sensor", "STRUCTURE");
            Element(sensor, "Raw", "TYPE_REFERENCE", uint8);
            Element(sensor, "Value", "TYPE_REFERENCE", sint16);

            // The implementation is linked to the behaviour through BehaviorRef, not to the SWC
            // type directly. The behaviour is reached from the SWC only through its
            // InternalBehaviors list.
            var swcs = root.GetOrCreateArPackage("/Demo/Swcs");
            var swc = swcs.Elements.AddNew<IApplicationSwComponentType>();
            swc.ShortName.Set("Controller");
            var behaviour = swc.InternalBehaviors.AddNew();
            behaviour.ShortName.Set("ControllerBehavior");
            var implementation = swcs.Elements.AddNew<ISwcImplementation>();
            implementation.ShortName.Set("ControllerImplementation");
            implementation.BehaviorRef.Set(behaviour);

            // The three StaticMemorys cover one scalar, one array and one structure type, all
            // ReadOnly. The two ConstantMemorys use a scalar and an array type and are ReadWrite.
            Memory(behaviour.StaticMemorys.AddNew(), "Speed", uint8, SwCalibrationAccessEnum.ReadOnly);
            Memory(behaviour.StaticMemorys.AddNew(), "History", samples, SwCalibrationAccessEnum.ReadOnly);
            Memory(behaviour.StaticMemorys.AddNew(), "Input", sensor, SwCalibrationAccessEnum.ReadOnly);
            // Memory returns its argument with its concrete type, which lets the call chain on it.
            // Only Gain gets this custom string attribute.
            Memory(behaviour.ConstantMemorys.AddNew(), "Gain", sint16, SwCalibrationAccessEnum.ReadWrite)
                .AddCustomStringAttribute("A2L_SYMBOL_LINK", "CalibrationBlock 2");
            Memory(behaviour.ConstantMemorys.AddNew(), "Limits", samples, SwCalibrationAccessEnum.ReadWrite);

            // Controller_1 is a prototype of the Controller type inside DemoComposition, and the
            // system's root composition references DemoComposition. This chain is what makes the
            // SWC reachable from DemoSystem.
            var systems = root.GetOrCreateArPackage("/Demo/System");
            var composition = systems.Elements.AddNew<ICompositionSwComponentType>();
            composition.ShortName.Set("DemoComposition");
            var prototype = composition.Components.AddNew();
            prototype.ShortName.Set("Controller_1");
            prototype.TypeTref.Set(swc);
            var system = systems.Elements.AddNew<ISystem>();
            system.ShortName.Set("DemoSystem");
            var rootComposition = system.RootSoftwareCompositions.AddNew();
            rootComposition.ShortName.Set("DemoRootComposition");
            rootComposition.SoftwareCompositionTref.Set(composition);

            // The ECU configuration points at DemoSystem through EcuExtractSystemRef, which is how
            // it reaches the SWC and its memories.
            var ecuConfiguration = project.EcuConfigurations.AddNew();
            ecuConfiguration.Name.Set("DemoEcu");
            ecuConfiguration.EcuExtractSystemRef.Set(system);

            // The classic vECU is created with the implementation passed to ModelFactory.Create,
            // then stored both as its VEcu and in ClassicVEcus. VEcuA2LMerger walks ClassicVEcus,
            // and EcuConfigA2LExporter needs EcuConfigurationRef set or it reports an error.
            var vEcuImplementation = project.VEcuImplementations.AddNew();
            vEcuImplementation.Name.Set("DemoVEcuImplementation");
            var vEcu = ModelFactory.Create<IClassicVEcu>(vEcuImplementation);
            vEcu.Name.Set("DemoVEcu");
            vEcu.EcuConfigurationRef.Set(ecuConfiguration);
            vEcuImplementation.VEcu = vEcu;
            vEcuImplementation.ClassicVEcus.Add(vEcu);
        }

        /// <summary>
        /// Creates a base type in the package and sets the size and encoding as given. The size is
        /// 8 or 16 in this file.
        /// </summary>
        private static ISwBaseType BaseType(IARPackage package, string name, uint size, string encoding)
        {
            var baseType = package.Elements.AddNew<ISwBaseType>();
            baseType.ShortName.Set(name);
            baseType.BaseTypeSize.Set(size);
            baseType.BaseTypeEncoding.Set(encoding);
            return baseType;
        }

        /// <summary>
        /// Sets only the short name and category; callers add any SwDataDefProps they need.
        /// </summary>
        private static IImplementationDataType Idt(IARPackage package, string name, string category)
        {
            var type = package.Elements.AddNew<IImplementationDataType>();
            type.ShortName.Set(name);
            type.Category.Set(category);
            return type;
        }

        /// <summary>
        /// Gives the VALUE type new SwDataDefProps with a single variant whose BaseTypeRef is the
        /// base type.
        /// </summary>
        private static IImplementationDataType Value(IARPackage package, string name, ISwBaseType baseType)
        {
            var type = Idt(package, name, "VALUE");
            type.SwDataDefProps.SetNew().SwDataDefPropsVariants.AddNew().BaseTypeRef.Set(baseType);
            return type;
        }

        /// <summary>
        /// Adds a sub-element to the owner and gives it new SwDataDefProps with one variant that
        /// references another implementation data type. The element is returned so callers can set
        /// further properties such as ArraySize.
        /// </summary>
        private static IImplementationDataTypeElement Element(IImplementationDataTypeContent owner, string name, string category, IImplementationDataType reference)
        {
            var element = owner.SubElements.AddNew();
            element.ShortName.Set(name);
            element.Category.Set(category);
            element.SwDataDefProps.SetNew().SwDataDefPropsVariants.AddNew().ImplementationDataTypeRef.Set(reference);
            return element;
        }

        /// <summary>
        /// Generic so that the StaticMemorys and ConstantMemorys elements keep their own type when
        /// returned. Sets the type through TypeTref and puts the calibration access in a new single
        /// SwDataDefProps variant.
        /// </summary>
        private static T Memory<T>(T memory, string name, IImplementationDataType type, SwCalibrationAccessEnum access)
            where T : IAutosarDataPrototype
        {
            memory.ShortName.Set(name);
            memory.TypeTref.Set(type);
            memory.SwDataDefProps.SetNew().SwDataDefPropsVariants.AddNew().SwCalibrationAccess.Set(access);
            return memory;
        }
    }
}
