namespace torneTec.SystemDesk.Components.VariableDescriptionServices.Properties
{
    [System.CodeDom.Compiler.GeneratedCode("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "15.9.0.0")]
    internal sealed class Settings : System.Configuration.ApplicationSettingsBase
    {
        private static Settings defaultInstance = (Settings)System.Configuration.SettingsBase.Synchronized(new Settings());

        public Settings()
        {
        }

        public static Settings Default
        {
            get
            {
                return defaultInstance;
            }
        }

        [System.Configuration.UserScopedSetting]
        [System.Diagnostics.DebuggerNonUserCode]
        public System.Collections.ArrayList ColumnWidths
        {
            get
            {
                return (System.Collections.ArrayList)this["ColumnWidths"];
            }
            set
            {
                this["ColumnWidths"] = value;
            }
        }

        [System.Configuration.UserScopedSetting]
        [System.Diagnostics.DebuggerNonUserCode]
        public System.Collections.ArrayList ColumnVisibleIndex
        {
            get
            {
                return (System.Collections.ArrayList)this["ColumnVisibleIndex"];
            }
            set
            {
                this["ColumnVisibleIndex"] = value;
            }
        }

        [System.Configuration.UserScopedSetting]
        [System.Diagnostics.DebuggerNonUserCode]
        public System.Collections.Specialized.StringCollection LastUsedFilePaths
        {
            get
            {
                return (System.Collections.Specialized.StringCollection)this["LastUsedFilePaths"];
            }
            set
            {
                this["LastUsedFilePaths"] = value;
            }
        }

        [System.Configuration.UserScopedSetting]
        [System.Diagnostics.DebuggerNonUserCode]
        public torneTec.SystemDesk.Components.VariableDescriptionServices.McSupportDataHandling.Preferences.VariableNamingConfiguration VariableNamingConfiguration
        {
            get
            {
                return (torneTec.SystemDesk.Components.VariableDescriptionServices.McSupportDataHandling.Preferences.VariableNamingConfiguration)this["VariableNamingConfiguration"];
            }
            set
            {
                this["VariableNamingConfiguration"] = value;
            }
        }

        [System.Configuration.ApplicationScopedSetting]
        [System.Diagnostics.DebuggerNonUserCode]
        [System.Configuration.DefaultSettingValue("\r\n          <VariableNamingConfiguration xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\">\r\n            <DataElement>&lt;Swc&gt;_&lt;Port&gt;_&lt;De&gt;</DataElement>\r\n            <NvDataElement>&lt;Swc&gt;_&lt;Port&gt;_&lt;Nv&gt;</NvDataElement>\r\n            <ParameterElement>&lt;Swc&gt;_&lt;Port&gt;_&lt;Par&gt;</ParameterElement>\r\n            <SharedParameters>&lt;SwcT&gt;_CalPrm_&lt;Par&gt;</SharedParameters>\r\n            <PerInstanceParameters>&lt;Swc&gt;_CalPrm_&lt;Par&gt;</PerInstanceParameters>\r\n            <ModeSwitchGroup>&lt;Swc&gt;_&lt;Port&gt;_&lt;Mode&gt;</ModeSwitchGroup>\r\n            <OperationArg>&lt;Swc&gt;_&lt;Port&gt;_&lt;Op&gt;_&lt;Arg&gt;</OperationArg>\r\n            <InterrunnableVar>&lt;Swc&gt;_Irv_&lt;Irv&gt;</InterrunnableVar>\r\n            <PerInstanceMemory>&lt;Swc&gt;_Pim_&lt;Pim&gt;</PerInstanceMemory>\r\n          </VariableNamingConfiguration>\r\n        ")]
        public torneTec.SystemDesk.Components.VariableDescriptionServices.McSupportDataHandling.Preferences.VariableNamingConfiguration DefaultNamingConfiguration
        {
            get
            {
                return (torneTec.SystemDesk.Components.VariableDescriptionServices.McSupportDataHandling.Preferences.VariableNamingConfiguration)this["DefaultNamingConfiguration"];
            }
        }
    }
}
