/*
 * Presents one alias name assignment that can be attached to a flat instance, and keeps an
 * editable short label in step with the model. The label text the user types is held locally and
 * checked against an identifier-path pattern. Only valid text is written to the model, inside an
 * editor transaction whose undo step is then merged with earlier label edits. Commands select an
 * existing assignment, create a new one, unlink it or delete it. Each of these goes through the
 * AliasNameAssignment setter, which swaps the model listener and reloads the label. Listener
 * refresh notifications also reload the label from the model.
 */
using torneTec.SystemDesk.Components.VariableDescriptionServices.McSupportDataHandling.Editor.EntityListener;
using torneTec.SystemDesk.Components.VariableDescriptionServices.McSupportDataHandling.Helper;
using torneTec.SystemDesk.Components.VariableDescriptionServices.Properties;
using torneTec.SystemDesk.Core;
using torneTec.SystemDesk.Core.UndoRedo;
using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.FlatMap;
using torneTec.SystemDesk.DomainModel.EntityFoundation.Core;
using torneTec.SystemDesk.GuiFoundation.Helper;
using System;
using System.Collections.Generic;
using System.Linq;
using torneTec.SystemDesk.Components.VariableDescriptionServices.McSupportDataHandling.Editor.View;
using System.Windows.Input;
using torneTec.SystemDesk.DomainModel.AUTOSAR.GenericStructure.GeneralTemplateClasses;
using torneTec.SystemDesk.DomainModel.EntityFoundation.EntityDescriptors;
using torneTec.SystemDesk.GuiFoundation.Controls.FilteredTreeControl;

namespace torneTec.SystemDesk.Components.VariableDescriptionServices.McSupportDataHandling.Editor.ViewModel
{
    /// <summary>
    /// ViewModel of an <see cref="IAliasNameAssignment"/>.
    /// </summary>
    internal class AliasViewModel : ArElementViewModel
    {
        /// <summary>
        /// The flat instance this alias belongs to: its DisplayName seeds a new label and its
        /// Entity is the target written into the assignment's FlatInstanceRef.
        /// </summary>
        private IFlatInstanceViewModel _flatInstanceViewModel;

        private ICommand? _setCommand;

        private ICommand? _createCommand;

        private ICommand? _deleteCommand;

        private ICommand? _unlinkCommand;

        /// <summary>
        /// Label text shown in the view; it can differ from the model while it fails the pattern
        /// check, because invalid text is kept here but never written.
        /// </summary>
        private string _shortLabelEditValue;

        
        /// <summary>
        /// Transaction id of the last label edit handed to the undo/redo merge; it is used as the
        /// earlier step on the next merge.
        /// </summary>
        private Guid _previousDisplayIdentifierTransactionID = Guid.Empty;

        /// <summary>
        /// Initializes a new instance of the <see cref="AliasViewModel"/> class.
        /// </summary>
        /// <param name="editorViewModel">Parent editor view model.</param>
        /// <param name="flatInstanceViewModel">Flat instance view model.</param>
        /// <param name="aliasNameAssignment">The alias name assignment.</param>
        public AliasViewModel(
            IVariableEditorViewModel editorViewModel,
            IFlatInstanceViewModel flatInstanceViewModel,
            IAliasNameAssignment aliasNameAssignment)
            : base(editorViewModel, aliasNameAssignment)
        {
            // The base constructor has already set Entity, so the property setter below returns at
            // once and the listener is registered explicitly here.
            _flatInstanceViewModel = flatInstanceViewModel;
            AliasNameAssignment = aliasNameAssignment;

            if (aliasNameAssignment != null)
            {
                RegisterListener(new AliasNameListener(AliasNameAssignment));
            }
            // The field starts as null while the model value is at least an empty string, so this
            // first call always stores the value, runs the check and raises ShortLabel.
            UpdateShortLabelFromModel();
        }

        /// <summary>
        /// Changing the assignment replaces the model listener (or removes it on null) and reloads
        /// the label, so the view never shows a label from a previous assignment.
        /// </summary>
        public IAliasNameAssignment? AliasNameAssignment
        {
            get => Entity as IAliasNameAssignment;
            set
            {
                if (Entity == value)
                {
                    return;
                }

                Entity = value;
                if (value != null)
                {
                    RegisterListener(new AliasNameListener(value));
                }
                else
                {
                    UnregisterListener();
                }

                UpdateShortLabelFromModel();
            }
        }

        private void UpdateShortLabelFromModel()
        {
            // A missing assignment is treated as an empty label; the equality check stops a
            // refresh that brings no new text from raising ShortLabel again.
            string currentValue = AliasNameAssignment?.ShortLabel.Value ?? string.Empty;
            if (_shortLabelEditValue == currentValue)
            {
                return;
            }

            _shortLabelEditValue = currentValue;
            CheckShortLabel();
            OnPropertyChanged(nameof(ShortLabel));
        }
               
        public string ShortLabel
        {
            get => _shortLabelEditValue;
            set
            {
                if (_shortLabelEditValue == value)
                {
                    return;
                }

                // The text is stored before the check so the view keeps showing invalid input
                // together with its error.
                _shortLabelEditValue = value;
                if (CheckShortLabel())
                {
                    if (AliasNameAssignment != null)
                    {
                        // The model write runs inside the editor's transaction; AvoidRefreshAction
                        // returns the id of that transaction, which is then merged with the
                        // previous label edit.
                        Guid currentTransactionID = EditorViewModel.AvoidRefreshAction(
                            () => { AliasNameAssignment.ShortLabel.Set(value); },
                            Properties.Resources.ChangeAliasNameTransaction);

                        MergeDisplayIdentifierTransaction(currentTransactionID);
                    }
                }
                // Raised whether or not the model was written, so bindings always see the stored
                // edit text.
                OnPropertyChanged(nameof(ShortLabel));
            }
        }
        
        private bool CheckShortLabel()
        {
            // The pattern describes dot-separated identifiers, each optionally followed by
            // bracketed indices or identifiers, for example "speed.values[3]"; the whole pattern
            // is optional, so an empty label is also described by it.
            var checkResult = ElementCheckResultHelper.StringConfirmsPattern(_shortLabelEditValue,
                @"([a-zA-Z_][a-zA-Z0-9_]*(\[([a-zA-Z_][a-zA-Z0-9_]*|[0-9]+)\])*(\.[a-zA-Z_][a-zA-Z0-9_]*(\[([a-zA-Z_][a-zA-Z0-9_]*|[0-9]+)\])*)*)?");
            if (!(bool)checkResult)
            {
                // A failed check records a high-severity error on ShortLabel; a passing check
                // clears it, so at most one label error exists at a time.
                AddError(nameof(ShortLabel), checkResult.MessageText, Severity.High);
            }
            else
            {
                DeleteError(nameof(ShortLabel));
            }

            return (bool)checkResult;
        }

        public override string DisplayName
        {
            get
            {
                IAliasNameAssignment? alias = AliasNameAssignment;
                if (HasValue)
                {
                    if (alias?.Owner is IAliasNameSet owner)
                    {
                        // Built from the owning set's short name and the assignment's position,
                        // e.g. a set named "Aliases" with this entry third gives "Aliases[2]".
                        return $"{owner.ShortName.Value}[{owner.AliasNames.IndexOf(alias)}]";
                    }
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Path of the owning alias name set, or empty when no assignment is linked.
        /// </summary>
        public override string ARPath => ((IAliasNameSet?) ((IBaseElement?)AliasNameAssignment)?.Owner)?.AUTOSARPathName ?? string.Empty;

        protected override void OnRefreshRequired(object sender, EventArgs eventArgs)
        {
            UpdateShortLabelFromModel();
        }

        /// <summary>
        /// Same position as in DisplayName, without the set name.
        /// </summary>
        public string IndexInOwner
        {
            get
            {
                IAliasNameAssignment? alias = AliasNameAssignment;
                if (HasValue)
                {
                    if (alias?.Owner is IAliasNameSet owner)
                    {
                        return owner.AliasNames.IndexOf(alias).ToString();
                    }
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Selecting and creating are only enabled while no assignment is linked; unlinking and
        /// deleting only while one is.
        /// </summary>
        public ICommand SetCommand => _setCommand ??
            (_setCommand = new RelayCommand<IVariableTreeListItem>(
                o => SelectAliasName(),
                o => Entity == null));

        public ICommand CreateCommand => _createCommand ??
            (_createCommand = new RelayCommand<IVariableTreeListItem>(
                o => CreateAliasName(),
                o => Entity == null));
                
        public ICommand UnlinkCommand => _unlinkCommand ??
            (_unlinkCommand = new RelayCommand<IVariableTreeListItem>(
                o => UnlinkAliasName(),
                o => Entity != null));

        public ICommand DeleteCommand => _deleteCommand ??
            (_deleteCommand = new RelayCommand<IVariableTreeListItem>(
                o => DeleteAliasName(),
                o => Entity != null));
        
        private void MergeDisplayIdentifierTransaction(Guid currentTransactionID)
        {
            // When the current thread is already inside a transaction, no merge is attempted and
            // the remembered id stays as it is.
            if (UserTransactionManager.IsCurrentThreadInTransaction)
            {
                return;
            }

            switch (UndoRedoManager.Instance.MergeLastUndoRedoSteps(_previousDisplayIdentifierTransactionID,
                currentTransactionID))
            {
                // Merged, display identifier modified and nothing merged all make the current
                // transaction the reference for the next edit; only NothingHasBeenChanged keeps
                // the old reference.
                case UndoRedoManager.UndoRedoMergeResultEnum.MergeWasSuccessful:
                    _previousDisplayIdentifierTransactionID = currentTransactionID;
                    break;

                case UndoRedoManager.UndoRedoMergeResultEnum.DisplayIdentifierModified:
                    _previousDisplayIdentifierTransactionID = currentTransactionID;
                    break;

                case UndoRedoManager.UndoRedoMergeResultEnum.NothingHasBeenMerged:
                    _previousDisplayIdentifierTransactionID = currentTransactionID;
                    break;

                case UndoRedoManager.UndoRedoMergeResultEnum.NothingHasBeenChanged:
                    break;

                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
        
        private void SelectAliasName()
        {
            // Opens a single-selection dialog, preselecting the current assignment when there is
            // one.
            List<IAliasNameAssignment>? aliasNameAssignments =
                               McSupportDataHandling.Helper.Helper.ShowSelectionDialog<IAliasNameAssignment>(
                                   EditorViewModel.EcuCfg, AliasNameAssignment == null ? null : new[] { AliasNameAssignment },
                                   SelectionMode.SingleSelection);
            
            if (aliasNameAssignments != null && aliasNameAssignments.Any())
            {
                // Linking the chosen entry to this flat instance and switching to it happen inside
                // one transaction, so they form one undo step.
                EditorViewModel.AvoidRefreshAction(() =>
                    {
                        IAliasNameAssignment item = aliasNameAssignments.OfType<IAliasNameAssignment>().First();
                        item.FlatInstanceRef.Set(_flatInstanceViewModel.Entity as IFlatInstanceDescriptor);
                        AliasNameAssignment = item;
                    },
                    Properties.Resources.AssignAliasNameTransaction);
            }
        }

        internal void CreateAliasName()
        {
            EditorViewModel.AvoidRefreshAction(() =>
                {
                    // Looks up the ECU configuration's alias name set, passing true to the helper,
                    // and appends a new assignment to it.
                    IAliasNameSet
                    aliasNameSet = McSupportDataHandling.Helper.Helper.FindOrCreateAliasNameSet(
                               EditorViewModel.EcuCfg, true);
                    var aliasNameAssignment = aliasNameSet?.AliasNames.AddNew(false);
                    if (aliasNameAssignment != null)
                    {
                        // The new label is copied from the flat instance's display name, and the
                        // new assignment points back to that flat instance.
                        aliasNameAssignment.ShortLabel.Set(_flatInstanceViewModel.DisplayName);
                    }

                    if (aliasNameAssignment != null)
                    {
                        aliasNameAssignment.FlatInstanceRef.Set(
                            _flatInstanceViewModel.Entity as IFlatInstanceDescriptor);
                    }

                    // Runs even when no assignment could be created, in which case this view model
                    // ends up with no assignment.
                    AliasNameAssignment = aliasNameAssignment;
                },
                Properties.Resources.CreateAliasNameTransaction);
        }

        private void UnlinkAliasName()
        {
            if (AliasNameAssignment == null)
            {
                return;
            }

            // Only the reference to the flat instance is cleared; the assignment stays in its
            // alias name set.
            EditorViewModel.AvoidRefreshAction(() =>
                AliasNameAssignment.FlatInstanceRef.Clear(),
                Properties.Resources.RemoveAliasNameTransaction);

            // Dropping the assignment here removes the listener and resets the label to empty.
            AliasNameAssignment = null;
        }

        internal void DeleteAliasName()
        {
            if (AliasNameAssignment == null)
            {
                return;
            }

            // Unlike unlinking, this removes the assignment from its owning set.
            EditorViewModel.AvoidRefreshAction(() =>
                {
                    var owner = AliasNameAssignment.Owner as IAliasNameSet;
                    owner.AliasNames.Remove(AliasNameAssignment);
                },
                Properties.Resources.RemoveAliasNameTransaction);

            AliasNameAssignment = null;
        }

        /// <inheritdoc/>
        protected override void Dispose(bool disposing)
        {
            // The base runs first, so the entity and listener are released before the flat
            // instance reference is dropped.
            base.Dispose(disposing);

            if (disposing)
            {
                _flatInstanceViewModel = null;
            }
        }
    }
}
