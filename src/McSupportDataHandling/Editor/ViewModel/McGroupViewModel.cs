/*
 * Represents one MC group entry in the mixed group and function list, showing a fixed group icon.
 * Its DisplayName is filled from the short name at construction.
 * FlatInstanceTargetViewModel.UpdateGroups matches entries through McGroup.
 */
using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.McGroups;
using torneTec.SystemDesk.DomainModel.EntityFoundation.Core;
using System;
using torneTec.SystemDesk.Components.VariableDescriptionServices.McSupportDataHandling.Resources;
using System.Windows.Media;

namespace torneTec.SystemDesk.Components.VariableDescriptionServices.McSupportDataHandling.Editor.ViewModel
{
    internal class McGroupViewModel : McHierarchyElementViewModel, IDisposable
    {
        public IMcGroup? McGroup => Entity as IMcGroup;

        internal McGroupViewModel(IVariableEditorViewModel editorViewModel, IMcGroup mcGroup)
            : base(editorViewModel, mcGroup)
        {
            // Sets only the name. The cached guid stays empty, so GuidMatches returns false until
            // UpdateFromEntity runs.
            UpdateFromSource();
        }

        public override ImageSource? Image => IconResources.McGroupIcon.Source;

        /// <summary>
        /// Exposes the protected base UpdateFromEntity within the assembly and limits the argument
        /// to IMcGroup.
        /// </summary>
        internal void UpdateFromEntity(IMcGroup mcGroup)
        {
            base.UpdateFromEntity(mcGroup);
        }
    }
}
