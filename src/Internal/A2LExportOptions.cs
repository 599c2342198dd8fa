using System;
using System.Collections.Generic;
using System.Linq;
using torneTec.SystemDesk.Entities.EcuConfigurations;
using torneTec.SystemDesk.DialogFoundation.DialogBase;
using torneTec.SystemDesk.ComponentFoundation.Services;
using torneTec.SystemDesk.DialogFoundation.Preferences;
using torneTec.SystemDesk.Core;
using torneTec.Common.BasicVarDesc;
using torneTec.SystemDesk.Entities.EntityFoundation.Core;

namespace torneTec.SystemDesk.Components.VariableDescriptionServices.Internal
{
    /// <summary>
    /// Implementation of IA2LExportOptions
    /// </summary>
    public class A2LExportOptions : IA2LExportOptions
    {
        #region Private Data

        /// <summary>
        /// Reference to the ECU
        /// </summary>
        private EcuConfiguration ecuConfig;

        /// <summary>
        /// A list of all available Map-File Parser
        /// </summary>
        private List<string> availableMapFileParser;

        /// <summary>
        /// A List of all VariableDescription names
        /// </summary>
        private List<string> variableDescritionNames;

        /// <summary>
        /// A list of qualified names of the selected VariableDesriptions (enabled for export)
        /// </summary>
        private List<string> selectedVariableDescriptions;

        /// <summary>
        /// A Dictionary of all VariableDescription modules, which could be exported
        /// </summary>
        private Dictionary<IBaseElement, VariableDescription> variableDescriptions;

        /// <summary>
        /// mapping of Map-File Parser to file extension
        /// </summary>
        private Dictionary<string, string> mapFileParserExtensions;

        /// <summary>
        /// Key Value pairs of the static and dynamic advanced properties
        /// </summary>
        private Dictionary<string, string> advancedProperties = new Dictionary<string, string>();

        /// <summary>
        /// All static advanced properties
        /// </summary>
        private static string[] staticA2lOptions = new string[] { "CreateAddressInfo", "MapFileType", "MapFileName", "A2LTemplate", "ProjectName", "ModuleName", "ShowDialog", "ExportSymbolLink", "ExportByteOrder" };

        #endregion Private Data

        internal A2LExportOptions(DataBaseWrapper dataBaseWrapper, EcuConfiguration ecuConfig, Dictionary<IBaseElement, VariableDescription> variableDescriptions)
        {
            Interactive = true;
            CreateAddressInfo = false;
            MapFileName = String.Empty;
            MapFileParser = String.Empty;
            A2LTemplateFile = String.Empty;
            ChoiceCreateVariableDescription = ChoiceCreateVariableDescription.FromSystemDesk;
            A2LFileName = String.Empty;
            ExportSymbolLink = false;
            ExportByteOrder = true;
            this.ecuConfig = ecuConfig;

            availableMapFileParser = new List<string>(dataBaseWrapper.MapFileParserNames);
            mapFileParserExtensions = dataBaseWrapper.MapFileParserFileExtensions;
            this.variableDescriptions = variableDescriptions;
            variableDescritionNames = new List<string>();

            foreach (IBaseElement key in variableDescriptions.Keys)
                variableDescritionNames.Add((key as INamedEntity).QualifiedName.FullPath);
            // Every variable description starts out selected, by its qualified full path.
            selectedVariableDescriptions = new List<string>(variableDescritionNames);

            // The ECU configuration's own working directory wins over the owning system's.
            // Example: root "C:\Prj" with "Build" gives "C:\Prj\Build". With neither set, the
            // project root is used as is.
            string projectRoot = EnvironmentManager.ProjectRoot;
            if (ecuConfig.IdeProjectConfigData != null && !String.IsNullOrEmpty(ecuConfig.IdeProjectConfigData.WorkingDirectory))
                projectRoot = projectRoot + @"\" + ecuConfig.IdeProjectConfigData.WorkingDirectory;
            else if (ecuConfig.OwnerSystemValue != null && ecuConfig.OwnerSystemValue.IdeProjectConfigData != null && !String.IsNullOrEmpty(ecuConfig.OwnerSystemValue.IdeProjectConfigData.WorkingDirectory))
                projectRoot = projectRoot + @"\" + ecuConfig.OwnerSystemValue.IdeProjectConfigData.WorkingDirectory;

            A2LFilePath = projectRoot;
            MapFilePath = projectRoot;
            // ProjectName is null when there is no owning system or its owner is not a Project.
            ProjectName = ((ecuConfig.OwnerSystemValue?.Owner as torneTec.SystemDesk.Entities.Projects.Project))?.Name;
            ModuleName = (ecuConfig.Owner as torneTec.SystemDesk.Entities.Topology.EcuInstanceValue).Name;
        }

        /// <summary>
        /// Only the exact, case-sensitive names "ECU" and "PROJECT" count. A null identifier falls
        /// through to default and returns false.
        /// </summary>
        private bool IsASAP2KeyWord(string identifier)
        {
            switch (identifier)
            {
                case "ECU":
                case "PROJECT":
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Get A2L export options for the selection of VariableDescription instances
        /// </summary>
        public string[] VariableDescriptions
        {
            // Returns a copy, so callers cannot change the internal name list.
            get { return variableDescritionNames.ToArray(); }
        }

        /// <summary>
        /// Update VariableDescriptions names
        /// </summary>
        /// <param name="newVariableDescriptions">Mapping between variable description objects and qualified name of the corresponding contained elements</param>
        public void UpdateVariableDescriptions(Dictionary<IBaseElement, VariableDescription> newVariableDescriptions)
        {
            // update or add selection
            foreach (IBaseElement key in newVariableDescriptions.Keys)
            {
                // An existing key only gets its value replaced, so its selection state is kept.
                // New keys are added as selected.
                if (variableDescriptions.ContainsKey(key))
                {
                    variableDescriptions[key] = newVariableDescriptions[key];
                }
                else
                {
                    variableDescriptions.Add(key, newVariableDescriptions[key]);

                    string qualifiedName = (string)((INamedEntity)key).QualifiedName;
                    variableDescritionNames.Add(qualifiedName);
                    selectedVariableDescriptions.Add(qualifiedName);
                }
            }

            // remove unused properties
            List<IBaseElement> objectsToRemove = new List<IBaseElement>();
            // Keys to drop are collected first. Removing from a Dictionary while its Keys are
            // being enumerated throws InvalidOperationException.
            foreach (IBaseElement key in variableDescriptions.Keys)
            {
                if (!newVariableDescriptions.ContainsKey(key))
                {
                    objectsToRemove.Add(key);
                }
            }
            foreach (IBaseElement key in objectsToRemove)
            {
                variableDescriptions.Remove(key);
                string qualifiedName = (string)((INamedEntity)key).QualifiedName;
                if (selectedVariableDescriptions.Contains(qualifiedName))
                {
                    selectedVariableDescriptions.Remove(qualifiedName);
                }
                variableDescritionNames.Remove(qualifiedName);
            }
        }

        /// <summary>
        /// Linear search on the full path. The first match wins, and null is returned when nothing
        /// matches.
        /// </summary>
        public KeyValuePair<IBaseElement, VariableDescription>? GetVariableDescriptionKeyValuePair(string qualifedName)
        {
            foreach (KeyValuePair<IBaseElement, VariableDescription> item in variableDescriptions)
            {
                if ((item.Key as INamedEntity).QualifiedName.FullPath.Equals(qualifedName))
                {
                    return item;
                }
            }
            return null;
        }
        /// <summary>
        /// Gives the same result as GetVariableDescriptionKeyValuePair.
        /// </summary>
        public KeyValuePair<IBaseElement, VariableDescription>? GetVariableDescriptionInstance(string qualifedName)
        {
            KeyValuePair<IBaseElement, VariableDescription>? item = GetVariableDescriptionKeyValuePair(qualifedName);
            if (item != null && item.HasValue)
            {
                return item.Value;
            }
            return null;
        }

        /// <summary>
        /// Indicates if a VariableDescription object is to be exported
        /// </summary>
        /// <param name="varDescriptionName"> Name of the VariableDescription instance</param>
        /// <returns>True if export is selected</returns>
        public bool IsVariableDescriptionSelected(string varDescriptionName)
        {
            return selectedVariableDescriptions.Contains(varDescriptionName);
        }

        /// <summary>
        /// Unselect the VariableDescriptions instance
        /// </summary>
        /// <param name="varDescriptionName">Name of the VariableDescription instance</param>
        public void UnselectVariableDescription(string varDescriptionName)
        {
            // Names that are not known are ignored without an error.
            if (variableDescritionNames.Contains(varDescriptionName)
                && selectedVariableDescriptions.Contains(varDescriptionName))
                selectedVariableDescriptions.Remove(varDescriptionName);
        }

        /// <summary>
        /// Select the VariableDescriptions instance
        /// </summary>
        /// <param name="varDescriptionName">Name of the VariableDescription instance</param>
        public void SelectVariableDescription(string varDescriptionName)
        {
            // Names that are not known are ignored, and a name is never added twice.
            if (variableDescritionNames.Contains(varDescriptionName)
                && !selectedVariableDescriptions.Contains(varDescriptionName))
                selectedVariableDescriptions.Add(varDescriptionName);
        }

        #region Generic (Basic) Options

        /// <summary>
        /// Gets the ECU configuration to export
        /// </summary>
        public EcuConfiguration EcuConfiguration
        { get { return ecuConfig; } }

        /// <summary>
        /// Gets or sets the path to write the A2L file
        /// </summary>
        public string A2LFilePath { get; set; }

        /// <summary>
        /// Gets or sets A2L file name
        /// </summary>
        public string A2LFileName { get; set; }

        /// <summary>
        /// Create A2L file from VariableDescription or from template
        /// </summary>
        public ChoiceCreateVariableDescription ChoiceCreateVariableDescription { get; set; }

        /// <summary>
        /// Gets or sets ModuleName. The ingredient field /begin Module is only written, if ModuleName is set.
        /// </summary>
        public string ModuleName { get; set; }

        /// <summary>
        /// Gets or sets ProjectName. The ingredient field /begin Project is only written, if ProjectName is set.
        /// </summary>
        public string ProjectName { get; set; }

        /// <summary>
        /// Gets or sets A2L template file
        /// </summary>
        public string A2LTemplateFile { get; set; }

        /// <summary>
        /// Gets a list of all available map file parsers
        /// </summary>
        public string[] AvailableMapFileParser
        {
            get { return availableMapFileParser.ToArray(); }
        }

        /// <summary>
        /// Gets or sets the map file parser
        /// </summary>
        public string MapFileParser { get; set; }

        /// <summary>
        /// Gets resp. provides the file extension of the file(s) created by the map file parser
        /// </summary>
        /// <returns>The extension, e.g. ".mapX"</returns>
        public string GetMapFileParserFileExtension(string mapFileParser)
        {
            // An unknown parser gives null. A null parser name makes Dictionary.ContainsKey throw
            // ArgumentNullException.
            string result = null;
            if (mapFileParserExtensions.ContainsKey(mapFileParser))
                result = mapFileParserExtensions[mapFileParser];

            return result;
        }

        /// <summary>
        /// Path to the map file
        /// </summary>
        public string MapFilePath { get; set; }

        /// <summary>
        /// Gets or sets the name of the map file (or executable link file) that includes the address information
        /// </summary>
        public string MapFileName { get; set; }

        /// <summary>
        /// Gets or sets if address informations shall be created
        /// </summary>
        public bool CreateAddressInfo { get; set; }

        /// <summary>
        /// Gets or sets if the user is interactive
        /// </summary>
        public bool Interactive { get; set; }

        /// <summary>
        /// Gets a list of all selected VariableDescriptions qualified names
        /// </summary>
        public List<string> SelectedVariableDescriptions
        {
            get
            {
                // Returns a copy, so a caller can change the list without affecting the selection.
                if (selectedVariableDescriptions != null)
                    return new List<string>(selectedVariableDescriptions);
                else
                    return new List<string>();
            }
        }

        #endregion Generic (Basic) Options

        #region Advanced Options

        /// <summary>
        /// Gets the names of the advanced properties (static properties and one enable property per VariableDescription)
        /// </summary>
        public string[] AdvancedProperties
        {
            get 
            {
                // The local list hides the field of the same name, and the field is not touched
                // here. Static options come first, then one "Enable_" + name per description, e.g.
                // "Enable_/Pkg/Vd1".
                List<string> advancedProperties = new List<string>(staticA2lOptions);

                // add additional variable description names
                foreach (string varDescName in variableDescritionNames)
                    advancedProperties.Add("Enable_" + varDescName);

                return advancedProperties.ToArray();
            }
        }

        /// <summary>
        /// Sets a advanced properties
        /// </summary>
        /// <param name="key">Property Name</param>
        /// <param name="value">Property value</param>
        public void SetAdvancedProperty(string key, Object value)
        {
            // Flag keys unbox value to bool and throw on any other type or on null. String keys
            // call ToString, so null throws as well. Unknown keys without the "Enable_" prefix are
            // ignored.
            switch (key)
            {
                case "CreateAddressInfo":
                    CreateAddressInfo = (bool)value;
                    break;
                case "ExportSymbolLink":
                    ExportSymbolLink = (bool)value;
                    break;
                case "ExportByteOrder":
                    ExportByteOrder = (bool)value;
                    break;
                case "ShowDialog":
                    Interactive = (bool)value;
                    break;
                case "MapFileType":
                    // A parser name that is not available is ignored, and the previous parser
                    // stays in effect.
                    if (availableMapFileParser.Contains(value.ToString()))
                        MapFileParser = value.ToString();
                    break;
                case "MapFileName":
                    MapFileName = value.ToString();
                    break;
                case "A2LTemplate":
                    // Setting the template also decides the creation mode. An empty template
                    // switches back to FromSystemDesk, replacing any earlier choice.
                    A2LTemplateFile = value.ToString();
                    if (!String.IsNullOrEmpty(A2LTemplateFile))
                        ChoiceCreateVariableDescription = ChoiceCreateVariableDescription.FromFile;
                    else
                        ChoiceCreateVariableDescription = ChoiceCreateVariableDescription.FromSystemDesk;
                    break;
                case "ProjectName":
                    ProjectName = value.ToString();
                    break;
                case "ModuleName":
                    ModuleName = value.ToString();
                    break;
                default:
                    if (key.StartsWith("Enable_"))
                    {
                        // Example: "Enable_/Pkg/Vd1" selects or unselects "/Pkg/Vd1".
                        string varDescName = key.Substring("Enable_".Length);
                        if ((bool)value)
                            SelectVariableDescription(varDescName);
                        else
                            UnselectVariableDescription(varDescName);
                    }
                    break;
            }
        }

        #endregion Advanced Options

        /// <summary>
        /// Check the parameters of the variable description export options
        /// </summary>
        /// <returns>True if all options are OK</returns>
        public bool Validate()
        {
            // True exactly when ValidateReturnErrorCode reports no errors.
            ValidationError[] Errors = ValidateReturnErrorCode();
            return ((Errors == null) || (Errors.Length == 0));
        }

        /// <summary>
        /// Check the parameters of the variable description export options
        /// </summary>
        /// <returns>ValidationError array</returns>
        public ValidationError[] ValidateReturnErrorCode()
        {
            List<ValidationError> Errors = new List<ValidationError>();

            // Only the empty string is reported here, not null.
            if (A2LFileName == String.Empty)
            {
                Errors.Add(ValidationError.FileNameEmpty);
            }
            // Checks run in order and stop at the first problem, so at most one map file error is
            // reported. File.Exists resolves a relative name against the current directory.
            if (CreateAddressInfo)
            {
                if (string.IsNullOrEmpty(MapFileParser))
                    Errors.Add(ValidationError.MapFileParserEmpty);
                else if (string.IsNullOrEmpty(MapFileName))
                    Errors.Add(ValidationError.MapFileNameEmpty);
                else if (!System.IO.File.Exists(MapFileName))
                    Errors.Add(ValidationError.MapFileNotExists);
            }
            if (this.ChoiceCreateVariableDescription == ChoiceCreateVariableDescription.FromFile)
            {
                if (string.IsNullOrEmpty(A2LTemplateFile))
                    Errors.Add(ValidationError.TemplateFileEmpty);
                else if (!System.IO.File.Exists(A2LTemplateFile))
                    Errors.Add(ValidationError.TemplateFileNotExists);
            }

            // Keyword checks apply only when no template is given. Only then are the names written
            // into the generated PROJECT and MODULE frame.
            if (string.IsNullOrEmpty(A2LTemplateFile))
            {
                if (IsASAP2KeyWord(ModuleName))
                    Errors.Add(ValidationError.ModuleNameAsAsamKeyWord);
                if (IsASAP2KeyWord(ProjectName))
                    Errors.Add(ValidationError.ProjectNameAsAsamKeyWord);
            }

            return Errors.ToArray();
        }

        /// <summary>
        /// Gets or sets if the symbol link should be exported
        /// </summary>
        public bool ExportSymbolLink { get; set; }

        /// <summary>
        /// Gets or sets if the byte order should be exported
        /// </summary>
        public bool ExportByteOrder { get; set; }
    }
}
