// Stand-in for the host SystemDesk's BSW plug-in base (torneTec.SystemDesk.BSWPluginBase): the DataTypeHelper
// that resolves a data prototype's implementation data type (directly or through the internal behaviour's
// data type mappings) and walks its array sizes and sub-elements; the SwDataDefProps that apply to a prototype.
using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.ImplementationDataTypes;
using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.InternalBehavior;
using torneTec.SystemDesk.DomainModel.AUTOSAR.SWComponentTemplate.Datatype;
using torneTec.SystemDesk.DomainModel.AUTOSAR.SWComponentTemplate.SwcInternalBehavior;
using torneTec.SystemDesk.DomainModel.SoftwareSystemHelper.CommonStructure.ImplementationDataType;
using torneTec.SystemDesk.DomainModel.SoftwareSystemHelper.SwDataDefProps;

namespace torneTec.SystemDesk.BSWPluginBase
{
    /// <summary>The size of one array dimension.</summary>
    public class ArraySizeInfo
    {
        public ArraySizeInfo(uint arraySize)
        {
            ArraySize = arraySize;
        }

        public uint ArraySize { get; }
    }
}

namespace torneTec.SystemDesk.BSWPluginBase.DataTypeHelper
{
    public class DataTypeHelper
    {
        /// <summary>The types of a data prototype: its type reference, an application data type mapped to an
        /// implementation data type by the internal behaviour's data type mapping sets when <paramref name="useDataTypeMappings"/>.</summary>
        public DataTypeHelper(IAutosarDataPrototype dataPrototype, IInternalBehavior internalBehavior, bool useDataTypeMappings)
        {
            AutosarDataPrototype = dataPrototype;
            InternalBehavior = internalBehavior;
            var type = dataPrototype?.TypeTref.Value;
            ApplicationDataType = type as IApplicationDataType;
            ImplementationDataType = type as IImplementationDataType;
            if (ApplicationDataType != null && useDataTypeMappings && internalBehavior != null)
            {
                ImplementationDataType = internalBehavior.DataTypeMappingRefs.SelectMany(set => set.DataTypeMaps)
                    .FirstOrDefault(map => map.ApplicationDataTypeRef.Value == ApplicationDataType)?.ImplementationDataTypeRef.Value;
            }
        }

        public DataTypeHelper(IInternalBehavior internalBehavior, IImplementationDataTypeContent implementationDataType, IApplicationDataType applicationDataType)
        {
            InternalBehavior = internalBehavior;
            ImplementationDataType = implementationDataType;
            ApplicationDataType = applicationDataType;
        }

        public IAutosarDataPrototype AutosarDataPrototype { get; }

        public IInternalBehavior InternalBehavior { get; }

        public IApplicationDataType ApplicationDataType { get; }

        /// <summary>The implementation data type (or element) as referenced, type references not resolved.</summary>
        public IImplementationDataTypeContent ImplementationDataType { get; }

        /// <summary>The implementation data type with type references resolved.</summary>
        public IImplementationDataTypeContent ResultingImplementationDataType => ImplementationDataType?.ResolveReference();

        /// <summary>The category of the resulting implementation data type.</summary>
        public string Category => ResultingImplementationDataType?.Category.Value;

        /// <summary>The sizes of the dimensions of an ARRAY, outermost first (nested arrays and referenced arrays).</summary>
        public IEnumerable<ArraySizeInfo> ArraySizes
        {
            get
            {
                var sizes = new List<ArraySizeInfo>();
                var array = ResultingImplementationDataType;
                while (array?.Category.Value == "ARRAY" && array.GetArrayElement() is IImplementationDataTypeElement element)
                {
                    sizes.Add(new ArraySizeInfo(element.ArraySize.Value));
                    array = element.ResolveReference();
                }
                return sizes;
            }
        }

        /// <summary>The members of a STRUCTURE or UNION, the element of an ARRAY.</summary>
        public IEnumerable<DataTypeHelper> SubElements
        {
            get
            {
                var type = ResultingImplementationDataType;
                switch (type?.Category.Value)
                {
                    case "STRUCTURE":
                    case "UNION":
                        return type.SubElements.Select(e => new DataTypeHelper(InternalBehavior, e, null)).ToList();
                    case "ARRAY":
                        return type.SubElements.Take(1).Select(e => new DataTypeHelper(InternalBehavior, e, null)).ToList();
                    default:
                        return Enumerable.Empty<DataTypeHelper>();
                }
            }
        }

        /// <summary>The SwDataDefProps that apply: the behaviour's instantiation data def props of the prototype, the prototype's,
        /// the implementation data type's, the application data type's.</summary>
        public ISwDataDefPropsHelper GetResultingSwDataDefProps()
            => new SwDataDefPropsHelper(((InternalBehavior as ISwcInternalBehavior)?.InstantiationDataDefPropss ?? Enumerable.Empty<IInstantiationDataDefProps>())
                .Where(i => AutosarDataPrototype != null && i.ParameterInstance.Value?.LocalParameterRef.Value == (object)AutosarDataPrototype).Select(i => i.SwDataDefProps.Value)
                .Concat(new[] { AutosarDataPrototype?.SwDataDefProps.Value, ImplementationDataType?.SwDataDefProps.Value, ResultingImplementationDataType?.SwDataDefProps.Value, ApplicationDataType?.SwDataDefProps.Value })
                .Where(p => p != null).SelectMany(p => p.SwDataDefPropsVariants).Distinct());
    }
}
