/*
 * Wraps a COM variable description database. It opens or creates the database from Variables.dd in
 * the application's temporary variables directory, saves and closes it, and finds, creates,
 * activates and deletes variable descriptions by name or by an SD_ID custom property. Variable
 * path names join a description name and a variable name with '$', and the static helpers build
 * and split them. A2L and SDF files are imported through converter wrappers; a map file is first
 * turned into a CST file, by copying or by a Python parser script run in the interpreter, and its
 * symbols then feed UpdateSymbols, which resolves each variable's address. The constructor must
 * run first, because it captures TORNETEC_ROOT and opens the database that most instance members
 * read.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

using torneTec.SystemDesk.Components.VariableDescriptionServices.Properties;
using torneTec.SystemDesk.Components.VariableDescriptionServices.Messages;
using torneTec.SystemDesk.Core;
using torneTec.SystemDesk.Entities.EntityFoundation.Core;
using torneTec.SystemDesk.Entities.EntityFoundation;
using torneTec.SystemDesk.Entities.SoftwareSystems.SoftwareComponent;
using torneTec.SystemDesk.Entities.SoftwareSystems.Port;
using torneTec.SystemDesk.Entities;
using torneTec.SystemDesk.Entities.SmartEdit;
using torneTec.SystemDesk.Entities.SoftwareSystems.DataType;
using torneTec.SystemDesk.Components.Pool;
using torneTec.SystemDesk.Components.ProjectManager;
using torneTec.SystemDesk.Components.Interpreter;
using torneTec.SystemDesk.Components.BarKeeper;
using torneTec.SystemDesk.Core.MessageHelper;
using torneTec.Common.BasicVarDesc;
using torneTec.Common.VDConverterManager;
using torneTec.Common.A2LVDConverter.dll;
using torneTec.Common.SDFVDConverter;
using torneTec.CmnDSMapFileServicesLib5;

namespace torneTec.SystemDesk.Components.VariableDescriptionServices.Internal
{
    internal partial class DataBaseWrapper
    {
        /// <summary>
        /// The directory where the binary generic variables description files are stored.
        /// </summary>
        public static string VariablesDDTempDir
        {
            // The temporary directory is application-wide and takes no project argument, unlike
            // the persistent directory below, which is resolved per project path.
            get { return torneTec.SystemDesk.Core.EnvironmentManager.GetApplicationTemporaryVariablesDir().ToString(); }
        }

        /// <summary>
        /// The persistent directory where the binary generic variables description files are stored.
        /// </summary>
        public static string GetVariablesDDPersistantDir(string projectPath)
        {
            return torneTec.SystemDesk.Core.EnvironmentManager.GetApplicationPersistentVariablesDir(projectPath).ToString();
        }

        /// <summary>
        /// The path name of the main generic variables description file Variables.dd.
        /// </summary>
        public static string MainVariablesDDTempPath
        {
            // Joined with a literal backslash, so the result is always a Windows path ending in
            // Variables.dd.
            get { return DataBaseWrapper.VariablesDDTempDir + "\\" + VariablesFile; }
        }

        /// <summary>
        /// The name of the main generic variables description file Variables.dd.
        /// </summary>
        public static string VariablesFile
        {
            get { return "Variables.dd"; }
        }

        /// <summary>
        /// Computes the name of the variable description for a given ECU Configuration.
        /// If the ECU Configuration is null the name is empty.
        /// Otherwise, the name of the variable description is the ECU Configuration ID.
        /// </summary>
        /// <param name="ecuConfiguration">The ECU Configuration</param>
        /// <returns>The name of the variable description for a given ECU Configuration</returns>
        internal static string GetVariableDescriptionName(IEntityId ecuConfiguration)
        {
            // A null configuration yields the empty string, which callers then use as a lookup key
            // into the database.
            string varDescName = string.Empty;
            if (ecuConfiguration != null)
            {
                varDescName = ecuConfiguration.Id.ToString();
            }
            return varDescName;
        }

        /// <summary>
        /// Builds a display label: the name of the nearest owning atomic software component value
        /// or type, or "All" if none is found, followed by a related file name in parentheses, for
        /// example "Engine (ecu.a2l)".
        /// </summary>
        internal static string GetVariableDescriptionRootName(IBaseElement entity, VariableDescription varDesc)
        {
            string varDescRootName = "All";

            // Find the root AUTOSAR SoftwareComponentValue or SoftwareComponentType
            for (INamedEntity parent = entity as INamedEntity; parent != null; parent = parent.Owner as INamedEntity)
            {
                // Walks up the Owner chain and stops at the first ancestor of either atomic
                // component kind; the value is tested before the type at each level.
                AtomicSoftwareComponentValue scv = parent as AtomicSoftwareComponentValue;
                if (scv != null)
                {
                    varDescRootName = scv.Name;
                    break;
                }
                AtomicSoftwareComponentType sct = parent as AtomicSoftwareComponentType;
                if (sct != null)
                {
                    varDescRootName = sct.Name;
                    break;
                }
            }

            if (varDesc != null && varDesc.RelatedFiles != null)
            {
                // With exactly one related file, that file's name is used whatever its type; with
                // several, only the first file whose FileType is exactly "sdf" (case-sensitive) is
                // shown, and if none matches, nothing is appended.
                if (varDesc.RelatedFiles.Count == 1)
                {
                    string path = varDesc.RelatedFiles[0].FilePathName;
                    varDescRootName += " (" + System.IO.Path.GetFileName(path) + ")";
                }
                else
                {
                    foreach (RelatedFile relatedFile in varDesc.RelatedFiles)
                    {
                        if(relatedFile.FileType == "sdf")
                        {
                            string path = relatedFile.FilePathName;
                            varDescRootName += " (" + System.IO.Path.GetFileName(path) + ")";
                            break;
                        }
                    }
                }

            }
            return varDescRootName;
        }

        /// <summary>
        /// Computes the name of the variable description for a variable path name
        /// </summary>
        /// <param name="variablePathName">The path name of a variable</param>
        /// <returns>The ECU Configuration ID</returns>
        internal static string GetVariableDescriptionName(string variablePathName)
        {
            string varDescriptionName;

            // Splits at the first '$', so "1234$speed" gives "1234". A path with no '$' makes
            // IndexOf return -1, and Substring(0, -1) then throws ArgumentOutOfRangeException.
            int pFound = variablePathName.IndexOf("$");

            varDescriptionName = variablePathName.Substring(0, pFound);

            return varDescriptionName;
        }

        /// <summary>
        /// Returns everything after the first '$', so "1234$a$b" gives "a$b". With no '$', pFound +
        /// 1 is 0 and the whole string comes back unchanged.
        /// </summary>
        internal static string GetVariableName(string variablePathName)
        {
            string variableName;

            int pFound = variablePathName.IndexOf("$");

            variableName = variablePathName.Substring(pFound + 1);

            return variableName;
        }

        /// <summary>
        /// Gets the ECU Configuration ID of a variable description
        /// </summary>
        /// <param name="varDesc">The variable description</param>
        /// <returns>The ECU Configuration ID</returns>
        internal static string GetEcuConfigurationId(VariableDescription varDesc)
        {
            string ecuConfigurationId = string.Empty;

            if (varDesc != null)
            {
                string[] items = { "$" };
                // RemoveEmptyEntries skips empty pieces, so a name such as "$abc" yields "abc"
                // rather than an empty ID. A null varDesc leaves the result empty.
                ecuConfigurationId = varDesc.Information.Name.Split(items, StringSplitOptions.RemoveEmptyEntries)[0];
            }

            return ecuConfigurationId;
        }

        /// <summary>
        /// Creates a variable path name
        /// </summary>
        /// <param name="variable">The variable</param>
        /// <returns>The path name</returns>
        internal static string CreateVariablePathName(IVDVariable variable)
        {
            // Produces "<description name>$<variable name>", the form that
            // GetVariableDescriptionName(string) and GetVariableName split apart again; a null
            // variable gives the empty string.
            string pathName = "";
            if (variable != null)
            {
                pathName = variable.VariableDescription.Information.Name;
                pathName += "$";
                pathName += variable.Name;
            }
            return pathName;
        }

        /// <summary>
        /// Prepends the variable description binaries directory and Bin\Common\Bin to this
        /// process's Path so that libraries there are found ahead of other copies. Each call
        /// prepends them again.
        /// </summary>
        internal static void SetEnviromentVariables()
        {
            string pathEnvVariable = Environment.GetEnvironmentVariable("Path");
            // Resulting form: "<root><DSVarDescPath>\;<root>\Bin\Common\Bin\;<previous Path>".
            string newPath = torneTec.SystemDesk.Core.EnvironmentManager.ApplicationRoot
                + VariableDescriptionServices.Properties.Resources.DSVarDescPath 
                + @"\;"
                + torneTec.SystemDesk.Core.EnvironmentManager.ApplicationRoot + @"\Bin\Common\Bin\;"
                + pathEnvVariable;
            Environment.SetEnvironmentVariable("Path", newPath);
        }

        /// <summary>
        /// Creates the database wrapper
        /// </summary>
        /// <param name="interpreter">A reference to the interpreter</param>
        public DataBaseWrapper(IPythonInterpreter interpreter)
        {
            // The order matters: the original TORNETEC_ROOT is captured before anything can switch
            // it, and the database is opened last.
            this.interpreter = interpreter;
            GetEnviromentVariables();
            CreateOrGetDatabase();
        }

        /// <summary>
        /// Null until CreateOrGetDatabase succeeds and again after Close; most instance members
        /// check it before use.
        /// </summary>
        private Database database;
        private DatabaseManager databaseManager;
        private string systemDeskExeDir = string.Empty;
        private string torneTec_ROOT = string.Empty;
        /// <summary>
        /// Python interpreter used to load map file parser scripts and evaluate their Name,
        /// Extensions and wrapper calls.
        /// </summary>
        private IPythonInterpreter interpreter;

        /// <summary>
        /// Maps a parser script file name to the parser's display name; the built-in "CST" entry is
        /// keyed by the empty string.
        /// </summary>
        private Dictionary<string, string> mapFileParsers = new Dictionary<string, string>();
        /// <summary>
        /// Maps a parser display name to the extension text the script reports, with "CST" mapped
        /// to ".cst".
        /// </summary>
        private Dictionary<string, string> mapFileParserFileExtensions = new Dictionary<string, string>();
        public string[] MapFileParserNames
        {
            get
            {
                // Rebuilds the parser tables on every read, which re-imports every parser script
                // through the interpreter.
                LoadMapFileParsers();

                List<string> result = new List<string>();

                foreach (string fileName in mapFileParsers.Values)
                {
                    result.Add(fileName);
                }

                return result.ToArray();
            }
        }

        public Dictionary<string, string> MapFileParserFileExtensions
        {
            get
            {
                // Also reloads before returning, so the dictionary handed out is the live field,
                // cleared and refilled on the next load.
                LoadMapFileParsers();

                return mapFileParserFileExtensions;
            }
        }

        private string MapFileParserDirectory
        {
            get
            {
                // Parser scripts are expected in TargetModules\MapFileParser under the application
                // root; the trailing backslash lets file names be appended directly.
                string path = EnvironmentManager.ApplicationRoot;
                path += "\\TargetModules\\MapFileParser\\";
                return path;
            }
        }

        private string MapFileParserWrapperPath
        {
            get
            {
                return MapFileParserDirectory + MapFileParserWrapperFileName;
            }
        }

        private string MapFileParserWrapperFileName
        {
            get
            {
                return "MapFileParserWrapper.py";
            }
        }

        private string MapFileParserWrapperName
        {
            get
            {
                // Strips ".py" to get the Python module name used as the prefix in the evaluated
                // command, here "MapFileParserWrapper".
                return MapFileParserWrapperFileName.Replace(".py", "");
            }
        }

        public IVDUserData UserData
        {
            get
            {
                // Null when the database is closed or does not implement IVDUserData.
                return database as IVDUserData;
            }
        }
        /// <summary>
        /// Creates or gets the database
        /// </summary>
        /// <returns>The database</returns>
        public Database CreateOrGetDatabase()
        {
            try
            {
                // The manager is created once and reused; Close clears it, so the next call builds
                // a new one.
                if (databaseManager == null)
                {
                    databaseManager = new DatabaseManagerClass();
                }

                // An existing temporary Variables.dd is reopened so earlier content is kept;
                // otherwise a new empty database of the DD type is created and only written to
                // disk by Save.
                if (File.Exists(MainVariablesDDTempPath))
                {
                    database = databaseManager.CreateDatabase(VDDatabaseTypeConstants.VD_DATABASETYPE_DD);
                    if (database != null)
                    {
                        database.Open(MainVariablesDDTempPath);
                    }
                }
                else
                {
                    database = databaseManager.CreateDatabase(VDDatabaseTypeConstants.VD_DATABASETYPE_DD);
                }
            }
            catch (System.Runtime.InteropServices.COMException)
            {
                // A COM failure is shown to the user instead of being thrown, and the method then
                // returns whatever the database field holds, which may be null.
                MessageForwarder.SubmitDisplay(new ErrConnectToDataRawMessage());
            }


            return database;
        }

        /// <summary>
        /// Gets the enviroment variables to use this in the import and export methods
        /// </summary>
        private void GetEnviromentVariables()
        {
            // Stores the value present when the wrapper is built so SwitchTornetecRoot can restore
            // it later; if the variable is unset, the stored value is null.
            torneTec_ROOT = Environment.GetEnvironmentVariable("TORNETEC_ROOT");
        }

        /// <summary>
        /// deletes all obsolete Variable Description
        /// </summary>
        /// <param name="poolProject">The actual pool project</param>
        public void DataBaseCleanUp(VariableDescriptionServicesPart services, IPoolProject poolProject, VariableBrowserManager variableBrowserManager)
        {
            // Keeps every variable description whose SD_ID is still referenced by internal
            // behaviour entities, by their values or by a variable browser entity, and deletes the
            // rest. Any exception is reported as a converter message and stops the cleanup.
            try
            {
                //remove all variable description and keep the user selection
                if (VariableDescriptions.Count > 0)
                {
                    // Both predefined queries are expected to return IDs as strings; the 'as
                    // string' cast turns any other item into null, which is then added to the list
                    // like any ID.
                    ICollection variablenPoolIdFromInternalBehaviourEntities = poolProject.RunOQLQuery(PredefinedOQLQueries.GetVariablenPoolIdFromInternalBehaviourEntities, null);
                    ICollection variablenPoolIdFromInternalBehaviourEntityValues = poolProject.RunOQLQuery(PredefinedOQLQueries.GetVariablenPoolIdFromInternalBehaviourEntityValues, null);

                    List<string> variableIsUsed = new List<string>();

                    foreach (object item in variablenPoolIdFromInternalBehaviourEntities)
                    {
                        string variableId = item as string;
                        if (!variableIsUsed.Contains(variableId))
                        {
                            variableIsUsed.Add(variableId);

                        }

                    }

                    foreach (object item in variablenPoolIdFromInternalBehaviourEntityValues)
                    {
                        string variableId = item as string;
                        if (!variableIsUsed.Contains(variableId))
                        {
                            variableIsUsed.Add(variableId);

                        }
                    }

                    // IDs chosen in the variable browser count as used, so descriptions the user
                    // picked there survive even if no entity refers to them.
                    if (variableBrowserManager != null && variableBrowserManager.VariableBrowserEntities != null)
                    {
                        foreach (VariableBrowserEntity entity in variableBrowserManager.VariableBrowserEntities.Values)
                        {
                            if (entity.PoolIds != null)
                            {
                                foreach (string variableId in entity.PoolIds)
                                {
                                    if (!variableIsUsed.Contains(variableId))
                                    {
                                        variableIsUsed.Add(variableId);
                                    }
                                }
                            }
                        }
                    }

                    List<VariableDescription> varDescs = new List<VariableDescription>();
                    foreach (VariableDescription varDesc in VariableDescriptions)
                    {
                        // Descriptions without an SD_ID give an empty ID and are never deleted
                        // here.
                        string varDescId = GetVariableDescriptionId(varDesc);
                        if(!string.IsNullOrEmpty(varDescId))
                        {
                            if (!variableIsUsed.Contains(varDescId)
                                    && !varDescs.Contains(varDesc))
                            {
                                varDescs.Add(varDesc);
                            }
                        }
                    }

                    // Deletion happens in a second pass so the database collection is not changed
                    // while it is being enumerated.
                    foreach (VariableDescription varDesc in varDescs)
                    {
                        varDesc.Delete();
                    }
                }
            }
            catch (Exception ex)
            {
                new ErrConverterUnknownMessage(ex.Message).Submit();
            }

        }

        /// <summary>
        /// switch the TORNETEC_ROOT enviroment variable between the application's own Bin directory and its original value
        /// </summary>
        /// <param name="toUseTheDsDDImportExport">true to use the application's own DsDD import and export</param>
        private void SwitchTornetecRoot(bool toUseTheDsDDImportExport)
        {
            if (toUseTheDsDDImportExport)//to use the torneTec own export
            {
                // Passing true points TORNETEC_ROOT at the application's own Bin directory; false
                // puts back the value captured in the constructor. Setting a null value removes
                // the variable from the process environment.
                Environment.SetEnvironmentVariable("TORNETEC_ROOT", (EnvironmentManager.ApplicationRoot + @"\Bin"));
            }
            else
            {
                Environment.SetEnvironmentVariable("TORNETEC_ROOT", torneTec_ROOT);
            }
        }

        /// <summary>
        /// save the main database
        /// </summary>
        public void Save()
        {
            if (database == null)
                return;

            FileInfo dDFileInfo = new FileInfo(MainVariablesDDTempPath);
            // A new file is written straight away; an existing file first has its read-only flag
            // cleared, and the save only happens if the flag is off afterwards.
            if (!dDFileInfo.Exists)
            {
                database.Save(MainVariablesDDTempPath);
            }
            else
            {
                if (dDFileInfo.IsReadOnly)
                    dDFileInfo.IsReadOnly = false;

                if (!dDFileInfo.IsReadOnly)
                    database.Save(MainVariablesDDTempPath);
            }
        }

        /// <summary>
        /// close the actual database and also release the lock
        /// </summary>
        public void Close()
        {
            // Any exception from Close is swallowed; in that case the fields stay set, because the
            // lines that clear them come after the call.
            try
            {
                if (database != null)
                {
                    database.Close();
                    database = null;
                    databaseManager = null;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Removes a variable description
        /// </summary>
        /// <param name="varDesc">The variable description</param>
        public void Remove(VariableDescription varDesc)
        {
            if (database != null)
            {
                // Compares by reference and removes only the first match by index; an object not
                // held by the database is ignored.
                for (int i = 0; i < database.VariableDescriptions.Count; i++)
                {
                    if (database.VariableDescriptions[i] == varDesc)
                    {
                        string variableDescriptionName = database.VariableDescriptions[i].Information.Name;
                        database.VariableDescriptions.Remove(i);
                        break;
                    }
                }
            }
        }


        /// <summary>
        /// Checks the variable description based on the ECU Configuration is already loaded in VDS database
        /// </summary>
        /// <param name="ecuConfiguration">The ECU Configuration</param>
        public bool IsVariableDescriptionAvailable(IEntityId ecuConfiguration)
        {
            if (database != null)
            {
                // The name comes from the configuration ID; the name indexer's null result is what
                // signals that no description is loaded.
                string variableDescriptionName = GetVariableDescriptionName(ecuConfiguration);

                VariableDescription varDesc = database.VariableDescriptions[variableDescriptionName];
                if (varDesc != null)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Gives the description a stable identity in its SD_ID custom property, creating a new
        /// GUID string only when the property name is not yet present, and returns the stored or
        /// new value.
        /// </summary>
        public string SetVariableDescriptionIdIfNotExist(VariableDescription variableDescription)
        {
            string variableDescriptionIdResult = string.Empty;

            string variableDescriptionName = variableDescription.Information.Name;

            // Find returns a negative index when no custom property named SD_ID exists.
            int customPropertyIndex = (variableDescription as IVDUserData).CustomPropertyNames.Find("SD_ID");
            if (customPropertyIndex < 0)
            {
                variableDescriptionIdResult = System.Guid.NewGuid().ToString();
                (variableDescription as IVDUserData).SetCustomProperty("SD_ID", variableDescriptionIdResult);
            }
            else
            {
                object result = (variableDescription as IVDUserData).GetCustomProperty("SD_ID");
                variableDescriptionIdResult = result.ToString();
            }

            return variableDescriptionIdResult;
        }

        /// <summary>
        /// Reads SD_ID without creating it; null input or a missing property gives the empty
        /// string, which DataBaseCleanUp treats as not deletable.
        /// </summary>
        public string GetVariableDescriptionId(VariableDescription variableDescription)
        {
            string variableDescriptionIdResult = string.Empty;

            if (variableDescription != null)
            {
                object result = (variableDescription as IVDUserData).GetCustomProperty("SD_ID");
                if (result != null)
                {
                    variableDescriptionIdResult = result.ToString();
                }
            }

            return variableDescriptionIdResult;
        }

        /// <summary>
        /// Linear search through all descriptions for the first whose SD_ID string equals the
        /// argument exactly; returns null if none matches. It needs the database to be open, as it
        /// reads database.VariableDescriptions without a null check.
        /// </summary>
        public VariableDescription GetVariableDescriptionById(string searchedVarDescId)
        {
            VariableDescription result = null;
            foreach (VariableDescription varDesc in database.VariableDescriptions)
            {
                IVDUserData userData = varDesc as IVDUserData;
                object customProperty = userData.GetCustomProperty("SD_ID");
                if (customProperty != null)
                {
                    string varDescId = customProperty.ToString();

                    if (varDescId.Equals(searchedVarDescId))
                    {
                        result = varDesc;
                        break;
                    }
                }

            }
            return result;
        }

        /// <summary>
        /// Gets or creates a variable description
        /// </summary>
        /// <param name="variableDescriptionName">The name of the variable description</param>
        /// <param name="createNew">determines if a new variable description should be created</param>
        /// <returns>The variable description</returns>
        public VariableDescription GetVariableDescription(string variableDescriptionName, bool createNew)
        {
            VariableDescription variableDescription = null;

            try
            {
                if (database != null)
                {
                    // The indexer is used as a lookup by name that yields null when nothing
                    // matches.
                    variableDescription = database.VariableDescriptions[variableDescriptionName];
                    if (variableDescription != null)
                    {
                        // To force a fresh description, the existing one is renamed to the empty
                        // string so its name is free for the new one; it stays in the database.
                        if (createNew)
                        {
                            variableDescription.Information.Name = "";
                            variableDescription = null;
                        }
                    }
                    if (variableDescription == null)
                    {
                        VariableDescription varDesc = new VariableDescriptionClass();

                        varDesc.Information.Name = variableDescriptionName;
                        // New descriptions get Intel byte order, the current Windows user as
                        // creator and the name repeated as the description text.
                        varDesc.Information.GlobalByteOrder = VDByteOrderConstants.VD_BYTEORDER_INTEL;
                        varDesc.Information.CreatorName = Environment.UserName;
                        varDesc.Information.Description = variableDescriptionName;

                        // The object returned by Add is kept rather than the local instance, so
                        // later calls act on the copy held by the database.
                        variableDescription = database.VariableDescriptions.Add(varDesc);
                    }
                    // Both found and new descriptions are activated if inactive; a failed
                    // activation is only shown to the user and the description is still returned.
                    if (variableDescription != null && variableDescription.Active == VDActiveStateConstants.VD_INACTIVE)
                    {
                        try
                        {
                            variableDescription.Activate();
                        }
                        catch
                        {
                            MessageForwarder.SubmitDisplay(new ErrVariableDescriptionActivateMessage(variableDescription.Information.Name));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any other failure is reported and the method returns whatever was assigned
                // before the exception, possibly null.
                new ErrConverterUnknownMessage(ex.Message).Submit();
            }
            return variableDescription;
        }

        /// <summary>
        /// Gets the variable descriptions of the database
        /// </summary>
        public VariableDescriptions VariableDescriptions
        {
            get
            {
                // Returns null while no database is open, so callers must check before counting or
                // enumerating.
                if (database != null)
                    return this.database.VariableDescriptions;
                else
                    return null;
            }
        }

        /// <summary>
        /// Imports an A2L file
        /// </summary>
        /// <param name="varDescs">The variable descriptions of the database</param>
        /// <param name="fileName">The file name of the A2L file</param>
        /// <param name="progressbar">IProgressBar</param>
        /// <param name="statusText">ITextStrip</param>
        /// <returns>The imported variable description</returns>
        internal VariableDescription ImportA2LFIle(VariableDescriptions varDescs, string fileName, IProgressBar progressbar, ITextStrip statusText)
        {
            // Returns the first imported description on success, or null, after which the partial
            // results are removed and the converter is flushed.
            VariableDescription resultVariableDescription = null;

            IVDImportConverter converter = new torneTec.Common.A2LVDConverter.dll.VDImportConverterClass();
            VDA2LImportOptionsClass options = new VDA2LImportOptionsClass();
            // The A2L converter is run with English as its import language.
            options.Language = "ENG";

            ImportConverterWrapper wrapper = new ImportConverterWrapper(varDescs, converter, options, fileName, progressbar, statusText);
            bool importResult = wrapper.Import(true);
            if (importResult
                && wrapper.ImportedVariableDescriptions != null
                && wrapper.ImportedVariableDescriptions.Count > 0)
            {
                resultVariableDescription = wrapper.ImportedVariableDescriptions[0];
            }
            else
            {
                try
                {
                    if (wrapper.ImportedVariableDescriptions != null)
                    {
                        // Removal runs from the last index down so the indices still to be visited
                        // stay valid after each Remove.
                        for (int i = wrapper.ImportedVariableDescriptions.Count - 1; i >= 0; i--)
                        {
                            wrapper.ImportedVariableDescriptions[i].Delete();
                            wrapper.ImportedVariableDescriptions.Remove(i);
                        }
                    }

                    // A minimal A2L file with an empty project and module is written to a random
                    // name in the system temp directory and then imported, so that the next
                    // converter run reads this file instead of the one just used.
                    string emptyFile = System.IO.Path.GetTempPath() + System.IO.Path.GetRandomFileName() + ".a2l";
                    TextWriter writer = new StreamWriter(emptyFile);
                    writer.WriteLine(@"/begin  PROJECT Flush """"");
                    writer.WriteLine(@"     /begin  MODULE CleanUp """"");
                    writer.WriteLine(@"     /end  MODULE");
                    writer.WriteLine(@"/end  PROJECT");
                    writer.Close();

                    //a2l reader of the dll must free the a2l file in the last converter run -> use a new converter
                    converter = new torneTec.Common.A2LVDConverter.dll.VDImportConverterClass();
                    options = new VDA2LImportOptionsClass();
                    options.Language = "ENG";
                    wrapper = new ImportConverterWrapper(varDescs, converter, options, emptyFile, null, null);
                    // The flush import gets no progress bar or status text, and its result is
                    // ignored; the temp file is deleted right after.
                    wrapper.Import(false);
                    if (System.IO.File.Exists(emptyFile)) System.IO.File.Delete(emptyFile);

                    // Whatever the flush import added to the database is deleted again, so only
                    // the failed import's absence remains.
                    if (wrapper.ImportedVariableDescriptions != null)
                    {
                        for (int i = wrapper.ImportedVariableDescriptions.Count - 1; i >= 0; i--)
                        {
                            wrapper.ImportedVariableDescriptions[i].Delete();
                            wrapper.ImportedVariableDescriptions.Remove(i);
                        }
                    }
                }
                catch
                {
                }
            }
            return resultVariableDescription;
        }

        /// <summary>
        /// Works like the A2L import but without cleanup: on failure it returns null and leaves any
        /// partly imported descriptions in place.
        /// </summary>
        internal VariableDescription ImportSDFFIle(VariableDescriptions varDescs, string fileName, IProgressBar progressbar, ITextStrip statusText)
        {
            VariableDescription resultVariableDescription = null;

            IVDImportConverter converter = new torneTec.Common.SDFVDConverter.VDImportConverterClass();
            VDSDFImportOptionsClass options = new VDSDFImportOptionsClass();
            options.Language = "ENG";

            ImportConverterWrapper wrapper = new ImportConverterWrapper(varDescs, converter, options, fileName, progressbar, statusText);
            bool importResult = wrapper.Import(true);
            if (importResult
                && wrapper.ImportedVariableDescriptions != null
                && wrapper.ImportedVariableDescriptions.Count > 0)
            {
                resultVariableDescription = wrapper.ImportedVariableDescriptions[0];
            }
            return resultVariableDescription;
        }
        /// <summary>
        /// Wraps the text in double quotes without escaping any quotes inside it.
        /// </summary>
        private static string Quote(string text)
        {
            return "\"" + text + "\"";
        }
        /// <summary>
        /// Each backslash becomes four in the command text; a Python u"..." literal reads each pair
        /// as one escaped backslash, so "C:\a" reaches the script as "C:\\a".
        /// </summary>
        private static string MakePath(string text)
        {
            return text.Replace("\\", "\\\\\\\\");
        }
        /// <summary>
        /// Produces the CST file at tmpCstFileName. The "CST" parser means the map file is already
        /// in that format and is copied over any existing file; any other name runs its script
        /// through the Python wrapper.
        /// </summary>
        private bool CreateCSTFile(string mapFileName, string mapFileParserName, string tmpCstFileName)
        {
            bool result = false;
            if (mapFileParserName.Equals("CST", StringComparison.InvariantCulture))
            {
                File.Copy(mapFileName, tmpCstFileName, true);
                result = true;
            }
            else
            {
                try
                {
                    interpreter.ImportScript(MapFileParserWrapperPath);

                    // An unknown parser name maps to the empty file name, which leaves just the
                    // parser directory as the path.
                    string mapFileParserPathName = MapFileParserDirectory + GetMapFileParserFileName(mapFileParserName);

                    // Builds a call such as
                    // MapFileParserWrapper.MapFileParserWrapper(u"...parser.py",u"...map",u"...tmp")
                    // with the three paths escaped as above.
                    string cmd = MapFileParserWrapperName + ".MapFileParserWrapper(u"
                        + Quote(MakePath(mapFileParserPathName))
                        + @",u"
                        + Quote(MakePath(mapFileName))
                        + @",u"
                        + Quote(MakePath(tmpCstFileName))
                        + @")";

                    // The script result must be a bool; any exception, including a failed cast,
                    // counts as a failed conversion.
                    result = (bool)interpreter.Eval(cmd);
                }
                catch
                {
                    result = false;
                }
            }
            return result;
        }
        /// <summary>
        /// Imports a map file
        /// </summary>
        /// <param name="varDesc">The variable description to save the symbol table</param>
        /// <param name="mapFileName">The name of the map file</param>
        internal bool ImportMapFile(VariableDescription varDesc, string mapFileName, string mapFileParserName, out SubmittedMessageAdapter message)
        {
            // Returns true only when the parsed CST file gave at least one symbol. The out message
            // is the last one submitted, starting with the started notice and replaced by the
            // error or the result.
            bool success = false;

            bool imported = false;
            string unprocessedCstFilePathName = string.Empty;

            message = new InfoMapFileParserStartedMessage(mapFileName, mapFileParserName).Submit();
            // A random file name in the application's local temp folder receives the converted CST
            // data and is deleted at the end whatever the outcome.
            string tmpCstFileName = torneTec.SystemDesk.Core.EnvironmentManager.ApplicationLocalTempPath + "\\" + Path.GetRandomFileName();

            success = CreateCSTFile(mapFileName, mapFileParserName, tmpCstFileName);
            if (!success)
            {
                // The map file path is encoded as a "url" link parameter so the error message can
                // point at the file.
                string urlEncoded = torneTec.SystemDesk.Core.MessageForwarder.EncodeParameterLinkInfo("url", mapFileName);
                message = new ErrMapFileParsingFailedMessage(mapFileName, urlEncoded).Submit();
            }
            else
            {
                try
                {
                    //remove all old symboltables with same name
                    foreach (SymbolTable symTable in varDesc.SymbolTables)
                    {
                        // Old tables are matched by name, which is the map file path, so importing
                        // the same map file again replaces its symbols rather than adding a second
                        // table.
                        if (symTable.Name == mapFileName)
                        {
                            symTable.Delete();
                        }
                    }

                    {
                        SymbolTable mapFileSymbolTable = new SymbolTableClass();
                        mapFileSymbolTable.Name = mapFileName;
                        // The table returned by Add is kept, so the parser fills the symbol
                        // collection held by the description.
                        mapFileSymbolTable = varDesc.SymbolTables.Add(mapFileSymbolTable);

                        DsCSTFileParser parser = GetCstFileParser();
                        if (parser != null)
                        {
                            // The parser may report a file of lines it did not process; that file
                            // is removed below.
                            parser.Import(tmpCstFileName, mapFileSymbolTable.Symbols, ref unprocessedCstFilePathName);

                            if (mapFileSymbolTable.Symbols.Count > 0)
                            {
                                message = new InfoMapFileParserFinishedMessage(mapFileSymbolTable.Symbols.Count.ToString()).Submit();
                                imported = true;
                            }
                            else
                            {
                                // A parse that yields no symbols leaves the new empty table in
                                // place and reports that the parser did not match the file.
                                message = new ErrMapFileParserNotMatchMessage().Submit();
                            }
                        }
                    }
                }
                catch (System.Runtime.InteropServices.COMException ex)
                {
                    // Only COM exceptions are caught and reported here; other exceptions leave the
                    // method before the temp files are removed.
                    new ErrConverterUnknownMessage(ex.Message).Submit();
                }
            }

            if (System.IO.File.Exists(tmpCstFileName))
            {
                try
                {
                    System.IO.File.Delete(tmpCstFileName);
                }
                catch { }
            }

            // The path stays empty when the parser reports nothing, and File.Exists returns false
            // for an empty path, so the delete is skipped.
            if (System.IO.File.Exists(unprocessedCstFilePathName))
            {
                try
                {
                    System.IO.File.Delete(unprocessedCstFilePathName);
                }
                catch { }
            }

            return imported;
        }

        /// <summary>
        /// Rewrites the address info of every variable in the description. With doAddressUpdate,
        /// symbols are looked up in the symbol table whose PathName equals mapFile; without it,
        /// only symbol names and formulas are refreshed and addresses are set to 0. A summary with
        /// per-variable warnings is submitted only in the update case.
        /// </summary>
        public void UpdateSymbols(bool doAddressUpdate, VariableDescription varDesc, string mapFile = null, Dictionary<TargetTypeKind, TargetType> targetTypes = null)
        {
            SymbolTable mapFileSymbolTable = null;

            RawMessage updateMessages = new InfoUpdatingAddressInfoMessage();
            if (doAddressUpdate)
            {
                foreach (SymbolTable symTable in varDesc.SymbolTables)
                {
                    // If no table matches, mapFileSymbolTable stays null; the lookup in the inner
                    // try then throws, the empty catch absorbs it, and the fallback lookup by
                    // variable name is skipped.
                    if (symTable.PathName == mapFile)
                    {
                        mapFileSymbolTable = symTable;
                        break;
                    }
                }
            }

            int staticSymbolFoundCounter = 0;
            int dynamicVariableCounter = 0;

            List<RawMessage> unsolvableMessages = new List<RawMessage>();
            foreach (IVDVariable var in varDesc.Variables)
            {
                // Counts every entry, including nulls and variables that later fail, so it is the
                // total of the "found X of Y" summary.
                dynamicVariableCounter++;
                try
                {
                    if (var != null)
                    {
                        string supportinginfo = string.Empty;
                        Symbol symbol = null;
                        string symbolName = string.Empty;
                        IVDVariableAddressInfo addrInfo = var.AddressInfo;

                        try
                        {
                            if (addrInfo != null)
                            {
                                // TypeInfo holds the type information used for offset and formula
                                // calculation; when it is absent the variable keeps a plain symbol
                                // name.
                                supportinginfo = (string)(var as IVDUserData).GetCustomProperty("TypeInfo");

                                symbolName = (string)addrInfo.SymbolNameSafe;
                                if (!string.IsNullOrEmpty(symbolName))
                                {
                                    char[] delemiter = { '/' };
                                    // Only the last '/' segment of the stored symbol name is
                                    // looked up, so "Module/Task/speed" is searched as "speed".
                                    string[] parts = var.AddressInfo.SymbolName.Split(delemiter);
                                    symbolName = parts[parts.Length - 1];
                                    if (doAddressUpdate)
                                    {
                                        symbol = mapFileSymbolTable.GetSymbol(symbolName);
                                    }
                                }
                            }
                        }
                        catch { }
                        finally
                        {
                            // The finally block supplies the fallback even when the lookup threw:
                            // in update mode the variable's own name is tried as a symbol,
                            // otherwise the variable name becomes the symbol name if none was
                            // stored.
                            if (symbol == null)
                            {
                                if (doAddressUpdate)
                                {
                                    symbol = mapFileSymbolTable != null ? mapFileSymbolTable.GetSymbol(var.Name) : null;
                                    if (symbol != null)
                                    {
                                        symbolName = var.Name;
                                    }
                                }
                                else
                                {
                                    if (string.IsNullOrEmpty(symbolName))
                                    {
                                        symbolName = var.Name;
                                    }
                                }

                            }
                        }
                        // With target types given, the type information is recalculated and, if a
                        // marked element is found, its offset is written to the address info
                        // before the address is computed.
                        if (supportinginfo != null && targetTypes != null)
                        {
                            supportinginfo = VariableCalculation.CalculateAdressInfo(supportinginfo, targetTypes);
                            uint offset;
                            if (VariableCalculation.GetOffsetOfMarkedElement(supportinginfo, out offset))
                            {
                                var.AddressInfo.AddressOffset = (int)offset;
                            }
                        }
                        if (symbol != null)
                        {
                            staticSymbolFoundCounter++;
                            var.AddressInfo.SymbolName = null;
                            var.AddressInfo.Address = symbol.Address;
                            // When an offset is set, the address is the symbol address plus that
                            // offset, for example 0x1000 + 8 = 0x1008; otherwise it is the plain
                            // symbol address.
                            if (addrInfo.AddressOffsetSafe != null)
                            {
                                var.AddressInfo.Address = symbol.Address + var.AddressInfo.AddressOffset;
                            }
                            // The stored symbol name becomes the generated address formula when
                            // type information exists, else the resolved short symbol name.
                            var.AddressInfo.SymbolName = supportinginfo != null ? VariableCalculation.GenerateAdressFormula(supportinginfo) : symbolName;
                        }
                        else
                        {
                            var.AddressInfo.SymbolName = null;
                            // An unresolved variable gets address 0; in update mode it is also
                            // listed as a warning under the summary message.
                            var.AddressInfo.Address = 0;

                            var.AddressInfo.SymbolName = supportinginfo != null ? VariableCalculation.GenerateAdressFormula(supportinginfo) : symbolName;
                            if (doAddressUpdate)
                            {
                                unsolvableMessages.Add(new WarAddressInformationUncompletedMessage(var.Name, symbolName));
                            }
                        }
                    }
                }
                catch
                { }
            }
            if (doAddressUpdate)
            {
                // This log path string is built but not passed to any message.
                string message = EnvironmentManager.ApplicationData + "\\SystemDesk.log";
                RawMessage addressUpdateMessage = new InfoAddressUpdateMessage(staticSymbolFoundCounter.ToString(), dynamicVariableCounter.ToString());
                foreach (RawMessage msg in unsolvableMessages)
                {
                    addressUpdateMessage.AddChild(msg);
                }
                updateMessages.AddChild(addressUpdateMessage);
                updateMessages.Submit();
            }
        }

        /// <summary>
        /// Reverse lookup from display name to script file name. "CST" gives the empty key, and an
        /// unknown name also gives the empty string. The tables are loaded only when empty, which
        /// they never are after a load, as "CST" is always added.
        /// </summary>
        public string GetMapFileParserFileName(string mapFileParserName)
        {
            if (mapFileParsers.Count == 0)
            {
                LoadMapFileParsers();
            }
            foreach (KeyValuePair<string, string> item in mapFileParsers)
            {
                if (item.Value == mapFileParserName)
                {
                    return item.Key;
                }
            }

            return string.Empty;
        }

        private void LoadMapFileParsers()
        {
            // Rebuilds both tables from scratch: the built-in "CST" entry first, then one entry
            // per usable .py script in the parser directory.
            mapFileParsers.Clear();
            mapFileParserFileExtensions.Clear();
            mapFileParsers.Add("", "CST");
            mapFileParserFileExtensions.Add("CST", ".cst");

            if (Directory.Exists(MapFileParserDirectory))
            {
                DirectoryInfo directory = new DirectoryInfo(MapFileParserDirectory);
                FileInfo[] parserFiles = directory.GetFiles("*.py");

                foreach (FileInfo file in parserFiles)
                {
                    try
                    {
                        // The wrapper, the package init file and Constants.py are helpers and not
                        // parsers, so they are skipped.
                        if (file.Name != MapFileParserWrapperFileName
                                && file.Name != "__init__.py"
                                && file.Name != "Constants.py")
                        {
                            interpreter.ImportScript(file.FullName);

                            // The module name is the file name without its extension, so "Foo.py"
                            // is queried as Foo.Name and Foo.Extensions.
                            string nameCmd = file.Name.Replace(file.Extension, "") + ".Name";
                            string mapFileParserName = (string)interpreter.Eval(nameCmd);

                            // The first script to report a given display name wins, and a script
                            // calling itself "CST" is ignored because that name is already
                            // registered.
                            if (!mapFileParserFileExtensions.ContainsKey(mapFileParserName))
                            {
                                mapFileParsers.Add(file.Name, mapFileParserName);

                                string extensionsCmd = file.Name.Replace(file.Extension, "") + ".Extensions";
                                // Extensions is read as the single string the script provides.
                                string mapFileParserExtensions = (string)interpreter.Eval(extensionsCmd);

                                // Any exception while importing or querying one script is
                                // swallowed and only that script is left out; if it fails after
                                // its name was registered, the name has no extension entry.
                                mapFileParserFileExtensions.Add(mapFileParserName, mapFileParserExtensions);
                            }
                        }
                    }
                    catch
                    {

                    }
                }
            }
        }
    }
}
