/*
 * Base for view models that wrap one AUTOSAR object, held as Entity, together with the parent
 * editor view model. Changing Entity also raises change notifications for InfoText, HasValue and
 * ARPath, because these are derived from it. At most one entity listener is attached at a time,
 * and its refresh notification is routed to the abstract OnRefreshRequired. Dispose runs only
 * once: it clears the entity and the editor reference and releases the listener.
 */
using torneTec.SystemDesk.Components.VariableDescriptionServices.McSupportDataHandling.Editor.EntityListener;
using torneTec.SystemDesk.Components.VariableDescriptionServices.Properties;
using torneTec.SystemDesk.DomainModel.AUTOSAR.GenericStructure.GeneralTemplateClasses;
using torneTec.SystemDesk.GuiFoundation.Helper;
using torneTec.SystemDesk.GuiFoundation.Helper.PropertyChanged;
using System;
using System.Linq.Expressions;
using System.Windows.Input;

namespace torneTec.SystemDesk.Components.VariableDescriptionServices.McSupportDataHandling.Editor.ViewModel
{
    using Resources = torneTec.SystemDesk.Components.VariableDescriptionServices.Properties.Resources;

    /// <summary>
    /// Base class of view models that are usually connected to an AUTOSAR element.
    /// </summary>
    internal abstract class ArElementViewModel : BasePropertyChanged, IDisposable
    {
        private string name = string.Empty;

        private ICommand? _showPropertiesCommand;

        private IARObject? entity;

        /// <summary>
        /// Initializes a new instance of the <see cref="ArElementViewModel"/> class.
        /// </summary>
        /// <param name="editorViewModel">Parent editor view model</param>
        /// <param name="entity">AUTOSAR element used by this view model.</param>
        protected ArElementViewModel(IVariableEditorViewModel editorViewModel, IARObject entity)
        {
            // The editor view model is assigned before Entity, so it is already available when the
            // entity's change notifications are raised.
            EditorViewModel = editorViewModel;
            Entity = entity;
        }

        public virtual string DisplayName
        {
            get => name;
            set => SetValue(ref name, value);
        }
        public IARObject? Entity
        {
            get => entity;
            protected set
            {
                // InfoText, HasValue and ARPath are computed from the entity, so each is announced
                // after the entity changes.
                SetValue(ref entity, value);
                OnPropertyChanged(() => InfoText);
                OnPropertyChanged(() => HasValue);
                OnPropertyChanged(() => ARPath);
            }
        }

        protected BaseElementListener? EntityListener { get; private set; }

        protected IVariableEditorViewModel? EditorViewModel { get; private set; }

        public virtual string InfoText => HasValue ? Resources.ElementAvailableInfoText : Resources.NoElementReferencingInfoText;

        public bool HasValue => Entity != null;

        public virtual string ARPath => string.Empty;

        protected abstract void OnRefreshRequired(object sender, EventArgs eventArgs);

        /// <summary>
        /// Enabled only while an entity exists and the view model reports no errors; after the
        /// properties are opened, the editor refreshes its displayed entity view models.
        /// </summary>
        public ICommand ShowPropertiesCommand => _showPropertiesCommand ??
            (_showPropertiesCommand = new RelayCommand<IVariableTreeListItem>(
                a =>
                {
                    EditorViewModel.OpenProperties(Entity);
                    EditorViewModel.UpdateDisplayedEntityViewModels();
                },
                o => Entity != null && ErrorCount == 0));

        protected void RegisterListener(BaseElementListener listener)
        {
            // Any existing listener is detached and disposed first, so a view model never receives
            // refreshes from two listeners; a null listener just leaves none attached.
            UnregisterListener();
            if (listener != null)
            {
                EntityListener = listener;
                EntityListener.NotifyRefreshRequired += OnRefreshRequired;
            }
        }

        protected void UnregisterListener()
        {
            if (EntityListener != null)
            {
                EntityListener.NotifyRefreshRequired -= OnRefreshRequired;
                // The listener is disposed here, so the view model owns every listener it
                // registers.
                EntityListener.Dispose();
                EntityListener = null;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance has been disposed.
        /// </summary>
        public bool IsDisposed { get; private set; }

        /// <inheritdoc/>
        public void Dispose()
        {
            // Guarded by IsDisposed, so repeated calls do nothing.
            if (!IsDisposed)
            {
                IsDisposed = true;
                Dispose(true);
                GC.SuppressFinalize(this);
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Clearing Entity through its setter also raises the derived property
                // notifications before the editor reference and listener are released.
                Entity = null;
                EditorViewModel = null;
                UnregisterListener();
            }
        }

        public override string ToString()
        {
            return $"ArElement: {DisplayName}";
        }
    }
}
