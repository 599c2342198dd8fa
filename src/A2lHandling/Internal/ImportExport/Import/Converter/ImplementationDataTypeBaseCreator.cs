/*
 * Base for the implementation data type creators, holding shared category strings and helpers that
 * shape sub-elements. Convert does nothing here, so a plain instance converts nothing and
 * subclasses supply the work. ConfigureArrayLeafSubElement chains the other two helpers. It first
 * makes a sub-element a fixed-size array, then points the array's nested element at an element
 * type through a TYPE_REFERENCE.
 */
using torneTec.Common.VariableFramework.A2LParser.Model;
using torneTec.SystemDesk.Components.VariableDescriptionServices.Messages;
using torneTec.SystemDesk.Core;
using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.ImplementationDataTypes;
using torneTec.SystemDesk.DomainModel.AUTOSAR.DataDictionary;
using torneTec.SystemDesk.DomainModel.AUTOSAR.GenericStructure.GeneralTemplateClasses;
using torneTec.SystemDesk.DomainModel.EntityFoundation.Core;
using torneTec.SystemDesk.DomainModel.SoftwareSystemHelper.CommonStructure.ImplementationDataType;
using System.Linq;

namespace torneTec.SystemDesk.Components.VariableDescriptionServices.A2lHandling.Internal.ImportExport.Import.Converter
{
    internal class ImplementationDataTypeBaseCreator : ConverterBase
    {
        /// <summary>
        /// Not a category: it serves as the property label in the warning raised when an array size
        /// is rejected.
        /// </summary>
        protected const string MaxAxisPoints = "MaxAxisPoints";
        protected const string Structure = "STRUCTURE";
        protected const string DataReference = "DATA_REFERENCE";


        public ImplementationDataTypeBaseCreator(IA2LDocument a2LDocument, IAutosarAccess autosarAccess) : base(a2LDocument, autosarAccess)
        {
        }

        internal override void Convert()
        {
        }

        internal void ConfigureArrayLeafSubElement(IImplementationDataTypeElement subElement, IImplementationDataType implementationDataType, uint maxAxisPoints, string a2LElementName)
        {
            IImplementationDataTypeElement leafElement = ConfigureArraySubElement(subElement, maxAxisPoints, a2LElementName);
            if (leafElement != null)
            {
                ConfigureTypeReferenceSubElement(leafElement, implementationDataType);
            }
        }

        /// <summary>
        /// Reuses the first nested element if one exists, so a second call on the same sub-element
        /// resizes it instead of adding another. Example: maxAxisPoints 10 sets the size to "10".
        /// </summary>
        internal IImplementationDataTypeElement ConfigureArraySubElement(IImplementationDataTypeElement subElement, uint maxAxisPoints, string a2LElementName)
        {
            subElement.Category.Set(Array);
            IImplementationDataTypeElement nestedElement = subElement.SubElements.FirstOrDefault();
            if (nestedElement == null)
            {
                nestedElement = subElement.SubElements.AddNew();
            }
            nestedElement.ArraySizeSemantics.Set(ArraySizeSemanticsEnum.FIXED_SIZE);
            var checkResult = nestedElement.TrySetArraySize(maxAxisPoints.ToString());
            // A rejected size raises a warning naming the A2L element and the MaxAxisPoints label.
            // The nested element is still returned, so callers go on to set its type.
            if(!checkResult)
            {
                var msg = VariableDescriptionServicesMessages.WarningSettingPropertyMessage(
                    a2LElementName, MaxAxisPoints, nestedElement, nestedElement.ArraySize.GetGuiPropertyName);
                msg.AddChild(checkResult.Message);
                msg.Submit();
            }
            
            return nestedElement;
        }

        /// <summary>
        /// Marks the element TYPE_REFERENCE and stores the type in its SwDataDefProps, which are
        /// created or reused. The result of the type-reference setter is not checked, and a null
        /// type from the converter is passed on as it is.
        /// </summary>
        internal void ConfigureTypeReferenceSubElement(IImplementationDataTypeElement subElement, IImplementationDataType implementationDataType)
        {
            subElement.Category.Set(TypeReference);
            subElement.CreateOrGetSwDataDefProps().TrySetImplementationDataTypeRef(implementationDataType);
        }
    }
}
