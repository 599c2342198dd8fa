namespace torneTec.SystemDesk.Components.VariableDescriptionServices.A2lHandling.Dialog
{
    using System;
    using System.Linq;
    using System.Windows;
    using System.Windows.Input;

    using Microsoft.Win32;

    using static torneTec.SystemDesk.Components.AutomationFacadeComponentAccess;
    using static torneTec.SystemDesk.Components.BarKeeperComponentAccess;
    using static torneTec.SystemDesk.Components.DialogManagerComponentAccess;
    using static torneTec.SystemDesk.Components.ProjectManagerComponentAccess;
    using torneTec.SystemDesk.Components.VariableDescriptionServices.A2lHandling.Internal.ImportExport.Export;
    using torneTec.SystemDesk.Components.VariableDescriptionServices.A2lHandling.TreeNodes;
    using torneTec.SystemDesk.Components.VariableDescriptionServices.Properties;
    using torneTec.SystemDesk.Core;
    using torneTec.SystemDesk.DomainModel.AUTOSAR.DataDictionary;
    using torneTec.SystemDesk.DomainModel.AUTOSAR.GenericStructure.GeneralTemplateClasses.AnyInstanceRefSubtypes;
    using torneTec.SystemDesk.DomainModel.GeneratedApi;
    using torneTec.SystemDesk.GuiFoundation.Controls.Dialogs;
    using torneTec.SystemDesk.GuiFoundation.Helper.Dialogs;
    using torneTec.SystemDesk.GuiFoundation.Helper.Dialogs.PersistentFile;
    using torneTec.SystemDesk.GuiFoundation.ViewModels.Dialogs;

    /// <summary>
    /// Interaction logic for ExportConfigDialogView.xaml
    /// </summary>
    public partial class ExportConfigDialogView : BaseView
    {
        public ExportConfigDialogView()
        {
            this.InitializeComponent();
        }
    }

    /// <summary>
    /// Export configuration dialog view model.
    /// </summary>
    public class ExportConfigDialogViewModel : BaseViewModel<ExportConfigDialogView>
    {
        /// <summary>
        /// Set only when OK closes the dialog. From then on both radio button setters ignore
        /// writes, so the confirmed template kind stays as it was.
        /// </summary>
        private bool lockResult;
        private IA2LExportOptions a2LExportOptions;
        /// <summary>
        /// True only inside DoWorkaround. While it is set, the project name, module name and
        /// template file getters return their value with a trailing space.
        /// </summary>
        private bool workaroundFlag;
        private bool internalVariablesHasErrors;
        private string internalVariablesErrorMessage;
        /// <summary>
        /// The export target text as it was entered. ExportTargetFileName returns this instead of
        /// the options value.
        /// </summary>
        private string untrimmedExportTargetFileName;

        /// <summary>
        /// <see cref="ICommand"/> to select the ASAP2 file.
        /// </summary>
        private ICommand selectA2LFileCommand;

        /// <summary>
        /// <see cref="ICommand"/> to select the template file.
        /// </summary>
        private ICommand selectTemplateFileCommand;

        /// <summary>
        /// Gets or sets a value indicating whether the "Empty Variable Description" button is checked.
        /// Related to  <see cref="EmptyVariableDescriptionIsChecked"/>.
        /// </summary>
        /// <value>
        /// <c>True</c> if the "Empty variable description" is selected, <c>false</c> otherwise.
        /// </value>
        public bool EmptyVariableDescriptionIsChecked
        {
            get
            {
                return this.a2LExportOptions.SelectedA2LTemplateKind == ChoiceCreateVariableDescription.Default;
            }

            set
            {
                // Nothing happens while Default is already selected. Otherwise true selects it,
                // and false changes nothing but still refreshes the text fields and this property.
                if (!this.lockResult && this.a2LExportOptions.SelectedA2LTemplateKind != ChoiceCreateVariableDescription.Default)
                {
                    if (value)
                    {
                        this.a2LExportOptions.SelectedA2LTemplateKind = ChoiceCreateVariableDescription.Default;
                    }

                    this.DoWorkaround();
                    this.OnPropertyChanged(nameof(this.EmptyVariableDescriptionIsChecked));
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether the "Variable Description by template" button is checked.
        /// Related to  <see cref="TemplatedVariableDescriptionIsChecked"/>.
        /// </summary>
        /// <value>
        /// <c>True</c> if the "Variable description by template" is selected, <c>false</c> otherwise.
        /// </value>
        public bool TemplatedVariableDescriptionIsChecked
        {
            get
            {
                return this.a2LExportOptions.SelectedA2LTemplateKind == ChoiceCreateVariableDescription.UseTemplate;
            }

            set
            {
                // Same rule as the empty description setter, for UseTemplate.
                if (!this.lockResult && this.a2LExportOptions.SelectedA2LTemplateKind != ChoiceCreateVariableDescription.UseTemplate)
                {
                    if (value)
                    {
                        this.a2LExportOptions.SelectedA2LTemplateKind = ChoiceCreateVariableDescription.UseTemplate;
                    }

                    this.DoWorkaround();
                    this.OnPropertyChanged(nameof(this.TemplatedVariableDescriptionIsChecked));
                }
            }
        }

        /// <summary>
        /// Gets the template file radio button content.
        /// </summary>
        /// <value>
        /// The template file content.
        /// </value>
        public string TemplateFileRadioButtonContent
        {
            get
            {
                // Without an ECU configuration the template is an A2L file; with one it is an .st
                // template. The file filter below follows the same test.
                return this.A2LExportOptions.EcuConfiguration == null ? XamlResources.RadioButtonText_DerivedVarDesc + " (*.a2l)" : XamlResources.RadioButtonText_DerivedVarDesc + " (*.st)";
            }
        }

        /// <summary>
        /// Gets the template file filter options.
        /// </summary>
        /// <value>
        /// The template file filter options.
        /// </value>
        public string TemplateFileFilterOptions
        {
            get
            {
                return this.A2LExportOptions.EcuConfiguration == null ? Resources.A2LFileFormatFilter : Resources.A2LTemplateFileFormatFilter;
            }
        }

        /// <summary>
        /// Gets the <see cref="IA2LExportOptions"/> of the current export.
        /// </summary>
        public IA2LExportOptions A2LExportOptions
        {
            get
            {
                // Every read revalidates, so any binding that reads the options also rebuilds the
                // error state.
                Validate();
                return this.a2LExportOptions;
            }

            set
            {
                this.SetValue(ref this.a2LExportOptions, value, nameof(this.A2LExportOptions));
            }
        }

        /// <summary>
        /// Gets the <see cref="ExportTreeListViewModel"/>.
        /// </summary>
        /// <value>
        ///  The tree view model.
        /// </value>
        public ExportTreeListViewModel TreeViewModel { get; private set; }

        /// <summary>
        /// Gets or sets the name of the project.
        ///  Value is directly taken from export options.
        ///  In case of an empty string validation returns an error.
        /// </summary>
        /// <value>
        /// The name of the project.
        /// </value>
        public string OptionsProjectName
        {
            get
            {
                Validate();
                return this.workaroundFlag ? this.a2LExportOptions.ProjectName + " " : this.a2LExportOptions.ProjectName;
            }

            set
            {
                this.a2LExportOptions.ProjectName = value;
                this.OnPropertyChanged(() => this.OptionsProjectName);
            }
        }

        /// <summary>
        /// Gets or sets the name of the ASAP2 module.
        ///  Value is directly taken from export options.
        ///  In case of an empty string validation returns an error.
        /// </summary>
        /// <value>
        /// The name of the module.
        /// </value>
        public string OptionsModuleName
        {
            get
            {
                Validate();
                return this.workaroundFlag ? this.a2LExportOptions.ModuleName + " " : this.a2LExportOptions.ModuleName;
            }

            set
            {
                this.a2LExportOptions.ModuleName = value;
                this.OnPropertyChanged(() => this.OptionsModuleName);
            }
        }

        /// <summary>
        /// Gets or sets the ASAP2 template file name.
        ///  Value is directly taken from export options.
        ///  In case of an invalid file path validation returns an error.
        /// </summary>
        /// <value>
        /// The ASAP2 template file.
        /// </value>
        public string OptionsA2LTemplateFile
        {
            get
            {
                Validate();
                return this.workaroundFlag ? this.a2LExportOptions.A2LTemplateFile + " " : this.a2LExportOptions.A2LTemplateFile;
            }

            set
            {
                this.a2LExportOptions.A2LTemplateFile = value;
                this.OnPropertyChanged(() => this.OptionsA2LTemplateFile);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the <see cref="IA2LExportOptions.ElementsWithInternalVariables"/> are empty.
        /// </summary>
        /// <value>
        /// <c>true</c> if the <see cref="IA2LExportOptions.ElementsWithInternalVariables"/> are empty, else <c>false</c>.
        /// </value>
        public bool InternalVariablesHasErrors
        {
            get
            {
                return this.internalVariablesHasErrors;
            }

            set
            {
                this.SetValue(ref this.internalVariablesHasErrors, value, nameof(this.InternalVariablesHasErrors));
            }
        }

        /// <summary>
        /// Gets or sets the error message.
        /// </summary>
        /// <value>
        /// Message to show in tooltip if nothing is selected by user.
        /// </value>
        public string InternalVariablesErrorMessage
        {
            get
            {
                return this.internalVariablesErrorMessage;
            }

            set
            {
                this.SetValue(ref this.internalVariablesErrorMessage, value, nameof(this.InternalVariablesErrorMessage));
            }
        }

        /// <summary>
        /// Gets the export target file items.
        /// </summary>
        /// <value>
        /// The export target file items.
        /// </value>
        public System.Collections.Specialized.StringCollection ExportTargetFileItems
        {
            get
            {
                return Settings.Default.LastUsedFilePaths;
            }
        }

        /// <summary>
        /// Gets or sets the name of the target file.
        ///  Value is directly taken from export options.
        ///  In case of an empty string validation returns an error.
        /// </summary>
        /// <value>
        /// The name of the export target file.
        /// </value>
        public string ExportTargetFileName
        {
            get
            {
                // We save the value without trimming it.
                // ui changes like trimspaces do not need to be saved according to that
                // item is excluded from it
                this.Validate();
                return this.untrimmedExportTargetFileName;
            }

            set
            {
                // Kept apart from A2LFileName so the field shows the text exactly as typed. The
                // tooltip is raised as well because it is derived from the file name.
                this.untrimmedExportTargetFileName = value;
                this.A2LExportOptions.A2LFileName = value;
                this.OnPropertyChanged(() => this.ExportTargetFileName);
                this.OnPropertyChanged(() => this.ExportTargetFileToolTip);
            }
        }

        /// <summary>
        /// Gets the export target file tool tip.
        ///  If the A2L file name is an invalid file path, combines the A2L files path with the A2L files name.
        /// </summary>
        /// <value>
        /// Tooltip for <see cref="Tree"/>.
        /// </value>
        public string ExportTargetFileToolTip
        {
            get
            {
                if (string.IsNullOrWhiteSpace(this.A2LExportOptions.A2LFileName))
                {
                    return Resources.ErrorProvider_ChooseFilePath;
                }

                // A name without a path is resolved against the folder of the active project file,
                // and the A2L extension is added when the name has none. For example, "out" beside
                // "C:\Work\Demo.sdp" becomes "C:\Work\out" plus that extension.
                string filePath = this.A2LExportOptions.A2LFileName;
                // If any of the path calls throws, the tooltip shows the name as far as it was
                // built.
                try
                {
                    if (string.IsNullOrEmpty(this.A2LExportOptions.A2LFilePath))
                    {
                        filePath = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(ProjectManager.ActiveProject.File.Value) ?? string.Empty, filePath);
                    }

                    if (string.IsNullOrEmpty(System.IO.Path.GetExtension(filePath)))
                    {
                        filePath += torneTec.SystemDesk.DomainModel.VEcu.VEcuImpl.VEcuImplementationStatic.A2LFileExtension;
                    }
                }
                catch
                {
                }

                return filePath;
            }
        }

        /// <summary>
        /// Gets a value indicating whether names of the project and of the ASAP2 module are choosable.
        /// No overridden values are supported for ASAP2 export.
        /// </summary>
        /// <value>
        /// <c>true</c> if this <see cref="IA2LExportOptions"/> can override names in export configuration; otherwise, <c>false</c>.
        /// </value>
        public bool CanSelectAdditionalOptions
        {
            get
            {
                // Names can be chosen only for an export without a VEcu implementation. The dialog
                // height in the constructor follows the same test.
                return this.A2LExportOptions.VEcuImplementation == null;
            }
        }

        /// <summary>
        /// Gets the select a2l file command.
        /// </summary>
        /// <value>
        /// The select a2l file command.
        /// </value>
        public ICommand SelectA2LFileCommand
        {
            get
            {
                return this.selectA2LFileCommand ?? (this.selectA2LFileCommand = new GuiFoundation.Helper.RelayCommand(o => this.ExecuteSelectA2LFileCommand()));
            }
        }

        /// <summary>
        /// Gets the select template file command.
        /// </summary>
        /// <value>
        /// The select template file command.
        /// </value>
        public ICommand SelectTemplateFileCommand
        {
            get
            {
                return this.selectTemplateFileCommand ?? (this.selectTemplateFileCommand = new GuiFoundation.Helper.RelayCommand(o => this.ExecuteSelectTemplateFileCommand()));
            }
        }

        /// <summary>
        /// Constructor with parameter.
        /// </summary>
        /// <param name="a2LExportOptions">The export configuration of the dialog.</param>
        public ExportConfigDialogViewModel(IA2LExportOptions a2LExportOptions)
        {
            // Built through the concrete A2LExportOptions constructor from the given options.
            // Options of another implementation arrive there as null.
            this.A2LExportOptions = new torneTec.SystemDesk.Components.VariableDescriptionServices.A2lHandling.Internal.ImportExport.Export.A2LExportOptions(a2LExportOptions as torneTec.SystemDesk.Components.VariableDescriptionServices.A2lHandling.Internal.ImportExport.Export.A2LExportOptions);
            // Seeds the raw text from the options, so the field starts with the current file name.
            this.untrimmedExportTargetFileName = this.A2LExportOptions.A2LFileName;

            this.DialogWidth = 550;
            // The taller layout applies when names can be chosen. The minimum height is pinned to
            // whichever height applies.
            this.DialogHeight = this.CanSelectAdditionalOptions ? 560 : 270;
            this.DialogMinWidth = 450;
            this.DialogMinHeight = this.DialogHeight;

            this.MainModuleNumber = 95;
            this.SubModuleNumber = 600;
            this.ContextId = 1;

            this.TreeViewModel = new ExportTreeListViewModel();
            // Subscribed before the tree is filled, so any selection change raised during
            // initialization already revalidates the internal-variable error.
            this.TreeViewModel.OnSelectionChanged += this.Validate;
            this.TreeViewModel.InitializeTreeView(((A2LExportOptions)this.A2LExportOptions).ElementsWithInternalVariables);
        }

        private void ExecuteSelectA2LFileCommand()
        {
            // No overwrite prompt here, because OnOkButtonClicked asks before an existing file is
            // replaced.
            var dialogConfiguration = new SaveFileDialogConfiguration
            {
                Title = Resources.SelectASAP2File,
                Filter = Resources.A2LFileFormatFilter,
                OverwritePrompt = false,
            };

            // set initial path
            if (!string.IsNullOrEmpty(this.a2LExportOptions.A2LFilePath) && this.a2LExportOptions.CheckFilePath())
            {
                // The stored path is used only when it is set and passes CheckFilePath.
                dialogConfiguration.InitialDirectory = this.a2LExportOptions.A2LFilePath;
            }

            var saveFileDialogResult = DialogManager.ShowSaveFileDialog(PersistentFileDialogCategories.None, dialogConfiguration, null);
            if (saveFileDialogResult)
            {
                // Goes through the property setter, so the raw text, the options and the tooltip
                // are updated together.
                this.ExportTargetFileName = saveFileDialogResult.FileName;
            }
        }

        private void ExecuteSelectTemplateFileCommand()
        {
            var dialogConfiguration = new OpenFileDialogConfiguration()
            {
                Title = Resources.SelectTemplateFile,
                Filter = this.TemplateFileFilterOptions,
            };

            if (!string.IsNullOrEmpty(this.a2LExportOptions.A2LFilePath))
            {
                dialogConfiguration.InitialDirectory = this.a2LExportOptions.A2LFilePath;
            }

            var openFileDialogResult = DialogManager.ShowOpenFileDialog(PersistentFileDialogCategories.None, dialogConfiguration, null);
            if (openFileDialogResult)
            {
                // Goes through the property, so the template field gets its change notification.
                this.OptionsA2LTemplateFile = openFileDialogResult.FileName;
            }
        }

        /// <summary>
        /// Reports each text property twice, first with a trailing space and then without it. Each
        /// binding thus sees a changed value and then reads the real one again. Runs whenever a
        /// radio button setter acts.
        /// </summary>
        private void DoWorkaround()
        {
            this.workaroundFlag = true;
            this.OnPropertyChanged(() => this.ExportTargetFileName);
            this.OnPropertyChanged(() => this.OptionsProjectName);
            this.OnPropertyChanged(() => this.OptionsModuleName);
            this.OnPropertyChanged(() => this.OptionsA2LTemplateFile);
            this.workaroundFlag = false;
            this.OnPropertyChanged(() => this.ExportTargetFileName);
            this.OnPropertyChanged(() => this.OptionsProjectName);
            this.OnPropertyChanged(() => this.OptionsModuleName);
            this.OnPropertyChanged(() => this.OptionsA2LTemplateFile);
        }

        /// <summary>
        /// Updates the last used file paths.
        /// </summary>
        private void UpdateLastUsedFilePaths()
        {
            // The settings may not hold a list yet, so one is created before use.
            if (Settings.Default.LastUsedFilePaths == null)
            {
                Settings.Default.LastUsedFilePaths = new System.Collections.Specialized.StringCollection();
            }

            // The list keeps the most recent entry first, has no duplicates and holds at most 10
            // entries. Re-exporting the entry at index 4 moves it to index 0. A new name on a full
            // list pushes out the oldest.
            System.Collections.Specialized.StringCollection lastUsedFilePaths = Settings.Default.LastUsedFilePaths;
            if (lastUsedFilePaths.Contains(this.A2LExportOptions.A2LFileName))
            {
                lastUsedFilePaths.Remove(this.A2LExportOptions.A2LFileName);
            }

            lastUsedFilePaths.Insert(0, this.A2LExportOptions.A2LFileName);

            while (lastUsedFilePaths.Count > 10)
            {
                lastUsedFilePaths.RemoveAt(lastUsedFilePaths.Count - 1);
            }

            SettingsManager.TrySave(Settings.Default);
        }

        #region implementation of the baseviewmodel

        /// <summary>
        /// Gets the dialog´s title.
        /// </summary>
        /// <value>
        /// ExportTitle.
        /// </value>
        public override string DialogTitle
        {
            get
            {
                return Resources.ExportA2LDialogTitle;
            }
        }

        /// <summary>
        /// Gets called before the Dialog gets opened
        /// </summary>
        public override void BeforeOpeningDialog()
        {
            // Open dialog relative to main window.
            if (BarKeeper.ApplicationWindow.ApplicationMainWindow != null)
            {
                this.Dialog.Owner = BarKeeper.ApplicationWindow.ApplicationMainWindow;
            }
        }

        /// <summary>
        /// Returns <c>True</c> if no validation errors occurred.
        /// </summary>
        /// <returns>
        /// <c>True</c> if no validation errors occurred.
        /// </returns>
        protected override bool CanHitOkButton()
        {
            try
            {
                // OK is enabled only when both the internal-variable check and the error list are
                // clear. Any exception while reading them disables it.
                return !this.InternalVariablesHasErrors && this.ErrorCount == 0;
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        /// <summary>
        /// Validates the input, asks before overwriting an existing file and closes the dialog with result <c>true</c>.
        /// </summary>
        protected override void OnOkButtonClicked()
        {
            this.Validate();
            // An empty property name refreshes every binding, so all errors found by Validate show
            // before the count is checked.
            this.OnPropertyChanged(string.Empty);
            this.OnPropertyChanged(() => this.A2LExportOptions);
            if (this.ErrorCount != 0)
            {
                return;
            }

            // ask for file overwrite if necessary
            if (System.IO.File.Exists(Internal.Helpers.GetAbsoluteFileName(this.A2LExportOptions.A2LFileName)))
            {
                // The default button is No. Any answer but Yes keeps the dialog open with nothing
                // recorded.
                DialogResultCode dialogResult = torneTec.SystemDesk.Components.VariableDescriptionServices.Messages.VariableDescriptionServicesMessages.AskFileOverwriteMessage(this.ExportTargetFileName).Submit().SetDefaultButton(DialogResultCode.No).Display().DialogResult;
                if (dialogResult != DialogResultCode.Yes)
                {
                    return;
                }
            }

            // Recorded only after the overwrite is confirmed, so a cancelled overwrite leaves the
            // recent files list as it was.
            this.UpdateLastUsedFilePaths();
            // Set before DialogResult and Close, so any radio button write from then on is
            // ignored.
            this.lockResult = true;
            this.Dialog.DialogResult = true;
            this.Dialog.Close();
        }

        /// <summary>
        /// Validates this instance and sets error messages accordingly.
        /// </summary>
        private void Validate()
        {
            // The error list is cleared after the codes are fetched and is rebuilt from them on
            // every call.
            var results = this.a2LExportOptions.ValidateReturnErrorCode().ToList();
            this.DeleteError();

            #region internal variables
            // The internal-variable error lives in its own properties, not in the error list, so
            // ErrorCount never counts it. CanHitOkButton checks both.
            this.InternalVariablesHasErrors = false;
            this.InternalVariablesErrorMessage = string.Empty;

            if (results.Contains(ValidationError.NoDataToWorkWith))
            {
                this.InternalVariablesHasErrors = true;
                this.InternalVariablesErrorMessage = torneTec.SystemDesk.Components.VariableDescriptionServices.Properties.Resources.Validate_NoInternalVariablesSelected;
            }
            #endregion

            #region export target file
            // Several file errors can be added to the same property in one pass.
            if (results.Contains(ValidationError.NoA2LFileName))
            {
                this.AddError(nameof(this.ExportTargetFileName), torneTec.SystemDesk.Components.VariableDescriptionServices.Properties.Resources.Validate_FileNotSpecified);
            }

            if (results.Contains(ValidationError.A2LFileAccessFailed))
            {
                this.AddError(nameof(this.ExportTargetFileName), torneTec.SystemDesk.Components.VariableDescriptionServices.Properties.Resources.Validate_AccessToFileDenied);
            }

            if (results.Contains(ValidationError.IncorrectPath))
            {
                this.AddError(nameof(this.ExportTargetFileName), torneTec.SystemDesk.Components.VariableDescriptionServices.Properties.Resources.Validate_InvalidPath);
            }
            #endregion

            #region a2l template file
            if (results.Contains(ValidationError.NoExistingTemplateFile))
            {
                this.AddError(nameof(this.OptionsA2LTemplateFile), torneTec.SystemDesk.Components.VariableDescriptionServices.Properties.Resources.Validate_FileDoesNotExist);
            }

            if (results.Contains(ValidationError.NoTemplateFile))
            {
                this.AddError(nameof(this.OptionsA2LTemplateFile), torneTec.SystemDesk.Components.VariableDescriptionServices.Properties.Resources.Validate_FileNotSpecified);
            }
            #endregion

            #region module/project
            if (results.Contains(ValidationError.A2lModuleNameConflict))
            {
                this.AddError(nameof(this.OptionsModuleName), torneTec.SystemDesk.Components.VariableDescriptionServices.Properties.Resources.Validate_ASAP2KeywordConflict);
            }

            if (results.Contains(ValidationError.A2lProjectNameConflict))
            {
                this.AddError(nameof(this.OptionsProjectName), torneTec.SystemDesk.Components.VariableDescriptionServices.Properties.Resources.Validate_ASAP2KeywordConflict);
            }

            if (results.Contains(ValidationError.A2lModuleNameInvalid))
            {
                this.AddError(nameof(this.OptionsModuleName), torneTec.SystemDesk.Components.VariableDescriptionServices.Properties.Resources.Validate_ASAP2InvalidIdentifier);
            }

            if (results.Contains(ValidationError.A2lProjectNameInvalid))
            {
                this.AddError(nameof(this.OptionsProjectName), torneTec.SystemDesk.Components.VariableDescriptionServices.Properties.Resources.Validate_ASAP2InvalidIdentifier);
            }
            #endregion
        }

        #endregion
    }
}
