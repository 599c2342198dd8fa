/*
 * Represents one MC function entry in the mixed group and function list, showing a fixed function
 * icon. Its DisplayName is filled from the short name at construction.
 * FlatInstanceTargetViewModel.UpdateFunctions matches entries through McFunction.
 */
using System;
using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.MeasurementCalibrationSupport;
using torneTec.SystemDesk.DomainModel.EntityFoundation.Core;
using torneTec.SystemDesk.Components.VariableDescriptionServices.McSupportDataHandling.Resources;
using System.Windows.Media;

namespace torneTec.SystemDesk.Components.VariableDescriptionServices.McSupportDataHandling.Editor.ViewModel
{
    internal class McFunctionViewModel : McHierarchyElementViewModel, IDisposable
    {
        public IMcFunction? McFunction => Entity as IMcFunction;

        internal McFunctionViewModel(IVariableEditorViewModel editorViewModel, IMcFunction mcFunction)
            : base(editorViewModel, mcFunction)
        {
            // Sets only the name. The cached guid stays empty, so GuidMatches returns false until
            // UpdateFromEntity runs.
            UpdateFromSource();
        }

        public override ImageSource? Image => IconResources.McFunctionIcon.Source;

        /// <summary>
        /// Exposes the protected base UpdateFromEntity within the assembly and limits the argument
        /// to IMcFunction.
        /// </summary>
        internal void UpdateFromEntity(IMcFunction mcFunction)
        {
            base.UpdateFromEntity(mcFunction);
        }
    }
}
