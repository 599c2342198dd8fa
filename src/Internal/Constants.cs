/*
 * Names and integer positions for the variable description module's menus, menu items and GUI
 * commands, names for its progress bar and status text, its module numbers and browser window
 * name, three group type names and a separator. Sub items take their parent's position plus one or
 * two. For example, the A2L export sub item (780401) follows the export sub menu (780400), and the
 * A2L and SDF import items (780301, 780302) follow the import menu (780300).
 */
namespace torneTec.SystemDesk.Components.VariableDescriptionServices.Internal
{
    internal static class Constants
    {
        // export the a2l file
        internal const int ExportMenuItemPosition = 760000;
        /// <summary>
        /// The A2L export sub item position is this value plus one.
        /// </summary>
        internal const int ExportSubMenuItemPosition = 780400;
        internal const string ExportSubMenuItemName = "FileSubExportDropdownMenu";
        internal const string ExportMenuItemName = "FileExportDropdownMenu";
        internal const string ExportA2LFileGuiCommandName = "ExportA2LFileGuiCommand";
        internal const string ExportA2LFileMenuItemName = "ExportA2LFileMenuItem";
        /// <summary>
        /// Lies between the export menu position (760000) and the internal variables menu position
        /// (780000).
        /// </summary>
        internal const int ExportA2LFileMenuItemPosition = 765000;
        internal const int ExportA2LSubFileMenuItemPosition = 780401;
        internal const string ExportA2LSubMenuItemName = "ExportA2FileLSubMenuItem";

        // import an a2l file
        internal const int ImportMenuItemPosition = 780300;
        internal const string ImportMenuItemName = "FileImportDropdownMenu";
        internal const string ImportA2LFileMenuItemName = "ImportA2LFileMenuItem";
        /// <summary>
        /// The import entries sit just above the internal variables entries, which use 780000,
        /// 780100 and 780200.
        /// </summary>
        internal const int ImportA2LFileMenuItemPosition = 780301;
        internal const string ImportSDFFileMenuItemName = "ImportSDFFileMenuItem";
        internal const int ImportSDFFileMenuItemPosition = 780302;

        internal const string ImportA2LFileGuiCommandName = "ImportA2LFileGuiCommand";
        internal const string ImportSDFFileGuiCommandName = "ImportSDFFileGuiCommand";
        /// <summary>
        /// This command name has no menu item name or position among these constants.
        /// </summary>
        internal const string ImportMAPFileGuiCommandName = "ImportMAPFileGuiCommand";


        internal const string ShowA2LVariablesGuiCommandName = "ShowA2LVariablesGuiCommand";
        internal const string ShowA2LVariablesMenuItemName = "ShowA2LVariablesMenuItem";
        internal const int ShowA2LVariablesMenuItemPosition = 600000;

        /// <summary>
        /// The show and clear entries for internal variables use 780100 and 780200.
        /// </summary>
        internal const int InternalA2LVariablesMenuItemPosition = 780000;
        internal const string InternalA2LVariablesMenuItemName = "InternalA2LVariablesDropdownMenu";
        internal const string ShowInternalA2LVariablesGuiCommandName = "ShowInternalA2LVariablesGuiCommand";
        internal const int ShowInternalA2lVariablesMenuItemPosition = 780100;
        internal const string ClearInternalA2LVariablesGuiCommandName = "ClearInternalA2LVariablesGuiCommand";
        internal const string ClearInternalA2LVariablesMenuItemName = "ClearInternalA2LVariablesMenuItem";
        internal const int ClearStaticMemoryMenuItemPosition = 780200;


        /// <summary>
        /// The import and export operations share this progress bar name and the status text name
        /// below.
        /// </summary>
        internal const string ImportExportProgressBarName = "VDConverterProgressBar";
        internal const string ImportExportStatusTextName = "VDConverterStatusTextName";
        internal const string ModuleName = "VariableDescriptionServices";
        /// <summary>
        /// Module numbers are kept as two separate integers, a main number and a sub number.
        /// </summary>
        internal const int MainModuleNumber = 95;
        internal const int SubModuleNumber = 600;

        internal const string VariableDescriptionBrowserWindowName = "VariableDescriptionBrowser";

        /// <summary>
        /// Three group type names, each held as a string equal to its own constant name.
        /// </summary>
        internal const string GroupTypeNormal = "GroupTypeNormal";
        internal const string GroupTypeSubSystem = "GroupTypeSubSystem";
        internal const string GroupTypeMask = "GroupTypeMask";

        /// <summary>
        /// A one character string.
        /// </summary>
        internal const string Seperator = "$";
    }
}
