/*
 * Links internal behaviours of an ECU configuration to stored variable descriptions and wires that
 * link into menu commands, A2L import and A2L export. The framework sets the bar keeper, Python
 * interpreter and pool project, then calls Boot, which builds the shared database wrapper and
 * browser manager. Context menu handlers put the clicked model object in a command's Tag, and the
 * command handlers read it back to pick an ECU configuration or internal behaviour path. Each
 * behaviour holds only a description id in its variable pool: GetVariableDescriptionId and
 * SetVariableDescriptionId read and write it, and UpdateMappingTable stores a description, sets
 * the id, refreshes the browser and cleans the database. A2L import rewrites tagged memory
 * addresses into index numbers in a temporary copy, imports that copy, then turns the indices and
 * any symbol link formulas into symbols of one symbol table named after the file.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Xml;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Reflection;

using global::System.Threading; // needed to overcome name space collision with torneTec.SystemDesk.Core which also has a Core namespace 

using torneTec.Common.MergedInterop;

using torneTec.SystemDesk.Components.BarKeeper;
using torneTec.SystemDesk.Components.ComponentBase;
using torneTec.SystemDesk.Core;
using torneTec.SystemDesk.Core.MessageHelper;
using torneTec.SystemDesk.Components.ProjectManager;
using torneTec.SystemDesk.Entities.EntityFoundation;
using torneTec.SystemDesk.Entities.EntityFoundation.Core;
using torneTec.SystemDesk.Entities.EntityFoundation.TypedElements;
using torneTec.SystemDesk.Components.PropertyDialogs;
using torneTec.SystemDesk.Components.Interpreter;
using torneTec.SystemDesk.Components.Interpreter.PythonWrapper;
using torneTec.SystemDesk.Entities.SoftwareSystems.SoftwareComponent;
using torneTec.SystemDesk.Entities.SoftwareSystems.InternalBehaviour;
using torneTec.SystemDesk.Entities.EcuConfigurations;
using torneTec.SystemDesk.Components.Pool;
using torneTec.SystemDesk.ComponentFoundation;
using torneTec.SystemDesk.Components.VariableDescriptionServices.Properties;
using torneTec.SystemDesk.Components.VariableDescriptionServices.Messages;

using CalcNameSpace = torneTec.SystemDesk.Components.VariableDescriptionServices.Internal.VariableCalculation;

using torneTec.Common.BasicVarDesc;
using System.Diagnostics;

namespace torneTec.SystemDesk.Components.VariableDescriptionServices.Internal
{
    ///<summary>
    ///Implements the base part of VariableDescriptionServices.
    ///</summary>
    public class VariableDescriptionServicesPart : IVariableDescriptionServices
    {
        #region Private Members

        // A list holding all a2lOptions instances to save/restore a2l export options automatically. 
        private List<A2LExportOptions> a2lExportOptionList = new List<A2LExportOptions>();

        /// <summary>
        /// Static, so every instance of this part shares one database wrapper; Boot replaces it and
        /// Shutdown closes it and sets it to null, after which lookups in GetVariableDescription
        /// return null.
        /// </summary>
        private static DataBaseWrapper dataBaseWrapper;
        /// <summary>
        /// Shared browser manager, built from the same wrapper. UpdateMappingTable and the browse
        /// handler call it without a null check, so Boot must have run before either is used.
        /// </summary>
        private static VariableBrowserManager variableBrowserManager;

        /// <summary>
        /// Host references injected through the properties below. Boot passes rpBarKeeper and the
        /// Python interpreter on to the constructors it calls, so they must be set before Boot.
        /// </summary>
        private IBarKeeper rpBarKeeper = null;
        private IProjectManager rpProjectManager = null;
        private IPythonInterpreter rpPythonInterpreter = null;
        private IPoolProject rpPoolProject = null;

        // Gui commands

        private IGuiCommand importA2LFileGuiCommand;
        /// <summary>
        /// Command fields are filled by CreateGuiCommands and read by the context menu handlers,
        /// which in turn put the clicked object into each command's Tag.
        /// </summary>
        private IGuiCommand exportA2LFileGuiCommand;
        /// <summary>
        /// showVariablesGuiCommand and browseStaticMemoryGuiCommand both run StaticMemoryBrowse;
        /// the Tag set by the menu handler decides whether the ECU or the internal behaviour
        /// browser opens.
        /// </summary>
        private IGuiCommand showVariablesGuiCommand;
        private IGuiCommand browseStaticMemoryGuiCommand;
        private IGuiCommand clearA2LVariablesGuiCommand;

        /// <summary>
        /// Status bar widgets made by CreateProgressBar and CreateStatusText. The import and export
        /// paths use them without null checks, so both must exist before an import or export
        /// starts.
        /// </summary>
        private IProgressBar statusProgressBar = null;
        private ITextStrip statusText = null;
        #endregion

        #region Construction and Destruction

        ///<summary>
        ///Constructor.
        ///</summary>
        public VariableDescriptionServicesPart()
        {
        }

        ///<summary>
        ///This method is called by the framework to do some initializations.
        ///</summary>
        public Boolean Boot()
        {
            // Boot always reports success; any failure in the constructors below surfaces as an
            // exception, not as false.
            Boolean res = true;
            // The interpreter is read through its property here, so RpPythonInterpreter has to be
            // assigned before Boot or the wrapper gets null.
            dataBaseWrapper = new DataBaseWrapper(RpPythonInterpreter);
            // The manager gets this instance, the new wrapper and the bar keeper; rebuilding the
            // wrapper in a later Boot needs a new manager too, which this line provides.
            variableBrowserManager = new VariableBrowserManager(this, dataBaseWrapper, rpBarKeeper);

            return res;
        }

        ///<summary>
        ///This method is called by the framework to shut down the component.
        ///</summary>
        public Boolean Shutdown()
        {
            // Shutdown also always returns true.
            Boolean res = true;
            if (dataBaseWrapper != null)
            {
                // Close runs before the reference is dropped so the wrapper can release what it
                // holds; the null check lets Shutdown run twice or before Boot.
                dataBaseWrapper.Close();
                dataBaseWrapper = null;
            }
            // The browser manager holds the closed wrapper, so it is dropped too and only a new
            // Boot or HandleEcuConfigToVarDescMapping(true) makes a usable one again.
            variableBrowserManager = null;

            return res;
        }
        #endregion
        /// <summary>
        /// Exposes the static wrapper to other internal code; it is null before Boot and after
        /// Shutdown.
        /// </summary>
        internal DataBaseWrapper DataBaseWrapper
        {
            get { return dataBaseWrapper; }
        }
        // Function handling a2lOptions instances + Update Varuable Description 
        #region A2L Export
        private A2LExportOptions GetA2LExportOptions(EcuConfiguration ecuConfiguration)
        {
            // Options are cached per ECU configuration so settings chosen for one export are kept
            // for the next one on the same configuration.
            A2LExportOptions a2lOptions = null;
            // Matching is by reference equality on the configuration object. Entries are only
            // added when none is found, so at most one entry per configuration comes from this
            // method.
            foreach (A2LExportOptions a2lopt in a2lExportOptionList)
            {
                if (a2lopt.EcuConfiguration == ecuConfiguration)
                {
                    // A cached entry is reused but its descriptions are rebuilt on every call, so
                    // behaviours mapped or cleared since the last export are taken into account.
                    a2lOptions = a2lopt;
                    //update a2lOptions content
                    Dictionary<IBaseElement, VariableDescription> vardescDic = GetInternalBehaviorVarDescDic(ecuConfiguration);
                    a2lOptions.UpdateVariableDescriptions(vardescDic);
                }
            }

            //create a2l options, if there is no a2l options for ecuconfiguration
            if (a2lOptions == null)
            {
                // CreateA2lExportOptions returns null for a null configuration; that null would
                // then be added to the list below and returned.
                a2lOptions = CreateA2lExportOptions(ecuConfiguration) as A2LExportOptions;

                //remember a2l options
                a2lExportOptionList.Add(a2lOptions);
            }

            // Returns the cached or new options for the configuration.
            return a2lOptions;
        }
        #endregion

        #region Properties

        ///<summary>
        ///Reference to the BarKeeper part of the SystemDesk core.
        ///
        ///</summary>
        [System.ComponentModel.Browsable(false)]
        public IBarKeeper RpBarKeeper
        {
            // Plain setter; GUI commands, context menus and status bar items all depend on this
            // being set before their Create and Register methods run.
            get { return this.rpBarKeeper; }
            set { this.rpBarKeeper = value; }
        }

        ///<summary>

        ///Reference to the ProjectManager part of the SystemDesk core.
        ///
        ///</summary>
        [System.ComponentModel.Browsable(false)]
        public IProjectManager RpProjectManager
        {
            // Stored only; no method in this part reads the project manager.
            get { return this.rpProjectManager; }
            set { this.rpProjectManager = value; }
        }

        ///<summary>
        ///Reference to the Python interpreter.
        ///
        ///</summary>
        [System.ComponentModel.Browsable(false)]
        internal IPythonInterpreter RpPythonInterpreter
        {
            // Read once in Boot to build the database wrapper; setting it later has no effect on
            // an existing wrapper.
            get { return this.rpPythonInterpreter; }
            set { this.rpPythonInterpreter = value; }
        }

        ///<summary>
        ///Reference to the pool project.
        ///
        ///</summary>
        internal IPoolProject RpPoolProject
        {
            // Passed to DataBaseCleanUp in UpdateMappingTable on every mapping change.
            get { return this.rpPoolProject; }
            set { this.rpPoolProject = value; }
        }
        #endregion

        #region Implementation of public methods
        /// <summary>
        /// Needs RpBarKeeper and its GuiCommands; if either is missing, no command is created and
        /// the context menu handlers skip their items because the fields stay null.
        /// </summary>
        internal void CreateGuiCommands()
        {
            // Each command attaches its handler and starts enabled; the context menu handlers
            // later switch Enabled per clicked object.
            if (RpBarKeeper != null)
            {
                IGuiCommands rpGuiCommands = RpBarKeeper.GuiCommands;
                if (rpGuiCommands != null)
                {
                    // The export command's Tag is set to an EcuConfiguration by
                    // ModifyContextMenuForExportA2LFile, and ExportA2LFile_EventHandler reads it
                    // back.
                    exportA2LFileGuiCommand = rpGuiCommands.CreateOrGetContextCommand("ExportA2LFileGuiCommand", Resources.ExportA2LFileCaption, Resources.ExportA2LFileTooltip, Resources.ExportA2LFileDescription, 0, null, Keys.None);
                    exportA2LFileGuiCommand.PrimaryEventHandler += new EventHandler(ExportA2LFile_EventHandler);
                    exportA2LFileGuiCommand.Enabled = true;

                    importA2LFileGuiCommand = rpGuiCommands.CreateOrGetContextCommand("ImportA2LFileGuiCommand", Resources.ImportA2LFileCaption, Resources.ImportA2LFileTooltip, Resources.ImportA2LFileDescription, 0, null, Keys.None);
                    importA2LFileGuiCommand.PrimaryEventHandler += new EventHandler(ImportA2LFile_EventHandler);
                    importA2LFileGuiCommand.Enabled = true;

                    // This and the next command share caption, tooltip and handler but are
                    // registered under different ids, so the ECU menu and the internal behaviour
                    // menu can enable them separately.
                    showVariablesGuiCommand = rpGuiCommands.CreateOrGetContextCommand("ShowA2LVariablesGuiCommand", Resources.ShowA2LVariablesCaption, Resources.ShowVariablesTooltip, Resources.ShowVariablesDescription, 0, null, Keys.None);
                    showVariablesGuiCommand.PrimaryEventHandler += new EventHandler(StaticMemoryBrowse);
                    showVariablesGuiCommand.Enabled = true;

                    browseStaticMemoryGuiCommand = rpGuiCommands.CreateOrGetContextCommand("ShowInternalA2LVariablesGuiCommand", Resources.ShowA2LVariablesCaption, Resources.ShowVariablesTooltip, Resources.ShowVariablesDescription, 0, null, Keys.None);
                    browseStaticMemoryGuiCommand.PrimaryEventHandler += new EventHandler(StaticMemoryBrowse);
                    browseStaticMemoryGuiCommand.Enabled = true;

                    // Clearing runs StaticMemoryClear, which removes the mapping of the tagged
                    // internal behaviour.
                    clearA2LVariablesGuiCommand = rpGuiCommands.CreateOrGetContextCommand("ClearInternalA2LVariablesGuiCommand", Resources.ClearStaticMemory, Resources.ClearStaticMemoryTooltip, Resources.ClearStaticMemoryDescription, 0, null, Keys.None);
                    clearA2LVariablesGuiCommand.PrimaryEventHandler += new EventHandler(StaticMemoryClear);
                    clearA2LVariablesGuiCommand.Enabled = true;
                }
            }
        }

        /// <summary>
        /// Registers menu modifiers per model type: show variables for ECU configurations, internal
        /// behaviours and their values; import for internal behaviours and their values; export for
        /// ECU configurations only.
        /// </summary>
        internal void RegisterContextMenu()
        {
            if (RpBarKeeper != null)
            {
                IContextMenuHelper rpContextMenuHelper = RpBarKeeper.ContextMenuHelper;
                if (null != rpContextMenuHelper)
                {
                    // Context menu for show variables
                    rpContextMenuHelper.AddEventHandler(typeof(EcuConfiguration), new ModifyContextMenuEventHandler(ModifyContextMenuForShowA2LVariables));
                    // The same show handler serves all three types and branches on the runtime
                    // type of the clicked object.
                    rpContextMenuHelper.AddEventHandler(typeof(InternalBehaviourEntity), new ModifyContextMenuEventHandler(ModifyContextMenuForShowA2LVariables));
                    rpContextMenuHelper.AddEventHandler(typeof(InternalBehaviourEntityValue), new ModifyContextMenuEventHandler(ModifyContextMenuForShowA2LVariables));

                    // Context menu for import a2l file
                    rpContextMenuHelper.AddEventHandler(typeof(InternalBehaviourEntity), new ModifyContextMenuEventHandler(ModifyContextMenuForImportA2LFile));
                    rpContextMenuHelper.AddEventHandler(typeof(InternalBehaviourEntityValue), new ModifyContextMenuEventHandler(ModifyContextMenuForImportA2LFile));

                    // Context menu for export a2l file
                    rpContextMenuHelper.AddEventHandler(typeof(EcuConfiguration), new ModifyContextMenuEventHandler(ModifyContextMenuForExportA2LFile));
                }
            }
        }
		
        //---------------------------------------------------------------------
        ///<summary>
        ///Handler for modifying the context menu of the document node and the
        ///tree node shown in the tree view area.
        ///
        ///</summary>
        private void ModifyContextMenuForShowA2LVariables(object sender,
          IContextMenuItems contextMenuItems, object contextObject, Point point)
        {
            // Any exception while building the menu is submitted as a message, so a failing lookup
            // does not break the whole context menu.
            try
            {
                // Only showVariablesGuiCommand is checked, but CreateGuiCommands creates it
                // together with the browse and clear commands, so a non-null value implies the
                // other two exist.
                if (null != showVariablesGuiCommand)
                {
                    if (contextObject is EcuConfiguration)
                    {
                        EcuConfiguration ecuConfig = contextObject as EcuConfiguration;

                        // On an ECU configuration the show item is placed as a top-level entry at
                        // its fixed position.
                        contextMenuItems.CreateOrGetStandardMenuItem("ShowA2LVariablesMenuItem", Constants.ShowA2LVariablesMenuItemPosition /* first menu item*/, showVariablesGuiCommand);

                        // enable showVariablesGuiCommand, if there is a variable description for an internal behavior
                        IEntityId[] ibIds = getInternalBehaviours(ecuConfig);
                        // Disabled first, then enabled by the first internal behaviour that
                        // resolves to a stored description. Example: three behaviours where only
                        // the second has one, so the loop stops there with the command enabled.
                        showVariablesGuiCommand.Enabled = false;
                        foreach (IEntityId id in ibIds)
                        {
                            VariableDescription vd = GetVariableDescription(id);
                            if (null != vd)
                            {
                                showVariablesGuiCommand.Enabled = true;
                                break;
                            }
                        }
                        // The ECU configuration in the Tag makes StaticMemoryBrowse take its ECU
                        // path.
                        showVariablesGuiCommand.Tag = contextObject;
                    }
                    else if (contextObject is InternalBehaviourEntityValue || contextObject is InternalBehaviourEntity)
                    {
                        // Exactly one of these two casts succeeds for the runtime type, and the
                        // branches below use whichever is non-null.
                        InternalBehaviourEntityValue ib = contextObject as InternalBehaviourEntityValue;
                        InternalBehaviourEntity ibEntity = contextObject as InternalBehaviourEntity;

                        if (ib != null || ibEntity != null)
                        {
                            // Browse and clear go into the internal A2L variables drop-down, the
                            // same one ModifyContextMenuForImportA2LFile uses for import.
                            contextMenuItems.CreateOrGetContextDropDownMenuItem("InternalA2LVariablesDropdownMenu", Resources.InternalA2LVariablesCaption, Constants.InternalA2LVariablesMenuItemPosition);

                            contextMenuItems.CreateOrGetStandardMenuItem("ShowA2LVariablesMenuItem", Constants.ShowInternalA2lVariablesMenuItemPosition, browseStaticMemoryGuiCommand);
                            contextMenuItems.CreateOrGetStandardMenuItem("ClearInternalA2LVariablesMenuItem", Constants.ClearStaticMemoryMenuItemPosition, clearA2LVariablesGuiCommand);

                            // Both start disabled and are only enabled when the behaviour carries
                            // a description id.
                            clearA2LVariablesGuiCommand.Enabled = false;
                            browseStaticMemoryGuiCommand.Enabled = false;

                            string varDescId = string.Empty;
                            if (null != ib)
                            {
                                // For a value element the id may come from its linked library
                                // element; see GetVariableDescriptionId.
                                varDescId = GetVariableDescriptionId(ib);

                                // A valid library link makes the mapping read-only here: browsing
                                // stays possible but clearing is not offered.
                                if (ib.LibraryLinkStatus == LibraryLinkStatusEnum.LinkIsValid)
                                {
                                    if (!string.IsNullOrEmpty(varDescId))
                                    {
                                        // Clear stays disabled on purpose for linked behaviours;
                                        // only browse is turned on.
                                        clearA2LVariablesGuiCommand.Enabled = false;
                                        browseStaticMemoryGuiCommand.Enabled = true;
                                    }
                                }
                                else
                                {
                                    // An unlinked or broken-link value element can be browsed and
                                    // cleared once it has an id.
                                    if (!string.IsNullOrEmpty(varDescId))
                                    {
                                        clearA2LVariablesGuiCommand.Enabled = true;
                                        browseStaticMemoryGuiCommand.Enabled = true;
                                    }
                                }
                            }
                            else
                            {
                                // A plain internal behaviour entity has no library link, so any id
                                // enables both commands.
                                varDescId = GetVariableDescriptionId(ibEntity);
                                if (!string.IsNullOrEmpty(varDescId))
                                {
                                    clearA2LVariablesGuiCommand.Enabled = true;
                                    browseStaticMemoryGuiCommand.Enabled = true;
                                }
                            }
                            // Final check against the database: an id that no longer resolves to a
                            // stored description disables both, whatever was decided above.
                            // Example: pool id set but the description was removed in cleanup, so
                            // both end up disabled.
                            if (null == dataBaseWrapper.GetVariableDescriptionById(varDescId))
                            {
                                clearA2LVariablesGuiCommand.Enabled = false;
                                browseStaticMemoryGuiCommand.Enabled = false;
                            }

                            // Both commands carry the clicked object so their handlers act on it.
                            clearA2LVariablesGuiCommand.Tag = contextObject;
                            browseStaticMemoryGuiCommand.Tag = contextObject;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors go through the converter message type, the same as in the browse, clear
                // and import handlers.
                new ErrConverterUnknownMessage(ex.Message).Submit();
            }
        }

        //---------------------------------------------------------------------
        ///<summary>
        ///Handler for modifying the context menu of the document node and the
        ///tree node shown in the tree view area.
        ///
        ///</summary>
        private void ModifyContextMenuForExportA2LFile(object sender,
          IContextMenuItems contextMenuItems,
          object contextObject, Point point)
        {
            // Export is only shown for ECU configurations, and only while the database wrapper
            // exists.
            if (contextObject is EcuConfiguration)
            {
                if (null != exportA2LFileGuiCommand && this.DataBaseWrapper != null)
                {
                    // The export item sits inside the file export drop-down at its fixed position.
                    contextMenuItems.CreateOrGetContextDropDownMenuItem("FileExportDropdownMenu", Resources.ExportFileCaption, Constants.ExportMenuItemPosition);
                    contextMenuItems.CreateOrGetStandardMenuItem("ExportA2LFileMenuItem", Constants.ExportA2LFileMenuItemPosition, exportA2LFileGuiCommand);
                    // Enabled unconditionally here; the exporter itself handles a configuration
                    // with no descriptions.
                    exportA2LFileGuiCommand.Enabled = true;

                    // The Tag is read by ExportA2LFile_EventHandler to find the configuration to
                    // export.
                    exportA2LFileGuiCommand.Tag = contextObject;
                }
            }
        }

        //---------------------------------------------------------------------
        ///<summary>
        ///Handler for modifying the context menu of the document node and the
        ///tree node shown in the tree view area.
        ///
        ///</summary>
        private void ModifyContextMenuForImportA2LFile(object sender, IContextMenuItems contextMenuItems, object contextObject, Point point)
        {
            // One of these casts succeeds when the menu opens on an internal behaviour entity or
            // on its value.
            InternalBehaviourEntity ibEntity = contextObject as InternalBehaviourEntity;
            InternalBehaviourEntityValue ibLink = contextObject as InternalBehaviourEntityValue;
            
            if (ibEntity!=null || ibLink != null)
            {
                // Context menu for file import for internal behavior in compositions
                if (null != importA2LFileGuiCommand && this.DataBaseWrapper != null)
                {
                    // The internal A2L variables drop-down, then the file import drop-down, then
                    // the import item at its position.
                    contextMenuItems.CreateOrGetContextDropDownMenuItem("InternalA2LVariablesDropdownMenu", Resources.InternalA2LVariablesCaption, Constants.InternalA2LVariablesMenuItemPosition);
                    contextMenuItems.CreateOrGetContextDropDownMenuItem("FileImportDropdownMenu", Resources.ImportFileCaption, Constants.ImportMenuItemPosition);
                    contextMenuItems.CreateOrGetStandardMenuItem("ImportA2LFileMenuItem", Constants.ImportA2LFileMenuItemPosition, importA2LFileGuiCommand);

                    // read only for internal behavior from library
                    if (null != ibLink && ibLink.LibraryLinkStatus == LibraryLinkStatusEnum.LinkIsValid)
                    {
                        importA2LFileGuiCommand.Enabled = false;
                    }
                    else
                    {
                        importA2LFileGuiCommand.Enabled = true;
                    }
                    // ImportA2LFile_EventHandler reads this Tag to choose the target behaviour.
                    importA2LFileGuiCommand.Tag = contextObject;
                }
            }
        }

        //---------------------------------------------------------------------
        // static memory browse
        private void StaticMemoryBrowse(object sender, EventArgs e)
        {
            // Shared by the ECU-level and internal behaviour-level show commands; the Tag type
            // decides the view.
            try
            {
                IGuiCommand guiCommand = sender as IGuiCommand;
                if (guiCommand != null)
                {
                    // An EcuConfiguration Tag opens a combined browser over all of its mapped
                    // behaviours.
                    EcuConfiguration ecuConfig = guiCommand.Tag as EcuConfiguration;
                    if (ecuConfig != null)
                    {
                        // The dictionary holds only behaviours that resolve to a stored
                        // description, so unmapped ones do not appear.
                        Dictionary<IBaseElement, VariableDescription> vdDic = GetInternalBehaviorVarDescDic(ecuConfig);
                        variableBrowserManager.ShowVariableBrowserEcu(ecuConfig, vdDic);
                    }
                    else
                    {
                        // Any other Tag is taken as a single behaviour; its description may be
                        // null if the mapping is gone.
                        BaseElement ib = guiCommand.Tag as BaseElement;
                        VariableDescription vd = GetVariableDescription(ib);

                        variableBrowserManager.ShowVariableBrowserIb(ib, vd);
                    }
                }
            }
            catch (Exception ex)
            {
                new ErrConverterUnknownMessage(ex.Message).Submit();
            }
        }
        #region static memory clear
        //---------------------------------------------------------------------
        // static memory clear
        private void StaticMemoryClear(object sender, EventArgs e)
        {
            try
            {
                // Clearing means mapping the tagged element to no description; UpdateMappingTable
                // then empties the id and runs cleanup.
                IGuiCommand guiCommand = sender as IGuiCommand;
                if (guiCommand != null)
                {
                    // A Tag that is not a BaseElement makes this a no-op.
                    BaseElement ib = guiCommand.Tag as BaseElement;
                    if (ib != null)
                    {
                        UpdateMappingTable(ib, null);
                    }
                }
            }
            catch (Exception ex)
            {
                new ErrConverterUnknownMessage(ex.Message).Submit();
            }
        }
        #endregion
        //---------------------------------------------------------------------
        ///<summary>
        ///Handler for processing the VariableDescriptionServices
        ///sample menu event.
        ///
        ///</summary>
        private void ExportA2LFile_EventHandler(object sender, EventArgs e)
        {
            // Export errors are reported through MessageForwarder with the activation message
            // type, unlike the converter messages used elsewhere in this part.
            try
            {
                IGuiCommand guiCommand = sender as IGuiCommand;
                if (guiCommand != null)
                {
                    // Without an EcuConfiguration Tag nothing is exported.
                    EcuConfiguration ecuConfig = guiCommand.Tag as EcuConfiguration;
                    if (ecuConfig != null)
                    {
                        //call a2l options
                        A2LExportOptions a2lOptions = GetA2LExportOptions(ecuConfig);

                        //call exporter plugin
                        A2LExporter.ExportA2LFile(dataBaseWrapper, a2lOptions, StatusProgressBar, statusText);
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception text is wrapped in the message.
                MessageForwarder.Submit(new ErrVariableDescriptionActivateMessage(ex.Message));
            }
        }

        // Handler for processing the VariableDescriptionServices ImportA2L menu event
        private void ImportA2LFile_EventHandler(object sender, EventArgs e)
        {
            try
            {
                // The dialog is disposed when the using block ends.
                using (OpenFileDialog importFileDialog = new OpenFileDialog())
                {
                    importFileDialog.Title = Resources.ImportA2LDialogTitle;
                    // The a2l filter is first, so it is the one selected when the dialog opens.
                    importFileDialog.Filter = "a2l files (*.a2l)|*.a2l|" + "All files (*.*)|*.*";

                    // A cancelled dialog or a path that no longer exists skips the import, and
                    // only the finally block runs.
                    DialogResult res = importFileDialog.ShowDialog();
                    if (res == DialogResult.OK && File.Exists(importFileDialog.FileName))
                    {
                        // The Tag is tried as an entity first and then as a value element,
                        // matching the two ImportA2LFile overloads.
                        InternalBehaviourEntity ib = (sender as IGuiCommand).Tag as InternalBehaviourEntity;
                        if (ib != null)
                        {
                            // The returned message adapter is not used here; the import already
                            // submitted its messages.
                            ImportA2LFile(ib, importFileDialog.FileName);
                        }
                        else
                        {
                            InternalBehaviourEntityValue iblink = (sender as IGuiCommand).Tag as InternalBehaviourEntityValue;
                            if (iblink != null)
                            {
                                ImportA2LFile(iblink, importFileDialog.FileName);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                new ErrConverterUnknownMessage(ex.Message).Submit();
            }
            finally
            {
                // Resets cursors and hides the progress bar even on cancel or error. This needs
                // CreateProgressBar to have run, as StatusProgressBar is read without a check.
                Application.UseWaitCursor = false;
                Cursor.Current = Cursors.Default;
                StatusProgressBar.Visible = false;
            }
        }

        //---------------------------------------------------------------------
        ///<summary>
        ///Handler for processing the VariableDescriptionServices
        ///sample menu event.
        ///
        ///</summary>
        private void ImportMAPFile_EventHandler(object sender, EventArgs e)
        {
        }

        // Handler for processing the VariableDescriptionServices ImportSDF menu event
        private void ImportSDFFile_EventHandler(object sender, EventArgs e)
        {
            // Follows the A2L import handler but reads an SDF file through the database wrapper.
            try
            {
                using (OpenFileDialog importFileDialog = new OpenFileDialog())
                {
                    importFileDialog.Title = Resources.ImportA2LDialogTitle;
                    // The dialog title is the A2L import title.
                    importFileDialog.Filter = "SDF files (*.sdf)|*.sdf|" + "All files (*.*)|*.*";

                    DialogResult res = importFileDialog.ShowDialog();
                    if (res == DialogResult.OK && File.Exists(importFileDialog.FileName))
                    {
                        // Reset clears any earlier progress before the 0 to 100 range is set.
                        StatusProgressBar.Reset();
                        StatusProgressBar.Minimum = 0;
                        StatusProgressBar.Maximum = 100;
                        StatusProgressBar.Visible = true;
                        statusText.Visible = true;
                        Application.UseWaitCursor = true;

                        // The import gets the wrapper's collection of variable descriptions, the
                        // file and both status widgets.
                        VariableDescription v = DataBaseWrapper.ImportSDFFIle(this.DataBaseWrapper.VariableDescriptions, importFileDialog.FileName, StatusProgressBar, statusText);
                        // The target is any IBaseElement in the Tag; with a null Tag
                        // UpdateMappingTable receives null.
                        IBaseElement ib = (sender as IGuiCommand).Tag as IBaseElement;
                        // A null result means nothing was imported, so the existing mapping stays.
                        if (v != null)
                        {
                            UpdateMappingTable(ib, v);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                new ErrConverterUnknownMessage(ex.Message).Submit();
            }
            finally
            {
                // Always restores cursors and hides both status widgets.
                Cursor.Current = Cursors.Default;
                Application.UseWaitCursor = false;
                StatusProgressBar.Visible = false;
                statusText.Visible = false;
            }
        }
        #endregion

        /// <summary>
        /// Collects the internal behaviours of an ECU configuration that carry variable
        /// descriptions, in the order the configuration lists its selected behaviours.
        /// </summary>
        private static IBaseElement[] getInternalBehaviours(EcuConfiguration ecuConfig)
        {
            // Despite the name, the list holds the elements themselves, not ids.
            List<IBaseElement> ibIds = new List<IBaseElement>();
            List<InternalBehaviourEntityValue> selectedInternalBehaviors = ecuConfig.GetAllSelectedInternalBehaviors();
            List<AtomicSoftwareComponentValue> atomicSoftwareComponents = ecuConfig.GetAllAtomicSoftwareComponents();

            if (selectedInternalBehaviors != null && selectedInternalBehaviors.Count > 0)
            {
                foreach (InternalBehaviourEntityValue internalBehavior in selectedInternalBehaviors)
                {
                    if (internalBehavior != null)
                    {
                        // A selected behaviour is kept only if its owner is one of the
                        // configuration's atomic software components, so behaviours of other
                        // owners are left out.
                        if (atomicSoftwareComponents != null && atomicSoftwareComponents.Contains(((internalBehavior as BaseElement).Owner as AtomicSoftwareComponentValue)))
                        {
                            //get link or not
                            ISynchronizableValueElement element = (ISynchronizableValueElement)internalBehavior;
                            // A behaviour with a valid library link is replaced by the library
                            // element, because the description id of linked behaviours is read
                            // from there. Example: a linked value element contributes its library
                            // element instead of itself.
                            if (element.LibraryElementLink != null && element.LibraryLinkStatus == LibraryLinkStatusEnum.LinkIsValid)
                            {
                                ibIds.Add((IBaseElement)element.LibraryElementLink);
                            }
                            else
                            {
                                ibIds.Add(internalBehavior);
                            }
                        }
                    }
                }
            }
            // An empty array comes back when nothing is selected or the lists are null.
            return ibIds.ToArray();
        }

        #region Status Bar Items
        /// <summary>
        /// Null until CreateProgressBar has run with a usable status bar.
        /// </summary>
        public IProgressBar StatusProgressBar
        {
            get { return statusProgressBar; }
        }

        /// <summary>
        /// Each level is checked, so a missing bar keeper or status bar leaves the progress bar
        /// null.
        /// </summary>
        internal void CreateProgressBar()
        {
            if (RpBarKeeper != null)
            {
                if (RpBarKeeper.Statusbar != null)
                {
                    if (RpBarKeeper.Statusbar.StatusBarItems != null)
                    {
                        IStatusBarItems statusBarItems = RpBarKeeper.Statusbar.StatusBarItems;

                        // create progress bar for status bar
                        statusProgressBar = statusBarItems.CreateOrGetProgressBar("VDConverterProgressBar", 220, 100, ProgressBarTextMode.Percent);
                        // Range 0 to 100 with step 1; hidden until an import starts.
                        statusProgressBar.Minimum = 0;
                        statusProgressBar.Maximum = 100;
                        statusProgressBar.StepSize = 1;
                        statusProgressBar.Visible = false;
                    }
                }
            }
        }

        /// <summary>
        /// Same null-checked chain as CreateProgressBar; without it statusText stays null.
        /// </summary>
        internal void CreateStatusText()
        {
            if (RpBarKeeper != null)
            {
                if (RpBarKeeper.Statusbar != null)
                {
                    if (RpBarKeeper.Statusbar.StatusBarItems != null)
                    {
                        IStatusBarItems statusBarItems = RpBarKeeper.Statusbar.StatusBarItems;

                        // create status text for status bar
                        statusText = statusBarItems.CreateOrGetTextStrip("VDConverterStatusTextName", 210, 300);
                        // Hidden until an import makes it visible.
                        statusText.Visible = false;
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Only true does anything: it builds a new browser manager on the current wrapper,
        /// replacing the shared one; false leaves the manager as it is.
        /// </summary>
        internal void HandleEcuConfigToVarDescMapping(Boolean create)
        {
            if (create)
            {
                variableBrowserManager = new VariableBrowserManager(this, this.DataBaseWrapper, rpBarKeeper);
            }
        }
        #region IVariableDescriptionServices Members

        /// <summary>
        /// Central mapping update: a non-null description is stored or looked up and its id is set
        /// on the element; null clears the id. The browser is refreshed and the database cleaned
        /// after every call.
        /// </summary>
        public void UpdateMappingTable(IBaseElement entityId, VariableDescription variableDescription)
        {
            // Stays empty when clearing, so SetVariableDescriptionId writes an empty pool id.
            string id = string.Empty;

            if (variableDescription != null)
            {
                // Returns the id the description has in the database; the assert checks that a
                // stored description always has a non-empty id.
                id = dataBaseWrapper.SetVariableDescriptionIdIfNotExist(variableDescription);
                Debug.Assert(string.IsNullOrEmpty(id) == false);
            }

            // The id is written before the browser and cleanup run, so cleanup sees the new
            // mapping.
            SetVariableDescriptionId(entityId, id);
            // The browser manager gets the element and its new description, or null on clear.
            variableBrowserManager.Update(entityId, variableDescription);
            // Cleanup gets this part, the pool project and the browser manager so it can check
            // which descriptions are still referenced.
            dataBaseWrapper.DataBaseCleanUp(this, RpPoolProject, variableBrowserManager);
        }

        public VariableDescription CreateNewVariableDescription()
        {
            // A fresh GUID string is the name, so each call asks for a new description.
            return dataBaseWrapper.GetVariableDescription(Guid.NewGuid().ToString(), true);
        }

        /// <summary>
        /// Writes the id into every pool that GetVariableDescriptionId may read for this element.
        /// </summary>
        public void SetVariableDescriptionId(IEntityId entityId, string id)
        {
            InternalBehaviourEntity ib = entityId as InternalBehaviourEntity;
            if (null != ib)
            {
                // A plain internal behaviour entity holds its own pool.
                ib.TrySetVariablePool(id);
            }
            else
            {
                InternalBehaviourEntityValue ibLink = entityId as InternalBehaviourEntityValue;
                if (null != ibLink)
                {
                    // The value element always gets the id; with a valid library link the library
                    // element gets it too, so the linked read path in GetVariableDescriptionId
                    // finds the same id.
                    ibLink.TrySetVariablePool(id);

                    if (ibLink.LibraryLinkStatus == LibraryLinkStatusEnum.LinkIsValid)
                    {
                        ib = ibLink.LibraryElementLink as InternalBehaviourEntity;
                        if (null != ib)
                        {
                            ib.TrySetVariablePool(id);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reads the description id from the variable pool; an empty string means no mapping.
        /// </summary>
        public string GetVariableDescriptionId(IEntityId entityId)
        {
            string varDesctId = string.Empty;

            InternalBehaviourEntity ib = entityId as InternalBehaviourEntity;
            if (null != ib)
            {
                // A null or empty pool gives an empty result, so callers only need to check for
                // empty.
                if (!string.IsNullOrEmpty(ib.VariablePool))
                {
                    varDesctId = ib.VariablePool;
                }
            }
            else
            {
                // there is a problem in Systemdesk API, because it does not merge link object changed in root model. 
                // The following function just verifies that an internal behavior provides link 
                InternalBehaviourEntityValue ibLink = entityId as InternalBehaviourEntityValue;
                if (null != ibLink)
                {
                    // A value element reads its library element's pool only when the link is valid
                    // and the element is in sync; otherwise it falls back to its own pool.
                    if (ibLink.LibraryLinkStatus == LibraryLinkStatusEnum.LinkIsValid && ibLink.IsElementInSync)
                    {
                        // A library link that is not an InternalBehaviourEntity yields an empty
                        // id.
                        ib = ibLink.LibraryElementLink as InternalBehaviourEntity;
                        if (null != ib)
                        {
                            if (!string.IsNullOrEmpty(ib.VariablePool))
                            {
                                varDesctId = ib.VariablePool;
                            }
                        }
                    }
                    else
                    {
                        if (!string.IsNullOrEmpty(ibLink.VariablePool))
                        {
                            varDesctId = ibLink.VariablePool;
                        }
                    }
                }
            }

            // Other element types always yield an empty id.
            return varDesctId;
        }

        /// <summary>
        /// Returns null when there is no wrapper, no id, or an id the wrapper cannot resolve.
        /// </summary>
        public VariableDescription GetVariableDescription(IEntityId entityId)
        {
            VariableDescription vardesc = null;

            if (dataBaseWrapper != null)
            {
                string vardescriptionId = GetVariableDescriptionId(entityId);

                if (!string.IsNullOrEmpty(vardescriptionId))
                {
                    vardesc = dataBaseWrapper.GetVariableDescriptionById(vardescriptionId);
                }
            }
            return vardesc;
        }

        public string GetVariableDescriptionName(IBaseElement ecuConfiguration)
        {
            // Delegates straight to the wrapper.
            return DataBaseWrapper.GetVariableDescriptionName(ecuConfiguration);
        }

        /// <summary>
        /// Collects the names of all symbols, across the configuration's descriptions and symbol
        /// tables, whose SourceRef property names the given element.
        /// </summary>
        public List<string> GetSymbolNames(Entities.EcuConfigurations.EcuConfiguration ecuConfiguration, Entities.EntityFoundation.Core.IBaseElement element)
        {
            List<string> symbolNames = new List<string>();

            // Only descriptions reachable from the configuration's mapped behaviours are searched.
            Dictionary<string, VariableDescription> varDescs = GetVariableDescriptions(ecuConfiguration);
            foreach (IVDVariableDescription variableDescription in varDescs.Values)
            {
                foreach (IVDSymbolTable symbolTable in variableDescription.SymbolTables)
                {
                    foreach (IVDSymbol symbol in symbolTable.Symbols)
                    {
                        // Symbols without a SourceRef are skipped.
                        object rawSourceRef = symbol.GetCustomProperty("SourceRef");
                        if (rawSourceRef != null)
                        {
                            string sourceRef = rawSourceRef.ToString();
                            if (string.IsNullOrEmpty(sourceRef) == false)
                            {
                                // A SourceRef may hold several ids separated by ':'. Example:
                                // "A:B" matches an element whose id text is "B".
                                string[] ids = sourceRef.Split(new char[] { ':' });
                                foreach (string id in ids)
                                {
                                    // The Contains check keeps each name once, even when several
                                    // symbols or ids match.
                                    if (id.Equals((element.Id).ToString()) && !symbolNames.Contains(symbol.Name))
                                    {
                                        symbolNames.Add(symbol.Name);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // The order is the order in which matches were found; empty when nothing matches.
            return symbolNames;
        }

        [Obsolete("Use List<string> GetSymbolNames(EcuConfiguration ecuConfiguration, IIdentifiable element) instead.")]
        public string GetSymbolName(Entities.EcuConfigurations.EcuConfiguration ecuConfiguration, Entities.EntityFoundation.Core.IBaseElement element)
        {
            // Keeps only the first of the names.
            List<string> symbolNames = GetSymbolNames(ecuConfiguration, element);
            if (symbolNames.Count > 0)
            {
                return symbolNames[0];
            }
            // Empty string when no symbol refers to the element.
            return string.Empty;
        }

        [Obsolete("Use List<string> GetSymbolNames(EcuConfiguration ecuConfiguration, IIdentifiable element) instead.")]
        public string GetSymbolName(object element)
        {
            // Only IVDVariable objects give a name; any other object, or null, returns empty.
            IVDVariable vdVariable = element as IVDVariable;
            if (null != vdVariable)
            {
                return vdVariable.AddressInfo.SymbolName;
            }
            return string.Empty;
        }

        /// <summary>
        /// The path is split by the wrapper into description name and variable name; the
        /// description is looked up by name, and false is passed where CreateNewVariableDescription
        /// passes true.
        /// </summary>
        public IVariableInfo GetVariableInfo(string variablePathName)
        {
            string varDesctName = DataBaseWrapper.GetVariableDescriptionName(variablePathName);
            string varName = DataBaseWrapper.GetVariableName(variablePathName);
            VariableDescription vardescription = dataBaseWrapper.GetVariableDescription(varDesctName, false);
            if (vardescription != null)
            {
                // Linear search; the first variable with an equal Name wins.
                foreach (IVDVariable v in vardescription.Variables)
                {
                    if (v.Name == varName)
                    {
                        return new VariableInfo(v);
                    }
                }
            }
            // Null when the description or the variable is not found.
            return null;
        }

        /// <summary>
        /// Returns one info per variable of the element's description, or an empty array when
        /// unmapped.
        /// </summary>
        public IVariableInfo[] GetVariableInfo(IBaseElement baseElement)
        {
            List<IVariableInfo> retv = new List<IVariableInfo>();
            VariableDescription vardescription = GetVariableDescription(baseElement);
            if (vardescription != null)
            {
                foreach (IVDVariable v in vardescription.Variables)
                {
                    retv.Add(new VariableInfo(v));
                }
            }
            return retv.ToArray();
        }

        public void Clear(IBaseElement baseElement)
        {
            // Same as mapping the element to no description.
            UpdateMappingTable(baseElement, null);
        }

        public List<string> GetVariableNames(IBaseElement baseElement)
        {
            List<string> retv = new List<string>();
            VariableDescription vd = GetVariableDescription(baseElement);
            if (vd != null)
            {
                foreach (IVDVariable v in vd.Variables)
                {
                    // Collects UniqueName, not Name, so names are listed as the description stores
                    // them uniquely.
                    retv.Add(v.UniqueName);
                }
            }
            return retv;
        }

        /// <summary>
        /// Both overloads share ImportA2LFileInternal, which takes any IBaseElement.
        /// </summary>
        public SubmittedMessageAdapter ImportA2LFile(IInternalBehaviour internalBehavior, string a2lFileName)
        {
            return ImportA2LFileInternal(internalBehavior, a2lFileName);
        }

        public SubmittedMessageAdapter ImportA2LFile(InternalBehaviourEntityValue internalBehavior, string a2lFileName)
        {
            return ImportA2LFileInternal(internalBehavior, a2lFileName);
        }

        // handle IB and IBL
        private SubmittedMessageAdapter ImportA2LFileInternal(IBaseElement internalBehavior, string a2lFileName)
        {
            // Temp path and streams sit outside the try so the finally block can close the streams
            // and delete the temp files whatever happens.
            string tempFileName = string.Empty;
            StreamReader sr = null;
            StreamWriter sw = null;

            SubmittedMessageAdapter submittedMsgInfo = null;
            try
            {
                // The link info makes the file path in the submitted messages clickable.
                string urlInfo = MessageForwarder.EncodeParameterLinkInfo("url", a2lFileName);

                if (!File.Exists(a2lFileName))
                {
                    // A missing file gives an error message that is returned; nothing else runs.
                    submittedMsgInfo = new ErrFileNotExistMessage(a2lFileName, urlInfo).Submit();
                    submittedMsgInfo.SetAsContext();
                }
                else
                {
                    // The info message is made the context, so messages from the import are
                    // grouped under it until RemoveContext below.
                    submittedMsgInfo = new InfoImportingFileMessage(a2lFileName, urlInfo).Submit();
                    submittedMsgInfo.SetAsContext();

                    // Progress and wait cursors are shown before the file work; DoEvents lets the
                    // UI repaint them before the long import.
                    statusProgressBar.Visible = true;
                    statusProgressBar.Reset();
                    statusProgressBar.Maximum = 100;
                    statusProgressBar.Minimum = 0;
                    statusText.Visible = true;
                    Cursor.Current = Cursors.WaitCursor;
                    Application.UseWaitCursor = true;
                    global::System.Windows.Forms.Application.DoEvents();

                    // workaround of a2l parser version prior to V2.0.0
                    {
                        // GetTempFileName creates an empty file; appending ".a2l" gives a second,
                        // distinct path that is the one written. The finally block deletes both.
                        tempFileName = Path.GetTempFileName();
                        tempFileName += ".a2l";

                        // Open the text file using a stream reader.
                        Encoding aEncoding = Encoding.ASCII;

                        // Reading and writing use the same ASCII encoding.
                        sr = new StreamReader(a2lFileName, aEncoding);
                        sw = new StreamWriter(tempFileName, false, aEncoding);

                        bool bFoundMemoryAddress = false;
                        List<string> memoryAddressKeys = new List<string>();
                        // Index 0 is held by an empty key, so real keys start at 1 and 0 never
                        // stands for a tagged address.
                        memoryAddressKeys.Add("");
                        string strInput;

                        // Matches a marker of the form @MemoryAddress@KEY@ and captures KEY; the
                        // second pattern matches hex literals such as 0x1F.
                        Regex staticMemoryIdentifier = new Regex(@"@MemoryAddress@([^@]*)@", RegexOptions.IgnoreCase);
                        Regex addressRegex = new Regex(@"0[xX][0-9a-fA-F]+", RegexOptions.IgnoreCase);
                        #region readfile
                        while (((strInput = sr.ReadLine()) != null))
                        {
                            #region staticMemoryIdenfier
                            // Only lines with a marker are changed; all others are copied
                            // unchanged.
                            if (staticMemoryIdentifier.IsMatch(strInput))
                            {
                                bFoundMemoryAddress = true;
                                Match match = staticMemoryIdentifier.Match(strInput);
                                // Group 1 always exists for this pattern, so the check only guards
                                // the default empty key.
                                string key = "";
                                if (match.Groups.Count > 1)
                                {
                                    key = match.Groups[1].Value;
                                }
                                // Each new key is appended once; repeated keys reuse their index.
                                if (!memoryAddressKeys.Contains(key))
                                {
                                    memoryAddressKeys.Add(key);
                                }

                                if (addressRegex.IsMatch(strInput))
                                {
                                    // Every hex literal on the line is replaced by the key's index
                                    // in decimal. Example: first key RAM1 gets index 1, so a line
                                    // with 0x4000 and @MemoryAddress@RAM1@ is written with 1 in
                                    // place of 0x4000.
                                    string s = addressRegex.Replace(strInput, memoryAddressKeys.IndexOf(key).ToString());
                                    sw.WriteLine(s);
                                }
                                else
                                {
                                    // A marker line without a hex literal is copied unchanged.
                                    sw.WriteLine(strInput);
                                }
                            }
                            else
                            {
                                sw.WriteLine(strInput);
                            }
                            #endregion
                        }
                        #endregion
                        // Both streams are closed before the import reads the temp file; the
                        // finally block closes them again.
                        sr.Close();
                        sw.Close();

                        // Only when no non-empty key was found does the original file get
                        // imported; otherwise the rewritten copy is used.
                        string fileName = (memoryAddressKeys.Count == 1) ? a2lFileName : tempFileName;
                        // import a2l file
                        VariableDescription v = this.DataBaseWrapper.ImportA2LFIle(this.DataBaseWrapper.VariableDescriptions, fileName, StatusProgressBar, statusText);
                        if (v != null)
                        {
                            // The recorded source file is set back to the user's file, not the
                            // temp copy that was parsed.
                            v.RelatedFiles[0].FilePathName = a2lFileName;

                            // update symbol links formula
                            SymbolTableClass symboltableLink = null; // symbol links don´t belog to any symbol table
                            // First pass: variables that carry a symbol link formula and are not
                            // named like a memory key get a symbol created from that formula.
                            foreach (IVDVariable variable in v.Variables)
                            {
                                IVDVariableAddressInfo addressInfo = variable.AddressInfo;
                                // SymbolNameSafe holds the formula text from the A2L file at this
                                // point; it is overwritten below with the table-qualified name.
                                string symbolLink = (string)addressInfo.SymbolNameSafe;
                                if (!memoryAddressKeys.Contains(variable.Name) && !string.IsNullOrEmpty(symbolLink))
                                {
                                    // create symbol table
                                    if (symboltableLink == null)
                                    {
                                        // The table is created lazily and named after the A2L file
                                        // name without folders.
                                        symboltableLink = new SymbolTableClass();
                                        symboltableLink.Name = Path.GetFileName(a2lFileName);
                                    }

                                    string symbolName = variable.Name;
                                    // symbolName starts as the variable name and is replaced when
                                    // the parsed formula names its own symbol.
                                    string typeInfo = ParseSymbolLinkFormula(symbolLink, ref symbolName);
                                    if (!string.IsNullOrEmpty(symbolName))
                                    {
                                        // create symbol
                                        SymbolClass symbol = new SymbolClass();
                                        symbol.Name = symbolName;
                                        // Zero is set so the symbol passes validation; these
                                        // symbols carry no address.
                                        symbol.Address = 0; // address must specify, because of validation failures
                                        // The type info XML from the formula is stored on both the
                                        // symbol and the variable.
                                        symbol.SetCustomProperty("TypeInfo", typeInfo);

                                        // add symbol to symbol table
                                        symboltableLink.Symbols.Add(symbol);

                                        // set variable address information
                                        variable.SetCustomProperty("TypeInfo", typeInfo);
                                        // The variable now refers to its symbol as table name,
                                        // '/', symbol name. Example: file "ecu.a2l" and symbol "x"
                                        // give "ecu.a2l/x".
                                        variable.AddressInfo.SymbolName = symboltableLink.Name + Path.AltDirectorySeparatorChar + symbolName;
                                    }
                                }
                            }

                            // Second pass only when a marker line was found: one address-less
                            // symbol per non-empty key, then address indices on variables are
                            // mapped back to those symbols.
                            if (bFoundMemoryAddress)
                            {
                                // Reuses the table of the first pass when it exists, so link
                                // symbols and memory symbols share one table.
                                if (symboltableLink == null)
                                {
                                    symboltableLink = new SymbolTableClass();
                                    symboltableLink.Name = Path.GetFileName(a2lFileName);
                                }

                                foreach (string symbolName in memoryAddressKeys)
                                {
                                    // Skips the placeholder at index 0.
                                    if (string.IsNullOrEmpty(symbolName) == false)
                                    {
                                        SymbolClass symbol = new SymbolClass();
                                        symbol.Name = symbolName;
                                        symbol.Address = 0; // address must specify, because of validation failures
                                        symboltableLink.Symbols.Add(symbol);
                                    }
                                }
                                // The table, with any link symbols from the first pass, is
                                // attached to the description here.
                                v.SymbolTables.Add(symboltableLink);

                                // set variable address information
                                foreach (IVDVariable variable in v.Variables)
                                {
                                    IVDVariableAddressInfo addressInfo = variable.AddressInfo;
                                    string symbolLink = (string)addressInfo.SymbolNameSafe;
                                    // Covers variables named like a key or without a symbol link;
                                    // those with a link were handled in the first pass.
                                    if (memoryAddressKeys.Contains(variable.Name) || (string.IsNullOrEmpty(symbolLink)))
                                    {
                                        // in case of address cannot be null!
                                        int? address = (int?)addressInfo.AddressSafe;
                                        // The address must be a valid key index above 0. Example:
                                        // address 1 with keys ["", "RAM1"] maps to "RAM1"; 0 or 2
                                        // is left alone.
                                        if (address != null && variable.AddressInfo.Address < memoryAddressKeys.Count && variable.AddressInfo.Address > 0)
                                        {
                                            // The stored address is the index written into the
                                            // temp file; it is resolved to its key here.
                                            string memAddrKey = memoryAddressKeys[variable.AddressInfo.Address];
                                            variable.AddressInfo.SymbolName = symboltableLink.Name + Path.AltDirectorySeparatorChar + memAddrKey;
                                            // The address is zeroed because the variable is now
                                            // located by its symbol name.
                                            variable.AddressInfo.Address = 0;
                                        }
                                    }
                                }
                            }

                            // The finished description is stored and mapped to the behaviour; a
                            // null import result leaves the mapping unchanged.
                            UpdateMappingTable(internalBehavior, v);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions are submitted as messages, and the finally block still cleans up.
                new ErrConverterUnknownMessage(ex.Message).Submit();
            }
            finally
            {
                // Restores cursors and hides both status widgets whether the import succeeded,
                // failed or the file was missing.
                Application.UseWaitCursor = false;
                Cursor.Current = Cursors.Default;
                StatusProgressBar.Visible = false;
                statusText.Visible = false;
                // Closing again covers exceptions thrown while the streams were still open.
                if (sr != null)
                {
                    sr.Close();
                }
                if (sw != null)
                {
                    sw.Close();
                }
                // Deletes the ".a2l" copy that was written.
                if (File.Exists(tempFileName))
                {
                    File.Delete(tempFileName);
                }
                // Stripping the extension gives back the empty file created by GetTempFileName,
                // which is deleted too.
                if (File.Exists(Path.ChangeExtension(tempFileName, null)))
                {
                    File.Delete(Path.ChangeExtension(tempFileName, null));
                }
            }

            // Ends the grouping started by SetAsContext, after the finally block has run.
            submittedMsgInfo.RemoveContext();

            // Returns the error or info message that was made the context.
            return submittedMsgInfo;
        }

        /// <summary>
        /// Turns a symbol link formula into type info XML and may replace the caller's symbol name
        /// with one named in that XML.
        /// </summary>
        private string ParseSymbolLinkFormula(string symbolFormula, ref string symbolName)
        {
            // The calculation namespace builds the XML from the formula text.
            XmlDocument xmlDoc = CalcNameSpace.GenerateTypeInfo(symbolFormula);

            //modify symbol name if there was a computed value and replace it by a unique name
            XmlNode symbolNameNode = xmlDoc.SelectSingleNode("/Typedef/@SymbolName");
            // When the XML's root Typedef has a SymbolName attribute, that name replaces the one
            // passed in; otherwise it stays.
            if (symbolNameNode != null)
            {
                symbolName = symbolNameNode.Value;
            }
            // The whole XML text is the type info stored on the symbol and the variable.
            return xmlDoc.InnerXml;
        }

        /// <summary>
        /// Maps qualified behaviour names to their descriptions for one configuration.
        /// </summary>
        public Dictionary<string, VariableDescription> GetVariableDescriptions(EcuConfiguration ecuConfig)
        {
            Dictionary<string, VariableDescription> descriptionDic = new Dictionary<string, VariableDescription>();

            IBaseElement[] ibIds = getInternalBehaviours(ecuConfig);
            foreach (IBaseElement id in ibIds)
            {
                VariableDescription vd = GetVariableDescription(id);
                if (null != vd)
                {
                    // The key is the qualified name; if two behaviours share one, the later
                    // overwrites the earlier. The cast assumes every returned element is an
                    // INamedEntity.
                    descriptionDic[(string)(id as INamedEntity).QualifiedName] = vd;
                }
            }
            return descriptionDic;
        }

        /// <summary>
        /// Same collection keyed by element, keeping the first description for each element.
        /// </summary>
        public Dictionary<IBaseElement, VariableDescription> GetInternalBehaviorVarDescDic(EcuConfiguration ecuConfig)
        {
            Dictionary<IBaseElement, VariableDescription> descriptionDic = new Dictionary<IBaseElement, VariableDescription>();

            IBaseElement[] ibIds = getInternalBehaviours(ecuConfig);
            foreach (IBaseElement id in ibIds)
            {
                VariableDescription vd = GetVariableDescription(id);
                if (null != vd)
                {
                    // An element listed twice, for example two value elements linked to one
                    // library element, is added once.
                    if (!descriptionDic.ContainsKey(id))
                    {
                        descriptionDic.Add(id, vd);
                    }
                }
            }
            return descriptionDic;
        }

        /// <summary>
        /// Builds new options with the wrapper, the configuration and its current descriptions; a
        /// null configuration gives null.
        /// </summary>
        public IA2LExportOptions CreateA2lExportOptions(EcuConfiguration ecuConfig)
        {
            A2LExportOptions a2lOptions = null;

            if (ecuConfig != null)
            {
                Dictionary<IBaseElement, VariableDescription> vardescDic = GetInternalBehaviorVarDescDic(ecuConfig);

                a2lOptions = new A2LExportOptions(this.DataBaseWrapper, ecuConfig, vardescDic);
            }
            return a2lOptions;
        }

        // export a2l file
        public SubmittedMessageAdapter ExportA2LFile(IA2LExportOptions options)
        {
            // Public export entry point; it does not use the cached options list and works on the
            // options passed in.
            SubmittedMessageAdapter submittedMsgInfo = null;

            // call exporter plugin
            Dictionary<IBaseElement, VariableDescription> vardescDic = GetInternalBehaviorVarDescDic(options.EcuConfiguration);

            ((A2LExportOptions)options).UpdateVariableDescriptions(vardescDic);

            // The exporter's message adapter is returned to the caller.
            submittedMsgInfo = A2LExporter.ExportA2LFile(dataBaseWrapper, options, statusProgressBar, statusText);
            return submittedMsgInfo;
        }
        #endregion

        /// <summary>
        /// Delegate type taking an object array of arguments and returning nothing.
        /// </summary>
        public delegate void ThreadInvokeVoidDelegate(object[] arguments);
    }
}
