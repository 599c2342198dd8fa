/*
 * Configuration that A2LConverter queries while converting. It holds one destination package and
 * one internal behavior. Each element type is sent to a fixed subpackage under that package's
 * AUTOSAR path, created on demand through the behavior's RootAutosar. Units are never created or
 * looked up, and every data instance goes to the same behavior.
 */
using torneTec.SystemDesk.DomainModel.AUTOSAR.AsamHdo.Units;
using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.InternalBehavior;
using torneTec.SystemDesk.DomainModel.AUTOSAR.GenericStructure.GeneralTemplateClasses;
using torneTec.SystemDesk.DomainModel.EntityFoundation.EntityDescriptors;

namespace torneTec.SystemDesk.Components.VariableDescriptionServices.A2lHandling.Internal.ImportExport.Import
{
    internal class SimpleA2LConverterConfig : IA2LConverterConfig
    {
        internal IInternalBehavior InternalBehavior { get; }

        internal IARPackage Package { get; }

        public SimpleA2LConverterConfig(IARPackage package, IInternalBehavior internalBehavior)
        {
            Package = package;
            InternalBehavior = internalBehavior;
        }

        /// <summary>
        /// Returns null for every name, so the converter never gets a unit from this config.
        /// </summary>
        public IUnit CreateOrGetUnitFromString(string name)
        {
            return null;
        }

        /// <summary>
        /// The name is ignored and only elementType picks the subpackage. With Package at
        /// "/InternalA2LVariables/Ctrl/Beh", a CompuMethod goes to
        /// "/InternalA2LVariables/Ctrl/Beh/CompuMethods". Primitive and array application data
        /// types share "ApplicationDataTypes".
        /// </summary>
        public IARPackage GetDestinationPackageForElement(string name, ElementType elementType)
        {
            switch (elementType)
            {
                case ElementType.ApplicationPrimitiveDataType:
                    return InternalBehavior.RootAutosar.GetOrCreateArPackage(Package.AUTOSARPathName + "/ApplicationDataTypes");
                case ElementType.ApplicationArrayDataType:
                    return InternalBehavior.RootAutosar.GetOrCreateArPackage(Package.AUTOSARPathName + "/ApplicationDataTypes");
                case ElementType.RecordLayout:
                    return InternalBehavior.RootAutosar.GetOrCreateArPackage(Package.AUTOSARPathName + "/RecordLayouts");
                case ElementType.CompuMethod:
                    return InternalBehavior.RootAutosar.GetOrCreateArPackage(Package.AUTOSARPathName + "/CompuMethods");
                case ElementType.DataConstraint:
                    return InternalBehavior.RootAutosar.GetOrCreateArPackage(Package.AUTOSARPathName + "/DataConstraints");
                case ElementType.ImplementationDataType:
                    return InternalBehavior.RootAutosar.GetOrCreateArPackage(Package.AUTOSARPathName + "/ImplementationDataTypes");
                case ElementType.Unit:
                    return InternalBehavior.RootAutosar.GetOrCreateArPackage(Package.AUTOSARPathName + "/Units");
                case ElementType.Function:
                    return InternalBehavior.RootAutosar.GetOrCreateArPackage(Package.AUTOSARPathName + "/McFunctions");
                case ElementType.Group:
                    return InternalBehavior.RootAutosar.GetOrCreateArPackage(Package.AUTOSARPathName + "/McGroups");
                case ElementType.DataTypeMappingSet:
                    return InternalBehavior.RootAutosar.GetOrCreateArPackage(Package.AUTOSARPathName + "/DataTypeMappingSets");
                case ElementType.SwAxisType:
                    return InternalBehavior.RootAutosar.GetOrCreateArPackage(Package.AUTOSARPathName + "/SwAxisTypes");
                case ElementType.AliasNameSet:
                    return InternalBehavior.RootAutosar.GetOrCreateArPackage(Package.AUTOSARPathName + "/AliasNameSets");
                case ElementType.FlatMap:
                    return InternalBehavior.RootAutosar.GetOrCreateArPackage(Package.AUTOSARPathName + "/FlatMaps");
                case ElementType.PhysicalDimension:
                    return InternalBehavior.RootAutosar.GetOrCreateArPackage(Package.AUTOSARPathName + "/PhysicalDimensions");
                // An ElementType not listed here throws ArgumentOutOfRangeException instead of
                // falling back to a default package.
                default:
                    throw new System.ArgumentOutOfRangeException(nameof(elementType), elementType, null);
            }
        }

        /// <summary>
        /// The name is ignored; every data instance is placed in the behavior given to the
        /// constructor.
        /// </summary>
        public IInternalBehavior GetDestinationInternalBehaviorForDataInstance(string name)
        {
            return InternalBehavior;
        }
    }
}
