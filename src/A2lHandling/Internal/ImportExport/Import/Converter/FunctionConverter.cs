/*
 * Turns every FUNCTION of every module of the A2L project into an MC function element. Each
 * element gets its long identifier as description and one data reference set per non-empty
 * characteristic or measurement list. It also gets references to its sub-functions and an alias
 * name in the "Functions" alias name set. Names in the reference lists are resolved through
 * GetFlatInstanceDescriptor, and names it returns null for are dropped without a warning.
 */
using torneTec.Common.VariableFramework.A2LParser.Model;
using torneTec.SystemDesk.Components.VariableDescriptionServices.Messages;
using torneTec.SystemDesk.Core;
using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.MeasurementCalibrationSupport;
using torneTec.SystemDesk.DomainModel.AUTOSAR.GenericStructure.GeneralTemplateClasses;

namespace torneTec.SystemDesk.Components.VariableDescriptionServices.A2lHandling.Internal.ImportExport.Import.Converter
{
	internal class FunctionConverter : ConverterBase
	{
		public FunctionConverter(IA2LDocument a2LDocument, IAutosarAccess autosarAccess) : base(a2LDocument, autosarAccess)
		{
		}

		internal override void Convert()
		{
			if (A2LDocument == null || A2LDocument.Project == null)
				return;

			foreach (var module in this.A2LDocument.Project.Modules)
			{												
				foreach (var function in module.Functions)
				{
					var mcFunction = this.AutosarAccess.CreateOrGetMcFunction(function.Name);
					if (mcFunction != null)
					{
						{
							var result = mcFunction.SdDescription.TrySet(function.LongIdentifier);
							if (!result)
							{
								var rawMessage = VariableDescriptionServicesMessages.WarningSettingPropertyMessage(function.Name, function.LongIdentifier, mcFunction, mcFunction.SdDescription.GetGuiPropertyName);
								rawMessage.AddChild(result.Message);
								rawMessage.Submit();
							}
						}

						// Sets are created only for non-empty lists, so A2L groups without entries
						// produce no empty sets.
						if (function.DefCharacteristic.Count != 0)
						{
							var dataRefSet = mcFunction.DefCalprmSet.SetNew();
							this.AddFlatMapEntryRefs(function.DefCharacteristic, dataRefSet);
						}
						if (function.RefCharacteristic.Count != 0)
						{

							var dataRefSet = mcFunction.RefCalprmSet.SetNew();

							this.AddFlatMapEntryRefs(function.RefCharacteristic, dataRefSet);
						}
						if (function.LocMeasurement.Count != 0)
						{

							var dataRefSet = mcFunction.LocMeasurementSet.SetNew();

							this.AddFlatMapEntryRefs(function.LocMeasurement, dataRefSet);
						}
						if (function.InMeasurement.Count != 0)
						{

							var dataRefSet = mcFunction.InMeasurementSet.SetNew();
							this.AddFlatMapEntryRefs(function.InMeasurement, dataRefSet);
						}
						if (function.OutMeasurement.Count != 0)
						{

							var dataRefSet = mcFunction.OutMeasurementSet.SetNew();

							this.AddFlatMapEntryRefs(function.OutMeasurement, dataRefSet);
						}
						
						foreach (var subFunction in function.SubFunction)
						{
							// Sub-functions are created or fetched by name. The reference can
							// therefore be made even when the sub-function's own FUNCTION block is
							// converted later.
							var subFunctionMc = this.AutosarAccess.CreateOrGetMcFunction(subFunction);
							if (subFunctionMc != null)
							{								
								mcFunction.SubFunctionRefs.Add(subFunctionMc);
							}
						}

						//Create the alias name assignment
						var aliasNameSet = this.AutosarAccess.CreateOrGetAliasNameSet("Functions");
						// The alias has no flat instance. It points at the MC function and is
						// labelled with the A2L function name.
						CreateAliasName(aliasNameSet, null, mcFunction, function.Name);
					}
				}
			}
		}

		/// <summary>
		/// Adds a single variant entry to the set and appends the resolved descriptors to it in A2L
		/// order. Nothing is added when dataRefSet is null.
		/// </summary>
		private void AddFlatMapEntryRefs(IReadOnlyOrderedCollection<string> a2LCollection, IMcFunctionDataRefSet dataRefSet)
		{
			if (dataRefSet != null)
			{

				var variantConditional = dataRefSet.McFunctionDataRefSetVariants.AddNew();

				foreach (var entry in a2LCollection)
				{
					var flatInstanceDescriptor = this.AutosarAccess.GetFlatInstanceDescriptor(entry);
					if (flatInstanceDescriptor != null)
					{
						variantConditional.FlatMapEntryRefs.Add(flatInstanceDescriptor);
					}
				}
			}
		}
	}
}
