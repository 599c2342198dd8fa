// Stand-in for the host SystemDesk's AUTOSAR flat map model (flat maps, flat instance descriptors with their
// upstream instance references, alias name sets and assignments) with their type-level descriptors:
// interfaces implemented at run time by the stand-in model (EntityFoundation.cs).
using torneTec.SystemDesk.DomainModel.AUTOSAR.GenericStructure.GeneralTemplateClasses;
using torneTec.SystemDesk.DomainModel.EntityFoundation.Core;
using torneTec.SystemDesk.DomainModel.EntityFoundation.EntityDescriptors;

namespace torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.FlatMap
{
    public interface IFlatMap : IPackageableElement
    {
        ICreateableListDescriptor<IFlatInstanceDescriptor> Instances { get; }
    }

    public interface IFlatInstanceDescriptor : IIdentifiable
    {
        ISingleChildDescriptor<IAnyInstanceRef> UpstreamReferenceIref { get; }
    }

    /// <summary>An instance reference: the context elements (outermost first) and the target.</summary>
    public interface IAnyInstanceRef : IBaseElement
    {
        IListDescriptor<IIdentifiable> ContextElementRef { get; }

        IReferenceDescriptor<IIdentifiable> TargetRef { get; }
    }

    public interface IAliasNameSet : IPackageableElement
    {
        ICreateableListDescriptor<IAliasNameAssignment> AliasNames { get; }
    }

    public interface IAliasNameAssignment : IBaseElement
    {
        IPrimitiveDescriptor<string> ShortLabel { get; }

        IReferenceDescriptor<IFlatInstanceDescriptor> FlatInstanceRef { get; }
    }

    public static class AliasNameSetStatic
    {
        public static StaticDescriptor AliasNames { get; } = StaticDescriptors.For<IAliasNameSet>(nameof(IAliasNameSet.AliasNames));
    }

    public static class AliasNameAssignmentStatic
    {
        public static StaticDescriptor FlatInstanceRef { get; } = StaticDescriptors.For<IAliasNameAssignment>(nameof(IAliasNameAssignment.FlatInstanceRef));
    }
}
