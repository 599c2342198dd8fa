/*
 * Base for tree list items that wrap an identifiable entity. It exposes the entity's name and
 * icon, an expansion flag, a parent link and a sortable child collection. A refresh only
 * re-announces DisplayName, because the name is read live from the entity. Dispose disposes the
 * children that implement IDisposable, then clears the collection and drops it.
 */
using System;
using System.Linq;
using System.Windows.Media;
using torneTec.SystemDesk.Components.VariableDescriptionServices.McSupportDataHandling.Helper;
using torneTec.SystemDesk.DomainModel.AUTOSAR.GenericStructure.GeneralTemplateClasses;
using torneTec.SystemDesk.DomainModel.EntityFoundation.Core;

namespace torneTec.SystemDesk.Components.VariableDescriptionServices.McSupportDataHandling.Editor.ViewModel
{
    internal class IdentifiableViewModel : ArElementViewModel, IVariableTreeListItem
    {
        private bool isExpanded;

        /// <summary>
        /// Starts empty. On disposal only entries implementing IDisposable are disposed before the
        /// collection is cleared and set to null.
        /// </summary>
        public SortableObservableCollection<IVariableTreeListItem> ChildItems { get; private set; } = new();

        public IdentifiableViewModel(VariableEditorViewModel editorViewModel, IIdentifiable entity)
            : base(editorViewModel, entity)
        {
        }

        protected override void OnRefreshRequired(object sender, EventArgs eventArgs)
        {
            OnPropertyChanged(() => DisplayName);
        }

        /// <summary>
        /// Default sort key of 0; subclasses can override it.
        /// </summary>
        public virtual int Order => 0;

        public bool IsExpanded
        {
            get { return isExpanded; }
            set { SetValue(ref isExpanded, value); }
        }

        /// <summary>
        /// Read live from the entity on each access, so a notification alone is enough to show a
        /// rename.
        /// </summary>
        public override string? DisplayName => VariableEntity?.ShortName.Value;

        public virtual ImageSource? Image => VariableEntity?.ActualWpfImage.Source;

        /// <summary>
        /// The setter notifies both DisplayName and Image because both derive from the entity.
        /// </summary>
        public virtual IIdentifiable? VariableEntity
        {
            get { return Entity as IIdentifiable; }
            protected set
            {
                Entity = value;
                OnPropertyChanged(() => DisplayName);
                OnPropertyChanged(() => Image);
            }
        }

        public IVariableTreeListItem? ParentItem { get; set; }

        /// <summary>
        /// The base is disposed first; afterwards ChildItems is null.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            if (disposing)
            {
                foreach (var o in ChildItems.OfType<IDisposable>())
                {
                    o.Dispose();
                }

                ChildItems.Clear();
                ChildItems = null!;
            }
        }
    }
}
