/*
 * Wraps an optional MC data instance and exposes its short name, AUTOSAR path and a cached symbol
 * name. A null instance is accepted: the name and path become empty strings, the symbol is null,
 * and no listener is registered. Refresh notifications re-read the symbol and re-announce the
 * name.
 */
using System;
using torneTec.SystemDesk.Core.UndoRedo;
using torneTec.SystemDesk.Core;
using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.MeasurementCalibrationSupport;
using torneTec.SystemDesk.DomainModel.AUTOSAR.GenericStructure.GeneralTemplateClasses;
using torneTec.SystemDesk.Components.VariableDescriptionServices.McSupportDataHandling.Editor.EntityListener;

namespace torneTec.SystemDesk.Components.VariableDescriptionServices.McSupportDataHandling.Editor.ViewModel
{
    internal class McDataInstanceViewModel : ArElementViewModel
    {
        private string symbolName;

        public McDataInstanceViewModel(VariableEditorViewModel editorViewModel, IMcDataInstance? mcDataInstance)
            : base(editorViewModel, mcDataInstance)
        {
            // Set through the property so SetValue handles it; with no instance the symbol is
            // null.
            SymbolName = McDataInstance?.Symbol.Value;

            if (mcDataInstance is not null)
            {
                // A listener is registered only when an instance exists, so a null-backed view
                // model never receives refreshes.
                RegisterListener(new McDataInstanceListener(mcDataInstance));
            }
        }

        public IMcDataInstance? McDataInstance => Entity as IMcDataInstance;

        public override string DisplayName => McDataInstance?.ShortName.Value ?? string.Empty;

        public override string ARPath => McDataInstance?.AUTOSARPathName ?? string.Empty;

        /// <summary>
        /// Re-reads the symbol into the cached property and announces DisplayName; ARPath gets no
        /// notification here.
        /// </summary>
        protected override void OnRefreshRequired(object sender, EventArgs eventArgs)
        {
            SymbolName = McDataInstance?.Symbol.Value;
            OnPropertyChanged(() => DisplayName);
        }

        public string SymbolName
        {
            get { return symbolName; }
            set { SetValue(ref symbolName, value); }
        }
    }
}
