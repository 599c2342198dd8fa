/*
 * Builds one editor row that combines a flat instance descriptor, an optional MC data instance and
 * an optional alias, each wrapped in its own child view model, plus one mixed list of MC group and
 * MC function entries. The constructor creates the flat instance child first, because the alias
 * child receives it. The mixed list then gets groups sorted by display name, followed by functions
 * sorted by display name. UpdateFunctions and UpdateGroups later reconcile that list against fresh
 * domain collections by adding new entries and disposing vanished ones. Dispose releases the list
 * entries and all three child view models.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.FlatMap;
using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.MeasurementCalibrationSupport;
using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.McGroups;
using torneTec.SystemDesk.DomainModel.AUTOSAR.GenericStructure.GeneralTemplateClasses;

namespace torneTec.SystemDesk.Components.VariableDescriptionServices.McSupportDataHandling.Editor.ViewModel
{
    internal class FlatInstanceTargetViewModel : IdentifiableViewModel
    {
        /// <summary>
        /// Backing fields for the three child view model properties, which raise change
        /// notifications through SetValue.
        /// </summary>
        private McDataInstanceViewModel mcDataInstanceViewModel;
        private AliasViewModel aliasViewModel;
        private FlatInstanceViewModel flatInstanceViewModel;

        /// <summary>
        /// Groups and functions share this list, with groups placed before functions at
        /// construction. Entries added later by the Update methods are appended at the end, so the
        /// name sort only holds for the initial fill. The list is set to null on Dispose.
        /// </summary>
        public ObservableCollection<McHierarchyElementViewModel> McFunctionsAndGroups { get; private set; }

        public FlatInstanceTargetViewModel(
            VariableEditorViewModel editorViewModel,
            IIdentifiable entity,
            IFlatInstanceDescriptor flatInstanceDescriptor,
            IEnumerable<IMcFunction> mcFunctions,
            IEnumerable<IMcGroup> mcGroups,
            IMcDataInstance? mcDataInstance = null,
            IAliasNameAssignment? aliasNameAssignment = null)
            : base(editorViewModel, entity)
        {
            // Created before AliasViewModel because the alias child takes this instance as an
            // argument.
            FlatInstanceViewModel = new FlatInstanceViewModel(editorViewModel, flatInstanceDescriptor);
            // Always created, even when mcDataInstance is null; the child then reports empty
            // strings and a null symbol.
            McDataInstanceViewModel = new McDataInstanceViewModel(editorViewModel, mcDataInstance);
            AliasViewModel = new AliasViewModel(editorViewModel, FlatInstanceViewModel, aliasNameAssignment);

            McFunctionsAndGroups = new ObservableCollection<McHierarchyElementViewModel>();

            // Each group view model sets its DisplayName from the short name in its constructor,
            // so sorting here works. For example, groups "B" and "A" are added as A, B, and all
            // functions follow them.
            foreach (var vm in mcGroups.Select(mcg => new McGroupViewModel(editorViewModel, mcg)).OrderBy(vm => vm.DisplayName))
            {
                McFunctionsAndGroups.Add(vm);
            }

            foreach (var vm in mcFunctions.Select(mcf => new McFunctionViewModel(editorViewModel, mcf)).OrderBy(vm => vm.DisplayName))
            {
                McFunctionsAndGroups.Add(vm);
            }
        }

        public FlatInstanceViewModel FlatInstanceViewModel
        {
            get { return flatInstanceViewModel; }
            set { SetValue(ref flatInstanceViewModel, value); }
        }

        public McDataInstanceViewModel McDataInstanceViewModel
        {
            get { return mcDataInstanceViewModel; }
            set { SetValue(ref mcDataInstanceViewModel, value); }
        }

        public AliasViewModel AliasViewModel
        {
            get { return aliasViewModel; }
            set { SetValue(ref aliasViewModel, value); }
        }

        public string FlatInstanceName
        {
            // Returns an empty string when there is no child. The setter forwards to
            // FlatInstanceViewModel.DisplayName, which validates the value and writes it to the
            // descriptor. A value is dropped without effect when the child is null.
            get { return FlatInstanceViewModel?.DisplayName ?? string.Empty; }
            set
            {
                if (FlatInstanceViewModel is not null)
                {
                    FlatInstanceViewModel.DisplayName = value;
                }
            }
        }

        /// <summary>
        /// Reads the child's field directly without a null check. A change of the child's
        /// SymbolName raises no PropertyChanged for this property here.
        /// </summary>
        public string McDataInstanceSymbol => mcDataInstanceViewModel.SymbolName;

        public string AliasLabel
        {
            // Mirrors FlatInstanceName: an empty string without a child, and the setter forwards
            // to AliasViewModel.ShortLabel.
            get { return AliasViewModel?.ShortLabel ?? string.Empty; }
            set
            {
                if (AliasViewModel is not null)
                {
                    AliasViewModel.ShortLabel = value;
                }
            }
        }

        /// <summary>
        /// The base is disposed first, then the list entries and the three children. Afterwards
        /// McFunctionsAndGroups is null, so the Update methods must not be called after Dispose.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            if (disposing)
            {
                foreach (var o in McFunctionsAndGroups)
                {
                    o.Dispose();
                }

                McFunctionsAndGroups.Clear();
                McFunctionsAndGroups = null!;

                FlatInstanceViewModel!.Dispose();
                McDataInstanceViewModel!.Dispose();
                AliasViewModel!.Dispose();
            }
        }

        /// <summary>
        /// Takes a snapshot of the current function entries as deletion candidates. Each incoming
        /// function is matched by Equals on McFunction: unmatched ones are appended, and matched
        /// ones are dropped from the candidates. Any candidates left are removed and disposed,
        /// while groups stay untouched. Example: existing {F1, F2} with incoming {F2, F3} appends
        /// F3, keeps F2, and removes and disposes F1. Because the lookup scans the live list, a
        /// duplicate in the input matches the entry just added instead of adding a second one.
        /// </summary>
        public void UpdateFunctions(IEnumerable<IMcFunction> functions)
        {
            var oldVms = McFunctionsAndGroups.OfType<McFunctionViewModel>().ToList();
            foreach (var newFunction in functions)
            {
                var oldFunc = McFunctionsAndGroups.OfType<McFunctionViewModel>().FirstOrDefault(mcf => mcf.McFunction.Equals(newFunction));

                // This is a new function which was added to the instance.
                if (oldFunc is null)
                {
                    McFunctionsAndGroups.Add(new McFunctionViewModel(EditorViewModel, newFunction));
                }
                else
                {
                    // Still exists, remove it from the deletion candidates list.
                    oldVms.Remove(oldFunc);
                }
            }

            foreach (var oldFunc in oldVms)
            {
                McFunctionsAndGroups.Remove(oldFunc);
                oldFunc.Dispose();
            }
        }

        /// <summary>
        /// Same reconciliation as UpdateFunctions, applied only to group entries and matched by
        /// Equals on McGroup. Function entries are left as they are.
        /// </summary>
        public void UpdateGroups(IEnumerable<IMcGroup> groups)
        {
            var oldVms = McFunctionsAndGroups.OfType<McGroupViewModel>().ToList();
            foreach (var newGroup in groups)
            {
                var oldGroup = McFunctionsAndGroups.OfType<McGroupViewModel>().FirstOrDefault(mcf => mcf.McGroup.Equals(newGroup));

                // This is a new group which was added to the instance.
                if (oldGroup is null)
                {
                    McFunctionsAndGroups.Add(new McGroupViewModel(EditorViewModel, newGroup));
                }
                else
                {
                    // Still exists, remove it from the deletion candidates list.
                    oldVms.Remove(oldGroup);
                }
            }

            foreach (var oldGroup in oldVms)
            {
                McFunctionsAndGroups.Remove(oldGroup);
                oldGroup.Dispose();
            }
        }
    }
}
