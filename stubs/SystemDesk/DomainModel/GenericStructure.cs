// Stand-in for the host SystemDesk's AUTOSAR generic structure (packages, referrables, the AUTOSAR root)
// and its project: in-memory, built on the stand-in model of EntityFoundation.cs.
using torneTec.SystemDesk.DomainModel.AUTOSAR.GenericStructure.GeneralTemplateClasses;
using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.FlatMap;
using torneTec.SystemDesk.DomainModel.EntityFoundation.Core;
using torneTec.SystemDesk.DomainModel.EntityFoundation.EntityDescriptors;

namespace torneTec.SystemDesk.DomainModel.AUTOSAR.GenericStructure.GeneralTemplateClasses
{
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

    public interface IIdentifiable : IReferrable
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

        public IDisposable DelayTargetResolve() => new Scope();

        public IEnumerable<T> QueryElements<T>() => ModelFactory.Descendants(RootAUTOSAR.Value).OfType<T>();

        public IEnumerable<IReferrable> GetElementsByArPath(string path)
            => QueryElements<IReferrable>().Where(r => r.AUTOSARPathName == path);

        private sealed class Scope : IDisposable
        {
            public void Dispose()
            {
            }
        }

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
