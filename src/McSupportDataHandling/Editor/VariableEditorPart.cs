/*
 * Keeps at most one variable editor per ECU configuration, holding its view model and MDI window
 * in two dictionaries under the same key. ShowVariableEditor first brings the configuration's flat
 * map up to date and then either creates the editor or raises the existing window. Closing a
 * window, deleting the configuration, CloseVariableEditor and CleanUpEditors all end in
 * RemoveEditor, which unhooks events, cleans up the view model, closes the window and drops both
 * dictionary entries. A Name or ShortName change on a watched entity refreshes the captions of all
 * open windows. The class also registers the McSupport preference control and preference tab.
 */
namespace torneTec.SystemDesk.Components.VariableDescriptionServices.McSupportDataHandling.Editor
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows.Controls;

    using torneTec.SystemDesk.Components.BarKeeper;
    using torneTec.SystemDesk.Components.VariableDescriptionServices.McSupportDataHandling.Editor.ViewModel;
    using torneTec.SystemDesk.Components.VariableDescriptionServices.McSupportDataHandling.Resources;
    using torneTec.SystemDesk.Core;
    using torneTec.SystemDesk.Core.Enumerations;
    using torneTec.SystemDesk.DomainModel.EntityFoundation.Core;
    using torneTec.SystemDesk.SystemAnalysis.ConnectionAnalysis;
    using torneTec.SystemDesk.SystemAnalysis.ConnectionAnalysis.McSupport;

    public class VariableEditorPart : IVariableEditor
    {
        /// <summary>
        /// View models keyed by configuration. CreateNewEditor adds a key here and in openedWindows
        /// together, and RemoveEditor removes it from both together, so code that finds a key in
        /// one dictionary indexes the other without checking.
        /// </summary>
        private readonly Dictionary<IEcuConfiguration, VariableEditorViewModel> openedEditors;
        /// <summary>
        /// MDI windows keyed by configuration. The window event handlers search this dictionary by
        /// value to find which configuration raised Activate, Deactivate or MdiWindowClosed.
        /// </summary>
        private readonly Dictionary<IEcuConfiguration, IWindow> openedWindows;

        public VariableEditorPart()
        {
            this.openedEditors = new Dictionary<IEcuConfiguration, VariableEditorViewModel>();
            this.openedWindows = new Dictionary<IEcuConfiguration, IWindow>();
        }

        public Image VariableEditorIcon
        {
            get
            {
                return IconResources.VariableEditorIcon;
            }
        }

        /// <summary>
        /// Does nothing for a null configuration or one whose IsAsync value is true. When the RTE
        /// simulation logging differs from the last flat map update, the whole ECU system is
        /// regenerated; otherwise only the flat map entries are refreshed. A second call for a
        /// configuration that already has an editor brings its window to the front instead of
        /// opening another.
        /// </summary>
        public void ShowVariableEditor(IEcuConfiguration ecuConfig)
        {
            if (ecuConfig != null && ecuConfig.IsAsync.Value == false)
            {
                if (EcuSystemGenerator.RteSimulationLoggingDiffersToTheLastTimeTheFlatMapWasUpdated(ecuConfig))
                {
                    EcuSystemGenerator.UpdateOrCreateEcuSystem(ecuConfig, null);
                }
                else
                {
                    // Async checking is paused only for the entry update. It is restarted in
                    // finally, so an exception from UpdateFlatMapEntries still leaves checking
                    // running.
                    ecuConfig.StopCheckingForAsync();
                    try
                    {
                        McSupportForBsw.UpdateFlatMapEntries(ecuConfig);
                    }
                    finally
                    {
                        ecuConfig.StartCheckingForAsync();
                    }
                }

                if (!this.openedEditors.ContainsKey(ecuConfig))
                {
                    this.CreateNewEditor(ecuConfig);
                }
                else
                {
                    this.EnsureVisibilityForEditor(ecuConfig);
                }
            }
        }

        /// <summary>
        /// Returns false for null or for a configuration without an open editor. Otherwise it
        /// removes the editor and returns true.
        /// </summary>
        public bool CloseVariableEditor(IEcuConfiguration ecuConfig)
        {
            if (ecuConfig == null || !this.openedEditors.ContainsKey(ecuConfig))
            {
                return false;
            }

            this.RemoveEditor(ecuConfig);
            return true;
        }

        /// <summary>
        /// Null or a configuration with no open editor is silently ignored, both here and in
        /// ExpandAll.
        /// </summary>
        public void ShowMcFunctionsAndGroupsDialog(IEcuConfiguration ecuConfig)
        {
            if (ecuConfig == null || !this.openedEditors.TryGetValue(ecuConfig, out var editor))
            {
                return;
            }
            editor.OpenFunctionEditorDialog();
        }

        public void ExpandAll(IEcuConfiguration ecuConfig)
        {
            if (ecuConfig == null || !this.openedEditors.TryGetValue(ecuConfig, out var editor))
            {
                return;
            }
            editor.ExpandAll();
        }

        /// <summary>
        /// The keys are copied with ToList first because RemoveEditor removes entries from
        /// openedWindows, and changing a Dictionary while enumerating it throws.
        /// </summary>
        internal void CleanUpEditors()
        {
            var keys = this.openedWindows.Keys.ToList();
            foreach (var key in keys)
            {
                this.RemoveEditor(key);
            }
        }

        internal void DisableEditorsForUndoRedo()
        {
            // Editors whose configuration fails CheckIsAlive are removed first, again over a
            // copied key list. Editing is then switched off in every remaining view model, and
            // nothing in this class switches it back on.
            this.openedWindows.Keys.Where(e => !e.CheckIsAlive()).ToList().ForEach(this.RemoveEditor);
            foreach (VariableEditorViewModel editor in this.openedEditors.Values)
            {
                editor.EditorEnabled = false;
            }
        }

        /// <summary>
        /// Indexes without checking. ShowVariableEditor calls this only after finding the key in
        /// openedEditors, which holds the same keys as openedWindows.
        /// </summary>
        private void EnsureVisibilityForEditor(IEcuConfiguration ecuConfig)
        {
            this.openedWindows[ecuConfig].BringToFront();
        }

        private void CreateNewEditor(IEcuConfiguration ecuConfig)
        {
            // A new GUID with its hyphens replaced by 'x' makes each window name unique. The
            // caption is the configuration's Name value.
            IWindow window = BarKeeperComponentAccess.BarKeeper.CreateMdiWindow("VariableEditor" + Guid.NewGuid().ToString().Replace('-', 'x'), this.GetEditorCaption(ecuConfig), RibbonCategoryContext.VariableEditor);

            // A null window throws InvalidOperationException before anything is stored or
            // subscribed, so no half-registered editor is left behind.
            if (window != null)
            {
                var viewModel = new VariableEditorViewModel(window, ecuConfig);

                // Both dictionaries are filled before any event is hooked up, so a handler that
                // fires right away can already look the configuration up.
                this.openedEditors[ecuConfig] = viewModel;

                this.openedWindows[ecuConfig] = window;

                this.ConnectMdiWindowEvents(window);
                this.Connect(ecuConfig);
                window.WindowIcon = IconResources.VariableEditorIcon.Source;
                window.HelpRequested += this.VariableEditorWindowOnHelpRequested;
            }
            else
            {
                throw new InvalidOperationException("Could not create a new mdi window to show the VariableEditor!");
            }
        }

        /// <summary>
        /// Returning on null covers VariableEditorMdiWindowClosed when no window matched. An
        /// unknown configuration also passes through without effect. The work runs inside a user
        /// transaction.
        /// </summary>
        private void RemoveEditor(IEcuConfiguration config)
        {
            if (config == null)
            {
                return;
            }

            using (UserTransactionManager.CreateTransaction("RemoveEditor(VariableEditor)", Properties.Resources.RemoveEditorTransaction, UserTransactionType.None, true, false))
            {
                if (this.openedWindows.ContainsKey(config))
                {
                    // Window handlers are removed before Close. A MdiWindowClosed raised by that
                    // close therefore does not reach VariableEditorMdiWindowClosed and re-enter
                    // this method.
                    this.DisconnectMdiWindowEvents(this.openedWindows[config]);
                    this.Disconnect(config);
                    this.openedEditors[config].CleanUp();
                    IWindow variableEditorWindow = this.openedWindows[config];
                    variableEditorWindow.Content = null;
                    variableEditorWindow.Close();
                    this.openedEditors.Remove(config);
                    this.openedWindows.Remove(config);
                }
            }
        }

        /// <summary>
        /// Watches the configuration for deletion and property changes. When they are set, it also
        /// watches the referenced ECU instance and source system, so a rename of any of them
        /// refreshes the captions.
        /// </summary>
        private void Connect(IEcuConfiguration ecuConfig)
        {
            ecuConfig.NotifyDeleted += this.OnEcuConfigurationNotifyDeleted;
            ecuConfig.PropertyChanged += this.OnEntityPropertyChanged;
            if (ecuConfig.EcuInstanceRef.Value != null)
            {
                ecuConfig.EcuInstanceRef.Value.PropertyChanged += this.OnEntityPropertyChanged;
            }

            if (ecuConfig.SourceSystemRef.Value != null)
            {
                ecuConfig.SourceSystemRef.Value.PropertyChanged += this.OnEntityPropertyChanged;
            }
        }

        /// <summary>
        /// Mirrors Connect and reads the references as they are at the moment of disconnecting.
        /// </summary>
        private void Disconnect(IEcuConfiguration ecuConfig)
        {
            ecuConfig.NotifyDeleted -= this.OnEcuConfigurationNotifyDeleted;
            ecuConfig.PropertyChanged -= this.OnEntityPropertyChanged;
            if (ecuConfig.EcuInstanceRef.Value != null)
            {
                ecuConfig.EcuInstanceRef.Value.PropertyChanged -= this.OnEntityPropertyChanged;
            }

            if (ecuConfig.SourceSystemRef.Value != null)
            {
                ecuConfig.SourceSystemRef.Value.PropertyChanged -= this.OnEntityPropertyChanged;
            }
        }

        private void ConnectMdiWindowEvents(IWindow window)
        {
            if (window != null)
            {
                window.Activate += this.VariableEditorMdiWindowActivate;
                window.Deactivate += this.VariableEditorMdiWindowDeactivate;
                window.MdiWindowClosed += this.VariableEditorMdiWindowClosed;
            }
        }

        private void DisconnectMdiWindowEvents(IWindow window)
        {
            if (window != null)
            {
                window.Activate -= this.VariableEditorMdiWindowActivate;
                window.Deactivate -= this.VariableEditorMdiWindowDeactivate;
                window.MdiWindowClosed -= this.VariableEditorMdiWindowClosed;
            }
        }

        /// <summary>
        /// Deleting a configuration closes its editor through the same path as a user close.
        /// </summary>
        private void OnEcuConfigurationNotifyDeleted(object sender, EventArgs e)
        {
            if (sender is IEcuConfiguration config)
            {
                this.RemoveEditor(config);
            }
        }

        /// <summary>
        /// Only Name and ShortName changes count. The sender is not mapped back to a configuration,
        /// so every open window's caption is recomputed.
        /// </summary>
        private void OnEntityPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName is nameof(IBaseElement.Name) or nameof(IBaseElement.ShortName))
            {
                this.UpdateAllEditorCaptions();
            }
        }

        /// <summary>
        /// Every IWindow sender opens the same help topic.
        /// </summary>
        private void VariableEditorWindowOnHelpRequested(object sender, EventArgs eventArgs)
        {
            if (sender is IWindow)
            {
                VariableEditorComponent.ShowHelp(1001);
            }
        }

        /// <summary>
        /// Finds the configuration of the activated window by a linear search and registers that
        /// editor's ribbon commands. Deactivate unregisters them, so the pair keeps the commands
        /// tied to the window that has focus.
        /// </summary>
        private void VariableEditorMdiWindowActivate(object sender, EventArgs e)
        {
            if (!(sender is IWindow window))
            {
                return;
            }

            foreach (KeyValuePair<IEcuConfiguration, IWindow> item in this.openedWindows)
            {
                if (window.Equals(item.Value) && this.openedEditors.ContainsKey(item.Key))
                {
                    this.openedEditors[item.Key].RibbonCommandController.RegisterCommands();
                    return;
                }
            }
        }

        private void VariableEditorMdiWindowDeactivate(object sender, EventArgs e)
        {
            if (sender is IWindow window)
            {
                foreach (KeyValuePair<IEcuConfiguration, IWindow> item in this.openedWindows)
                {
                    if (window.Equals(item.Value) && this.openedEditors.ContainsKey(item.Key))
                    {
                        this.openedEditors[item.Key].RibbonCommandController.UnregisterCommands();
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Maps the closed window back to its configuration. If nothing matches, FirstOrDefault
        /// yields null and RemoveEditor returns at once.
        /// </summary>
        private void VariableEditorMdiWindowClosed(object sender, EventArgs e)
        {
            if (sender is IWindow closedWindow)
            {
                var key = this.openedWindows.Where(kv => kv.Value.Equals(closedWindow)).Select(kv => kv.Key).FirstOrDefault();

                this.RemoveEditor(key);
            }
        }

        /// <summary>
        /// Windows stored as null are skipped.
        /// </summary>
        private void UpdateAllEditorCaptions()
        {
            foreach (IEcuConfiguration ecuConfig in this.openedWindows.Keys)
            {
                IWindow window = this.openedWindows[ecuConfig];
                if (window != null)
                {
                    window.Caption = this.GetEditorCaption(ecuConfig);
                }
            }
        }

        /// <summary>
        /// The caption is the configuration's Name value, used both at creation and on every
        /// refresh.
        /// </summary>
        private string GetEditorCaption(IEcuConfiguration ecuConfig)
        {
            return ecuConfig.Name.Value;
        }

        /// <summary>
        /// The control factory is passed as a delegate, so a new VariablePreferencesControl is
        /// built and initialized each time the preference manager asks for one.
        /// </summary>
        public void PreparePreferenceManager()
        {
            PreferenceManagerComponentAccess.Preference.RegisterPreferenceControl(Properties.Resources.PreferenceDialogTitle_McSupport,
                Properties.Resources.PreferenceDialogDescription_McSupport, this.CreateVariablePreferenceControl);
            this.RegisterPreferences();
        }

        private PreferenceControlBase CreateVariablePreferenceControl()
        {
            Preferences.GUI.VariablePreferencesControl control = new Preferences.GUI.VariablePreferencesControl(PreferenceManagerComponentAccess.Preference);
            control.Initialize();
            return control;
        }

        private void RegisterPreferences()
        {
            PreferenceManagerComponentAccess.Preference.RegisterPreferenceTab(new Preferences.Automation.VariablePreferencesTab());
        }
    }
}
