// Stand-in for the host SystemDesk's AUTOSAR generic structure (packages, referrables, the AUTOSAR root)
// and its project: in-memory, built on the stand-in model of EntityFoundation.cs.
using torneTec.SystemDesk.DomainModel.AUTOSAR.GenericStructure.GeneralTemplateClasses;
using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.FlatMap;
using torneTec.SystemDesk.DomainModel.EntityFoundation.Core;
using torneTec.SystemDesk.DomainModel.EntityFoundation.EntityDescriptors;

namespace torneTec.SystemDesk.DomainModel.AUTOSAR.GenericStructure.GeneralTemplateClasses
{
    /// <summary>
    /// Declares in-memory imitations of the generic AUTOSAR structure, the project, ECU
    /// configurations, instance refs, value variation points and the element behaviour that the
    /// import calls. Project creates its AUTOSAR root when it is constructed and answers queries by
    /// walking ModelFactory.Descendants from that root, filtering either by type or by
    /// AUTOSARPathName, which joins the short names of the element and its referrable ancestors
    /// from the root down. The ModelBehaviour static constructor and the RegisterImportBehaviour
    /// initializer fill ModelFactory's tables of computed properties and methods, keyed by member
    /// name. The limit, constraint-rule and array-element setters create any missing child on first
    /// use, and GetOrCreateArPackage adds each missing package along a slash-separated path.
    /// </summary>
    public interface IARObject : IBaseElement
    {
        IARPackage OwningPackage { get; }

        IAUTOSAR RootAutosar { get; }
    }

    public interface IReferrable : IARObject
    {
        IPrimitiveDescriptor<string> ShortName { get; }

        string AUTOSARPathName { get; }
    }

    public interface IIdentifiable : IReferrable, CommonStructure.FlatMap.AliasNameAssignmentSubtypes.IIdentifiableRef
    {
        IPrimitiveDescriptor<string> SdDescription { get; }
    }

    public interface IARElement : IIdentifiable
    {
    }

    public interface IARPackage : IARElement
    {
        IListDescriptor<IARPackage> ArPackages { get; }

        ArPackageElements Elements { get; }
    }

    public interface IAUTOSAR : IBaseElement
    {
        IListDescriptor<IARPackage> ArPackages { get; }

        IARPackage GetOrCreateArPackage(string path);
    }

    /// <summary>The elements of a package.</summary>
    public class ArPackageElements : ListDescriptor<IARElement>
    {
        public IFlatMap AddNewFlatMap(bool createMandatoryChildren) => AddNew<IFlatMap>();

        public torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.MeasurementCalibrationSupport.IMcFunction AddNewMcFunction(bool createMandatoryChildren = true)
            => AddNew<torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.MeasurementCalibrationSupport.IMcFunction>();

        public torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.McGroups.IMcGroup AddNewMcGroup(bool createMandatoryChildren = true)
            => AddNew<torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.McGroups.IMcGroup>();

        public IAliasNameSet AddNewAliasNameSet(bool createMandatoryChildren = true) => AddNew<IAliasNameSet>();

        public IFlatMap AddNewFlatMap() => AddNew<IFlatMap>();

        public SWComponentTemplate.Datatype.IApplicationPrimitiveDataType AddNewApplicationPrimitiveDataType() => AddNew<SWComponentTemplate.Datatype.IApplicationPrimitiveDataType>();

        public SWComponentTemplate.Datatype.IApplicationArrayDataType AddNewApplicationArrayDataType() => AddNew<SWComponentTemplate.Datatype.IApplicationArrayDataType>();

        public AsamHdo.ComputationMethod.ICompuMethod AddNewCompuMethod() => AddNew<AsamHdo.ComputationMethod.ICompuMethod>();

        public AsamHdo.Constraints.IDataConstr AddNewDataConstr() => AddNew<AsamHdo.Constraints.IDataConstr>();

        public CommonStructure.ImplementationDataTypes.IImplementationDataType AddNewImplementationDataType() => AddNew<CommonStructure.ImplementationDataTypes.IImplementationDataType>();

        public DataDictionary.ISwRecordLayout AddNewSwRecordLayout() => AddNew<DataDictionary.ISwRecordLayout>();

        public AsamHdo.Units.IUnit AddNewUnit() => AddNew<AsamHdo.Units.IUnit>();

        public DataDictionary.ISwAxisType AddNewSwAxisType() => AddNew<DataDictionary.ISwAxisType>();

        public SWComponentTemplate.Datatype.IDataTypeMappingSet AddNewDataTypeMappingSet() => AddNew<SWComponentTemplate.Datatype.IDataTypeMappingSet>();

        public AsamHdo.Units.IPhysicalDimension AddNewPhysicalDimension() => AddNew<AsamHdo.Units.IPhysicalDimension>();

        public AsamHdo.BaseTypes.ISwBaseType AddNewSwBaseType() => AddNew<AsamHdo.BaseTypes.ISwBaseType>();
    }
}

namespace torneTec.SystemDesk.DomainModel.EntityFoundation.Core
{
    public interface IProject
    {
        IPrimitiveDescriptor<string> Name { get; }

        IPrimitiveDescriptor<string> File { get; }

        ISingleChildDescriptor<IAUTOSAR> RootAUTOSAR { get; }

        IDisposable DelayTargetResolve();

        IEnumerable<T> QueryElements<T>();

        IEnumerable<IReferrable> GetElementsByArPath(string path);

        IListDescriptor<IEcuConfiguration> EcuConfigurations { get; }

        IListDescriptor<VEcu.VEcuImpl.IVEcuImplementation> VEcuImplementations { get; }
    }

    /// <summary>The in-memory project of the stand-in host.</summary>
    public class Project : IProject
    {
        public Project(string name, string file)
        {
            Name.Set(name);
            File.Set(file);
            RootAUTOSAR.SetNew();
        }

        public IPrimitiveDescriptor<string> Name { get; } = new Descriptor<string>();

        public IPrimitiveDescriptor<string> File { get; } = new Descriptor<string>();

        public ISingleChildDescriptor<IAUTOSAR> RootAUTOSAR { get; } = new Descriptor<IAUTOSAR>();

        public IDisposable DelayTargetResolve() => new torneTec.SystemDesk.Core.NoOpScope();

        public IEnumerable<T> QueryElements<T>() => ModelFactory.Descendants(RootAUTOSAR.Value).OfType<T>();

        public IEnumerable<IReferrable> GetElementsByArPath(string path)
            => QueryElements<IReferrable>().Where(r => r.AUTOSARPathName == path);

        public IListDescriptor<IEcuConfiguration> EcuConfigurations { get; } = new ListDescriptor<IEcuConfiguration>();

        public IListDescriptor<VEcu.VEcuImpl.IVEcuImplementation> VEcuImplementations { get; } = new ListDescriptor<VEcu.VEcuImpl.IVEcuImplementation>();
    }

    public static partial class ModelBehaviour
    {
        /// <summary>Registers the computed properties and methods of the generic structure.</summary>
        static ModelBehaviour()
        {
            ModelFactory.ComputedProperties["AUTOSARPathName"] = state =>
                string.Concat(Ancestors(state.Self).Reverse().OfType<IReferrable>().Select(r => "/" + r.ShortName.Value));
            ModelFactory.ComputedProperties["OwningPackage"] = state => Ancestors(state.Owner).OfType<IARPackage>().FirstOrDefault();
            ModelFactory.ComputedProperties["RootAutosar"] = state => Ancestors(state.Owner).OfType<IAUTOSAR>().FirstOrDefault();
            ModelFactory.Methods["GetOrCreateArPackage"] = (state, args) => GetOrCreateArPackage((IAUTOSAR)state.Self, (string)args[0]);
        }

        internal static void Register()
        {
        }

        private static IEnumerable<IBaseElement> Ancestors(IBaseElement element)
        {
            for (; element != null; element = element.Owner)
            {
                yield return element;
            }
        }

        private static IARPackage GetOrCreateArPackage(IAUTOSAR root, string path)
        {
            IARPackage package = null;
            foreach (var name in path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
            {
                var packages = package == null ? root.ArPackages : package.ArPackages;
                package = packages.FirstOrDefault(p => p.ShortName.Value == name);
                if (package == null)
                {
                    package = packages.AddNew();
                    package.ShortName.Set(name);
                }
            }
            return package;
        }
    }
}

namespace torneTec.SystemDesk.DomainModel.EntityFoundation.Core
{
    using torneTec.SystemDesk.Components;
    using torneTec.SystemDesk.DomainModel.AUTOSAR.SystemTemplate;

    /// <summary>An ECU configuration: a project-level AUTOSAR root with its ECU extract.</summary>
    public interface IEcuConfiguration : IAUTOSAR
    {
        IPrimitiveDescriptor<string> Name { get; }

        IReferenceDescriptor<ISystem> EcuExtractSystemRef { get; }

        IPrimitiveDescriptor<bool> IsAsync { get; }

        IPrimitiveDescriptor<AsyncReasonEnum> AsyncReason { get; }

        IReferenceDescriptor<IEcuInstance> EcuInstanceRef { get; }

        IReferenceDescriptor<ISystem> SourceSystemRef { get; }

        void StopCheckingForAsync();

        void StartCheckingForAsync();

        bool CheckIsAlive();

        IRootSwCompositionPrototype GetEcuFlatViewPrototype();
    }

    public static class ProjectExtensions
    {
        /// <summary>The project holding the element (the stand-in host has one open project).</summary>
        public static IProject GetProject(this IBaseElement element)
        {
            var root = element;
            while (root?.Owner != null)
            {
                root = root.Owner;
            }
            var project = ProjectManagerComponentAccess.ProjectManager.ActiveProject;
            return project != null && (project.RootAUTOSAR.Value == root || project.EcuConfigurations.Contains(root) || project.VEcuImplementations.Contains(root))
                ? project : null;
        }
    }
}

namespace torneTec.SystemDesk.DomainModel.AUTOSAR.GenericStructure.GeneralTemplateClasses.AnyInstanceRefSubtypes
{
    /// <summary>What the target of an instance ref may be.</summary>
    public interface ITargetRef : IIdentifiable
    {
    }
}

namespace torneTec.SystemDesk.DomainModel.AUTOSAR.GenericStructure.GeneralTemplateClasses
{
    using torneTec.SystemDesk.DomainModel.AUTOSAR.GenericStructure.GeneralTemplateClasses.AnyInstanceRefSubtypes;

    public interface IAnyInstanceRef : IARObject
    {
        IListDescriptor<IIdentifiable> ContextElementRef { get; }

        IReferenceDescriptor<ITargetRef> TargetRef { get; }
    }

    /// <summary>Custom string attributes of an element (name/value pairs kept with the element).</summary>
    public static class CustomStringAttributeExtensions
    {
        private const string Key = "CustomStringAttributes";

        public static void AddCustomStringAttribute(this IIdentifiable element, string name, string value)
        {
            var state = ModelFactory.StateOf(element);
            var attributes = (Dictionary<string, string>)state.Get(Key, typeof(Dictionary<string, string>)) ?? new Dictionary<string, string>();
            attributes[name] = value;
            state.Set(Key, attributes);
        }

        public static string GetCustomStringAttributeValue(this IIdentifiable element, string name)
        {
            var attributes = (Dictionary<string, string>)ModelFactory.StateOf(element).Get(Key, typeof(Dictionary<string, string>));
            return attributes != null && attributes.TryGetValue(name, out var value) ? value : null;
        }
    }
}

namespace torneTec.SystemDesk.DomainModel.AUTOSAR.GenericStructure.GeneralTemplateClasses
{
    /// <summary>An element that a package holds.</summary>
    public interface IPackageableElement : IARElement
    {
    }

    public static class ARPackageStatic
    {
        public static StaticDescriptor Elements { get; } = StaticDescriptors.For<IARPackage>(nameof(IARPackage.Elements));
    }
}

namespace torneTec.SystemDesk.DomainModel.AUTOSAR.GenericStructure.GeneralTemplateClasses.AnyInstanceRefSubtypes
{
    /// <summary>What the context of an instance ref may be.</summary>
    public interface IContextElementRef : IIdentifiable
    {
    }
}

namespace torneTec.SystemDesk.DomainModel.AUTOSAR.GenericStructure.GeneralTemplateClasses
{
    public enum MonotonyEnum
    {
        DECREASE,
        INCREASE,
        MON_DECREASE,
        MON_INCREASE,
        NOT,
        STRICT_DECREASE,
        STRICT_INCREASE
    }
}

namespace torneTec.SystemDesk.DomainModel.AUTOSAR.GenericStructure.VariantHandling
{
    /// <summary>Mixed content (text) of a value: GetGuiPropertyName and AddStringContent.</summary>
    public class MixedContentDescriptor : Descriptor<string>
    {
        public void AddStringContent(string content) => Set(Value + content);
    }

    /// <summary>A value given as mixed content (numerical, integer, ...).</summary>
    public interface IValueVariationPoint : IARObject
    {
        MixedContentDescriptor MixedContent { get; }
    }

    public interface INumericalValueVariationPoint : IValueVariationPoint
    {
        ElementCheckResult TrySetValue(double value);
    }

    public interface IIntegerValueVariationPoint : IValueVariationPoint
    {
        ElementCheckResult TrySetValue(int value);
    }
}

namespace torneTec.SystemDesk.DomainModel.EntityFoundation.Core
{
    using System.Globalization;
    using torneTec.SystemDesk.DomainModel.AUTOSAR.AsamHdo.ComputationMethod;
    using torneTec.SystemDesk.DomainModel.AUTOSAR.AsamHdo.Constraints;
    using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.ImplementationDataTypes;
    using torneTec.SystemDesk.DomainModel.AUTOSAR.DataDictionary;
    using torneTec.SystemDesk.DomainModel.AUTOSAR.GenericStructure.VariantHandling;
    using torneTec.SystemDesk.DomainModel.AUTOSAR.SWComponentTemplate.Datatype;
    using torneTec.SystemDesk.DomainModel.EntityFoundation.EntityDescriptors;

    public static partial class ModelBehaviour
    {
        private static readonly bool ImportBehaviourRegistered = RegisterImportBehaviour();

        /// <summary>The helper methods of data types, constraints, computation methods and values that the A2L import calls.</summary>
        private static bool RegisterImportBehaviour()
        {
            var methods = ModelFactory.Methods;
            methods["CreateOrGetSwDataDefProps"] = (state, args) =>
            {
                var descriptor = (ISingleChildDescriptor<ISwDataDefProps>)state.Get("SwDataDefProps", typeof(ISingleChildDescriptor<ISwDataDefProps>));
                var props = descriptor.Value ?? descriptor.SetNew();
                return props.SwDataDefPropsVariants.FirstOrDefault() ?? props.SwDataDefPropsVariants.AddNew();
            };
            methods["TrySetValue"] = (state, args) =>
                SetText(((IValueVariationPoint)state.Self).MixedContent, args[0] is double number ? number.ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(args[0], CultureInfo.InvariantCulture));
            methods["TrySetStrongestPhysMin"] = (state, args) => SetText(Limit(PhysConstrs((IDataConstr)state.Self).LowerLimit), (string)args[0]);
            methods["TrySetStrongestPhysMax"] = (state, args) => SetText(Limit(PhysConstrs((IDataConstr)state.Self).UpperLimit), (string)args[0]);
            methods["TrySetStrongestInternalMin"] = (state, args) => SetText(Limit(InternalConstrs((IDataConstr)state.Self).LowerLimit), (string)args[0]);
            methods["TrySetStrongestInternalMax"] = (state, args) => SetText(Limit(InternalConstrs((IDataConstr)state.Self).UpperLimit), (string)args[0]);
            ModelFactory.ComputedProperties["StrongestPhysMin"] = state => FirstRule(state)?.PhysConstrs.Value?.LowerLimit.Value;
            ModelFactory.ComputedProperties["StrongestPhysMax"] = state => FirstRule(state)?.PhysConstrs.Value?.UpperLimit.Value;
            ModelFactory.ComputedProperties["StrongestInternalMin"] = state => FirstRule(state)?.InternalConstrs.Value?.LowerLimit.Value;
            ModelFactory.ComputedProperties["StrongestInternalMax"] = state => FirstRule(state)?.InternalConstrs.Value?.UpperLimit.Value;
            methods["TrySetLowerLimit"] = (state, args) => SetText(Limit(((ICompuScale)state.Self).LowerLimit), (string)args[0]);
            methods["TrySetUpperLimit"] = (state, args) => SetText(Limit(((ICompuScale)state.Self).UpperLimit), (string)args[0]);
            methods["TrySetConstValue"] = (state, args) => ((ICompuScale)state.Self).CompuConst.SetNew().Vf.SetNew().TrySetValue((double)args[0]);
            methods["TrySetCategory"] = (state, args) => ((IApplicationDataType)state.Self).Category.TrySet((string)args[0]);
            methods["TrySetArraySizeSemantics"] = (state, args) => ArrayElement(state).ArraySizeSemantics.TrySet((ArraySizeSemanticsEnum)args[0]);
            methods["TrySetMaxNumberOfElements"] = (state, args) => ArrayElement(state).MaxNumberOfElements.TrySet((string)args[0]);
            methods["TrySetElementTypeTRef"] = (state, args) => ArrayElement(state).TypeTref.TrySet((IApplicationDataType)args[0]);
            methods["TrySetArraySize"] = (state, args) => uint.TryParse((string)args[0], out var size)
                ? ((IImplementationDataTypeElement)state.Self).ArraySize.TrySet(size) : new ElementCheckResult { Succeeded = false };
            methods["TrySetImplementationDataTypeRef"] = (state, args) => ((ISwDataDefPropsConditional)state.Self).ImplementationDataTypeRef.TrySet((IImplementationDataType)args[0]);
            methods["GetBaseType"] = (state, args) => ((IImplementationDataType)state.Self).SwDataDefProps.Value?.SwDataDefPropsVariants.FirstOrDefault()?.BaseTypeRef.Value;
            return true;
        }

        private static ElementCheckResult SetText(MixedContentDescriptor content, string text)
        {
            content.Set(text);
            return ElementCheckResult.Ok;
        }

        private static ElementCheckResult SetText(IValueVariationPoint value, string text) => SetText(value.MixedContent, text);

        private static IValueVariationPoint Limit(ISingleChildDescriptor<ILimit> limit) => limit.Value ?? limit.SetNew();

        private static IDataConstrRule FirstRule(ElementState state) => ((IDataConstr)state.Self).DataConstrRules.FirstOrDefault();

        private static IDataConstrRule Rule(IDataConstr dataConstr) => dataConstr.DataConstrRules.FirstOrDefault() ?? dataConstr.DataConstrRules.AddNew();

        private static IPhysConstrs PhysConstrs(IDataConstr dataConstr) => Rule(dataConstr).PhysConstrs.Value ?? Rule(dataConstr).PhysConstrs.SetNew();

        private static IInternalConstrs InternalConstrs(IDataConstr dataConstr) => Rule(dataConstr).InternalConstrs.Value ?? Rule(dataConstr).InternalConstrs.SetNew();

        private static IApplicationArrayElement ArrayElement(ElementState state)
        {
            var element = ((IApplicationArrayDataType)state.Self).Element;
            return element.Value ?? element.SetNew();
        }
    }
}
