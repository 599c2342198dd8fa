// Stand-in for the host SystemDesk's AUTOSAR flat map model: alias name sets and assignments with their type-level
// descriptors (flat maps and flat instance descriptors are in CommonStructure.cs):
// interfaces implemented at run time by the stand-in model (EntityFoundation.cs).
using torneTec.SystemDesk.DomainModel.AUTOSAR.GenericStructure.GeneralTemplateClasses;
using torneTec.SystemDesk.DomainModel.EntityFoundation.EntityDescriptors;

namespace torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.FlatMap
{
    public interface IAliasNameSet : IPackageableElement
    {
        ICreateableListDescriptor<IAliasNameAssignment> AliasNames { get; }
    }

    public interface IAliasNameAssignment : IARObject
    {
        IPrimitiveDescriptor<string> ShortLabel { get; }

        IReferenceDescriptor<IFlatInstanceDescriptor> FlatInstanceRef { get; }

        IReferenceDescriptor<AliasNameAssignmentSubtypes.IIdentifiableRef> IdentifiableRef { get; }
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
