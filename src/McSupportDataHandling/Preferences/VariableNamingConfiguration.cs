using System;
using System.Configuration;
using torneTec.SystemDesk.Components.VariableDescriptionServices.McSupportDataHandling.VariableNaming;
using torneTec.SystemDesk.GuiFoundation.Helper.PropertyChanged;

namespace torneTec.SystemDesk.Components.VariableDescriptionServices.McSupportDataHandling.Preferences
{
    /// <summary>
    /// Variable Naming Configuration (copy) object for configuration
    /// </summary>
    [Serializable]
    public class VariableNamingConfiguration : NotifyPropertyChanged, IVariableNamingConfiguration
    {
        /// <summary>
        /// DataElement naming configuration
        /// </summary>
        [SettingsSerializeAs(SettingsSerializeAs.Xml)]
        public string DataElement { get; set; }

        /// <summary>
        /// NvDataElement naming configuration
        /// </summary>
        [SettingsSerializeAs(SettingsSerializeAs.Xml)]
        public string NvDataElement { get; set; }

        /// <summary>
        /// ParameterElement naming configuration
        /// </summary>
        [SettingsSerializeAs(SettingsSerializeAs.Xml)]
        public string ParameterElement { get; set; }

        /// <summary>
        /// SharedParameters naming configuration
        /// </summary>
        [SettingsSerializeAs(SettingsSerializeAs.Xml)]
        public string SharedParameters { get; set; }

        /// <summary>
        /// PerInstanceParameters naming configuration
        /// </summary>
        [SettingsSerializeAs(SettingsSerializeAs.Xml)]
        public string PerInstanceParameters { get; set; }

        /// <summary>
        /// ModeSwitchGroup naming configuration
        /// </summary>
        [SettingsSerializeAs(SettingsSerializeAs.Xml)]
        public string ModeSwitchGroup { get; set; }

        /// <summary>
        /// OperationArg naming configuration
        /// </summary>
        [SettingsSerializeAs(SettingsSerializeAs.Xml)]
        public string OperationArg { get; set; }

        /// <summary>
        /// InterrunnableVar naming configuration
        /// </summary>
        [SettingsSerializeAs(SettingsSerializeAs.Xml)]
        public string InterrunnableVar { get; set; }

        /// <summary>
        /// PerInstanceMemory naming configuration
        /// </summary>
        [SettingsSerializeAs(SettingsSerializeAs.Xml)]
        public string PerInstanceMemory { get; set; }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="VariableNamingConfiguration"/> class.
        /// </summary>
        public VariableNamingConfiguration()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="VariableNamingConfiguration"/> class.
        /// </summary>
        /// <param name="original">The original.</param>
        public VariableNamingConfiguration(VariableNamingConfiguration original)
        {
            // Produces a separate copy; reassigning a property on the copy leaves the original
            // unchanged.
            this.CopyFrom(original);
        }

        /// <summary>
        /// Copy settings from another settings configuration
        /// </summary>
        /// <param name="original">Original config to copy from</param>
        public void CopyFrom(VariableNamingConfiguration original)
        {
            // Throws NullReferenceException when original is null. All nine naming properties must
            // be copied here, so a property added to the class but not listed here is lost in
            // copies. The property names also serve as keys in VariableNaming's keyMapping and
            // ValidMacros, so renaming one means updating those string keys as well.
            this.DataElement = original.DataElement;
            this.InterrunnableVar = original.InterrunnableVar;
            this.ModeSwitchGroup = original.ModeSwitchGroup;
            this.NvDataElement = original.NvDataElement;
            this.OperationArg = original.OperationArg;
            this.ParameterElement = original.ParameterElement;
            this.SharedParameters = original.SharedParameters;
            this.PerInstanceParameters = original.PerInstanceParameters;
            this.PerInstanceMemory = original.PerInstanceMemory;
        }
    }
}
