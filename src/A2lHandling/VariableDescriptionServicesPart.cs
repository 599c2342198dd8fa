/*
 * Implements the variable description services by passing datatype description, component marking,
 * address formulas and A2L import and export on to helper classes. The interactive variants add a
 * file or configuration dialog, a progress dialog and exception reporting around these calls.
 * Export options are cached per ECU configuration and per VEcu implementation, so the selections
 * made in one export dialog are offered again the next time. CleanUp empties both caches.
 */
using torneTec.SystemDesk.Components.VariableDescriptionServices.A2lHandling.Dialog;
using torneTec.SystemDesk.Components.VariableDescriptionServices.A2lHandling.Internal;
using torneTec.SystemDesk.Components.VariableDescriptionServices.A2lHandling.Internal.ImportExport.Export;
using torneTec.SystemDesk.Components.VariableDescriptionServices.A2lHandling.Internal.ImportExport.Import;
using torneTec.SystemDesk.Components.VariableDescriptionServices.A2lHandling.Internal.VariableCalculation;
using torneTec.SystemDesk.Components.VariableDescriptionServices.Messages;
using torneTec.SystemDesk.Components.VariableDescriptionServices.Properties;
using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.ImplementationDataTypes;
using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.InternalBehavior;
using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.MeasurementCalibrationSupport;
using torneTec.SystemDesk.DomainModel.EntityFoundation.Core;
using torneTec.SystemDesk.DomainModel.VEcu.VEcuImpl;
using torneTec.SystemDesk.Components;
using torneTec.SystemDesk.GuiFoundation.Helper.Dialogs;
using torneTec.SystemDesk.SystemAnalysis.InstanceStructure;
using System;
using System.Collections.Generic;
using System.Xml;
using torneTec.SystemDesk.Core;
using torneTec.SystemDesk.Core.Enumerations;
using torneTec.SystemDesk.Core.MessageHelper;
using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.Implementation;
using torneTec.SystemDesk.GuiFoundation.Helper.Dialogs.PersistentFile;


namespace torneTec.SystemDesk.Components.VariableDescriptionServices.A2lHandling
{
    public class VariableDescriptionServicesPart : IVariableDescriptionServices, IAccessVariableDescriptionServices
    {
        /// <summary>
        /// Dictionaries that store the respective A2LExportOptions for element selection persistence.
        /// </summary>
        private readonly IDictionary<IEcuConfiguration, A2LExportOptions> ecuConfigExportOptions = new Dictionary<IEcuConfiguration, A2LExportOptions>();
        /// <summary>
        /// Keyed by the VEcu implementation; entries are created once and are not refreshed with
        /// current elements, unlike the ECU configuration cache.
        /// </summary>
        private readonly IDictionary<IVEcuImplementation, A2LExportOptions> vEcuExportOptions = new Dictionary<IVEcuImplementation, A2LExportOptions>();

        /// <summary>
        /// After this call, the next interactive export builds fresh options and earlier selections
        /// are lost.
        /// </summary>
        internal void CleanUp()
        {
            ecuConfigExportOptions.Clear();
            vEcuExportOptions.Clear();
        }

        public XmlDocument DescribeDatatype(IImplementationDataType dataType)
        {
            // A null datatype yields null without calling the generator.
            if (dataType == null)
            {
                return null;
            }
            return VariableDescriptionCreator.GenerateTypeInfo(dataType);
        }


        public XmlDocument MarkComponent(XmlDocument typeDescription, string[] hierarchy, int level)
        {
            return ComponentMarkingUtilities.MarkComponent(typeDescription, hierarchy, level);
        }

        public string GenerateAdressFormula(XmlDocument typeInfo)
        {
            return VariableCalculation.GenerateAdressFormula(typeInfo);
        }

        public SubmittedMessageAdapter ImportA2LFile(IInternalBehavior internalBehavior, string a2LFileName)
        {
            return new A2LImporter().ImportA2L(internalBehavior, a2LFileName);
        }

        /// <summary>
        /// The progress dialog is shown only after a file is chosen, but CloseDialog in the finally
        /// block runs on every path, including cancel and failure.
        /// </summary>
        public void ImportA2LFileInteractive(IInternalBehavior internalBehavior)
        {
            try
            {
                IDialogManager dialogManager = DialogManagerComponentAccess.DialogManager;
                IPersistentFileDialogCategory category = PersistentFileDialogCategories.None;
                OpenFileDialogConfiguration configuration = new OpenFileDialogConfiguration
                {
                    Title = Properties.Resources.ImportA2LDialogTitle,
                    Filter = Properties.Resources.A2LFileFormatFilter
                };

                OpenFileDialogResult result = dialogManager.ShowOpenFileDialog(category, configuration);
                // When the dialog result converts to false, nothing is imported.
                if (!result)
                {
                    return;
                }

                ProgressDialogProxy.Singleton.ShowDialog(Properties.Resources.ImportA2LDialogTitle, true);
                // The message adapter returned by the import is discarded here; failures surface
                // only as exceptions handled below.
                ImportA2LFile(internalBehavior, result.FileName);
            }
            catch (Exception exception)
            {
                // Exceptions are reported as user messages and not rethrown, so callers cannot
                // tell success from failure.
                Helpers.ProcessException(exception);
            }
            finally
            {
                ProgressDialogProxy.Singleton.CloseDialog();
            }
        }

        public bool ExportA2LFile(IA2LExportOptions options)
        {
            return new A2LExporter().ExportA2LFile(options);
        }

        public void ExportA2LFileInteractive(IEcuConfiguration ecuConfig)
        {
            var options = GetOrCreateA2LExportOptions(ecuConfig);
            // ECU configuration exports use an indeterminate progress display; VEcu exports below
            // use a determinate one.
            ExportA2LFileInteractive(options, true);
        }

        public void ExportA2LFileInteractive(IVEcuImplementation vEcuImplementation)
        {
            var options = GetOrCreateA2LExportOptions(vEcuImplementation);
            ExportA2LFileInteractive(options, false);
        }

        /// <summary>
        /// The dialog edits its own A2LExportOptions built from the cached options; only a dialog
        /// result of exactly true goes on, so false and null both cancel.
        /// </summary>
        private void ExportA2LFileInteractive(A2LExportOptions options, bool progressIsIndeterminate)
        {
            try
            {
                ExportConfigDialogViewModel exportConfigDialogViewModel = new ExportConfigDialogViewModel(options);

                bool? dialogResult = DialogManagerComponentAccess.DialogManager.ShowDialog(
                    exportConfigDialogViewModel,
                    owner: null,
                    showInCentralDialogHost: true,
                    userTransactionType: UserTransactionType.None);
                if (dialogResult != true)
                {
                    return;
                }

                ProgressDialogProxy.Singleton.ShowDialog(Properties.Resources.ExportA2LFileProgress,
                    progressIsIndeterminate);

                // Copying the edits into the cached instance before exporting keeps the user's
                // choices for the next dialog, even if the export then throws; the bool result of
                // the export is ignored.
                options.CopyFrom(exportConfigDialogViewModel.A2LExportOptions);
                ExportA2LFile(options);
            }
            catch (Exception exception)
            {
                Helpers.ProcessException(exception);
            }
            finally
            {
                ProgressDialogProxy.Singleton.CloseDialog();
            }
        }

        /// <summary>
        /// An existing entry is refreshed with the current element list, since implementations may
        /// have been added or removed since the last export; a missing entry is created and stored.
        /// </summary>
        private A2LExportOptions GetOrCreateA2LExportOptions(IEcuConfiguration ecuConfiguration)
        {
            A2LExportOptions options;
            if (ecuConfigExportOptions.TryGetValue(ecuConfiguration, out options))
            {
                options.UpdateElementsWithInternalVariables(GetElementsWithInternalVariables(ecuConfiguration));
            }
            else
            {
                // The interface result is cast back to the concrete type, which the cache stores
                // and CopyFrom needs.
                options = (A2LExportOptions)CreateA2LExportOptions(ecuConfiguration);
                ecuConfigExportOptions[ecuConfiguration] = options;
            }

            return options;
        }

        public IA2LExportOptions CreateA2LExportOptions(IEcuConfiguration ecuConfiguration)
        {
            return new A2LExportOptions(ecuConfiguration, GetElementsWithInternalVariables(ecuConfiguration));
        }

        /// <summary>
        /// Collects every implementation whose internal behavior has at least one constant or
        /// static memory; the SWC implementation is used when present, otherwise the BSW one.
        /// </summary>
        private List<IImplementation> GetElementsWithInternalVariables(IEcuConfiguration ecuConfiguration)
        {
            List<IImplementation> elements = new List<IImplementation>();
            EcuConfigurationInstance ecuConfigurationInstance = new EcuConfigurationInstance(ecuConfiguration);

            foreach (ImplementationInstance implementation in ecuConfigurationInstance.Implementations)
            {
                IImplementation element = implementation.SwcImplementation ?? implementation.BswImplementation;
                IInternalBehavior internalBehavior = element?.GetInternalBehavior();

                // If the element or its behavior is null, each count is a null int?, and null > 0
                // is false, so the implementation is skipped.
                if (internalBehavior?.ConstantMemorys.Count > 0 || internalBehavior?.StaticMemorys.Count > 0)
                {
                    elements.Add(element);
                }
            }

            return elements;
        }

        private A2LExportOptions GetOrCreateA2LExportOptions(IVEcuImplementation vEcuImplementation)
        {
            // Unlike the ECU configuration path, an existing entry is returned as it is, with no
            // element update.
            if (!vEcuExportOptions.TryGetValue(vEcuImplementation, out var options))
            {
                options = (A2LExportOptions)CreateA2LExportOptions(vEcuImplementation);
                vEcuExportOptions[vEcuImplementation] = options;
            }

            return options;
        }

        public IA2LExportOptions CreateA2LExportOptions(IVEcuImplementation vecuImplementation)
        {
            // Built without an element list, unlike the ECU configuration overload.
            return new A2LExportOptions(vecuImplementation);
        }
    }
}
