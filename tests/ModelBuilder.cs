using torneTec.SystemDesk.Components;
using torneTec.SystemDesk.DomainModel.AUTOSAR.AsamHdo.BaseTypes;
using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.ImplementationDataTypes;
using torneTec.SystemDesk.DomainModel.AUTOSAR.DataDictionary;
using torneTec.SystemDesk.DomainModel.AUTOSAR.GenericStructure.GeneralTemplateClasses;
using torneTec.SystemDesk.DomainModel.AUTOSAR.SWComponentTemplate.Components;
using torneTec.SystemDesk.DomainModel.AUTOSAR.SWComponentTemplate.Datatype;
using torneTec.SystemDesk.DomainModel.AUTOSAR.SWComponentTemplate.SwcImplementation;
using torneTec.SystemDesk.DomainModel.AUTOSAR.SWComponentTemplate.SwcInternalBehavior;
using torneTec.SystemDesk.DomainModel.EntityFoundation.Core;

namespace VariableDescriptionServices.Tests
{
    /// <summary>Builds small models in a fresh active project: data types, a SWC with behaviour and implementation.</summary>
    internal class ModelBuilder
    {
        public ModelBuilder()
        {
            var project = new Project("Test", "Test.sdp");
            ProjectManagerComponentAccess.ProjectManager.ActiveProject = project;
            Types = project.RootAUTOSAR.Value.GetOrCreateArPackage("/Types");
            var swcs = project.RootAUTOSAR.Value.GetOrCreateArPackage("/Swcs");
            var swc = swcs.Elements.AddNew<IApplicationSwComponentType>();
            swc.ShortName.Set("Swc");
            Behavior = swc.InternalBehaviors.AddNew();
            Behavior.ShortName.Set("Ib");
            Implementation = swcs.Elements.AddNew<ISwcImplementation>();
            Implementation.ShortName.Set("Impl");
            Implementation.BehaviorRef.Set(Behavior);
            UInt8 = Value("UInt8", 8, "NONE");
            SInt16 = Value("SInt16", 16, "2C");
        }

        public IARPackage Types { get; }

        public ISwcInternalBehavior Behavior { get; }

        public ISwcImplementation Implementation { get; }

        public IImplementationDataType UInt8 { get; }

        public IImplementationDataType SInt16 { get; }

        public IImplementationDataType Idt(string name, string category)
        {
            var type = Types.Elements.AddNew<IImplementationDataType>();
            type.ShortName.Set(name);
            type.Category.Set(category);
            return type;
        }

        public IImplementationDataType Value(string name, uint size, string encoding)
        {
            var baseType = Types.Elements.AddNew<ISwBaseType>();
            baseType.ShortName.Set(name.ToLowerInvariant());
            baseType.BaseTypeSize.Set(size);
            baseType.BaseTypeEncoding.Set(encoding);
            var type = Idt(name, "VALUE");
            type.SwDataDefProps.SetNew().SwDataDefPropsVariants.AddNew().BaseTypeRef.Set(baseType);
            return type;
        }

        /// <summary>A sub-element; with a referenced type it is a TYPE_REFERENCE.</summary>
        public IImplementationDataTypeElement Element(IImplementationDataTypeContent owner, string name, IImplementationDataType reference = null, string category = "TYPE_REFERENCE", uint arraySize = 0)
        {
            var element = owner.SubElements.AddNew();
            element.ShortName.Set(name);
            element.Category.Set(category);
            element.ArraySize.Set(arraySize);
            element.SwDataDefProps.SetNew().SwDataDefPropsVariants.AddNew().ImplementationDataTypeRef.Set(reference);
            return element;
        }

        /// <summary>An array type of <paramref name="sizes"/> dimensions (outermost first) of the element type.</summary>
        public IImplementationDataType Array(string name, IImplementationDataType elementType, params uint[] sizes)
        {
            var array = Idt(name, "ARRAY");
            IImplementationDataTypeContent owner = array;
            for (var index = 0; index < sizes.Length - 1; index++)
            {
                owner = Element(owner, "Dim" + index, null, "ARRAY", sizes[index]);
            }
            Element(owner, "Element", elementType, arraySize: sizes.Last());
            return array;
        }

        public IApplicationDataType Adt(string name, string category, IImplementationDataType mappedTo)
        {
            var adt = Types.Elements.AddNew<IApplicationDataType>();
            adt.ShortName.Set(name);
            adt.Category.Set(category);
            if (mappedTo != null)
            {
                var mappingSet = Behavior.DataTypeMappingRefs.FirstOrDefault();
                if (mappingSet == null)
                {
                    mappingSet = Types.Elements.AddNew<IDataTypeMappingSet>();
                    Behavior.DataTypeMappingRefs.Add(mappingSet);
                }
                var map = mappingSet.DataTypeMaps.AddNew();
                map.ApplicationDataTypeRef.Set(adt);
                map.ImplementationDataTypeRef.Set(mappedTo);
            }
            return adt;
        }

        public IVariableDataPrototype StaticMemory(string name, IARElement type, SwCalibrationAccessEnum access = SwCalibrationAccessEnum.ReadOnly)
            => Memory(Behavior.StaticMemorys.AddNew(), name, type, access);

        public IParameterDataPrototype ConstantMemory(string name, IARElement type, SwCalibrationAccessEnum access = SwCalibrationAccessEnum.ReadWrite)
            => Memory(Behavior.ConstantMemorys.AddNew(), name, type, access);

        private static T Memory<T>(T memory, string name, IARElement type, SwCalibrationAccessEnum access) where T : IAutosarDataPrototype
        {
            memory.ShortName.Set(name);
            memory.TypeTref.Set(type);
            memory.SwDataDefProps.SetNew().SwDataDefPropsVariants.AddNew().SwCalibrationAccess.Set(access);
            return memory;
        }
    }
}
