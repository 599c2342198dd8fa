/*
 * Creates an implementation data type, named after each AXIS_PTS entry of every module, whose
 * shape follows the record layout named by that axis' deposit. A layout with more than one element
 * becomes a STRUCTURE with one sub-element per layout element. A layout with one element becomes
 * an array of MaxAxisPoints entries typed by that element's data type. Element types are mapped
 * through BaseTypeConverter and attached by the array and type-reference helpers inherited from
 * the base creator. Axes whose deposit names no record layout of the same module are skipped
 * without a message.
 */
using torneTec.Common.VariableFramework.A2LParser.Model;
using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.ImplementationDataTypes;
using System;
using System.Linq;
using torneTec.SystemDesk.DomainModel.AUTOSAR.GenericStructure.GeneralTemplateClasses;
using torneTec.SystemDesk.Components.VariableDescriptionServices.Messages;
using torneTec.SystemDesk.Core;
using torneTec.SystemDesk.DomainModel.EntityFoundation.Core;
using torneTec.SystemDesk.DomainModel.SoftwareSystemHelper.CommonStructure.ImplementationDataType;

namespace torneTec.SystemDesk.Components.VariableDescriptionServices.A2lHandling.Internal.ImportExport.Import.Converter
{
    internal class ImplementationDataTypeAxisPointsCreator : ImplementationDataTypeBaseCreator
    {
        public ImplementationDataTypeAxisPointsCreator(IA2LDocument a2LDocument, IAutosarAccess autosarAccess) : base(a2LDocument, autosarAccess)
        {
        }

        internal override void Convert()
        {
            if (A2LDocument == null || A2LDocument.Project == null)
            {
                return;
            }

            foreach (var module in A2LDocument.Project.Modules)
            {
                foreach (var a2LAxisPts in module.AxisPts)
                {
                    IRecordLayout a2lRecordLayout;
                    // The deposit is used as the key into the module's record layouts; a miss
                    // leaves the axis without any data type.
                    bool recordLayoutFound = module.RecordLayouts.TryGetValue(a2LAxisPts.Deposit, out a2lRecordLayout);
                    if (recordLayoutFound)
                    {
                        CreateImplementationDataTypeForRecordLayout(a2lRecordLayout, a2LAxisPts);
                    }
                }
            }
        }

        private void CreateImplementationDataTypeForRecordLayout(IRecordLayout a2LRecordLayout, IAxisPts a2LAxisPts)
        {
            IImplementationDataType implementationDataType = AutosarAccess.CreateOrGetImplementationDataType(a2LAxisPts.Name);
            if (implementationDataType != null)
            {
                // Example: a layout with NO_AXIS_PTS_X and AXIS_PTS_X has two elements and becomes
                // a structure; a layout with only AXIS_PTS_X becomes an array. An empty layout
                // also takes the array branch.
                if (a2LRecordLayout.RecordLayoutElements.Count > 1)
                {
                    implementationDataType.Category.Set(Structure);
                    CreateSubElements(implementationDataType, a2LRecordLayout.RecordLayoutElements, a2LAxisPts);
                }
                else
                {
                    CreateImplementationDataTypeArray(a2LRecordLayout, a2LAxisPts, implementationDataType);
                }
            }
        }

        private void CreateImplementationDataTypeArray(IRecordLayout a2LRecordLayout, IAxisPts a2LAxisPts, IImplementationDataType idt)
        {
            // The single sub-element is the fixed-size element: with MaxAxisPoints 16 its array
            // size is set to "16". The result of TrySetArraySize is not checked here, so a
            // rejected size gives no warning.
            idt.Category.Set(Array);
            IImplementationDataTypeElement subElement = idt.SubElements.AddNew();
            if (subElement != null)
            {
                subElement.ArraySizeSemantics.Set(ArraySizeSemanticsEnum.FIXED_SIZE);
                subElement.TrySetArraySize(a2LAxisPts.MaxAxisPoints.ToString());
                // For an empty layout FirstOrDefault gives null, the cast of null succeeds and the
                // element type stays unset. A first element that is present must be an
                // IRecordLayoutElementTyped for the cast to succeed.
                IRecordLayoutElementBase recordLayoutElement = a2LRecordLayout.RecordLayoutElements.FirstOrDefault();
                IRecordLayoutElementTyped recordLayoutElementTyped = (IRecordLayoutElementTyped)recordLayoutElement;
                if (recordLayoutElementTyped != null)
                {
                    BaseTypeConverter converter = new BaseTypeConverter();
                    IImplementationDataType elementIDT = converter.GetImplementationDataType(recordLayoutElementTyped.DataType);
                    ConfigureTypeReferenceSubElement(subElement, elementIDT);
                }
            }
        }

        /// <summary>
        /// Each layout element gets its own sub-element named after it. A rejected name only raises
        /// a warning, and the sub-element is still configured below without that name.
        /// </summary>
        private void CreateSubElements(IImplementationDataType idt, IReadOnlyOrderedCollection<IRecordLayoutElementBase> recordLayoutElements, IAxisPts a2LAxisPts)
        {
            foreach (IRecordLayoutElementBase recordLayoutElement in recordLayoutElements)
            {
                IImplementationDataTypeElement subElement = idt.SubElements.AddNew();
                if (subElement != null)
                {
                    var checkResult = subElement.ShortName.TrySet(recordLayoutElement.Name);
                    if(!checkResult)
                    {
                        var msg = VariableDescriptionServicesMessages.WarningSettingPropertyMessage(recordLayoutElement.Name, recordLayoutElement.Name,
                            subElement, subElement.ShortName.GetGuiPropertyName);
                        msg.AddChild(checkResult.Message);
                        msg.Submit();
                    }
                    var converter = new BaseTypeConverter();
                    // Axis elements are handled in this branch; only elements that are not axes
                    // reach the typed check below.
                    if (recordLayoutElement is IRecordLayoutElementAxis a2lAxis)
                    {
                        // With DIRECT addressing, and only for the five AXIS_PTS kinds, the
                        // sub-element becomes an array sized by the axis' MaxAxisPoints, holding
                        // the converted data type. Other axis kinds keep just their name.
                        if (a2lAxis.AddressType == AddressTypeEnum.DIRECT)
                        {
                            if ((a2lAxis.Type == RecordLayoutElementTypeEnum.AXIS_PTS_X) || (a2lAxis.Type == RecordLayoutElementTypeEnum.AXIS_PTS_Y) || (a2lAxis.Type == RecordLayoutElementTypeEnum.AXIS_PTS_Z) || (a2lAxis.Type == RecordLayoutElementTypeEnum.AXIS_PTS_4) || (a2lAxis.Type == RecordLayoutElementTypeEnum.AXIS_PTS_5))
                            {
                                IImplementationDataType elementIDT = converter.GetImplementationDataType(a2lAxis.DataType);
                                uint maxAxisPoints = a2LAxisPts.MaxAxisPoints;
                                ConfigureArrayLeafSubElement(subElement, elementIDT, maxAxisPoints, a2LAxisPts.Name);
                            }

                        }
                        else
                        {
                            // Any other address type marks the sub-element DATA_REFERENCE and
                            // submits a category-not-supported warning against the containing data
                            // type, not the sub-element.
                            subElement.Category.Set(DataReference);
                            var warnMessage = VariableDescriptionServicesMessages.WarningCategoryNotSupportedMessage(DataReference, idt);
                            warnMessage.Submit();
                        }
                    }
                    else
                    {
                        if (recordLayoutElement is IRecordLayoutElementTyped recordLayoutElementTyped)
                        {
                            // Only the five NO_AXIS_PTS count elements become plain type
                            // references to their converted data type; typed elements of other
                            // kinds get a name but no category.
                            if ((recordLayoutElementTyped.Type == RecordLayoutElementTypeEnum.NO_AXIS_PTS_X) || (recordLayoutElementTyped.Type == RecordLayoutElementTypeEnum.NO_AXIS_PTS_Y) || (recordLayoutElementTyped.Type == RecordLayoutElementTypeEnum.NO_AXIS_PTS_Z) || (recordLayoutElementTyped.Type == RecordLayoutElementTypeEnum.NO_AXIS_PTS_4) || (recordLayoutElementTyped.Type == RecordLayoutElementTypeEnum.NO_AXIS_PTS_5))
                            {
                                IImplementationDataType elementIDT = converter.GetImplementationDataType(recordLayoutElementTyped.DataType);
                                ConfigureTypeReferenceSubElement(subElement, elementIDT);
                            }
                        }
                    }
                }
            }
        }
    }
}
