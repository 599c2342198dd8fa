/*
 * Common base for group and function entries. It stores a DisplayName copied from the entity's
 * short name and caches the entity id when UpdateFromEntity is called. OnRefreshRequired only
 * raises a change notification for DisplayName and does not call UpdateFromSource. ToString
 * returns the display name.
 */
using System;
using DevExpress.Xpf.Core;
using torneTec.SystemDesk.DomainModel.AUTOSAR.GenericStructure.GeneralTemplateClasses;
using torneTec.SystemDesk.DomainModel.EntityFoundation.Core;
using System.Windows.Media;

namespace torneTec.SystemDesk.Components.VariableDescriptionServices.McSupportDataHandling.Editor.ViewModel
{
    internal class McHierarchyElementViewModel : ArElementViewModel, IDisposable
    {
        /// <summary>
        /// Set only in UpdateFromEntity; it stays empty for instances built by the constructor
        /// alone.
        /// </summary>
        private Guid guid;

        protected McHierarchyElementViewModel(IVariableEditorViewModel editorViewModel, IIdentifiable hierarchyElement)
            : base(editorViewModel, hierarchyElement)
        {
        }

        /// <summary>
        /// Virtual so subclasses can substitute fixed icons.
        /// </summary>
        public virtual ImageSource? Image => Entity?.ActualWpfImage.Source;

        /// <summary>
        /// Returns false for a null entity, an empty entity id, or a guid not yet set by
        /// UpdateFromEntity.
        /// </summary>
        public bool GuidMatches(IBaseElement? entity)
        {
            if (entity is null || entity.SdId == Guid.Empty)
            {
                return false;
            }

            return guid == entity.SdId && guid != Guid.Empty;
        }

        internal virtual void UpdateFromSource()
        {
            // Falls back to an empty string when the entity is not IIdentifiable or has no short
            // name.
            DisplayName = (Entity as IIdentifiable)?.ShortName.Value ?? string.Empty;
        }

        protected void UpdateFromEntity(IIdentifiable hierarchyElement)
        {
            // The entity is swapped before UpdateFromSource so the name comes from the new entity;
            // the id is cached afterwards.
            Entity = hierarchyElement;
            UpdateFromSource();
            guid = hierarchyElement.SdId;
        }

        protected override void OnRefreshRequired(object sender, EventArgs eventArgs)
        {
            OnPropertyChanged(() => DisplayName);
        }

        /// <summary>
        /// Returns the stored DisplayName, which may be null.
        /// </summary>
        public override string? ToString()
        {
            return DisplayName;
        }
    }
}
