/*
 * Imports A2L measurements into the AUTOSAR model. Each measurement in every module of the project
 * becomes a static memory carrying its description, calibration access, symbol link, original
 * name, flat instance descriptor, optional alias and display format. A scalar measurement gets an
 * application data type with compu method and data constraint, mapped to an implementation data
 * type from BaseTypeConverter. A measurement with MatrixDim gets a chain of application array
 * types named Name_Dim1…DimN and an array implementation data type, which are mapped to each
 * other. A failed property set is submitted as a warning message and conversion of that
 * measurement carries on.
 */
using System;
using System.Linq;
using torneTec.Common.VariableFramework.A2LParser.Model;
using torneTec.SystemDesk.Components.VariableDescriptionServices.Messages;
using torneTec.SystemDesk.Core;
using torneTec.SystemDesk.DomainModel.AUTOSAR.AsamHdo.ComputationMethod;
using torneTec.SystemDesk.DomainModel.AUTOSAR.AsamHdo.Constraints;
using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.ImplementationDataTypes;
using torneTec.SystemDesk.DomainModel.AUTOSAR.DataDictionary;
using torneTec.SystemDesk.DomainModel.AUTOSAR.GenericStructure.GeneralTemplateClasses;
using torneTec.SystemDesk.DomainModel.AUTOSAR.SWComponentTemplate.Datatype;

namespace torneTec.SystemDesk.Components.VariableDescriptionServices.A2lHandling.Internal.ImportExport.Import.Converter
{
    internal class MeasurementConverter : ConverterBase
    {
        public MeasurementConverter(IA2LDocument a2LDocument, IAutosarAccess autosarAccess) : base(a2LDocument, autosarAccess)
        {
        }

        /// <summary>
        /// Does nothing when there is no document or project; otherwise walks modules and then
        /// measurements in document order, converting each one fully before the next.
        /// </summary>
        internal override void Convert()
        {
            if (A2LDocument == null || A2LDocument.Project == null)
            {
                return;
            }

            foreach (var module in A2LDocument.Project.Modules)
            {
                foreach (var measurement in module.Measurements)
                {
                    // The static memory is created or looked up by the measurement name, so a
                    // repeated name reuses the same element; a null result skips every further
                    // step for that measurement.
                    var staticMemory = AutosarAccess.CreateOrGetStaticMemory(measurement.Name);
                    if (staticMemory != null)
                    {
                        // TrySet returns a result usable as a bool; on failure the warning wraps
                        // the result's own message as a child and processing continues with the
                        // next property.
                        var result = staticMemory.SdDescription.TrySet(measurement.LongIdentifier);
                        if (!result)
                        {
                            var messageText = VariableDescriptionServicesMessages.WarningSettingPropertyMessage(
                                measurement.Name, measurement.LongIdentifier, staticMemory,
                                staticMemory.SdDescription.GetGuiPropertyName);
                            messageText.AddChild(result.Message);
                            messageText.Submit();
                        }
                        // Only the ReadWrite flag is consulted, so every measurement without it
                        // ends up ReadOnly.
                        if (measurement.ReadWrite)
                        {
                            staticMemory.CreateOrGetSwDataDefProps().SwCalibrationAccess.Set(SwCalibrationAccessEnum.ReadWrite);
                        }
                        else
                        {
                            staticMemory.CreateOrGetSwDataDefProps().SwCalibrationAccess.Set(SwCalibrationAccessEnum.ReadOnly);
                        }

                        // The implementation type derived from the A2L datatype is the element
                        // type of an array or is mapped directly for a scalar.
                        var baseTypeConverter = new BaseTypeConverter();
                        var implementationDataType= baseTypeConverter.GetImplementationDataType(measurement.Datatype);

                        // Any non-empty MatrixDim makes the measurement an array, even one with a
                        // single dimension.
                        if (measurement.MatrixDim != null && measurement.MatrixDim.Count > 0)
                        {
                            // The array implementation data type shares the measurement's name; if
                            // it cannot be created, the implementation side is skipped but the
                            // application array chain and mapping are still built.
                            var arrayImplementationDataType = AutosarAccess.CreateOrGetImplementationDataType(measurement.Name);
                            if (arrayImplementationDataType != null)
                            {
                                arrayImplementationDataType.Category.Set(Array);
                                // A single fixed-size sub-element is added here, and the dimension
                                // helpers fill it in.
                                var subElement = arrayImplementationDataType.SubElements.AddNew();
                                subElement.ArraySizeSemantics.Set(ArraySizeSemanticsEnum.FIXED_SIZE);

                                if (measurement.MatrixDim != null && measurement.MatrixDim.Count == 1)
                                {
                                    CreateOneDimensionalArrayImplementationDataType(measurement.Name, measurement.MatrixDim.ToList(), implementationDataType, arrayImplementationDataType, subElement);
                                }
                                else
                                {
                                    var arrayDimensions = measurement.MatrixDim;

                                    // Every layout other than COLUMN_DIR, including the alternate
                                    // modes, reverses the dimension order for the implementation
                                    // type; for example MatrixDim [2, 3] with ROW_DIR is passed on
                                    // as [3, 2].
                                    if (measurement.Layout != IndexModeEnum.COLUMN_DIR)
                                    {
                                        arrayDimensions = measurement.MatrixDim.Reverse().ToList();
                                    }
                                    CreateDimensionalArrayImplementationDataType(measurement.Name, arrayDimensions.ToList(), implementationDataType, subElement);
                                }
                            }

                            // The application array chain is built from MatrixDim in its original
                            // order, independent of Layout.
                            var arrayDataType = CreateApplicationArrayDataType(measurement);

                            // The static memory is typed by the outermost array type, the one
                            // named _Dim1.
                            result = staticMemory.TypeTref.TrySet(arrayDataType);
                            if (!result)
                            {
                                var messageText = VariableDescriptionServicesMessages.WarningSettingPropertyMessage(
                                    measurement.Name, "TypeTRef", staticMemory, staticMemory.TypeTref.GetGuiPropertyName);
                                messageText.AddChild(result.Message);
                                messageText.Submit();
                            }

                            CreateDataTypeMapping(arrayDataType, arrayImplementationDataType);
                        }
                        else
                        {
                            var applicationType = CreateApplicationDataType(measurement);
                            result = staticMemory.TypeTref.TrySet(applicationType);
                            if (!result)
                            {
                                var messageText = VariableDescriptionServicesMessages.WarningSettingPropertyMessage(
                                    measurement.Name, "TypeTRef", staticMemory, staticMemory.TypeTref.GetGuiPropertyName);
                                messageText.AddChild(result.Message);
                                messageText.Submit();
                            }

                            CreateDataTypeMapping(applicationType, implementationDataType);
                        }
                        // The remaining steps apply to scalar and array measurements alike.
                        ConvertSymbolLink(measurement.SymbolLink, measurement.Name, staticMemory);

                        // Keeps the A2L name as a custom string attribute on the static memory.
                        staticMemory.AddCustomStringAttribute(OriginalA2LNameCustomStringAttributeName, measurement.Name);

                        // The flat map context is looked up by the same measurement name.
                        AutosarAccess.CreateFlatInstanceDescriptor(measurement.Name, staticMemory, AutosarAccess.GetElementFlatMapContext(measurement.Name));

                        if (measurement.DisplayIdentifier != null)
                        {
                            CreateAliasNameAssignmentForPrototype(staticMemory, measurement.DisplayIdentifier, "StaticMemories");
                        }

                        if (measurement.Format != null)
                        {
                            SetDisplayFormat(staticMemory, staticMemory.CreateOrGetSwDataDefProps().DisplayFormat, measurement.Format, measurement.Name);
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Builds one application array type per dimension from the innermost outward. For Name "M"
        /// and MatrixDim [4, 5]: dimension 2 creates M_Dim2 with max 5 elements and the scalar type
        /// M as element; dimension 1 creates M_Dim1 with max 4 elements and M_Dim2 as element.
        /// M_Dim1 is returned.
        /// </summary>
        private IApplicationArrayDataType CreateApplicationArrayDataType(IMeasurement a2LMeasurement)
        {
            IApplicationArrayDataType resultApplicationArrayDataType = null;
            for (var dimensionCount = a2LMeasurement.MatrixDim.Count; dimensionCount > 0; dimensionCount--)
            {
                var arrayName = a2LMeasurement.Name + $"_Dim{dimensionCount}";
                var currentApplicationArrayDataType = AutosarAccess.CreateOrGetApplicationArrayDataType(arrayName);
                // Assigned before the null check, so the returned value is whatever the last
                // iteration (dimension 1) produced, possibly null.
                resultApplicationArrayDataType = currentApplicationArrayDataType;

                if (currentApplicationArrayDataType != null)
                {
                    var result = currentApplicationArrayDataType.TrySetCategory(Array);
                    if (!result)
                    {
                        var messageText = VariableDescriptionServicesMessages.WarningSettingPropertyMessage(
                            a2LMeasurement.Name, Array, currentApplicationArrayDataType, currentApplicationArrayDataType.Category.GetGuiPropertyName);
                        messageText.AddChild(result.Message);
                        messageText.Submit();
                    }

                    result = currentApplicationArrayDataType.TrySetArraySizeSemantics(ArraySizeSemanticsEnum.FIXED_SIZE);
                    if (!result)
                    {
                        var messageText = VariableDescriptionServicesMessages.WarningSettingPropertyMessage(
                            a2LMeasurement.Name, ArraySizeSemanticsEnum.FIXED_SIZE.ToString(), currentApplicationArrayDataType, "Array size semantics");
                        messageText.AddChild(result.Message);
                        messageText.Submit();
                    }

                    // ElementAt(dimensionCount - 1) converts the one-based dimension counter to a
                    // zero-based index into MatrixDim.
                    result = currentApplicationArrayDataType.TrySetMaxNumberOfElements(a2LMeasurement.MatrixDim.ElementAt(dimensionCount - 1).ToString());
                    if (!result)
                    {
                        var messageText = VariableDescriptionServicesMessages.WarningSettingPropertyMessage(
                            a2LMeasurement.Name, a2LMeasurement.MatrixDim.ElementAt(dimensionCount - 1).ToString(), currentApplicationArrayDataType, "Max number of elements");
                        messageText.AddChild(result.Message);
                        messageText.Submit();
                    }

                    // Only the innermost dimension (the highest counter) takes the scalar
                    // application data type as its element.
                    if (dimensionCount == a2LMeasurement.MatrixDim.Count)
                    {
                        var elementType = CreateApplicationDataType(a2LMeasurement);
                        result = currentApplicationArrayDataType.TrySetElementTypeTRef(elementType);
                    }
                    else
                    {
                        // Fetches the next-deeper dimension's type by name, which the previous
                        // iteration created; this relies on CreateOrGet returning the same element
                        // for the same name.
                        var parentApplicationArrayDataType = AutosarAccess.CreateOrGetApplicationArrayDataType(a2LMeasurement.Name + $"_Dim{dimensionCount + 1}");
                        result = currentApplicationArrayDataType.TrySetElementTypeTRef(parentApplicationArrayDataType);
                    }

                    // Checks whichever element-type assignment ran in the branch above.
                    if (!result)
                    {
                        var messageText = VariableDescriptionServicesMessages.WarningSettingPropertyMessage(
                            a2LMeasurement.Name, a2LMeasurement.Name, currentApplicationArrayDataType, "Element type");
                        messageText.AddChild(result.Message);
                        messageText.Submit();
                    }

                    // Only the outermost array type records the A2L layout as a custom string
                    // attribute.
                    if (dimensionCount == 1)
                    {
                        currentApplicationArrayDataType.AddCustomStringAttribute(CustomStringAttributeA2LLayout, GetA2LLayout(a2LMeasurement.Layout));

                    }
                }
            }
            return resultApplicationArrayDataType;
        }

        /// <summary>
        /// Turns the layout enum into its A2L keyword text; ALTERNATE_X is written as
        /// "ALTERNATE_CURVES", and any unlisted value falls back to "ROW_DIR".
        /// </summary>
        private string GetA2LLayout(IndexModeEnum layout)
        {
            switch (layout)
            {
                case IndexModeEnum.COLUMN_DIR:
                    return "COLUMN_DIR";
                case IndexModeEnum.ROW_DIR:
                    return "ROW_DIR";
                case IndexModeEnum.ALTERNATE_X:
                    return "ALTERNATE_CURVES";
                case IndexModeEnum.ALTERNATE_WITH_X:
                    return "ALTERNATE_WITH_X";
                case IndexModeEnum.ALTERNATE_WITH_Y:
                    return "ALTERNATE_WITH_Y";
                default:
                    return "ROW_DIR";
            }
        }

        /// <summary>
        /// Creates or reuses an application data type named after the measurement, with category
        /// VALUE, a compu method and a data constraint. It serves both as a scalar measurement's
        /// type and as the innermost element of an array chain.
        /// </summary>
        private IApplicationDataType CreateApplicationDataType(IMeasurement measurement)
        {
            var resultApplicationDataType = AutosarAccess.CreateOrGetApplicationDataType(measurement.Name);

            if (resultApplicationDataType != null)
            {
                var result = resultApplicationDataType.TrySetCategory("VALUE");
                if (!result)
                {
                    var messageText = VariableDescriptionServicesMessages.WarningSettingPropertyMessage(
                        measurement.Name, "VALUE", resultApplicationDataType, resultApplicationDataType.Category.GetGuiPropertyName);
                    messageText.AddChild(result.Message);
                    messageText.Submit();
                }

                // The compu method is looked up by the measurement's conversion name and assigned
                // whatever the lookup returns.
                var compuMethod = AutosarAccess.GetCompuMethod(measurement.Conversion);

                resultApplicationDataType.CreateOrGetSwDataDefProps().CompuMethodRef.Set(compuMethod);

                // The data constraint is built from the measurement's lower and upper limits
                // together with the compu method and is named after the measurement.
                var dataConstr = CreateDataConstr(measurement.Name, measurement.LowerLimit, measurement.UpperLimit, compuMethod);

                resultApplicationDataType.CreateOrGetSwDataDefProps().DataConstrRef.Set(dataConstr);
            }

            // Returns null if the application data type could not be created, and the callers pass
            // that on to TrySet and the mapping.
            return resultApplicationDataType;
        }
    }
}
