namespace torneTec.SystemDesk.Components.VariableDescriptionServices.Properties
{
    [System.CodeDom.Compiler.GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [System.Diagnostics.DebuggerNonUserCode]
    public class XamlResources
    {
        private static System.Resources.ResourceManager resourceMan;

        private static System.Globalization.CultureInfo resourceCulture;

        internal XamlResources()
        {
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
        public static System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    System.Resources.ResourceManager temp = new System.Resources.ResourceManager("torneTec.SystemDesk.Components.VariableDescriptionServices.Properties.XamlResources", typeof(XamlResources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
        public static System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }

        public static string Button_ResetToDefaultSettings
        {
            get { return ResourceManager.GetString("Button_ResetToDefaultSettings", resourceCulture); }
        }

        public static string ButtonChooseExportFile
        {
            get { return ResourceManager.GetString("ButtonChooseExportFile", resourceCulture); }
        }

        public static string ButtonExport
        {
            get { return ResourceManager.GetString("ButtonExport", resourceCulture); }
        }

        public static string CheckBoxText_ExportSymbolLink
        {
            get { return ResourceManager.GetString("CheckBoxText_ExportSymbolLink", resourceCulture); }
        }

        public static string ColumnHeader_Alias
        {
            get { return ResourceManager.GetString("ColumnHeader_Alias", resourceCulture); }
        }

        public static string ColumnHeader_Description
        {
            get { return ResourceManager.GetString("ColumnHeader_Description", resourceCulture); }
        }

        public static string ColumnHeader_DisplayIdentifier
        {
            get { return ResourceManager.GetString("ColumnHeader_DisplayIdentifier", resourceCulture); }
        }

        public static string ColumnHeader_Functions
        {
            get { return ResourceManager.GetString("ColumnHeader_Functions", resourceCulture); }
        }

        public static string ColumnHeader_MacroName
        {
            get { return ResourceManager.GetString("ColumnHeader_MacroName", resourceCulture); }
        }

        public static string ColumnHeader_McDataInstance
        {
            get { return ResourceManager.GetString("ColumnHeader_McDataInstance", resourceCulture); }
        }

        public static string ColumnHeader_Name
        {
            get { return ResourceManager.GetString("ColumnHeader_Name", resourceCulture); }
        }

        public static string ColumnHeader_Symbol
        {
            get { return ResourceManager.GetString("ColumnHeader_Symbol", resourceCulture); }
        }

        public static string ColumnHeader_VariableName
        {
            get { return ResourceManager.GetString("ColumnHeader_VariableName", resourceCulture); }
        }

        public static string CreateNewAliasToolTip
        {
            get { return ResourceManager.GetString("CreateNewAliasToolTip", resourceCulture); }
        }

        public static string DeleteAliasToolTip
        {
            get { return ResourceManager.GetString("DeleteAliasToolTip", resourceCulture); }
        }

        public static string DraggingFormatMulti
        {
            get { return ResourceManager.GetString("DraggingFormatMulti", resourceCulture); }
        }

        public static string DraggingFormatSingle
        {
            get { return ResourceManager.GetString("DraggingFormatSingle", resourceCulture); }
        }

        public static string HeaderMacros
        {
            get { return ResourceManager.GetString("HeaderMacros", resourceCulture); }
        }

        public static string HeaderRteVariableNaming
        {
            get { return ResourceManager.GetString("HeaderRteVariableNaming", resourceCulture); }
        }

        public static string Label_DataElements
        {
            get { return ResourceManager.GetString("Label_DataElements", resourceCulture); }
        }

        public static string Label_InterrunnableVars
        {
            get { return ResourceManager.GetString("Label_InterrunnableVars", resourceCulture); }
        }

        public static string Label_ModeSwitchGroups
        {
            get { return ResourceManager.GetString("Label_ModeSwitchGroups", resourceCulture); }
        }

        public static string Label_NvDataElements
        {
            get { return ResourceManager.GetString("Label_NvDataElements", resourceCulture); }
        }

        public static string Label_OpArguments
        {
            get { return ResourceManager.GetString("Label_OpArguments", resourceCulture); }
        }

        public static string Label_ParameterElements
        {
            get { return ResourceManager.GetString("Label_ParameterElements", resourceCulture); }
        }

        public static string Label_PerInstanceMemory
        {
            get { return ResourceManager.GetString("Label_PerInstanceMemory", resourceCulture); }
        }

        public static string Label_PerInstanceParameters
        {
            get { return ResourceManager.GetString("Label_PerInstanceParameters", resourceCulture); }
        }

        public static string Label_SharedParameters
        {
            get { return ResourceManager.GetString("Label_SharedParameters", resourceCulture); }
        }

        public static string LabelExportTargetFile
        {
            get { return ResourceManager.GetString("LabelExportTargetFile", resourceCulture); }
        }

        public static string LabelOptions
        {
            get { return ResourceManager.GetString("LabelOptions", resourceCulture); }
        }

        public static string LabelText_A2LFileName
        {
            get { return ResourceManager.GetString("LabelText_A2LFileName", resourceCulture); }
        }

        public static string LabelText_ModuleName
        {
            get { return ResourceManager.GetString("LabelText_ModuleName", resourceCulture); }
        }

        public static string LabelText_ProjectName
        {
            get { return ResourceManager.GetString("LabelText_ProjectName", resourceCulture); }
        }

        public static string LabelText_VariableDescriptions
        {
            get { return ResourceManager.GetString("LabelText_VariableDescriptions", resourceCulture); }
        }

        public static string RadioButtonText_DerivedVarDesc
        {
            get { return ResourceManager.GetString("RadioButtonText_DerivedVarDesc", resourceCulture); }
        }

        public static string RadioButtonText_EmptyVarDesc
        {
            get { return ResourceManager.GetString("RadioButtonText_EmptyVarDesc", resourceCulture); }
        }

        public static string SelectAliasToolTip
        {
            get { return ResourceManager.GetString("SelectAliasToolTip", resourceCulture); }
        }

        public static string UnlinkAliasToolTip
        {
            get { return ResourceManager.GetString("UnlinkAliasToolTip", resourceCulture); }
        }
    }
}
