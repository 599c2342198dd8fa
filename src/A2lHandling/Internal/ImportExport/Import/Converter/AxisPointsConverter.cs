/*
 * Converts each axis-points entry of every module in a parsed A2L document into AUTOSAR model
 * elements. For each entry it builds a const memory prototype, an application primitive data type
 * of category COM_AXIS with one standard axis, a data constraint, a record layout, an
 * implementation data type and a mapping between the two data types. Convert drives the whole
 * process, and SetMonotony and CreateDataConstr fill in parts of the axis description. Property
 * writes go through TrySet, and a failed write is submitted as a warning with the underlying
 * message attached as a child, so one bad value does not stop the import.
 */
using System;
using System.Globalization;
using torneTec.Common.VariableFramework.A2LParser.Model;
using torneTec.SystemDesk.Components.VariableDescriptionServices.Messages;
using torneTec.SystemDesk.DomainModel.AUTOSAR.AsamHdo.Constraints;
using torneTec.SystemDesk.DomainModel.AUTOSAR.DataDictionary;
using torneTec.SystemDesk.DomainModel.AUTOSAR.GenericStructure.GeneralTemplateClasses;
using torneTec.SystemDesk.DomainModel.AUTOSAR.GenericStructure.VariantHandling;
using torneTec.SystemDesk.DomainModel.AUTOSAR.SWComponentTemplate.Datatype;
using torneTec.SystemDesk.Model;
using A2LMonotonyEnum = torneTec.Common.VariableFramework.A2LParser.Model.MonotonyEnum;
using AutosarMonotonyEnum = torneTec.SystemDesk.DomainModel.AUTOSAR.GenericStructure.GeneralTemplateClasses.MonotonyEnum;

namespace torneTec.SystemDesk.Components.VariableDescriptionServices.A2lHandling.Internal.ImportExport.Import.Converter
{
    /// <summary>
    /// Works on the parsed document and the model access handed to the ConverterBase constructor,
    /// reached here as A2LDocument and AutosarAccess.
    /// </summary>
    internal class AxisPointsConverter : ConverterBase
    {
       public AxisPointsConverter(IA2LDocument a2LDocument, IAutosarAccess autosarAccess) : base(a2LDocument, autosarAccess)
        {
       
        }
        
        /// <summary>
        /// Entries are processed in module order and then in list order, with each entry handled
        /// completely before the next one starts.
        /// </summary>
        internal override void Convert()
        {
            // Without a document or project there is nothing to walk, so the method returns
            // without creating anything or raising warnings.
            if (A2LDocument == null || A2LDocument.Project == null) return;
            foreach (var a2LModule in A2LDocument.Project.Modules)
            {
                foreach (var a2LAxisPoints in a2LModule.AxisPts)
                {
                    //generate one ConstMemory
                    var parameterDataPrototype = AutosarAccess.CreateOrGetConstMemory(a2LAxisPoints.Name);
                    // Without a prototype, nothing else is created for this entry.
                    if (parameterDataPrototype == null) continue;
                    var setResult = parameterDataPrototype.SdDescription.TrySet(a2LAxisPoints.LongIdentifier);
                    // The result converts to bool and carries a Message; a failure only produces a
                    // warning, and the entry's conversion continues.
                    if (!setResult)
                    {
                        var warningMessage =
                            VariableDescriptionServicesMessages.WarningSettingPropertyMessage(a2LAxisPoints.Name,
                                a2LAxisPoints.LongIdentifier,
                                parameterDataPrototype,
                                parameterDataPrototype.SdDescription.GetGuiPropertyName);
                        warningMessage.AddChild(setResult.Message);
                        warningMessage.Submit();
                    }

                    //generate standard application primitive datatype
                    var applicationPrimitiveDataType = AutosarAccess.CreateOrGetApplicationDataType(a2LAxisPoints.Name);
                    // Skipping here leaves the prototype from above in place with its description
                    // but without a type reference.
                    if (applicationPrimitiveDataType == null) continue;

                    var categoryString = "COM_AXIS";

                    // Every axis-points entry gets the same category, whatever its A2L content.
                    applicationPrimitiveDataType.Category.Set(categoryString);

                    //add SwDataDefProps
                    var swDataDefPropsConditional = applicationPrimitiveDataType.CreateOrGetSwDataDefProps();

                    //add SwCalprmAxisSet
                    var swCalprmAxisSet = swDataDefPropsConditional.SwCalprmAxisSet.SetNew();
                    // If the axis set cannot be created, no axis and no step size are written, but
                    // the record layout, the type mapping and the later steps below still run.
                    if (swCalprmAxisSet != null)
                    {
                        //one required SwCalprmAxis instance
                        var swCalprmAxis = swCalprmAxisSet.SwCalprmAxis.AddNew();
                        // With no axis instance, the axis details are skipped but the step size
                        // below is still written.
                        if (swCalprmAxis != null)
                        {
                            setResult = swCalprmAxis.Category.TrySet(CalprmAxisCategoryEnum.STD_AXIS);
                            if (!setResult)
                            {
                                var warningMessage =
                                    VariableDescriptionServicesMessages.WarningSettingPropertyMessage(a2LAxisPoints.Name,
                                        CalprmAxisCategoryEnum.STD_AXIS.ToString(),
                                        swCalprmAxis,
                                        swCalprmAxis.Category.GetGuiPropertyName);
                                warningMessage.AddChild(setResult.Message);
                                warningMessage.Submit();
                            }

                            // The single axis created here is given index 1.
                            setResult = swCalprmAxis.SwAxisIndex.TrySet((uint)1);
                            if (!setResult)
                            {
                                var warningMessage =
                                    VariableDescriptionServicesMessages.WarningSettingPropertyMessage(a2LAxisPoints.Name,
                                        1U.ToString(),
                                        swCalprmAxis,
                                        swCalprmAxis.SwAxisIndex.GetGuiPropertyName);
                                warningMessage.AddChild(setResult.Message);
                                warningMessage.Submit();
                            }

                            // The A2L calibration access is not carried over; when a value is
                            // present, only a warning naming the prototype is submitted.
                            if (a2LAxisPoints.CalibrationAccess.HasValue)
                            {
                                VariableDescriptionServicesMessages.
                                    WarningIncompatibleCalibrationAccessMessage(a2LAxisPoints.Name, parameterDataPrototype).Submit();
                            }
                            
                            //add SwAxisIndividual instance
                            var swAxisIndividual = swCalprmAxis.SwAxisGrouped.SetNewSwAxisIndividual();

                            // The entry's conversion name selects the compu method that the axis
                            // references.
                            var compuMethodRef = AutosarAccess.GetCompuMethod(a2LAxisPoints.Conversion);
                            swAxisIndividual.CompuMethodRef.Set(compuMethodRef);

                            // Returns the constraint holding the limits and the max-diff value, or
                            // null if it could not be created.
                            var dataConstr = CreateDataConstr(a2LAxisPoints);
                            swAxisIndividual.DataConstrRef.Set(dataConstr);

                            var swMaxAxisPoints = swAxisIndividual.SwMaxAxisPoints.SetNew();
                            // The maximum number of axis points is written as text taken from the
                            // A2L count, and the minimum is fixed at zero; for example,
                            // MaxAxisPoints 16 gives "16" and "0".
                            swMaxAxisPoints.MixedContent.AddStringContent(a2LAxisPoints.MaxAxisPoints.ToString());

                            var swMinAxisPoints = swAxisIndividual.SwMinAxisPoints.SetNew();
                            swMinAxisPoints.MixedContent.AddStringContent(0.ToString());

                            // Applied after the individual axis exists, because that axis is the
                            // target object.
                            SetInputQuantity(a2LAxisPoints.InputQuantity, swAxisIndividual);
                            
                            // This guard is required, because SetMonotony throws when Monotony is
                            // null.
                            if (a2LAxisPoints.Monotony != null)
                            {
                                SetMonotony(a2LAxisPoints, swAxisIndividual);
                            }
                            
                            // Without an A2L format, the axis keeps no display format.
                            if (a2LAxisPoints.Format != null)
                            {
                                SetDisplayFormat(swCalprmAxis, swCalprmAxis.DisplayFormat, a2LAxisPoints.Format, a2LAxisPoints.Name);
                            }
                        }
                     
                        //add stepSize
                        setResult = swDataDefPropsConditional.StepSize.TrySet(a2LAxisPoints.StepSize);
                        // The step size is stored on the data type's SwDataDefProps rather than on
                        // the axis, and only when the axis set exists.
                        if (!setResult)
                        {
                            var warningMessage =
                                VariableDescriptionServicesMessages.WarningSettingPropertyMessage(
                                    a2LAxisPoints.Name,
                                    a2LAxisPoints.StepSize.ToString(),
                                    swDataDefPropsConditional,
                                    swDataDefPropsConditional.StepSize.GetGuiPropertyName);
                            warningMessage.AddChild(setResult.Message);
                            warningMessage.Submit();
                        }
                    }

                    //create record layout
                    var recordLayout = AutosarAccess.CreateOrGetRecordLayout(a2LAxisPoints.Deposit);
                    // The record layout is chosen by the entry's deposit name and assigned whether
                    // or not the axis set was built.
                    applicationPrimitiveDataType.RecordLayout = recordLayout;

                    //add custom string attribute for deposit mode to application primitive datatype
                    if (a2LAxisPoints.DepositMode.HasValue)
                    {
                        // String interpolation writes the enum value's name as the attribute text.
                        applicationPrimitiveDataType.AddCustomStringAttribute("DepositMode", $"{a2LAxisPoints.DepositMode}");
                    }
                    
                    //add custom string attribute for display identifier to application primitive datatype
                    if (a2LAxisPoints.DisplayIdentifier != null)
                    {
                        // The display identifier is also used further down for the alias name
                        // assignment.
                        applicationPrimitiveDataType.AddCustomStringAttribute("DisplayIdentifier", a2LAxisPoints.DisplayIdentifier ?? "");
                    }

                    //add typeTref
                    parameterDataPrototype.TypeTref.Set(applicationPrimitiveDataType);

                    //add implementation data type
                    var implementationDataType = AutosarAccess.CreateOrGetImplementationDataType(a2LAxisPoints.Name);

                    //add data type mapping
                    CreateDataTypeMapping(applicationPrimitiveDataType, implementationDataType);
                    
                    // Uses the same name and prototype as the other per-entry steps.
                    ConvertSymbolLink(a2LAxisPoints.SymbolLink, a2LAxisPoints.Name, parameterDataPrototype);

                    // Stores the A2L name on the prototype so that the source name can be read
                    // back later.
                    parameterDataPrototype.AddCustomStringAttribute(OriginalA2LNameCustomStringAttributeName,
                        a2LAxisPoints.Name);

                    // The descriptor and its context are both looked up by the entry's A2L name.
                    AutosarAccess.CreateFlatInstanceDescriptor(a2LAxisPoints.Name, parameterDataPrototype,
                        AutosarAccess.GetElementFlatMapContext(a2LAxisPoints.Name));

                    if (a2LAxisPoints.DisplayIdentifier != null)
                    {
                        // The alias is created only when a display identifier exists, matching the
                        // custom attribute above.
                        CreateAliasNameAssignmentForPrototype(parameterDataPrototype, a2LAxisPoints.DisplayIdentifier, "ConstMemories");
                    }
                }
            }
        }
        
        /// <summary>
        /// Maps the A2L monotony to the AUTOSAR value and keeps the split between plain, strict and
        /// monotonous kinds, for example Strict_Incr to STRICT_INCREASE, Mon_Incr to INCREASE and
        /// None to NOT. It throws ArgumentOutOfRangeException when the value is null or not listed.
        /// </summary>
        private void SetMonotony(IAxisPts a2LAxisPoints, ISwAxisIndividual swAxisIndividual)
        {
            if (a2LAxisPoints.Monotony == null)
            {
                throw new ArgumentOutOfRangeException();
            }
            switch (a2LAxisPoints.Monotony)
            {
                case A2LMonotonyEnum.Incr:
                    swAxisIndividual.Monotony.Set(AutosarMonotonyEnum.MON_INCREASE);
                    break;
                case A2LMonotonyEnum.Decr:
                    swAxisIndividual.Monotony.Set(AutosarMonotonyEnum.MON_DECREASE);
                    break;
                case A2LMonotonyEnum.Strict_Incr:
                    swAxisIndividual.Monotony.Set(AutosarMonotonyEnum.STRICT_INCREASE);
                    break;
                case A2LMonotonyEnum.Strict_Decr:
                    swAxisIndividual.Monotony.Set(AutosarMonotonyEnum.STRICT_DECREASE);
                    break;
                case A2LMonotonyEnum.Mon_Incr:
                    swAxisIndividual.Monotony.Set(AutosarMonotonyEnum.INCREASE);
                    break;
                case A2LMonotonyEnum.Mon_Decr:
                    swAxisIndividual.Monotony.Set(AutosarMonotonyEnum.DECREASE);
                    break;
                case A2LMonotonyEnum.None:
                    swAxisIndividual.Monotony.Set(AutosarMonotonyEnum.NOT);
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Gets the constraint by the entry's name, adds one rule whose physical constraints hold
        /// MaxDiff, and then writes the strongest physical minimum and maximum from the A2L limits.
        /// Failed writes only warn, so the constraint is returned even when some values are
        /// missing; the method returns null only when no constraint was obtained.
        /// </summary>
        private IDataConstr CreateDataConstr(IAxisPts a2LAxisPts)
        {
            var dataConstr = AutosarAccess.CreateOrGetDataConstr(a2LAxisPts.Name);
            if (dataConstr != null)
            {
                // The null-conditional means a failed AddNew leaves physConstrs null; MaxDiff is
                // then skipped, but the limits below are still written.
                var physConstrs = dataConstr.DataConstrRules.AddNew()?.PhysConstrs.SetNew();
                if (physConstrs != null)
                {
                    var setResult = physConstrs.MaxDiff.TrySet(a2LAxisPts.Maxdiff);
                    if (!setResult)
                    {
                        var warningMessage =
                            VariableDescriptionServicesMessages.WarningSettingPropertyMessage(
                                a2LAxisPts.Name,
                                a2LAxisPts.Maxdiff.ToString("R"),
                                physConstrs,
                                physConstrs.MaxDiff.GetGuiPropertyName);
                        warningMessage.AddChild(setResult.Message);
                        warningMessage.Submit();
                    }
                }

                // Formatting with "R" and the invariant culture produces text that round-trips the
                // double and always uses '.' as the decimal separator; for example, -273.15
                // becomes "-273.15".
                var physMinResult =
                    dataConstr.TrySetStrongestPhysMin(a2LAxisPts.LowerLimit.ToString("R", CultureInfo.InvariantCulture));
                if (!physMinResult)
                {
                    var warningMessage =
                        VariableDescriptionServicesMessages.WarningSettingPropertyMessage(
                            a2LAxisPts.Name,
                            a2LAxisPts.LowerLimit.ToString("R"),
                            dataConstr,
                            dataConstr.StrongestPhysMin.MixedContent.GetGuiPropertyName);
                    warningMessage.AddChild(physMinResult.Message);
                    warningMessage.Submit();
                }

                // The upper limit follows the same formatting and warning pattern as the lower
                // limit.
                var physMaxResult =
                    dataConstr.TrySetStrongestPhysMax(a2LAxisPts.UpperLimit.ToString("R", CultureInfo.InvariantCulture));
                if (!physMaxResult)
                {
                    var warningMessage =
                        VariableDescriptionServicesMessages.WarningSettingPropertyMessage(
                            a2LAxisPts.Name,
                            a2LAxisPts.UpperLimit.ToString("R"),
                            dataConstr,
                            dataConstr.StrongestPhysMax.MixedContent.GetGuiPropertyName);
                    warningMessage.AddChild(physMaxResult.Message);
                    warningMessage.Submit();
                }
            }

            return dataConstr;
        }
    }
}
