namespace torneTec.SystemDesk.Components.VariableDescriptionServices.McSupportDataHandling.Helper
{
	using System;
	using System.Collections.Generic;
	using System.Diagnostics;
	using System.Linq;
	using System.Text.RegularExpressions;

	using torneTec.SystemDesk.Components.VariableDescriptionServices.McSupportDataHandling.Exceptions;
	using torneTec.SystemDesk.Components.VariableDescriptionServices.Messages;
	using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.FlatMap;
	using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.McGroups;
	using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.MeasurementCalibrationSupport;
	using torneTec.SystemDesk.DomainModel.AUTOSAR.GenericStructure.GeneralTemplateClasses;
	using torneTec.SystemDesk.DomainModel.EntityFoundation.Core;
	using torneTec.SystemDesk.DomainModel.EntityFoundation.EntityDescriptors;
	using torneTec.SystemDesk.GuiFoundation.Controls.FilteredTreeControl;
	using torneTec.SystemDesk.GuiFoundation.Helper.Dialogs;

	using ProjectManagerComponentAccess = torneTec.SystemDesk.Components.ProjectManagerComponentAccess;
	using DialogManagerComponentAccess = torneTec.SystemDesk.Components.DialogManagerComponentAccess;

	using CommonResources = torneTec.SystemDesk.Components.VariableDescriptionServices.Properties.Resources;
	/// <summary>
	/// The helper class to encapsulate methods which are often used.
	/// </summary>
	internal static class Helper
	{
		#region Fields

		/// <summary>
		/// The maximum length of an identifier.
		/// </summary>
		internal const int IdentifierMaximumLength = 128;

		/// <summary>
		/// The AR instance separator.
		/// </summary>
		internal static string ArInstanceSeparator = "/";

		#endregion Fields 

		#region Enums

		/// <summary>
		/// Distinguish between individual member lists in the calibration container
		/// </summary>
		internal enum TargetListEnum
		{
			/// <summary>do not care value, used for preselection when unassigning</summary>
			DoNotCare,
			/// <summary>Link to the list AssignedInMeasurement</summary>
			InMeasurement,
			/// <summary>Link to the list AssignedLocalMeasurement</summary>
			LocalMeasurement,
			/// <summary>Link to the list AssignedOutMeasurement</summary>
			OutMeasurement,
			/// <summary>Link to the list AssignedDefCalibration</summary>
			DefCalibration,
			/// <summary>Link to the list AssignedRefCalibration</summary>
			RefCalibration
		}

		#endregion Enums

		#region Methods

		/// <summary>
		/// Checks the given name for AR Identifier conditions.
		/// </summary>
		/// <param name="value">The string to be checked.</param>
		/// <returns>A CIdentifierFormatException which contains the error message  or null if the name is ok</returns>
		internal static CIdentifierFormatException CheckForAutosarIdentifier(string value)
		{
			// The checks run in order and the first failure is returned; null means the name
			// passed. Example: null or "" gives the empty message, 129 characters give the length
			// message, and 128 characters pass.
			if (string.IsNullOrEmpty(value))
			{
				//Input is empty.
				return new CIdentifierFormatException(CommonResources.StringEmptyMessageText);
			}
			
			if (value.Length > IdentifierMaximumLength)
			{
				//Name is too long.
				return new CIdentifierFormatException(CommonResources.NameCIdentifierExceedMaximumLengthsMessageText);
			}

			// The first character must be an ASCII letter, so "_a" and "1a" fail here.
			if (!Regex.IsMatch(value.Substring(0, 1), @"[a-zA-Z]"))
			{
				//First character invalid.
				return new CIdentifierFormatException(CommonResources.NameARIdentifierFirstCharacterInvalidMessageText);
			}

			// Any character outside ASCII letters, digits and underscore fails, for example "a-b"
			// or "a b".
			if (Regex.IsMatch(value, @"[^_a-zA-Z0-9]"))
			{
				//Illegal character matched.
				return new CIdentifierFormatException(CommonResources.NameCIdentifierNotAllowedCharactersMessageText);
			}

			//Input is ok, return null.
			return null;
		}

		/// <summary>
		/// Executes an action in a save way by encapsulating it in a try-catch block. If an exception occurs, a messagebox is displayed.
		/// </summary>
		/// <param name="action">The action.</param>
		internal static void SafeInvoke(this Action action)
		{
			try
			{
				action.Invoke();
			}
			catch (Exception ex)
			{
				// The trace holds just the caller's frame, not the exception's own trace.
				StackTrace stackTrace = new StackTrace(new StackFrame(1, true));	// frame with index 1 is the caller frame
				VariableDescriptionServicesMessages.InvocationErrorMessage(ex.Message + "\n" + stackTrace).Submit().Display();
			}
		}

		/// <summary>
		/// Executes an action in a save way by encapsulating it in a try-catch block. If an exception occurs, a messagebox is displayed.
		/// </summary>
		/// <param name="action">The action.</param>
		/// <typeparam name="T">return-type of <paramref name="action" /></typeparam>
		/// <returns>
		/// The default return type of T, if execution of <paramref name="action" /> failed.
		/// </returns>
		internal static T SafeInvoke<T>(this Func<T> action)
		{
			try
			{
				// Any exception is shown and swallowed, and default(T) is returned: null for
				// reference types, 0 for numbers. A caller therefore cannot tell a failure from a
				// genuine default result. Unlike the other overload, the message carries no stack
				// trace.
				return action.Invoke();
			}
			catch (Exception ex)
			{
				VariableDescriptionServicesMessages.InvocationErrorMessage(ex.Message).Submit().Display();
			}
			return default(T);
		}
		
		/// <summary>
		/// Filters the McFunctions to remove sub functions which are included in other functions or groups
		/// </summary>
		/// <param name="functions">List of functions</param>
		/// <param name="groups">List of groups.</param>
		internal static IList<IMcFunction> FilterRootMcFunctions(IEnumerable<IMcFunction> functions, IEnumerable<IMcGroup> groups)
		{
			// List.Remove drops only the first occurrence, so a function listed twice in the input
			// keeps one entry even when it is a sub-function. Removing an absent entry changes
			// nothing. The input is enumerated twice.
			var result = new List<IMcFunction>(functions);

			foreach (IMcFunction mcFunction in functions)
			{
				foreach (var subFnc in mcFunction.SubFunctionRefs)
				{
					result.Remove(subFnc);
				}
			}

			// Functions referenced by any group are not roots either, even when that group is not
			// a root itself.
			foreach (IMcGroup grp in groups)
			{
				foreach (var fnc in grp.McFunctionRefs)
				{
					result.Remove(fnc);
				}
			}

			return result;
		}

		/// <summary>
		/// Filters the McGroups to remove sub groups which are included in other groups
		/// </summary>
		/// <param name="groups">List of groups.</param>
		/// <returns> A list of root McGroups</returns>
		internal static IList<IMcGroup> FilterRootMcGroups(IEnumerable<IMcGroup> groups)
		{
			// A group listed as a sub-group of any group is dropped, including a group that lists
			// itself.
			var result = new List<IMcGroup>(groups);

			foreach (IMcGroup grp in groups)
			{
				foreach (var subGrp in grp.SubGroupRefs)
				{
					result.Remove(subGrp);
				}
			}

			return result;
		}

		/// <summary>
		/// Find all instances in the ECU configuration linked in this McFunction. 
		/// </summary>
		/// <param name="mcFunction">The McFunction to search for.</param>
		/// <returns></returns>
		internal static IEnumerable<IFlatInstanceDescriptor> GetReferencedInstances(IMcFunction mcFunction)
		{
			// Missing sets contribute nothing. References are collected from every variant of all
			// five sets, and duplicates are kept.
			return GetConditionals(mcFunction.InMeasurementSet.Value)
				.Concat(GetConditionals(mcFunction.LocMeasurementSet.Value))
				.Concat(GetConditionals(mcFunction.OutMeasurementSet.Value))
				.Concat(GetConditionals(mcFunction.DefCalprmSet.Value))
				.Concat(GetConditionals(mcFunction.RefCalprmSet.Value))
				.SelectMany(x => ((IMcFunctionDataRefSetContent)x).FlatMapEntryRefs);
		}

		/// <summary>
		/// Gets a list of all defined variants of a DataRefSet of an IMcFunction if there are variants, 
		/// if not then an empty list is returned to avoid null  reference exceptions
		/// </summary>
		/// <param name="dataRefSet">an IMcFunctionDataRefSet of an IMcFunction</param>
		/// <returns>a list of conditionals</returns>
		private static IEnumerable<IMcFunctionDataRefSetConditional> GetConditionals(IMcFunctionDataRefSet dataRefSet)
		{
			// A null set gives an empty sequence, so callers can concatenate without checks.
			return dataRefSet?.McFunctionDataRefSetVariants ?? Enumerable.Empty<IMcFunctionDataRefSetConditional>();
		}

		/// <summary>
		/// Find all instances in the ECU configuration referenced in this McGroup. 
		/// </summary>
		/// <param name="mcGroup">The McGroup to search for.</param>
		/// <returns></returns>
		internal static IEnumerable<IFlatInstanceDescriptor> GetReferencedInstances(IMcGroup mcGroup)
		{
			// Collected in the same way, over the measurement and calibration sets only.
			return GetConditionals(mcGroup.RefMeasurementSet.Value)
				.Concat(GetConditionals(mcGroup.RefCalprmSet.Value))
				.SelectMany(x => ((IMcGroupDataRefSetContent)x).FlatMapEntryRefs);
		}

		/// <summary>
		/// Gets a list of all defined variants of a DataRefSet of an IMcGroup if there are variants, if not then an empty list is returned to avoid null 
		/// reference exceptions
		/// </summary>
		/// <param name="dataRefSet">an IMcGroupDataRefSet of an IMcGroup</param>
		/// <returns>a list of conditionals</returns>
		private static IEnumerable<IMcGroupDataRefSetConditional> GetConditionals(IMcGroupDataRefSet dataRefSet)
		{
			return dataRefSet?.McGroupDataRefSetVariants ?? Enumerable.Empty<IMcGroupDataRefSetConditional>();
		}

		/// <summary>
		/// Function to unassign a variable from an McFunction
		/// </summary>
		/// <param name="mcFunction">the McFunction</param>
		/// <param name="flatInstance">the FlatInstance to remove</param>
		/// <param name="mcDataInstance">the McDatainstance to remove</param>
		internal static void UnassignVariable(IMcFunction mcFunction, IFlatInstanceDescriptor flatInstance = null, IMcDataInstance mcDataInstance = null)
		{
			//check for null references
			if (mcFunction == null || (flatInstance == null && mcDataInstance == null))
			{
				return;
			}

			//create a list of the variant sets of the function
			var dataRefSetConditionals = new List<ICreateableListDescriptor<IMcFunctionDataRefSetConditional>>();
			if (mcFunction.LocMeasurementSet.Value != null)
			{
				dataRefSetConditionals.Add(mcFunction.LocMeasurementSet.Value.McFunctionDataRefSetVariants);
			}

			if (mcFunction.OutMeasurementSet.Value != null)
			{
				dataRefSetConditionals.Add(mcFunction.OutMeasurementSet.Value.McFunctionDataRefSetVariants);
			}

			if (mcFunction.InMeasurementSet.Value != null)
			{
				dataRefSetConditionals.Add(mcFunction.InMeasurementSet.Value.McFunctionDataRefSetVariants);
			}

			if (mcFunction.DefCalprmSet.Value != null)
			{
				dataRefSetConditionals.Add(mcFunction.DefCalprmSet.Value.McFunctionDataRefSetVariants);
			}

			if (mcFunction.RefCalprmSet.Value != null)
			{
				dataRefSetConditionals.Add(mcFunction.RefCalprmSet.Value.McFunctionDataRefSetVariants);
			}

			//remove references from all variants
			foreach (ICreateableListDescriptor<IMcFunctionDataRefSetConditional> variants in dataRefSetConditionals)
			{
				// In each set, only the first variant holding the flat instance and the first
				// variant holding the data instance are changed. Every set is searched, so one
				// reference per set can be removed.
				IMcFunctionDataRefSetConditional containingVariant = variants.FirstOrDefault(v => v.FlatMapEntryRefs.Contains(flatInstance));
				if (containingVariant != null)
				{
					containingVariant.FlatMapEntryRefs.Remove(flatInstance);
				}

				containingVariant = variants.FirstOrDefault(v => v.McDataInstanceRefs.Contains(mcDataInstance));
				if (containingVariant != null)
				{
					containingVariant.McDataInstanceRefs.Remove(mcDataInstance);
				}
			}
		}

		/// <summary>
		/// Function to unassign a variable from an McGroup.
		/// </summary>
		/// <param name="mcGroup">the McGroup</param>
		/// <param name="flatInstance">the FlatInstance to remove</param>
		/// <param name="mcDataInstance">the McDatainstance to remove</param>
		internal static void UnassignVariable(IMcGroup mcGroup, IFlatInstanceDescriptor flatInstance = null, IMcDataInstance mcDataInstance = null)
		{
			//check for null references
			if (mcGroup == null || (flatInstance == null && mcDataInstance == null))
			{
				return;
			}

			//create a list of the variant sets of the group
			var dataRefSetConditionals = new List<ICreateableListDescriptor<IMcGroupDataRefSetConditional>>();

			if (mcGroup.RefMeasurementSet.Value != null)
			{
				dataRefSetConditionals.Add(mcGroup.RefMeasurementSet.Value.McGroupDataRefSetVariants);
			}

			if (mcGroup.RefCalprmSet.Value != null)
			{
				dataRefSetConditionals.Add(mcGroup.RefCalprmSet.Value.McGroupDataRefSetVariants);
			}

			//remove the first found reference
			foreach (ICreateableListDescriptor<IMcGroupDataRefSetConditional> variants in dataRefSetConditionals)
			{
				// Unlike the McFunction overload, this removes at most one reference in total. The
				// measurement set is searched before the calibration set, and within a set the
				// flat instance before the data instance.
				IMcGroupDataRefSetConditional containingVariant = variants.FirstOrDefault(v => v.FlatMapEntryRefs.Contains(flatInstance));
				if (containingVariant != null)
				{
					containingVariant.FlatMapEntryRefs.Remove(flatInstance);
					return;
				}

				containingVariant = variants.FirstOrDefault(v => v.McDataInstanceRefs.Contains(mcDataInstance));
				if (containingVariant != null)
				{
					containingVariant.McDataInstanceRefs.Remove(mcDataInstance);
					return;
				}
			}
		}

		/// <summary>
		/// function to set the reference to a given FlatInstance in the cal container of the mcFunction
		/// </summary>
		/// <param name="mcFunction">the mcFunction to set the references</param>
		/// <param name="targetList">which list to adjust in the cal container</param>
		/// <param name="flatInstance">the FlatInstance to add</param>
		/// <param name="dataInstances">the DataInstance to add</param>
		internal static void AssignVariables(IMcFunction mcFunction, TargetListEnum targetList, IFlatInstanceDescriptor flatInstance, IList<IMcDataInstance>  dataInstances)
		{
			//check for null references
			if (mcFunction == null || (flatInstance == null && dataInstances == null))
			{
				return;
			}

			//depending on the target, create the desired list
			IMcFunctionDataRefSet dataRefSet;
			// DoNotCare falls to the default branch and throws. The null check above runs first,
			// so a call with no instances returns before reaching this.
			switch (targetList)
			{
				case TargetListEnum.InMeasurement:
					dataRefSet = mcFunction.InMeasurementSet.Value ?? mcFunction.InMeasurementSet.SetNew();
					break;
				case TargetListEnum.LocalMeasurement:
					dataRefSet = mcFunction.LocMeasurementSet.Value ?? mcFunction.LocMeasurementSet.SetNew();
					break;
				case TargetListEnum.OutMeasurement:
					dataRefSet = mcFunction.OutMeasurementSet.Value ?? mcFunction.OutMeasurementSet.SetNew();
					break;
				case TargetListEnum.DefCalibration:
					dataRefSet = mcFunction.DefCalprmSet.Value ?? mcFunction.DefCalprmSet.SetNew();
					break;
				case TargetListEnum.RefCalibration:
					dataRefSet = mcFunction.RefCalprmSet.Value ?? mcFunction.RefCalprmSet.SetNew();
					break;
				default:
					throw new ArgumentOutOfRangeException("targetList", targetList, null);
			}

			//if not variants exist, then create a new variant
			IMcFunctionDataRefSetConditional firstVariant = dataRefSet.McFunctionDataRefSetVariants.FirstOrDefault() ??
				dataRefSet.McFunctionDataRefSetVariants.AddNew();
			
			//add the instances to the variant
			if (dataInstances != null)
			{
				// New references always go into the first variant, which is created above when the
				// set has none.
				foreach (IMcDataInstance dataInstance in dataInstances)
				{
					if (dataInstance != null)
					{
						firstVariant.McDataInstanceRefs.Add(dataInstance);
					}
				}
			}

			if (flatInstance != null)
			{
				firstVariant.FlatMapEntryRefs.Add(flatInstance);
			}
		}

		/// <summary>
		/// function to set the reference to a given FlatInstance in the cal container of the mcGroup
		/// </summary>
		/// <param name="mcGroup">the mcGroup to set the references</param>
		/// <param name="flatInstances">the FlatInstances to be set</param>
		/// <param name="dataInstances">the McDataInstances to be set</param>
		internal static void AssignVariables(IMcGroup mcGroup, IList<IFlatInstanceDescriptor> flatInstances, IList<IMcDataInstance>  dataInstances)
		{
			//check for null references
			if (mcGroup == null || (flatInstances == null && dataInstances == null))
			{
				return;
			}

			//depending on the target, it must always be added in both variable groups to make it available to upstream and downstream
			//get the desired datarefset+ since their is no added type info, it must be added at the end in the calibration container.
			IMcGroupDataRefSet measurementSet = mcGroup.RefMeasurementSet.Value ?? mcGroup.RefMeasurementSet.SetNew();
			IMcGroupDataRefSet calibrationSet = mcGroup.RefCalprmSet.Value ?? mcGroup.RefCalprmSet.SetNew();

			//if no variants exists, create a new one
			IMcGroupDataRefSetConditional firstMeasurementVariant = measurementSet.McGroupDataRefSetVariants.FirstOrDefault() ??
				measurementSet.McGroupDataRefSetVariants.AddNew();

			IMcGroupDataRefSetConditional firstCalibrationVariant = calibrationSet.McGroupDataRefSetVariants.FirstOrDefault() ??
				calibrationSet.McGroupDataRefSetVariants.AddNew();

			//add the instances to the variant			
			if (dataInstances != null)
			{
				// Data instances always go to the measurement variant, whatever their kind. Both
				// sets and their first variants are created, even when one of them stays empty.
				foreach (IMcDataInstance dataInstance in dataInstances)
				{
					if (dataInstance != null)
					{
						firstMeasurementVariant.McDataInstanceRefs.Add(dataInstance);
					}
				}
			}

			if (flatInstances != null)
			{
				if (dataInstances != null)
				{
					//filter out the FlatInstances whose underlying dataInstance are already added in the instance list
					flatInstances = flatInstances.Except((dataInstances.Select(di => di.FlatMapEntryRef.Value))).ToList();
				}
				foreach (IFlatInstanceDescriptor flatInstance in flatInstances)
				{
					if (flatInstance != null)
					{
						// Only ParameterDataPrototype targets go to the calibration set; every
						// other element type goes to the measurement set. Each flat instance needs
						// an upstream reference with a target, because both are dereferenced
						// without a check.
						if (flatInstance.UpstreamReferenceIref.Value.TargetRef.Value.ElementType != "ParameterDataPrototype") // MeasurementDataPrototype is based on ParameterDataPrototype
						{
							firstMeasurementVariant.FlatMapEntryRefs.Add(flatInstance);
						}
						else
						{
							firstCalibrationVariant.FlatMapEntryRefs.Add(flatInstance);
						}
					}
				}
			}
		}

		/// <summary>
		/// Finds the first alias name set found in the project or creates a new one it does not exist.
		/// </summary>
		/// <param name="ecuConfiguration">The ECU configuration.</param>
		/// <param name="create">Create a AliasNameSet item if create is true.</param>
		/// <returns>
		/// The alias name set.
		/// </returns>
		internal static IAliasNameSet FindOrCreateAliasNameSet(IEcuConfiguration ecuConfiguration, bool create = true)
		{
			// Only the package owning the ECU extract is searched. The result is null when the
			// configuration has no extract, or when no set exists and create is false.
			IARPackage arPackage = ecuConfiguration.EcuExtractSystemRef.Value?.OwningPackage;

			IAliasNameSet aliasNameSet = arPackage?.Elements.OfType<IAliasNameSet>().FirstOrDefault();
			if (aliasNameSet == null)
			{
				if (!create)
				{
					return null;
				}

				if (arPackage == null)
				{
					return null;
				}

				aliasNameSet = arPackage.Elements.AddNewAliasNameSet();
			}

			return aliasNameSet;
		}

		/// <summary>
		/// Query all project elements of the given type.
		/// </summary>
		/// <typeparam name="TInterface">The type reference</typeparam>
		/// <returns>An enumeration of matching elements.</returns>
		public static IEnumerable<TInterface> QueryElements<TInterface>()
			where TInterface : class, IBaseElement
		{
			// Returns null, not an empty sequence, when no project is active.
			return ProjectManagerComponentAccess.ProjectManager.ActiveProject?.QueryElements<TInterface>();
		}

		/// <summary>
		/// Shows the selection dialog.
		/// </summary>
		/// <typeparam name="T">The type of the element.</typeparam>
		/// <param name="ecuConfiguration">The ECU configuration.</param>
		/// <param name="preselectedElements">The pre-selected elements</param>
		/// <param name="selectionMode">The selection mode.</param>
		/// <returns>A selected element</returns>
		public static List<T> ShowSelectionDialog<T>(IEcuConfiguration ecuConfiguration, IEnumerable<IBaseElement> preselectedElements, SelectionMode selectionMode = SelectionMode.Single)
			where T : class, IBaseElement
		{
			var configuration = new SelectionDialogConfiguration<T>
			{
				PreSelectedElements = preselectedElements,
				SelectionMode = selectionMode,
				EcuConfiguration = ecuConfiguration,
				RootElement = ecuConfiguration
			};

			SelectionDialogResult result = DialogManagerComponentAccess.DialogManager.ShowSelectionDialog(configuration);
			// When the dialog result converts to false, the result is null rather than an empty
			// list. Selected elements of other types are dropped.
			return result ? result.GetSelectedElements().OfType<T>().ToList() : default(List<T>);
		}

		#endregion Methods 
	}
}
