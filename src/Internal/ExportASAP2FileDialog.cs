/*
 * Builds and runs the settings dialog for exporting variable descriptions to an ASAP2 (A2L) file,
 * with every control reading from and writing to one shared IA2LExportOptions object. The
 * constructor binds controls to option properties, fills a check-box tree with the available
 * variable descriptions, and sets the radio buttons and enabled states from the stored choice.
 * Each change handler writes the new value into the options and then calls
 * ValidateSetEnableButton. That method asks the options for their validation errors, places a
 * message next to each affected control, and enables the accept button only when no errors are
 * left.
 */
using System;
using System.Windows.Forms;

using torneTec.SystemDesk.Components.VariableDescriptionServices.Messages;
using torneTec.SystemDesk.Core;
using torneTec.SystemDesk.DialogFoundation.DialogBase;
using torneTec.SystemDesk.DialogFoundation.Controls;
using DevExpress.XtraEditors.Controls;

using torneTec.SystemDesk.Components.VariableDescriptionServices.Properties;
using VarDesc = torneTec.Common.BasicVarDesc.VariableDescription;
using torneTec.SystemDesk.Entities.EntityFoundation.Core;
using System.Collections.Generic;
using System.Linq;
using torneTec.Common.SDSLib;

namespace torneTec.SystemDesk.Components.VariableDescriptionServices.Internal
{
    /// <summary>
    /// The dialog for the ASAP2 file export component. 
    /// </summary>
    public class ExportASAP2FileDialog : GenericDialog
    {
        /// <summary>
        /// Shared options object that all bindings and handlers write into; validation reads it
        /// back, so control state and options must stay in step.
        /// </summary>
        private readonly IA2LExportOptions a2lExportOptions;

        #region Controls
        private System.ComponentModel.IContainer components;
        private LabelBaseControl mapFilePathLabel;
        private LabelBaseControl mapFileTypeLabel;
        private CheckControl createAddressInfoCheckBox;
        private TextButtonControl mapFilePathText;
        private DropDownControl mapFileTypeDropDown;
        private TextButtonControl asap2FilePathText;
        private LabelBaseControl asap2FilePathLabel;
        private LabelBaseControl lableVariableDescriptions;
        /// <summary>
        /// Check-box tree of variable descriptions; each node's Tag holds the description name
        /// passed to Select/UnselectVariableDescription.
        /// </summary>
        public TreeView VariableDescriptions;
        private TextButtonControl a2lTemplateFilePathText;
        private GroupBox addressInfoGroupBox;
        private GroupBox optionsGroupBox;
        private RadioButton derivedVarDescRadioButton;
        private RadioButton emptyVarDescRadioButton;
        private TextBox moduleNameTextBox;
        private Label label2;
        private Label label1;
        private TextBox projectNameTextBox;
        /// <summary>
        /// Shows validation messages next to controls; a control's icon is cleared by setting its
        /// message to an empty string.
        /// </summary>
        private ErrorProvider errorProvider;
        private CheckControl exportSymbolLinkCheckBox;
        #endregion

        /// <summary>
        /// Creates ASAP2ExportDialog
        /// </summary>
        /// <param name="a2lExportOptions">The options of A2L export</param>
        public ExportASAP2FileDialog(IA2LExportOptions a2lExportOptions)
        {
            InitializeComponent();
            this.a2lExportOptions = a2lExportOptions;

            // OnPropertyChanged bindings push each edit into the options at once rather than on
            // focus loss, so validation triggered from the handlers sees the current value.
            createAddressInfoCheckBox.DataBindings.Add("Checked", a2lExportOptions, "CreateAddressInfo", false, DataSourceUpdateMode.OnPropertyChanged);
            addressInfoGroupBox.DataBindings.Add("Enabled", a2lExportOptions, "CreateAddressInfo", false, DataSourceUpdateMode.OnPropertyChanged);
            // The drop-down items must be added before SelectedItem is bound, so the stored parser
            // can be matched to an entry.
            mapFileTypeDropDown.AddRange(a2lExportOptions.AvailableMapFileParser);
            mapFileTypeDropDown.DataBindings.Add("SelectedItem", a2lExportOptions, "MapFileParser", false, DataSourceUpdateMode.OnPropertyChanged);
            asap2FilePathText.DataBindings.Add("Text", a2lExportOptions, "A2LFileName", false, DataSourceUpdateMode.OnPropertyChanged);
            mapFilePathText.DataBindings.Add("Text", a2lExportOptions, "MapFileName", false, DataSourceUpdateMode.OnPropertyChanged);
            a2lTemplateFilePathText.DataBindings.Add("Text", a2lExportOptions, "A2LTemplateFile", false, DataSourceUpdateMode.OnPropertyChanged);
            projectNameTextBox.DataBindings.Add("Text", a2lExportOptions, "ProjectName", false, DataSourceUpdateMode.OnPropertyChanged);
            moduleNameTextBox.DataBindings.Add("Text", a2lExportOptions, "ModuleName", false, DataSourceUpdateMode.OnPropertyChanged);
            exportSymbolLinkCheckBox.DataBindings.Add("Checked", a2lExportOptions, "ExportSymbolLink", false, DataSourceUpdateMode.OnPropertyChanged);

            // One image under key "GroupTypeNormal" at index 0, which every node below uses.
            ImageList imageList = new ImageList();
            imageList.Images.Add("GroupTypeNormal", Resources.NormaIcon);
            VariableDescriptions.ImageList = imageList;
            VariableDescriptions.ShowNodeToolTips = true;

            foreach (string var in a2lExportOptions.VariableDescriptions)
            {
                string rootName = string.Empty;
                // Looks up the element and variable description pair for the name; names without a
                // match get no node.
                KeyValuePair<IBaseElement, VarDesc>? varDesc = (a2lExportOptions as A2LExportOptions).GetVariableDescriptionInstance(var);
                if (varDesc.HasValue)
                {
                    // Node text is the root name, while the full name stays in ToolTipText and Tag
                    // for display and lookup.
                    rootName = DataBaseWrapper.GetVariableDescriptionRootName(varDesc.Value.Key, varDesc.Value.Value);
                    TreeNode node = new TreeNode(rootName);
                    node.ToolTipText = var;
                    node.Tag = var;
                    node.ImageKey = "GroupTypeNormal";
                    node.ImageIndex = 0;
                    // Node check state is set before the node is added to the tree; the AfterCheck
                    // handler only reacts to mouse or keyboard actions in any case.
                    if (a2lExportOptions.IsVariableDescriptionSelected(var))
                    {
                        node.Checked = true;
                    }
                    else
                    {
                        node.Checked = false;
                    }
                    VariableDescriptions.Nodes.Add(node);
                }

            }

            // Path fields can only be changed through their browse buttons, whose handlers apply
            // the checks and then revalidate.
            asap2FilePathText.ReadOnly = true;
            mapFilePathText.ReadOnly = true;
            a2lTemplateFilePathText.ReadOnly = true;

            // Mirrors the stored choice: "empty" enables project and module name and disables the
            // template path, while "derived from template" does the reverse, matching
            // OptionVariableDescription_CheckedChanged.
            if (a2lExportOptions.ChoiceCreateVariableDescription == ChoiceCreateVariableDescription.ChoiceEmpty)
            {
                emptyVarDescRadioButton.Checked = true;
                projectNameTextBox.Enabled = true;
                moduleNameTextBox.Enabled = true;
                derivedVarDescRadioButton.Checked = false;
                a2lTemplateFilePathText.Enabled = false;
            }
            else
            {
                emptyVarDescRadioButton.Checked = false;
                projectNameTextBox.Enabled = false;
                moduleNameTextBox.Enabled = false;
                derivedVarDescRadioButton.Checked = true;
                a2lTemplateFilePathText.Enabled = true;
            }

            // Runs once so error icons and the accept button reflect the loaded options before any
            // user input.
            ValidateSetEnableButton();
        }

        /// <summary>
        /// Turns the options' error list into per-control messages and enables accept only when the
        /// list is empty.
        /// </summary>
        private void ValidateSetEnableButton()
        {
            List<ValidationError> errors = a2lExportOptions.ValidateReturnErrorCode().ToList();

            string errorMessage = "";
            // Each SetError call below uses an empty string to clear a previous error for that
            // control.
            errorMessage = errors.Contains(ValidationError.ParserNotSpecified) ? Resources.Validate_ParserNotSpecified : string.Empty;
            errorProvider.SetError(mapFileTypeDropDown, errorMessage);

            errorMessage = errors.Contains(ValidationError.A2LNotSpecified) ?
                Resources.Validate_FileNotSpecified : string.Empty;
            errorProvider.SetError(asap2FilePathText, errorMessage);

            // For the map file, "not specified" takes precedence over "does not exist"; for the
            // template below, the order is reversed.
            errorMessage = errors.Contains(ValidationError.MapNotSpecified) ?
                 Resources.Validate_FileNotSpecified
                : errors.Contains(ValidationError.MapDoesNotExist) ?
                 Resources.Validate_FileDoesNotExist
                : string.Empty;
            errorProvider.SetError(mapFilePathText, errorMessage);

            errorMessage = errors.Contains(ValidationError.TemplateDoesNotExist) ?
                Resources.Validate_FileDoesNotExist
                : errors.Contains(ValidationError.TemplateNotSpecified) ?
                Resources.Validate_FileNotSpecified : string.Empty;
            errorProvider.SetError(a2lTemplateFilePathText, errorMessage);

            // The module and project name fields each report their own keyword conflict error, but
            // both show the same message.
            errorMessage = errors.Contains(ValidationError.ASAP2KeywordConflict) ? Resources.Validate_ASAP2KeywordConflict : string.Empty;
            errorProvider.SetError(moduleNameTextBox, errorMessage);
   
            errorMessage = errors.Contains(ValidationError.ASAP2KeywordConflictProjectName) ? Resources.Validate_ASAP2KeywordConflict : string.Empty;
            errorProvider.SetError(projectNameTextBox, errorMessage);

            // Any error at all, even one on a control that is currently disabled, keeps accept
            // disabled.
            ButtonAccept.Enabled = errors.Count == 0;
            
        }

        private void Asap2FilePathText_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            using (SaveFileDialog saveFileDialog = new SaveFileDialog())
            {
                saveFileDialog.Title = Resources.SelectASAP2File;
                saveFileDialog.Filter = Resources.A2LFileFormatFilter;
                // The start folder defaults to A2LFilePath but is replaced by the folder of the
                // current A2L file if that file exists; a folder that does not exist is not
                // applied.
                string folderPath = a2lExportOptions.A2LFilePath;
                if (!string.IsNullOrEmpty(a2lExportOptions.A2LFileName) &&
                    System.IO.File.Exists(a2lExportOptions.A2LFileName))
                {
                    folderPath = System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(a2lExportOptions.A2LFileName));
                }
                if (System.IO.Directory.Exists(folderPath))
                {
                    saveFileDialog.InitialDirectory = folderPath;
                }
                if (saveFileDialog.ShowDialog() == DialogResult.OK)
                {
                    // A read-only target is rejected with a message and leaves the path unchanged;
                    // otherwise the text update flows to A2LFileName through the binding.
                    bool readOnly = CheckFileIsReadOnly(saveFileDialog.FileName);
                    if (readOnly)
                    {
                        ErrFileIsReadOnlyMessage message = new ErrFileIsReadOnlyMessage(saveFileDialog.FileName);
                        message.Submit().Display();

                    }
                    else
                    {
                        asap2FilePathText.Text = saveFileDialog.FileName;
                    }
                }
            }

            // Runs whether the dialog was accepted, cancelled or rejected.
            ValidateSetEnableButton();
        }

        private void CreateAddressInfoCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            // Keeps the address group enabled in step with the check box, so map type and path are
            // only editable when address info is requested.
            addressInfoGroupBox.Enabled = createAddressInfoCheckBox.Checked;
            a2lExportOptions.CreateAddressInfo = createAddressInfoCheckBox.Checked;
            ValidateSetEnableButton();
        }

        private void MapFileTypeDropDown_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Stores the displayed parser name; MapFilePathText_ButtonClick depends on this value
            // to build its file filter.
            a2lExportOptions.MapFileParser = mapFileTypeDropDown.Text;
            ValidateSetEnableButton();
        }

        private void MapFilePathText_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            // Without a selected parser there is no extension to filter by, so no dialog is shown.
            if (string.IsNullOrEmpty(a2lExportOptions.MapFileParser)) return;

            using (OpenFileDialog openFileDialog = new OpenFileDialog())
            {
                openFileDialog.Title = Resources.SelectMAPFile;
                string ext = a2lExportOptions.GetMapFileParserFileExtension(a2lExportOptions.MapFileParser);
                // Example: extension ".map" gives pattern "*.map" and the filter "Map Files
                // (.map)|*.map|All Files (*.*)|*.*".
                string searchPattern = ext.Replace(".", "*.");//e.g. replaces ".map" by "*.map

                openFileDialog.Filter = string.Format("Map Files ({0})|{1}|All Files (*.*)|*.*",
                    ext, searchPattern);
                if (openFileDialog.ShowDialog() == DialogResult.OK)
                {
                    mapFilePathText.Text = openFileDialog.FileName;
                    // Validation only runs when a file was chosen; cancelling leaves the state
                    // untouched.
                    ValidateSetEnableButton();
                }
            }
        }

        /// <summary>
        /// Returns true only for an existing file with the ReadOnly attribute set.
        /// </summary>
        private bool CheckFileIsReadOnly(string file)
        {
            System.IO.FileInfo fInfo = new System.IO.FileInfo(file);
            // FileInfo reports attributes as -1 for a path that does not exist, so a new file name
            // counts as writable.
            if (fInfo.Attributes == (System.IO.FileAttributes)(-1))
            {
                return false;
            }
            if ((fInfo.Attributes & System.IO.FileAttributes.ReadOnly) ==
                System.IO.FileAttributes.ReadOnly)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Gets help
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public override void OnButtonHelpClicked(object sender, EventArgs e)
        {
            // Opens the help page for this dialog; nothing is shown if no help context can be
            // created.
            IHelpContext helpContext = HelpManager.CreateHelpContext((int)HelpContext.ASAP2_File_Export_Dialog, (int)HelpSetId.VariableDescriptionServices, (int)Product.DEFAULT_ID);
            if (helpContext != null)
            {
                helpContext.Show();
            }
        }

        private void Asap2TemplateFilePathText_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            using (OpenFileDialog openFileDialog = new OpenFileDialog())
            {
                openFileDialog.Title = Resources.SelectTemplateFile;
                openFileDialog.Filter = Resources.A2LFileFormatFilter;
                // Same start-folder logic as the A2L browse button, here based on the existing
                // template file, with an extra check for an empty folder path.
                string folderPath = a2lExportOptions.A2LFilePath;
                if (!string.IsNullOrEmpty(a2lExportOptions.A2LTemplateFile) &&
                    System.IO.File.Exists(a2lExportOptions.A2LTemplateFile))
                {
                    folderPath = System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(a2lExportOptions.A2LTemplateFile));
                }
                if (!string.IsNullOrEmpty(folderPath) && System.IO.Directory.Exists(folderPath))
                {
                    openFileDialog.InitialDirectory = folderPath;
                }
                if (openFileDialog.ShowDialog() == DialogResult.OK)
                {
                    a2lTemplateFilePathText.Text = openFileDialog.FileName;
                }
                // Runs whether or not a file was chosen.
                ValidateSetEnableButton();
            }
        }

        private void VariableDescriptions_afterCheck(object sender, TreeViewEventArgs e)
        {
            // Only user actions change the selection; checks caused by code (action Unknown) are
            // ignored.
            if (e.Action == TreeViewAction.ByKeyboard || e.Action == TreeViewAction.ByMouse)
            {
                if (e.Node != null)
                {
                    if (e.Node.Checked)
                    {
                        // Tag holds the variable description name set in the constructor.
                        a2lExportOptions.SelectVariableDescription(e.Node.Tag.ToString());
                    }
                    else
                    {
                        a2lExportOptions.UnselectVariableDescription(e.Node.Tag.ToString());
                    }
                }
            }
        }

        /// <summary>
        /// Only emptyVarDescRadioButton has this handler wired up; clicking the derived button
        /// unchecks the empty button, which fires this handler with Checked false, so the else
        /// branch is the "derived from template" path.
        /// </summary>
        private void OptionVariableDescription_CheckedChanged(object sender, EventArgs e)
        {
            RadioButton rb = sender as RadioButton;
            if (rb != null)
            {
                if (rb.Checked)
                {
                    // Setting the Checked states of both radio buttons again keeps the pair
                    // consistent, and the options choice is written before validation runs.
                    a2lExportOptions.ChoiceCreateVariableDescription = ChoiceCreateVariableDescription.ChoiceEmpty;
                    emptyVarDescRadioButton.Checked = true;
                    projectNameTextBox.Enabled = true;
                    moduleNameTextBox.Enabled = true;
                    derivedVarDescRadioButton.Checked = false;
                    a2lTemplateFilePathText.Enabled = false;
                }
                else
                {
                    a2lExportOptions.ChoiceCreateVariableDescription = ChoiceCreateVariableDescription.ChoiceDerivedFromTemplate;
                    emptyVarDescRadioButton.Checked = false;
                    projectNameTextBox.Enabled = false;
                    moduleNameTextBox.Enabled = false;
                    derivedVarDescRadioButton.Checked = true;
                    a2lTemplateFilePathText.Enabled = true;
                }
            }
            ValidateSetEnableButton();
        }

        private void moduleNameChanged(object sender, EventArgs e)
        {
            // The module and project name handlers assume a TextBox sender, which holds for the
            // single text box each is wired to.
            a2lExportOptions.ModuleName = (sender as TextBox).Text;
            ValidateSetEnableButton();
        }

        private void projectNameChanged(object sender, EventArgs e)
        {
            a2lExportOptions.ProjectName = (sender as TextBox).Text;
            ValidateSetEnableButton();
        }

        private void exportSymbolLinkCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            // Writes the symbol-link flag directly into the options as well as through the
            // binding, then revalidates.
            a2lExportOptions.ExportSymbolLink = exportSymbolLinkCheckBox.Checked;
            ValidateSetEnableButton();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // components owns designer-created parts such as the ErrorProvider; they are disposed
            // only on an explicit Dispose, not during finalization.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.mapFilePathLabel = new LabelBaseControl();
            this.mapFileTypeLabel = new LabelBaseControl();
            this.createAddressInfoCheckBox = new CheckControl();
            this.mapFilePathText = new TextButtonControl();
            this.mapFileTypeDropDown = new DropDownControl();
            this.asap2FilePathText = new TextButtonControl();
            this.asap2FilePathLabel = new LabelBaseControl();
            this.lableVariableDescriptions = new LabelBaseControl();
            this.VariableDescriptions = new TreeView();
            this.a2lTemplateFilePathText = new TextButtonControl();
            this.addressInfoGroupBox = new GroupBox();
            this.optionsGroupBox = new GroupBox();
            this.exportSymbolLinkCheckBox = new CheckControl();
            this.moduleNameTextBox = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.projectNameTextBox = new System.Windows.Forms.TextBox();
            this.emptyVarDescRadioButton = new System.Windows.Forms.RadioButton();
            this.derivedVarDescRadioButton = new System.Windows.Forms.RadioButton();
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.panelMain.SuspendLayout();
            this.panelContents.SuspendLayout();
            this.addressInfoGroupBox.SuspendLayout();
            this.optionsGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // panelMain
            // 
            this.panelMain.Size = new System.Drawing.Size(624, 601);
            // 
            // panelContents
            // 
            this.panelContents.Controls.Add(this.optionsGroupBox);
            this.panelContents.Controls.Add(this.addressInfoGroupBox);
            this.panelContents.Controls.Add(this.VariableDescriptions);
            this.panelContents.Controls.Add(this.lableVariableDescriptions);
            this.panelContents.Controls.Add(this.asap2FilePathLabel);
            this.panelContents.Controls.Add(this.asap2FilePathText);
            this.panelContents.Controls.Add(this.createAddressInfoCheckBox);
            this.panelContents.Size = new System.Drawing.Size(624, 579);
            // 
            // mapFilePathLabel
            // 
            this.mapFilePathLabel.AccessibleName = "dsLabel";
            this.mapFilePathLabel.Location = new System.Drawing.Point(9, 64);
            this.mapFilePathLabel.Name = "mapFilePathLabel";
            this.mapFilePathLabel.Size = new System.Drawing.Size(71, 13);
            this.mapFilePathLabel.TabIndex = 1;
            this.mapFilePathLabel.Text = "Map file &path:";
            // 
            // mapFileTypeLabel
            // 
            this.mapFileTypeLabel.AccessibleName = "dsLabel";
            this.mapFileTypeLabel.Location = new System.Drawing.Point(10, 19);
            this.mapFileTypeLabel.Name = "mapFileTypeLabel";
            this.mapFileTypeLabel.Size = new System.Drawing.Size(70, 13);
            this.mapFileTypeLabel.TabIndex = 0;
            this.mapFileTypeLabel.Text = "Map file &type:";
            // 
            // createAddressInfoCheckBox
            // 
            this.createAddressInfoCheckBox.AccessibleName = "dsCheckBox";
            this.createAddressInfoCheckBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.createAddressInfoCheckBox.Appearance = System.Windows.Forms.Appearance.Normal;
            this.createAddressInfoCheckBox.Checked = false;
            this.createAddressInfoCheckBox.CheckState = System.Windows.Forms.CheckState.Unchecked;
            this.createAddressInfoCheckBox.Location = new System.Drawing.Point(12, 264);
            this.createAddressInfoCheckBox.Name = "createAddressInfoCheckBox";
            this.createAddressInfoCheckBox.Size = new System.Drawing.Size(117, 17);
            this.createAddressInfoCheckBox.TabIndex = 3;
            this.createAddressInfoCheckBox.Text = "Create &address info";
            this.createAddressInfoCheckBox.CheckedChanged += new System.EventHandler(this.CreateAddressInfoCheckBox_CheckedChanged);
            // 
            // mapFilePathText
            // 
            this.mapFilePathText.AccessibleName = "dsTextButton";
            this.mapFilePathText.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.mapFilePathText.AutoSize = false;
            this.mapFilePathText.ButtonCaption = "";
            this.mapFilePathText.ButtonKind = DevExpress.XtraEditors.Controls.ButtonPredefines.Ellipsis;
            this.mapFilePathText.ButtonLocalElementCaption = "";
            this.mapFilePathText.Location = new System.Drawing.Point(10, 83);
            this.mapFilePathText.Margin = new System.Windows.Forms.Padding(3, 3, 23, 3);
            this.mapFilePathText.MaximumSize = new System.Drawing.Size(10000, 20);
            this.mapFilePathText.Name = "mapFilePathText";
            this.mapFilePathText.ShowDeleteButton = false;
            this.mapFilePathText.ShowLocalElementButton = false;
            this.mapFilePathText.Size = new System.Drawing.Size(564, 20);
            this.mapFilePathText.TabIndex = 7;
            this.mapFilePathText.ToolTip = "";
            this.mapFilePathText.ToolTipForButtonDelete = "";
            this.mapFilePathText.ToolTipForButtonEllipsis = "";
            this.mapFilePathText.ToolTipForButtonLocalElement = "";
            this.mapFilePathText.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.MapFilePathText_ButtonClick);
            // 
            // mapFileTypeDropDown
            // 
            this.mapFileTypeDropDown.AccessibleName = "dsDropDown";
            this.mapFileTypeDropDown.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.mapFileTypeDropDown.AutoSize = false;
            this.mapFileTypeDropDown.DropDownStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.mapFileTypeDropDown.Location = new System.Drawing.Point(10, 38);
            this.mapFileTypeDropDown.Margin = new System.Windows.Forms.Padding(3, 3, 23, 3);
            this.mapFileTypeDropDown.MaximumSize = new System.Drawing.Size(10000, 20);
            this.mapFileTypeDropDown.MinimumSize = new System.Drawing.Size(30, 20);
            this.mapFileTypeDropDown.Name = "mapFileTypeDropDown";
            this.mapFileTypeDropDown.ReadOnly = false;
            this.mapFileTypeDropDown.RegExMask = "";
            this.mapFileTypeDropDown.SelectedIndex = -1;
            this.mapFileTypeDropDown.SelectedItem = "";
            this.mapFileTypeDropDown.SelectedValue = "";
            this.mapFileTypeDropDown.Size = new System.Drawing.Size(564, 20);
            this.mapFileTypeDropDown.TabIndex = 6;
            this.mapFileTypeDropDown.ToolTip = "";
            this.mapFileTypeDropDown.ToolTipTitle = "";
            this.mapFileTypeDropDown.SelectedIndexChanged += new System.EventHandler(this.MapFileTypeDropDown_SelectedIndexChanged);
            // 
            // asap2FilePathText
            // 
            this.asap2FilePathText.AccessibleName = "dsTextButton";
            this.asap2FilePathText.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.asap2FilePathText.AutoSize = false;
            this.asap2FilePathText.ButtonCaption = "";
            this.asap2FilePathText.ButtonKind = DevExpress.XtraEditors.Controls.ButtonPredefines.Ellipsis;
            this.asap2FilePathText.ButtonLocalElementCaption = "";
            this.asap2FilePathText.Location = new System.Drawing.Point(12, 31);
            this.asap2FilePathText.Margin = new System.Windows.Forms.Padding(3, 3, 23, 3);
            this.asap2FilePathText.MaximumSize = new System.Drawing.Size(10000, 20);
            this.asap2FilePathText.Name = "asap2FilePathText";
            this.asap2FilePathText.ShowDeleteButton = false;
            this.asap2FilePathText.ShowLocalElementButton = false;
            this.asap2FilePathText.Size = new System.Drawing.Size(580, 20);
            this.asap2FilePathText.TabIndex = 0;
            this.asap2FilePathText.ToolTip = "";
            this.asap2FilePathText.ToolTipForButtonDelete = "";
            this.asap2FilePathText.ToolTipForButtonEllipsis = "";
            this.asap2FilePathText.ToolTipForButtonLocalElement = "";
            this.asap2FilePathText.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.Asap2FilePathText_ButtonClick);
            // 
            // asap2FilePathLabel
            // 
            this.asap2FilePathLabel.AccessibleName = "dsLabel";
            this.asap2FilePathLabel.Location = new System.Drawing.Point(12, 12);
            this.asap2FilePathLabel.Name = "asap2FilePathLabel";
            this.asap2FilePathLabel.Size = new System.Drawing.Size(84, 13);
            this.asap2FilePathLabel.TabIndex = 6;
            this.asap2FilePathLabel.Text = "ASAP&2 file path:";
            // 
            // lableVariableDescriptions
            // 
            this.lableVariableDescriptions.AccessibleName = "dsLabel";
            this.lableVariableDescriptions.Location = new System.Drawing.Point(12, 57);
            this.lableVariableDescriptions.Name = "lableVariableDescriptions";
            this.lableVariableDescriptions.Size = new System.Drawing.Size(107, 13);
            this.lableVariableDescriptions.TabIndex = 8;
            this.lableVariableDescriptions.Text = "Variable descriptions:";
            // 
            // VariableDescriptions
            // 
            this.VariableDescriptions.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.VariableDescriptions.CheckBoxes = true;
            this.VariableDescriptions.Location = new System.Drawing.Point(12, 76);
            this.VariableDescriptions.Name = "VariableDescriptions";
            this.VariableDescriptions.Size = new System.Drawing.Size(600, 182);
            this.VariableDescriptions.TabIndex = 9;
            this.VariableDescriptions.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.VariableDescriptions_afterCheck);
            // 
            // a2lTemplateFilePathText
            // 
            this.a2lTemplateFilePathText.AccessibleName = "dsTextButton";
            this.a2lTemplateFilePathText.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.a2lTemplateFilePathText.AutoSize = false;
            this.a2lTemplateFilePathText.ButtonCaption = "";
            this.a2lTemplateFilePathText.ButtonKind = DevExpress.XtraEditors.Controls.ButtonPredefines.Ellipsis;
            this.a2lTemplateFilePathText.ButtonLocalElementCaption = "";
            this.a2lTemplateFilePathText.Location = new System.Drawing.Point(10, 117);
            this.a2lTemplateFilePathText.Margin = new System.Windows.Forms.Padding(3, 3, 23, 3);
            this.a2lTemplateFilePathText.MaximumSize = new System.Drawing.Size(10000, 20);
            this.a2lTemplateFilePathText.Name = "a2lTemplateFilePathText";
            this.a2lTemplateFilePathText.ShowDeleteButton = false;
            this.a2lTemplateFilePathText.ShowLocalElementButton = false;
            this.a2lTemplateFilePathText.Size = new System.Drawing.Size(564, 20);
            this.a2lTemplateFilePathText.TabIndex = 10;
            this.a2lTemplateFilePathText.ToolTip = "";
            this.a2lTemplateFilePathText.ToolTipForButtonDelete = "";
            this.a2lTemplateFilePathText.ToolTipForButtonEllipsis = "";
            this.a2lTemplateFilePathText.ToolTipForButtonLocalElement = "";
            this.a2lTemplateFilePathText.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.Asap2TemplateFilePathText_ButtonClick);
            // 
            // addressInfoGroupBox
            // 
            this.addressInfoGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.addressInfoGroupBox.Controls.Add(this.mapFileTypeLabel);
            this.addressInfoGroupBox.Controls.Add(this.mapFileTypeDropDown);
            this.addressInfoGroupBox.Controls.Add(this.mapFilePathText);
            this.addressInfoGroupBox.Controls.Add(this.mapFilePathLabel);
            this.addressInfoGroupBox.Location = new System.Drawing.Point(12, 286);
            this.addressInfoGroupBox.Name = "addressInfoGroupBox";
            this.addressInfoGroupBox.Size = new System.Drawing.Size(600, 115);
            this.addressInfoGroupBox.TabIndex = 12;
            this.addressInfoGroupBox.TabStop = false;
            this.addressInfoGroupBox.Text = "Address info";
            // 
            // optionsGroupBox
            // 
            this.optionsGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.optionsGroupBox.Controls.Add(this.exportSymbolLinkCheckBox);
            this.optionsGroupBox.Controls.Add(this.moduleNameTextBox);
            this.optionsGroupBox.Controls.Add(this.label2);
            this.optionsGroupBox.Controls.Add(this.label1);
            this.optionsGroupBox.Controls.Add(this.projectNameTextBox);
            this.optionsGroupBox.Controls.Add(this.emptyVarDescRadioButton);
            this.optionsGroupBox.Controls.Add(this.derivedVarDescRadioButton);
            this.optionsGroupBox.Controls.Add(this.a2lTemplateFilePathText);
            this.optionsGroupBox.Location = new System.Drawing.Point(12, 407);
            this.optionsGroupBox.Margin = new System.Windows.Forms.Padding(3, 3, 3, 6);
            this.optionsGroupBox.Name = "optionsGroupBox";
            this.optionsGroupBox.Size = new System.Drawing.Size(600, 166);
            this.optionsGroupBox.TabIndex = 13;
            this.optionsGroupBox.TabStop = false;
            this.optionsGroupBox.Text = "Options";
            // 
            // exportSymbolLinkCheckBox
            // 
            this.exportSymbolLinkCheckBox.AccessibleName = "dsCheckBox";
            this.exportSymbolLinkCheckBox.Appearance = System.Windows.Forms.Appearance.Normal;
            this.exportSymbolLinkCheckBox.Checked = false;
            this.exportSymbolLinkCheckBox.CheckState = System.Windows.Forms.CheckState.Unchecked;
            this.exportSymbolLinkCheckBox.Location = new System.Drawing.Point(10, 143);
            this.exportSymbolLinkCheckBox.Name = "exportSymbolLinkCheckBox";
            this.exportSymbolLinkCheckBox.Size = new System.Drawing.Size(110, 17);
            this.exportSymbolLinkCheckBox.TabIndex = 17;
            this.exportSymbolLinkCheckBox.Text = "Export &symbol link";
            this.exportSymbolLinkCheckBox.CheckedChanged += new System.EventHandler(this.exportSymbolLinkCheckBox_CheckedChanged);
            // 
            // moduleNameTextBox
            // 
            this.moduleNameTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.moduleNameTextBox.Location = new System.Drawing.Point(85, 68);
            this.moduleNameTextBox.Margin = new System.Windows.Forms.Padding(3, 3, 23, 3);
            this.moduleNameTextBox.Name = "moduleNameTextBox";
            this.moduleNameTextBox.Size = new System.Drawing.Size(489, 20);
            this.moduleNameTextBox.TabIndex = 16;
            this.moduleNameTextBox.TextChanged += new System.EventHandler(this.moduleNameChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(7, 71);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(74, 13);
            this.label2.TabIndex = 15;
            this.label2.Text = "Module name:";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(7, 45);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(72, 13);
            this.label1.TabIndex = 14;
            this.label1.Text = "Project name:";
            // 
            // projectNameTextBox
            // 
            this.projectNameTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.projectNameTextBox.Location = new System.Drawing.Point(85, 42);
            this.projectNameTextBox.Margin = new System.Windows.Forms.Padding(3, 3, 23, 3);
            this.projectNameTextBox.Name = "projectNameTextBox";
            this.projectNameTextBox.Size = new System.Drawing.Size(489, 20);
            this.projectNameTextBox.TabIndex = 13;
            this.projectNameTextBox.TextChanged += new System.EventHandler(this.projectNameChanged);
            // 
            // emptyVarDescRadioButton
            // 
            this.emptyVarDescRadioButton.AutoSize = true;
            this.emptyVarDescRadioButton.Location = new System.Drawing.Point(10, 19);
            this.emptyVarDescRadioButton.Name = "emptyVarDescRadioButton";
            this.emptyVarDescRadioButton.Size = new System.Drawing.Size(148, 17);
            this.emptyVarDescRadioButton.TabIndex = 12;
            this.emptyVarDescRadioButton.TabStop = true;
            this.emptyVarDescRadioButton.Text = "Empty variable description";
            this.emptyVarDescRadioButton.UseVisualStyleBackColor = true;
            this.emptyVarDescRadioButton.CheckedChanged += new System.EventHandler(this.OptionVariableDescription_CheckedChanged);
            // 
            // derivedVarDescRadioButton
            // 
            this.derivedVarDescRadioButton.AutoSize = true;
            this.derivedVarDescRadioButton.Location = new System.Drawing.Point(10, 94);
            this.derivedVarDescRadioButton.Name = "derivedVarDescRadioButton";
            this.derivedVarDescRadioButton.Size = new System.Drawing.Size(224, 17);
            this.derivedVarDescRadioButton.TabIndex = 11;
            this.derivedVarDescRadioButton.TabStop = true;
            this.derivedVarDescRadioButton.Text = "Variable description derived from template ";
            this.derivedVarDescRadioButton.UseVisualStyleBackColor = true;
            // 
            // errorProvider
            // 
            this.errorProvider.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
            this.errorProvider.ContainerControl = this;
            // 
            // ExportASAP2FileDialog
            // 
            this.ButtonStripContentState = torneTec.SystemDesk.DialogFoundation.DialogBase.ButtonStripContent.OkCancelHelp;
            this.ClientSize = new System.Drawing.Size(624, 632);
            this.MaximumSize = new System.Drawing.Size(2048, 2048);
            this.MinimumSize = new System.Drawing.Size(640, 640);
            this.Name = "ExportASAP2FileDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "ASAP2 File Export";
            this.panelMain.ResumeLayout(false);
            this.panelContents.ResumeLayout(false);
            this.panelContents.PerformLayout();
            this.addressInfoGroupBox.ResumeLayout(false);
            this.addressInfoGroupBox.PerformLayout();
            this.optionsGroupBox.ResumeLayout(false);
            this.optionsGroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
