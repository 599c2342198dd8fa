// Stand-in for the host SystemDesk's software-system helpers (torneTec.SystemDesk.DomainModel.SoftwareSystemHelper):
// base types of data types, implementation data type navigation (type references, array elements),
// and the resulting (merged) SwDataDefProps of a data prototype and its types.
using System.Collections;
using torneTec.SystemDesk.DomainModel.AUTOSAR.AsamHdo.BaseTypes;
using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.ImplementationDataTypes;
using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.MeasurementCalibrationSupport;
using torneTec.SystemDesk.DomainModel.AUTOSAR.DataDictionary;
using torneTec.SystemDesk.DomainModel.EntityFoundation.Core;
using torneTec.SystemDesk.DomainModel.EntityFoundation.EntityDescriptors;

namespace torneTec.SystemDesk.DomainModel.SoftwareSystemHelper
{
    public enum BaseTypeEnum
    {
        UNDEFINED, BOOLEAN, FLOAT32_IEEE, FLOAT64_IEEE, SINT8, SINT16, SINT32, SINT64, UINT8, UINT16, UINT32, UINT64
    }
}

namespace torneTec.SystemDesk.DomainModel.SoftwareSystemHelper.CommonStructure.ImplementationDataType
{
    public static class ImplementationDataTypeExtensions
    {
        /// <summary>The type a TYPE_REFERENCE refers to (one step), null when unset.</summary>
        public static IImplementationDataTypeContent GetTypeReference(this IImplementationDataTypeContent dataType)
            => FirstVariant(dataType)?.ImplementationDataTypeRef.Value;

        /// <summary>Follows TYPE_REFERENCEs to a type of another category; null when a reference is unset,
        /// the type itself when the references form a cycle.</summary>
        public static IImplementationDataTypeContent ResolveReference(this IImplementationDataTypeContent dataType)
        {
            var visited = new HashSet<IImplementationDataTypeContent>();
            var current = dataType;
            while (current != null && current.Category.Value == "TYPE_REFERENCE")
            {
                if (!visited.Add(current))
                {
                    return dataType;
                }
                current = current.GetTypeReference();
            }
            return current;
        }

        /// <summary>The element of an ARRAY (its first sub-element).</summary>
        public static IImplementationDataTypeElement GetArrayElement(this IImplementationDataTypeContent dataType)
            => dataType.SubElements.FirstOrDefault();

        /// <summary>STRUCTURE, UNION and ARRAY types are composite (after resolving type references).</summary>
        public static bool IsComposite(this IImplementationDataTypeContent dataType)
        {
            var category = dataType.ResolveReference()?.Category.Value;
            return category == "STRUCTURE" || category == "UNION" || category == "ARRAY";
        }

        /// <summary>The base type of a VALUE type (after resolving type references), from its encoding and size.</summary>
        public static BaseTypeEnum GetBaseTypeEnum(this IImplementationDataTypeContent dataType)
        {
            ISwBaseType baseType = FirstVariant(dataType.ResolveReference())?.BaseTypeRef.Value;
            var size = baseType?.BaseTypeSize.Value;
            switch (baseType?.BaseTypeEncoding.Value)
            {
                case "BOOLEAN":
                    return BaseTypeEnum.BOOLEAN;
                case "IEEE754":
                    return size == 32 ? BaseTypeEnum.FLOAT32_IEEE : size == 64 ? BaseTypeEnum.FLOAT64_IEEE : BaseTypeEnum.UNDEFINED;
                case "2C":
                    return size == 8 ? BaseTypeEnum.SINT8 : size == 16 ? BaseTypeEnum.SINT16 : size == 32 ? BaseTypeEnum.SINT32 : size == 64 ? BaseTypeEnum.SINT64 : BaseTypeEnum.UNDEFINED;
                case "NONE":
                    return size == 8 ? BaseTypeEnum.UINT8 : size == 16 ? BaseTypeEnum.UINT16 : size == 32 ? BaseTypeEnum.UINT32 : size == 64 ? BaseTypeEnum.UINT64 : BaseTypeEnum.UNDEFINED;
                default:
                    return BaseTypeEnum.UNDEFINED;
            }
        }

        private static ISwDataDefPropsConditional FirstVariant(IImplementationDataTypeContent dataType)
            => dataType?.SwDataDefProps.Value?.SwDataDefPropsVariants.FirstOrDefault();
    }
}

namespace torneTec.SystemDesk.DomainModel.SoftwareSystemHelper.SwDataDefProps
{
    /// <summary>The SwDataDefProps that apply to a data prototype or type, most specific first.</summary>
    public interface ISwDataDefPropsHelper
    {
        IList<ISwDataDefPropsConditional> Sources { get; }
    }

    public class SwDataDefPropsHelper : ISwDataDefPropsHelper
    {
        public SwDataDefPropsHelper(IEnumerable<ISwDataDefPropsConditional> sources)
        {
            Sources = sources.Where(s => s != null).ToList();
        }

        public IList<ISwDataDefPropsConditional> Sources { get; }
    }

    public static class SwDataDefPropsExtensions
    {
        /// <summary>
        /// Sets the instance's ResultingProperties to one variant holding, per property, the value of the most specific
        /// source that has one; owned parts (e.g. the calprm axis set) are copied, merged from all sources that have one
        /// of the same kind, calprm axes by their SwAxisIndex (e.g. a type's COM_AXIS with its instantiation's parameter).
        /// </summary>
        public static void SetResultingPropertiesCopy(this IMcDataInstance instance, ISwDataDefPropsHelper props)
            => Merge(instance.ResultingProperties.SetNew().SwDataDefPropsVariants.AddNew(), props.Sources.Cast<IBaseElement>().ToList());

        private static void Merge(IBaseElement target, IList<IBaseElement> sources)
        {
            var type = ModelFactory.StateOf(target).Type;
            foreach (var property in new[] { type }.Concat(type.GetInterfaces()).SelectMany(t => t.GetProperties())
                .Where(p => typeof(IBaseDescriptor).IsAssignableFrom(p.PropertyType)))
            {
                var to = property.GetValue(target);
                if (to is IList list)
                {
                    var lists = sources.Select(s => ((IList)property.GetValue(s)).Cast<object>().ToList()).Where(l => l.Count > 0).ToList();
                    var groups = lists.SelectMany(l => l).All(item => item is ISwCalprmAxis)
                        ? lists.AsEnumerable().Reverse().SelectMany(l => l).GroupBy(axis => ((ISwCalprmAxis)axis).SwAxisIndex.Value).Select(g => g.Reverse().ToList())
                        : lists.Take(1).SelectMany(l => l).Select(item => new List<object> { item });
                    foreach (var parts in groups.ToList())
                    {
                        list.Add(Part(parts, sources, target));
                    }
                }
                else
                {
                    var values = sources.Select(s => ValueOf(property.GetValue(s))).Where(v => v != null).ToList();
                    if (values.Count > 0)
                    {
                        SetValue(to, Part(values, sources, target));
                    }
                }
            }
        }

        /// <summary>A value as it is; an owned part as a copy merged from the parts of its kind.</summary>
        private static object Part(IList<object> parts, IList<IBaseElement> sources, IBaseElement owner)
        {
            if (!(parts[0] is IBaseElement part && sources.Contains(part.Owner)))
            {
                return parts[0];
            }
            var kind = ModelFactory.StateOf(part).Type;
            var copy = (IBaseElement)ModelFactory.Create(kind, owner);
            Merge(copy, parts.OfType<IBaseElement>().Where(p => ModelFactory.StateOf(p).Type == kind).ToList());
            return copy;
        }

        private static object ValueOf(object descriptor) => descriptor?.GetType().GetProperty("Value")?.GetValue(descriptor);

        private static void SetValue(object descriptor, object value) => descriptor.GetType().GetMethod("Set").Invoke(descriptor, new[] { value });
    }
}
