/*
 * Wraps a flat instance descriptor so its short name can be edited. It keeps a local copy of the
 * name so that rejected input stays visible while an error is recorded. Accepted names are written
 * inside EditorViewModel.AvoidRefreshAction as a labelled transaction, and consecutive rename
 * transactions are merged into one undo step through UndoRedoManager. A FlatInstanceListener on
 * the descriptor either reloads the wrapper through UpdateFromEntity or, on a serious change,
 * disables the whole editor.
 */
using System;
using torneTec.SystemDesk.Core.UndoRedo;
using torneTec.SystemDesk.Core;
using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.FlatMap;
using torneTec.SystemDesk.DomainModel.AUTOSAR.GenericStructure.GeneralTemplateClasses;
using torneTec.SystemDesk.DomainModel.EntityFoundation.Core;
using torneTec.SystemDesk.Components.VariableDescriptionServices.McSupportDataHandling.Editor.EntityListener;
using torneTec.SystemDesk.Components.VariableDescriptionServices.Properties;
using torneTec.SystemDesk.Components.VariableDescriptionServices.McSupportDataHandling.Editor.ViewModel;

namespace torneTec.SystemDesk.Components.VariableDescriptionServices.McSupportDataHandling.Editor.ViewModel
{
    internal class FlatInstanceViewModel : ArElementViewModel, IFlatInstanceViewModel
    {
        /// <summary>
        /// Set only by UpdateFromEntity and compared in GuidMatches.
        /// </summary>
        private Guid guid;
        /// <summary>
        /// Holds the text last typed or loaded, which can differ from the stored short name when
        /// CheckSet rejects it.
        /// </summary>
        private string flatInstanceDescriptorShortNameWrapper;

        /// <summary>
        /// Id of the last rename transaction, used as the merge anchor. It starts as Guid.Empty, so
        /// the first rename merges against no earlier step.
        /// </summary>
        private Guid previousVariableNameTransactionID = Guid.Empty;

        public FlatInstanceViewModel(VariableEditorViewModel editorViewModel, IFlatInstanceDescriptor entity)
            : base(editorViewModel, entity)
        {
            // Read before UpdateFromEntity, which sets this field again from the same entity.
            flatInstanceDescriptorShortNameWrapper = FlatInstanceDescriptor!.ShortName.Value!;

            RegisterListener(new FlatInstanceListener(entity));
            UpdateFromEntity(entity);
        }

        public override string DisplayName
        {
            get
            {
                return flatInstanceDescriptorShortNameWrapper;
            }

            set
            {
                flatInstanceDescriptorShortNameWrapper = value;

                // Set the new name directly to the target.
                var result = FlatInstanceDescriptor!.ShortName.CheckSet(flatInstanceDescriptorShortNameWrapper);
                // Clears the previous error first, so only the outcome of this CheckSet remains.
                DeleteError(nameof(DisplayName));
                if (result)
                {
                    // Skips the write when the stored name already equals the value, so
                    // re-entering the same name creates no transaction.
                    if (FlatInstanceDescriptor?.ShortName.Value != flatInstanceDescriptorShortNameWrapper)
                    {
                        // The returned transaction id is handed to MergeVariableNameTransaction so
                        // this rename can be folded into the previous one.
                        Guid currentTransactionID = EditorViewModel!.AvoidRefreshAction(() => FlatInstanceDescriptor?.ShortName.Set(flatInstanceDescriptorShortNameWrapper), Properties.Resources.ChangeFlatInstanceNameTransaction);
                        MergeVariableNameTransaction(currentTransactionID);
                    }
                }
                else
                {
                    // The descriptor keeps its old name; the CheckSet message is attached to
                    // DisplayName as an error.
                    AddError(nameof(DisplayName), result.MessageText, Core.Severity.Error);
                }

                // Raised in every case so the view re-reads both the wrapper text and the error
                // state.
                OnPropertyChanged(nameof(DisplayName));
            }
        }

        public override string ARPath => FlatInstanceDescriptor!.AUTOSARPathName;

        public IFlatInstanceDescriptor? FlatInstanceDescriptor => Entity as IFlatInstanceDescriptor;


        /// <summary>
        /// Does nothing while the current thread is inside a user transaction. Otherwise it asks
        /// UndoRedoManager to merge the steps between the previous anchor and the current id. On
        /// AllTransactionsMerged, RedoStackMergeWithNewstTransaction or
        /// UndoStackMergeWithOldestTransaction the current id becomes the new anchor. On
        /// NoTransactionsMerged the old anchor stays, and any other result throws.
        /// </summary>
        private void MergeVariableNameTransaction(Guid currentTransactionID)
        {
            if (UserTransactionManager.IsCurrentThreadInTransaction)
            {
                return;
            }

            var result = UndoRedoManager.Instance.MergeLastUndoRedoSteps(
                previousVariableNameTransactionID, currentTransactionID);

            switch (result)
            {
                case UndoRedoManager.UndoRedoMergeResultEnum.AllTransactionsMerged:
                    previousVariableNameTransactionID = currentTransactionID;
                    break;
                case UndoRedoManager.UndoRedoMergeResultEnum.RedoStackMergeWithNewstTransaction:
                    previousVariableNameTransactionID = currentTransactionID;
                    break;
                case UndoRedoManager.UndoRedoMergeResultEnum.NoTransactionsMerged:
                    break;
                case UndoRedoManager.UndoRedoMergeResultEnum.UndoStackMergeWithOldestTransaction:
                    previousVariableNameTransactionID = currentTransactionID;
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Returns false for a null entity or an empty id. It also returns false until
        /// UpdateFromEntity has stored a non-empty guid.
        /// </summary>
        public bool GuidMatches(IBaseElement? entity)
        {
            if (entity is null || entity.SdId == Guid.Empty)
            {
                return false;
            }

            return guid == entity.SdId && guid != Guid.Empty;
        }


        protected override void OnRefreshRequired(object sender, EventArgs eventArgs)
        {
            // A serious change disables the editor instead of reloading. Other listener
            // notifications reload from the listener's entity, and senders that are not a
            // BaseEntityListener are ignored.
            if (sender is BaseEntityListener { IsSeriousChange: true })
            {
                EditorViewModel!.EditorEnabled = false;
            }
            else if (sender is BaseEntityListener listener)
            {
                UpdateFromEntity(listener.Entity);
            }
        }


        /// <summary>
        /// Replaces the entity and caches its id and short name; entity must not be null. Raising
        /// PropertyChanged with an empty name signals that every property may have changed.
        /// </summary>
        public void UpdateFromEntity(IIdentifiable? entity)
        {
            Entity = entity;
            guid = entity!.SdId;
            flatInstanceDescriptorShortNameWrapper = entity.ShortName.Value;

            OnPropertyChanged(string.Empty);
        }
    }
}
