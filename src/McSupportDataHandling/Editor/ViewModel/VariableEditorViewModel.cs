/*
 * Hosts a tree grid of measurement and calibration variables for one ECU configuration and lets
 * the user assign them to MC functions and groups, manage display identifiers, open properties and
 * locate entities. The constructor hooks model and async-state listeners, and the first Loaded
 * event builds an EcuConfigurationInstance and fills VariableItems through the ViewModelUpdater.
 * Model change notifications disable the editor until RefreshEditor rebuilds the tree, except
 * while AvoidRefresh is above zero. User edits run through AvoidRefreshAction so that the editor's
 * own changes don't disable it. CleanUp must run last, since it unhooks the handlers, disposes the
 * items and nulls the configuration.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DevExpress.Data.TreeList;
using DevExpress.Xpf.Grid;
using torneTec.SystemDesk.Components.VariableDescriptionServices.McSupportDataHandling.Commands;
using torneTec.SystemDesk.Components.VariableDescriptionServices.McSupportDataHandling.Dialog.ViewModel;
using torneTec.SystemDesk.Components.VariableDescriptionServices.McSupportDataHandling.Editor.EntityListener;
using torneTec.SystemDesk.Components.VariableDescriptionServices.McSupportDataHandling.Editor.View;
using torneTec.SystemDesk.Components.VariableDescriptionServices.McSupportDataHandling.Helper;
using torneTec.SystemDesk.Components.VariableDescriptionServices.Properties;
using torneTec.SystemDesk.Core;
using torneTec.SystemDesk.Core.Enumerations;
using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.FlatMap;
using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.Implementation;
using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.McGroups;
using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.MeasurementCalibrationSupport;
using torneTec.SystemDesk.DomainModel.AUTOSAR.GenericStructure.GeneralTemplateClasses;
using torneTec.SystemDesk.DomainModel.AUTOSAR.SWComponentTemplate.Components;
using torneTec.SystemDesk.DomainModel.AUTOSAR.SWComponentTemplate.Datatype;
using torneTec.SystemDesk.DomainModel.AUTOSAR.SWComponentTemplate.SwcInternalBehavior;
using torneTec.SystemDesk.DomainModel.EntityFoundation.Core;
using torneTec.SystemDesk.DomainModel.EntityFoundation.EntityDescriptors;
using torneTec.SystemDesk.GuiFoundation.Controls.FilteredTreeControl;
using torneTec.SystemDesk.GuiFoundation.Controls.TreeListControl;
using torneTec.SystemDesk.GuiFoundation.Helper;
using torneTec.SystemDesk.GuiFoundation.Helper.Dialogs;
using torneTec.SystemDesk.GuiFoundation.ViewModels.Editors;
using torneTec.SystemDesk.SystemAnalysis.InstanceStructure;
using SelectionMode = torneTec.SystemDesk.GuiFoundation.Controls.FilteredTreeControl.SelectionMode;

namespace torneTec.SystemDesk.Components.VariableDescriptionServices.McSupportDataHandling.Editor.ViewModel
{
	using Resources = torneTec.SystemDesk.Components.VariableDescriptionServices.Properties.Resources;

	/// <summary>
	/// This is the class <see cref="VariableEditorViewModel"/> of VariableDescriptionServices.<para/>
	/// For more information about MVVM please visit https://en.wikipedia.org/wiki/Model-view-viewmodel
	/// </summary>
	public class VariableEditorViewModel : BaseEditorViewModel<VariableEditorControl>, IVariableEditorViewModel
	{
		#region Fields

		/// <summary>
		/// Source configuration for the whole editor; CleanUp sets it to null, which is why
		/// DisabledWarningText checks it for null.
		/// </summary>
		private IEcuConfiguration _ecuConfiguration;
		/// <summary>
		/// Why the editor was last disabled; it is set by the model listener and the async handler,
		/// and DisabledWarningText reads it to pick the warning message.
		/// </summary>
		private DisabledReason _disabledReason = DisabledReason.None;
		/// <summary>
		/// Raises NotifyRefreshRequired when observed model data changes;
		/// UpdateDisplayedEntityViewModels resets its observed implementations on every rebuild.
		/// </summary>
		private readonly GeneralStaticListener _generalListener;
		private IVariableTreeListItem _focusedItem;
		/// <summary>
		/// Builds the tree items into VariableItems whenever UpdateDisplayedEntityViewModels runs.
		/// </summary>
		private readonly ViewModelUpdater _viewModelUpdater;

		#endregion

		#region Constructor

		/// <param name="parent">The parent of this ViewModel.</param>
		/// <param name="ecuConfiguration">The Ecu Configuration the <see cref="VariableEditorViewModel"/> is based on.</param>
		/// <remarks>
		/// The <see cref="VariableEditorViewModel"/> is always the parent of the view's root element and is initialized in the constructor.
		/// </remarks>
		public VariableEditorViewModel(BarKeeper.IWindow parent, IEcuConfiguration ecuConfiguration)
		{
			RibbonCommandController = new RibbonCommandController(this);
			_viewModelUpdater = new ViewModelUpdater(this);
			_ecuConfiguration = ecuConfiguration;
			// Puts the editor control into the parent window; the data itself is loaded later, on
			// the control's first Loaded event.
			parent.Content = Control;
			VariableItems = new SortableObservableCollection<IVariableTreeListItem>();
			SelectedItems = new ObservableCollection<IVariableTreeListItem>();

			_generalListener = new GeneralStaticListener(_ecuConfiguration);
			// Until CleanUp disposes the listener, each model change can disable the editor
			// through this handler, unless AvoidRefresh is above zero.
			_generalListener.NotifyRefreshRequired += ListenerOnNotifyRefreshRequired;
			Control.Loaded += Control_Loaded;
			_ecuConfiguration.IsAsync.PropertyChanged += IsAsyncOnPropertyChanged;
			// IsAsync and AsyncReason share one handler, so the warning text is raised again when
			// either changes; CleanUp must unhook both.
			_ecuConfiguration.AsyncReason.PropertyChanged += IsAsyncOnPropertyChanged;
		}

		private void Control_Loaded(object sender, RoutedEventArgs e)
		{
			// Unsubscribes first, so the initial build runs only once even if the control raises
			// Loaded again later.
			Control.Loaded -= Control_Loaded;
			// A non-atomic transaction groups the initial build under a progress text; the tree is
			// filled only when CheckEcuConfiguration returns true.
			using (UserTransactionManager.CreateTransaction("VariableEditorLoaded(VariableEditor)", Resources.EditorInitializeTransaction, UserTransactionType.NonAtomic))
			{
				if (CheckEcuConfiguration())
				{
					RefreshDataSource();
				}
			}
		}

		#endregion

		#region Lifecycle

		/// <summary>
		/// Should be called to clean resources, event handlers, etc. that are linked to this object.
		/// </summary>
		public void CleanUp()
		{
			// The order matters: commands and event handlers are removed and the listener disposed
			// before the items go, so no notification reaches half-disposed items. Call only once,
			// because RibbonCommandController and _ecuConfiguration are null afterwards.
			RibbonCommandController.UnregisterCommands();
			RibbonCommandController = null;

			_ecuConfiguration.IsAsync.PropertyChanged -= IsAsyncOnPropertyChanged;
			_ecuConfiguration.AsyncReason.PropertyChanged -= IsAsyncOnPropertyChanged;
			_generalListener.Dispose();
			// Suspends grid updates so disposing many items doesn't redraw the grid for each one.
			using (new BeginEndDataUpdateMonitor(Control.VariablesGrid))
			{
				foreach (IVariableTreeListItem item in VariableItems)
				{
					item.Dispose();
				}
			}
			VariableItems.Clear();

			_ecuConfiguration = null;
		}

		#endregion

		#region Refresh

		/// <summary>
		/// Refreshes the editor and its editor view.
		/// </summary>
		protected override void RefreshEditor()
		{
			// When the configuration is async, the ECU system is regenerated first; if that fails,
			// the method returns and the editor stays disabled with its current warning.
			base.RefreshEditor();
			using (UserTransactionManager.CreateTransaction("RefreshEditor(VariableEditor)", Resources.RefreshEditorDataTransaction, UserTransactionType.NonAtomic))
			{
				if (_ecuConfiguration.IsAsync.Value)
				{
					UserTransactionManager.ReportProgress(Resources.RefreshTASyncConfig);

					if (!SystemAnalysis.ConnectionAnalysis.EcuSystemGenerator.UpdateOrCreateEcuSystem(_ecuConfiguration))
					{
						return;
					}
				}
				// Rebuilds EcuCfgInstance from the current model before the tree is recreated from
				// it.
				if (!CheckEcuConfiguration())
				{
					return;
				}

				UserTransactionManager.ReportProgress(Resources.RefreshTAApplyModel);
				RefreshDataSource();
			}
		}

		private void RefreshDataSource()
		{
			// View and grid updates are opened and then closed in reverse order, so the whole tree
			// rebuild appears as one redraw.
			Control.VariableView.BeginDataUpdate();
			Control.VariablesGrid.BeginDataUpdate();

			UpdateDisplayedEntityViewModels();

			// RefreshData runs while updates are still suspended, so the grid re-reads the rebuilt
			// VariableItems before it draws again.
			Control.VariablesGrid.RefreshData();
			Control.VariablesGrid.EndDataUpdate();
			Control.VariableView.EndDataUpdate();

			// This is the only place shown that re-enables the editor after the model listener or
			// the async handler disabled it.
			EditorEnabled = true;
		}

		internal bool CheckEcuConfiguration()
		{
			// Builds the instance inside a FeatureResultLayer scope and returns true after the
			// instance is created; an exception from the constructor propagates to the caller.
			using (FeatureResultLayer.Create())
			{
				EcuCfgInstance = new EcuConfigurationInstance(_ecuConfiguration);
				return true;
			}
		}

		#endregion

		#region AvoidRefresh
		
		/// <summary>
		/// Nesting depth of AvoidRefreshAction calls; while it is above zero,
		/// ListenerOnNotifyRefreshRequired ignores model changes.
		/// </summary>
		public int AvoidRefresh
		{
			get;
			set;
		}

		/// <summary>
		/// The transaction is created only for non-empty text. The counter is raised around the
		/// action and lowered in finally, so it also recovers when the action throws. For example,
		/// a nested call moves the counter 0→1→2→1→0. The method returns the transaction ID, or
		/// Guid.Empty when no text was given.
		/// </summary>
		public Guid AvoidRefreshAction(Action action, string transactionText = "")
		{
			UserTransaction transaction = null;
			if (!string.IsNullOrEmpty(transactionText))
			{
				transaction = UserTransactionManager.CreateTransaction("UserInteraction(VariableEditor)", transactionText, UserTransactionType.NonAtomic, false);
			}
			try
			{
				AvoidRefresh++;
				action.SafeInvoke();
			}
			finally
			{
				// The guard keeps the counter from going below zero if it was lowered elsewhere in
				// the meantime; the setter is public.
				if (AvoidRefresh > 0)
				{
					AvoidRefresh--;
				}
				transaction?.Dispose();
			}
			// The ID is read after the transaction was disposed; with no transaction the result is
			// Guid.Empty.
			return transaction?.ID ?? Guid.Empty;
		}

		/// <summary>
		/// Same counter and transaction handling as the Action overload, but it returns the
		/// function's result instead of a transaction ID.
		/// </summary>
		internal T AvoidRefreshAction<T>(Func<T> function, string transactionText = "")
		{
			UserTransaction transaction = null;
			if (!string.IsNullOrEmpty(transactionText))
			{
				transaction = UserTransactionManager.CreateTransaction("UserInteraction(VariableEditor)", transactionText, UserTransactionType.NonAtomic, false);
			}
			try
			{
				AvoidRefresh++;
				return function.SafeInvoke();
			}
			finally
			{
				if (AvoidRefresh > 0)
				{
					AvoidRefresh--;
				}
				transaction?.Dispose();
			}
		}

		#endregion

		#region ListenerOnNotifyRefreshRequired

		private void ListenerOnNotifyRefreshRequired(object sender, EventArgs eventArgs)
		{
			// Changes made by the editor itself during AvoidRefreshAction are ignored; any other
			// change disables the editor with the Model reason until RefreshEditor runs.
			if (AvoidRefresh > 0)
			{
				return;
			}
			_disabledReason = DisabledReason.Model;
			EditorEnabled = false;
		}

		#endregion

		#region Async

		private void IsAsyncOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
		{
			// Only the switch to async disables the editor. Switching back leaves it disabled
			// until a refresh, but the warning text is raised in both cases.
			if (_ecuConfiguration.IsAsync.Value)
			{
				_disabledReason = DisabledReason.EcuConfiguration;
				EditorEnabled = false;
			}
			OnPropertyChanged(() => DisabledWarningText);
		}

		/// <summary>
		/// A marking text for orientation, when <see cref="BaseEditorViewModel{TEditorControl}.EditorEnabled"/> is false.
		/// </summary>
		public override string DisabledWarningText
		{
			get
			{
				// Each read of this property opens its own transaction.
				using (UserTransactionManager.CreateTransaction("DisabledWarningText(VariableEditor)", Resources.EditorDisabledTextTransaction, default(UserTransactionType), false))
				{
					switch (_disabledReason)
					{
						case DisabledReason.EcuConfiguration:
							// The generic async text is shown only while the configuration is
							// still async with a reason other than None; otherwise the base text
							// is used.
							if (_ecuConfiguration != null && _ecuConfiguration.IsAsync.Value && _ecuConfiguration.AsyncReason.Value != AsyncReasonEnum.None)
							{
								return string.Format(Resources.AsyncWarningTextGeneric, _ecuConfiguration.Name.Value);
							}
							break;
						case DisabledReason.Model:
							return Resources.AsyncWarningTextModelChanges;
					}
					return base.DisabledWarningText;
				}
			}
		}

		#endregion

		#region TreeItems

		public void UpdateDisplayedEntityViewModels()
		{
			// Old implementations are dropped before the rebuild and those of the new instance are
			// observed afterwards, so the listener tracks exactly what is displayed; a null
			// EcuCfgInstance passes null.
			_generalListener.ClearObservedImplementations();

			_viewModelUpdater.CreateTree(VariableItems);

			_generalListener.AddObservedImplementations(EcuCfgInstance?.Implementations.Select(impl => impl.Type));
		}

		#endregion

		#region ContextMenu

		/// <summary>
		/// Appends to the items the caller supplies and adds a leading separator only when the menu
		/// already has items. Expand and Collapse are always added; the remaining entries appear
		/// only when the clicked node has content.
		/// </summary>
		internal void ModifyContextMenu(TreeListNode node, ItemCollection contextMenuItems)
		{
			object content = node != null ? node.Content : null;

			if (contextMenuItems.Count > 0)
			{
				MenuHelper.AddSeparator(contextMenuItems);
			}

			MenuItem menuItem = MenuHelper.AddMenuItem(contextMenuItems, Resources.ExpandAllVariablesString, delegate { ExpandAll(); });
			menuItem.IsEnabled = VariableItems.Any();

			menuItem = MenuHelper.AddMenuItem(contextMenuItems, Resources.CollapseAllVariablesString, delegate { CollapseAll(); });
			menuItem.IsEnabled = VariableItems.Any();

			if (content == null)
			{
				return;
			}

			// Function and group assignment is enabled when the selection holds at least one
			// parameter target row.
			bool canAssignParameters = SelectedItems.OfType<FlatInstanceTargetViewModel>().Any();
			MenuHelper.AddSeparator(contextMenuItems);
			menuItem = MenuHelper.AddMenuItem(contextMenuItems, Resources.SelectFunctions, delegate { OpenHierarchySelectionDialog<IMcFunction>(); });
			menuItem.IsEnabled = canAssignParameters;
			menuItem = MenuHelper.AddMenuItem(contextMenuItems, Resources.SelectGroups, delegate { OpenHierarchySelectionDialog<IMcGroup>(); });
			menuItem.IsEnabled = canAssignParameters;

			MenuItem assignmentMenu = MenuHelper.AddMenuItem(contextMenuItems, Resources.DisplayIdentifier);
			// A mixed selection, with some targets having an alias and some not, enables both
			// Create and Remove.
			var nonAliasParams = SelectedItems.OfType<FlatInstanceTargetViewModel>().Any(fi => !fi.AliasViewModel.HasValue);
			menuItem = MenuHelper.AddMenuItem(assignmentMenu.Items, Resources.CreateDisplayIdent, delegate { CreateAliases(); });
			menuItem.IsEnabled = nonAliasParams;

			var aliasParams = SelectedItems.OfType<FlatInstanceTargetViewModel>().Any(fi => fi.AliasViewModel.HasValue);
			menuItem = MenuHelper.AddMenuItem(assignmentMenu.Items, Resources.RemoveDisplayIdent, delegate { RemoveAliases(); });
			menuItem.IsEnabled = aliasParams;

			MenuHelper.AddSeparator(contextMenuItems);
			MenuItem locateItem = MenuHelper.AddMenuItem(contextMenuItems, Resources.Locate);
			menuItem = MenuHelper.AddMenuItem(locateItem.Items, Resources.LocateInProjectManagerString, LocateEntityInProjectManager);
			// && binds tighter than ||, so the item is enabled when the focused entity belongs to
			// the project's root AUTOSAR, or whenever ECU configurations are shown in the project
			// manager, even with no focused item; the handler then returns at once.
			menuItem.IsEnabled = FocusedItem != null && ReferenceEquals(FocusedItem.VariableEntity.RootAutosar, _ecuConfiguration.GetProject().RootAUTOSAR.Value) || EcuConfigurationManagerComponentAccess.EcuConfigurationManager.ShowEcuConfigurationsInProjectManager;
			menuItem = MenuHelper.AddMenuItem(locateItem.Items, Resources.LocateInEcuConfigurationManager, LocateEntityInEcuConfigurationManager);
			// Enabled only when the focused entity lives under an ECU configuration.
			menuItem.IsEnabled = FocusedItem?.VariableEntity.RootAutosar is IEcuConfiguration;

			menuItem = MenuHelper.AddMenuItem(contextMenuItems, Resources.PropertiesString, OpenPropertiesHandler, gesture: Resources.PropertiesGesture);
			menuItem.FontWeight = FontWeights.Bold;
		}

		public void CollapseAll()
		{
			Control.VariablesGrid.View.CollapseAllNodes();
		}

		public void ExpandAll()
		{
			Control.VariablesGrid.View.ExpandAllNodes();
		}

		#endregion

		#region EntityManipulation

		/// <summary>
		/// Deletes the alias of each selected parameter target; other kinds of selected rows are
		/// skipped.
		/// </summary>
		internal void RemoveAliases()
		{
			IEnumerable<FlatInstanceTargetViewModel> parameters = SelectedItems.OfType<FlatInstanceTargetViewModel>();
			foreach (FlatInstanceTargetViewModel parameter in parameters)
			{
				parameter.AliasViewModel.DeleteAliasName();
			}
		}

		/// <summary>
		/// Runs inside AvoidRefreshAction, so creating the aliases doesn't disable the editor and
		/// all of them share one transaction.
		/// </summary>
		internal void CreateAliases()
		{
			AvoidRefreshAction(() =>
							   {
								   IEnumerable<FlatInstanceTargetViewModel> parameters = SelectedItems.OfType<FlatInstanceTargetViewModel>();
								   foreach (FlatInstanceTargetViewModel parameter in parameters)
								   {
									   parameter.AliasViewModel.CreateAliasName();
								   }
							   }, Resources.CreateAliasNameTransaction);
		}

		internal void OpenHierarchySelectionDialog<T>() where T : class, IIdentifiable
		{
			List<FlatInstanceTargetViewModel> selectedItems = SelectedItems.OfType<FlatInstanceTargetViewModel>().ToList();
			// Returns without a dialog when no parameter target row is selected or when T is
			// neither IMcFunction nor IMcGroup.
			if (!selectedItems.Any())
			{
				return;
			}
			if (typeof(T) != typeof(IMcFunction) && typeof(T) != typeof(IMcGroup))
			{
				return;
			}

			// The preselection is the intersection over all selected rows. For example, row A
			// holds {F1,F2} and row B holds {F2,F3}, so the dialog opens with {F2} checked.
			IEnumerable<T> preselectedElements =
				selectedItems.First().McFunctionsAndGroups.Select(f => f.Entity).OfType<T>().ToList();

			foreach (FlatInstanceTargetViewModel selectedItem in selectedItems.Skip(1))
			{
				preselectedElements =
					preselectedElements.Intersect(selectedItem.McFunctionsAndGroups.Select(f => f.Entity)).OfType<T>().ToList();
			}

			List<T> selectedElements = Helper.Helper.ShowSelectionDialog<T>(_ecuConfiguration, preselectedElements, SelectionMode.MultipleCheck);
			// A null result means the dialog was cancelled, so nothing is changed.
			if (selectedElements == null)
			{
				return;
			}

			AvoidRefreshAction(() =>
							   {
								   // Remove elements
								   IEnumerable<T> toRemove = preselectedElements.Except(selectedElements);
								   // Removes what was preselected but unchecked, from every
								   // selected row. For example, preselected {F2} and chosen {F3}
								   // removes F2 from both A and B.
								   foreach (T remove in toRemove)
								   {
									   foreach (FlatInstanceTargetViewModel fi in selectedItems)
									   {
										   IFlatInstanceDescriptor fid = fi.FlatInstanceViewModel.FlatInstanceDescriptor;
										   if (remove is IMcFunction function)
										   {
											   Helper.Helper.UnassignVariable(function, fid, fi.McDataInstanceViewModel.McDataInstance);
										   }
										   if (remove is IMcGroup group)
										   {
											   Helper.Helper.UnassignVariable(group, fid, fi.McDataInstanceViewModel.McDataInstance);
										   }
									   }
								   }
								   // Add elements
								   IEnumerable<T> toAdd = selectedElements.Except(preselectedElements);
								   // dataInstances holds only rows that have a data instance,
								   // while flatInstances stays index-aligned with selectedItems,
								   // which the function loop depends on.
								   IList<IMcDataInstance> dataInstances =
									   selectedItems.Where(vi => vi.McDataInstanceViewModel.HasValue)
													.Select(vi => vi.McDataInstanceViewModel.McDataInstance).ToList();
								   IList<IFlatInstanceDescriptor> flatInstances =
									   selectedItems.Select(vi => vi.FlatInstanceViewModel.FlatInstanceDescriptor).ToList();
								   foreach (T add in toAdd)
								   {
									   if (add is IMcFunction function)
									   {
										   // Each row gets a target list from its parent entity: a
										   // parameter under a P-port gets RefCalibration, a
										   // parameter under internal behavior gets
										   // DefCalibration, a P-port gets Out, an R-port gets In,
										   // a PR-port gets both, internal behavior gets Local,
										   // and a grandparent R-port or P-port gets In or Out.
										   // The parameter checks must come first. Otherwise
										   // matching rows get no assignment.
										   for (int i = 0; i < selectedItems.Count; i++)
										   {
											   IList<IMcDataInstance> rowDataInstances = new[] { selectedItems[i].McDataInstanceViewModel.McDataInstance };
											   if (selectedItems[i].ParentItem.VariableEntity is IPPortPrototype &&
												   flatInstances[i].UpstreamReferenceIref.Value.TargetRef.Value is
													   IParameterDataPrototype)
											   {
												   Helper.Helper.AssignVariables(function,
													   Helper.Helper.TargetListEnum.RefCalibration,
													   flatInstances[i], rowDataInstances);
											   }
											   else
											   {
												   if (selectedItems[i].ParentItem.VariableEntity is ISwcInternalBehavior &&
													   flatInstances[i].UpstreamReferenceIref.Value.TargetRef.Value is
														   IParameterDataPrototype)
												   {
													   Helper.Helper.AssignVariables(function,
														   Helper.Helper.TargetListEnum.DefCalibration,
														   flatInstances[i], rowDataInstances);
												   }
												   else
												   {
													   if (selectedItems[i].ParentItem.VariableEntity is IPPortPrototype)
													   {
														   Helper.Helper.AssignVariables(function,
															   Helper.Helper.TargetListEnum.OutMeasurement,
															   flatInstances[i], rowDataInstances);
													   }
													   else
													   {
														   if (selectedItems[i].ParentItem.VariableEntity is IRPortPrototype)
														   {
															   Helper.Helper.AssignVariables(function,
																   Helper.Helper.TargetListEnum.InMeasurement,
																   flatInstances[i], rowDataInstances);
														   }
														   else
														   {
															   if (selectedItems[i].ParentItem.VariableEntity is IPRPortPrototype)
															   {
																   Helper.Helper.AssignVariables(function,
																	   Helper.Helper.TargetListEnum.InMeasurement,
																	   flatInstances[i], rowDataInstances);
																   Helper.Helper.AssignVariables(function,
																	   Helper.Helper.TargetListEnum.OutMeasurement,
																	   flatInstances[i], rowDataInstances);
															   }
															   else
															   {
																   if (selectedItems[i].ParentItem.VariableEntity is ISwcInternalBehavior)
																   {
																	   Helper.Helper.AssignVariables(function,
																		   Helper.Helper.TargetListEnum.LocalMeasurement,
																		   flatInstances[i], rowDataInstances);
																   }
																   else
																   {
																	   if (selectedItems[i].ParentItem.ParentItem.VariableEntity is
																		   IRPortPrototype)
																	   {
																		   Helper.Helper.AssignVariables(function,
																			   Helper.Helper.TargetListEnum.InMeasurement,
																			   flatInstances[i], rowDataInstances);
																	   }
																	   else
																	   {
																		   if (selectedItems[i].ParentItem.ParentItem.VariableEntity is
																			   IPPortPrototype)
																		   {
																			   Helper.Helper.AssignVariables(function,
																				   Helper.Helper.TargetListEnum.OutMeasurement,
																				   flatInstances[i], rowDataInstances);
																		   }
																	   }
																   }
															   }
														   }
													   }
												   }
											   }
										   }
									   }
									   if (add is IMcGroup group)
									   {
										   // Groups are assigned in a single call for all selected
										   // flat instances, using only the rows that have data
										   // instances.
										   Helper.Helper.AssignVariables(group, flatInstances, dataInstances);
									   }
								   }
							   }, Resources.AssignTransaction);

			// Updates each row's lists locally instead of rebuilding the tree: current ∪ chosen,
			// minus removed. For example, A {F1,F2}, chosen {F3}, removed {F2} gives {F1,F3}; F1
			// is kept because it was never in the intersection.
			if (typeof(T) == typeof(IMcFunction))
			{
				foreach (FlatInstanceTargetViewModel selectedItem in SelectedItems.OfType<FlatInstanceTargetViewModel>())
				{
					selectedItem.UpdateFunctions(selectedItem.McFunctionsAndGroups.Select(f => f.Entity).OfType<IMcFunction>().Union(selectedElements.OfType<IMcFunction>()).Except(preselectedElements.Except(selectedElements).OfType<IMcFunction>()).ToList());
				}
			}
			else
			{
				if (typeof(T) == typeof(IMcGroup))
				{
					foreach (FlatInstanceTargetViewModel selectedItem in SelectedItems.OfType<FlatInstanceTargetViewModel>())
					{
						selectedItem.UpdateGroups(selectedItem.McFunctionsAndGroups.Select(f => f.Entity).OfType<IMcGroup>().Union(selectedElements.OfType<IMcGroup>()).Except(preselectedElements.Except(selectedElements).OfType<IMcGroup>()).ToList());
					}
				}
			}
		}

		internal void OpenFunctionEditorDialog()
		{
			// The dialog runs with refresh suppressed, and the container commits only when
			// ShowDialog returns true.
			AvoidRefreshAction(() =>
							   {
								   using (IDialogContainer dialogContainer = _ecuConfiguration.OpenDialog())
								   {
									   var viewModel = new EditMcFunctionsDialogViewModel(_ecuConfiguration);
									   dialogContainer.CommitDialog = (DialogManagerComponentAccess.DialogManager.ShowDialog(viewModel) == true);
								   }
							   }, Resources.OpenEntityDialogTransaction);
			// The listener was suppressed while the dialog ran, so the tree is rebuilt explicitly
			// afterwards.
			RefreshEditor();
		}

		public void OpenProperties(IARObject item)
		{
			// A null item opens nothing. Otherwise the dialog is read-only for every entity except
			// flat instance descriptors and alias name assignments.
			if (item == null)
			{
				return;
			}
			using (UserTransactionManager.CreateTransaction("OpenEntityDialog(VariableEditor)", Resources.OpenEntityDialogTransaction, UserTransactionType.NonAtomic, false))
			{
				DialogManagerComponentAccess.DialogManager.ShowDialog(item, null, new DialogConfiguration { IsReadOnly = !(item is IFlatInstanceDescriptor) && !(item is IAliasNameAssignment) });
			}
		}

		#endregion

		#region CodeRelated

		private void LocateEntityInProjectManager(object sender, RoutedEventArgs e)
		{
			// With no focused item the command does nothing; this handler opens a transaction
			// without an explicit type.
			IIdentifiable item = FocusedItem?.VariableEntity;
			if (item == null)
			{
				return;
			}
			using (UserTransactionManager.CreateTransaction("LocateEntity(VariableEditor)", Resources.LocateEntityTransaction))
			{
				ARViewComponentAccess.ARView.Locate(item);
			}
		}

		private void LocateEntityInEcuConfigurationManager(object sender, RoutedEventArgs e)
		{
			// Only meaningful for entities under an ECU configuration, which is what the menu's
			// enabled check tests.
			IIdentifiable item = FocusedItem?.VariableEntity;
			if (item == null)
			{
				return;
			}
			using (UserTransactionManager.CreateTransaction("LocateEntity(VariableEditor)", Resources.LocateEntityTransaction, UserTransactionType.NonAtomic))
			{
				EcuConfigurationManagerComponentAccess.EcuCView.Locate(item);
			}
		}

		#endregion

		#region Properties

		/// <summary>
		/// Dereferences EcuCfgInstance, so it is valid only after CheckEcuConfiguration has run.
		/// </summary>
		public IEcuConfiguration EcuCfg => EcuCfgInstance.Type;
		
		public EcuConfigurationInstance EcuCfgInstance
		{
			get;
			private set;
		}

		/// <summary>
		/// An explicit interface implementation that lets interface callers read and set the base
		/// EditorEnabled.
		/// </summary>
		bool IVariableEditorViewModel.EditorEnabled
		{
			get => EditorEnabled;
			set => EditorEnabled = value;
		}

		internal RibbonCommandController RibbonCommandController
		{
			get;
			private set;
		}

		public SortableObservableCollection<IVariableTreeListItem> VariableItems
		{
			get;
			private set;
		}

		public IVariableTreeListItem FocusedItem
		{
			get => _focusedItem;
			set => SetValue(ref _focusedItem, value);
		}

		public ObservableCollection<IVariableTreeListItem> SelectedItems
		{
			get;
		}

		#endregion

		#region Commands
		
		/// <summary>
		/// The commands are created on first access and cached in the backing fields below.
		/// </summary>
		public ICommand OpenPropertiesCommand => _openPropertiesCommand ?? (_openPropertiesCommand =
			new RelayCommand<IVariableTreeListItem>(o => OpenProperties(o.VariableEntity)));

		private ICommand _openPropertiesCommand;

		public ICommand ContextMenuCommand => _contextMenuCommand ?? (_contextMenuCommand =
			new RelayCommand<Tuple<TreeListNode, ItemCollection>>(o => ModifyContextMenu(o.Item1, o.Item2)));

		private ICommand _contextMenuCommand;

		public ICommand KeypressCommand => _keypressCommand ?? (_keypressCommand =
			new RelayCommand<KeyEventArgs>(HandleKeyPresses));

		private ICommand _keypressCommand;

		/// <summary>
		/// While Alt is held, WPF reports the key as Key.System, so together with the Enter state
		/// check this detects Alt+Enter and opens the properties of the focused item.
		/// </summary>
		internal void HandleKeyPresses(KeyEventArgs e)
		{
			if (e.Key == Key.System && Keyboard.Modifiers == ModifierKeys.Alt)
			{
				KeyStates enterKeyState = Keyboard.GetKeyStates(Key.Enter);
				if ((enterKeyState & KeyStates.Down) == KeyStates.Down)
				{
					OpenProperties(FocusedItem?.VariableEntity);
				}
			}
		}

		private void OpenPropertiesHandler(object sender, RoutedEventArgs e)
		{
			OpenProperties(FocusedItem?.VariableEntity);
			// Marks the routed event as handled so that it stops bubbling after the properties
			// dialog is opened.
			e.Handled = true;
		}

		#endregion

		/// <summary>
		/// None is only the initial value; the other two values select the message in
		/// DisabledWarningText.
		/// </summary>
		private enum DisabledReason
		{
			None,
			EcuConfiguration,
			Model
		}
	}
}
