/*
 * Turns the groups of every module in the parsed A2L project into McGroup elements through the
 * AUTOSAR access layer. For each group it sets the description from the long identifier and builds
 * calibration and measurement reference sets from flat instance descriptors. It links functions
 * and subgroups by name and records an alias in the "Groups" alias set. Names that resolve to null
 * are skipped without a message; only a rejected description produces a warning.
 */
using torneTec.Common.VariableFramework.A2LParser.Model;
using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.FlatMap;
using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.MeasurementCalibrationSupport;
using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.McGroups;
using torneTec.SystemDesk.DomainModel.AUTOSAR.GenericStructure.GeneralTemplateClasses;
using torneTec.SystemDesk.Core;
using torneTec.SystemDesk.DomainModel.EntityFoundation.Core;
using torneTec.SystemDesk.Components.VariableDescriptionServices.Messages;

namespace torneTec.SystemDesk.Components.VariableDescriptionServices.A2lHandling.Internal.ImportExport.Import.Converter
{
    internal class GroupConverter : ConverterBase
    {
        public GroupConverter(IA2LDocument a2LDocument, IAutosarAccess autosarAccess) : base(a2LDocument, autosarAccess)
        {
        }

        internal override void Convert()
        {
            // Without a parsed project there is nothing to convert, so the method returns without
            // touching the model.
            if (A2LDocument == null || A2LDocument.Project == null)
            {
                return;
            }
            foreach (IModule module in A2LDocument.Project.Modules)
            {
                foreach (IGroup a2lGroup in module.Groups)
                {
                    IMcGroup mcGroup = AutosarAccess.CreateOrGetMcGroup(a2lGroup.Name);
                    // A null group means the name gave no model element, so the whole entry is
                    // skipped, including its references, functions, subgroups and alias.
                    if (mcGroup != null)
                    {
                        // The check result counts as true on success. On failure the description
                        // stays unset and a warning is submitted naming the group, the rejected
                        // value and the property, with the check's own message attached as a
                        // child. Conversion of the group continues either way.
                        var checkResult = mcGroup.SdDescription.TrySet(a2lGroup.LongIdentifier);
                        if(!checkResult)
                        {
                            var mainMsg = VariableDescriptionServicesMessages.WarningSettingPropertyMessage(a2lGroup.Name, a2lGroup.LongIdentifier,
                                mcGroup, mcGroup.SdDescription.GetGuiPropertyName);
                            mainMsg.AddChild(checkResult.Message);
                            mainMsg.Submit();
                        }
                        // A calibration reference set is created only when the group lists at
                        // least one characteristic, so groups without characteristics get no empty
                        // set.
                        if (a2lGroup.RefCharacteristic.Count != 0)
                        {
                            IMcGroupDataRefSet dataRefSet = mcGroup.RefCalprmSet.SetNew();
                            AddFlatMapEntryRefs(a2lGroup.RefCharacteristic, dataRefSet);
                        }

                        // The same rule applies to measurements: no listed measurement, no
                        // measurement reference set.
                        if (a2lGroup.RefMeasurement.Count != 0)
                        {
                            IMcGroupDataRefSet dataRefSet = mcGroup.RefMeasurementSet.SetNew();
                            AddFlatMapEntryRefs(a2lGroup.RefMeasurement, dataRefSet);
                        }

                        foreach (var functionName in a2lGroup.FunctionList)
                        {
                            // A function name that yields null is left out of the reference list,
                            // and the other functions are still added.
                            IMcFunction mcFunction = AutosarAccess.CreateOrGetMcFunction(functionName);
                            if (mcFunction != null)
                            {
                                mcGroup.McFunctionRefs.Add(mcFunction);
                            }
                        }

                        foreach (var subGroupName in a2lGroup.SubGroup)
                        {
                            IMcGroup subGroup = AutosarAccess.CreateOrGetMcGroup(subGroupName);
                            if (subGroup != null)
                            {
                                mcGroup.SubGroupRefs.Add(subGroup);
                            }
                        }
                        // The alias set is fetched for every group by the fixed name "Groups", so
                        // all group aliases land in that one set.
                        IAliasNameSet aliasNameSet = AutosarAccess.CreateOrGetAliasNameSet("Groups");
                        CreateAliasName(aliasNameSet, null, mcGroup, a2lGroup.Name);
                    }
                }
            }
        }

        /// <summary>
        /// Adds one conditional variant to the given reference set and fills it with flat map
        /// entries looked up by name. Names without a flat instance descriptor are dropped, so the
        /// variant can hold fewer entries than the A2L list, or none. A null set adds nothing.
        /// </summary>
        private void AddFlatMapEntryRefs(IReadOnlyOrderedCollection<string> a2LCollection, IMcGroupDataRefSet dataRefSet)
        {
            if (dataRefSet != null)
            {
                IMcGroupDataRefSetConditional mcGroupSetConditional = dataRefSet.McGroupDataRefSetVariants.AddNew();
                foreach (var characteristicName in a2LCollection)
                {
                    IFlatInstanceDescriptor flatInstance = AutosarAccess.GetFlatInstanceDescriptor(characteristicName);
                    if (flatInstance != null)
                    {
                        mcGroupSetConditional.FlatMapEntryRefs.Add(flatInstance);
                    }
                }
            }
        }
    }
}
