/*
 * Holds one included part that does the variable description work, offers it as the
 * IVariableDescriptionServices service, and gives it the GUI, project, Python and pool services it
 * needs. While a project is open, the part's database lives in a temporary directory. On open,
 * that directory is cleared and refilled from the project's persistence directory before the part
 * boots. On save, the database is saved and its non-journal files are copied back. On close, the
 * part shuts down and the temporary directory is deleted.
 */
using System.IO;
using torneTec.SystemDesk.ComponentFoundation;
using torneTec.SystemDesk.Components.Pool;
using torneTec.SystemDesk.Components.VariableDescriptionServices.Internal;
using torneTec.SystemDesk.Components.VariableDescriptionServices.Properties;
using torneTec.SystemDesk.Core;
using torneTec.SystemDesk.Entities.EntityFoundation.Core;
using torneTec.SystemDesk.Entities.EntityFoundation.TypedElements;
using torneTec.SystemDesk.Entities.Projects;
using torneTec.SystemDesk.Entities.SoftwareSystems.InternalBehaviour;
using torneTec.Common.BasicVarDesc;
using torneTec.SystemDesk.Entities.EcuConfigurations;

namespace torneTec.SystemDesk.Components
{
    public class VariableDescriptionServicesComponent : ComponentBase
    {
        #region Component members
        /// <summary>
        /// Provided port; ConnectProvidedInternal registers the part on it.
        /// </summary>
        private MultiPort ppVariableDescriptionServices;
        /// <summary>
        /// Required ports; ConnectRequiredInternal reads services from them, and RpProjectManager
        /// reads this one on every access.
        /// </summary>
        private MultiPort rpGuiServices;
        private MultiPort rpProjectServices;
        private MultiPort rpPythonServices;
        private MultiPort rpPersistenceServices;

        /// <summary>
        /// Null until CreateParts runs, which is why PrepareToStartImpl and ProjectClosingInternal
        /// check it first.
        /// </summary>
        private VariableDescriptionServicesPart variableDescriptionServicesPart;
        #endregion Component members

        #region ComponentBase overrides
        /// <summary>
        /// The base runs first, then the part's GUI setup. The environment and resource path steps
        /// run even when the part is null.
        /// </summary>
        protected override void PrepareToStartImpl()
        {
            // call the base
            base.PrepareToStartImpl();

            // do custom things for prepare-to-start
            if (variableDescriptionServicesPart != null)
            {
                variableDescriptionServicesPart.CreateGuiCommands();

                variableDescriptionServicesPart.RegisterContextMenu();

                variableDescriptionServicesPart.CreateProgressBar();
                variableDescriptionServicesPart.CreateStatusText();
            }

            DataBaseWrapper.SetEnviromentVariables();

            //add resource path
            MessageForwarder.AddResourcePath(EnvironmentManager.ApplicationRoot + Resources.DSVarDescPath);
        }
        #endregion ComponentBase overrides

        #region Event handlers
        #region Private helper properties
        /// <summary>
        /// Looked up again on each access rather than cached; the "as" cast yields null if the port
        /// has no IProjectManager.
        /// </summary>
        private IProjectManager RpProjectManager
        {
            get
            {
                return rpProjectServices.GetService(typeof(IProjectManager)) as IProjectManager;
            }
        }

        /// <summary>
        /// Built from the active project's project file, so it is only usable while a project is
        /// active.
        /// </summary>
        private string VariablesDDPersistantDir
        {
            get
            {
                return DataBaseWrapper.GetVariablesDDPersistantDir(RpProjectManager.Projects.Active.ProjectFile);
            }
        }
        #endregion Private helper properties

        #region Persistency
        private bool IsNewProject()
        {
            // check if there are software systems
            if (RpProjectManager.Projects.Active.SystemValues.Count > 0)
            {
                return false;
            }

            return true;
        }
        #endregion Persistency
        /// <summary>
        /// Only saves the database in the temporary directory; unlike ProjectSavedInternal, nothing
        /// is copied to the persistence directory.
        /// </summary>
        protected override void ProjectAutosavingInternal()
        {
            if (variableDescriptionServicesPart.DataBaseWrapper != null)
            {
                //persist db
                variableDescriptionServicesPart.DataBaseWrapper.Save();
            }
        }

        protected override void ProjectSavedInternal()
        {
            if (variableDescriptionServicesPart.DataBaseWrapper != null)
            {
                // Runs before Save, so anything it writes to the database is part of this save.
                variableDescriptionServicesPart.HandleEcuConfigToVarDescMapping(false);

                variableDescriptionServicesPart.DataBaseWrapper.Save();
                                
                //copy db file to persistence directory
                string[] files = Helpers.Directory_GetFiles(DataBaseWrapper.VariablesDDTempDir);
                foreach (string file in files)
                {
                    // Journal files are left out: for example, "x.db" is copied but "x.db-journal"
                    // is not.
                    if (!file.EndsWith("-journal"))
                    {
                        string dbName = Helpers.File_Name(file);
                        // Overwrite is true, so the persisted copy is replaced. Files that exist
                        // only in the persistence directory are left as they are.
                        Helpers.File_Copy(DataBaseWrapper.VariablesDDTempDir + "/" + dbName, VariablesDDPersistantDir + "/" + dbName, true);
                    }
                }
            }
        }

        /// <summary>
        /// The order matters: clear the temporary directory, copy the persisted files into it, then
        /// Boot, so the part starts on this project's files only.
        /// </summary>
        protected override void ProjectOpenedInternal()
        {
            // cleanup the temporary directory
            if (Directory.Exists(DataBaseWrapper.VariablesDDTempDir))
            {
                // Removes leftovers from an earlier session so they cannot mix with this project's
                // files.
                Helpers.Directory_Delete(DataBaseWrapper.VariablesDDTempDir);
            }

            if (Directory.Exists(VariablesDDPersistantDir))
            {
                //copy db and journal file from persistence directory
                string[] files = Helpers.Directory_GetFiles(VariablesDDPersistantDir);
                // Unlike saving, every file is copied here, journal files included.
                foreach (string file in files)
                {
                    string dbName = Helpers.File_Name(file);
                    Helpers.File_Copy(VariablesDDPersistantDir + "/" + dbName, DataBaseWrapper.VariablesDDTempDir + "/" + dbName, true);

                    FileInfo fi = new FileInfo(DataBaseWrapper.VariablesDDTempDir + "/" + dbName);
                    // The copy may keep the read-only attribute of the persisted file; clearing it
                    // lets the temporary copy be written.
                    fi.IsReadOnly = false;
                }
            }

            variableDescriptionServicesPart.Boot(); 
        }

        protected override void ProjectClosingInternal()
        {
            if (variableDescriptionServicesPart != null)
            {
                // shutdown data base
                variableDescriptionServicesPart.Shutdown();

                // cleanup the temporary directory
                if (Directory.Exists(DataBaseWrapper.VariablesDDTempDir))
                {
                    Helpers.Directory_Delete(DataBaseWrapper.VariablesDDTempDir);
                }

                System.GC.Collect();
            }
        }
        #endregion Event handlers

        #region ComponentBase
        
        protected override void ConnectProvidedInternal()
        {
            // The part itself is the service object handed to consumers.
            ppVariableDescriptionServices.AddService(typeof(IVariableDescriptionServices), variableDescriptionServicesPart);
        }
        
        /// <summary>
        /// Each "as" cast leaves the part's reference null if the port does not supply that
        /// service.
        /// </summary>
        protected override void ConnectRequiredInternal()
        {
            // basic part (always needed now)
            variableDescriptionServicesPart.RpBarKeeper = rpGuiServices.GetService(typeof(IBarKeeper)) as IBarKeeper;
            variableDescriptionServicesPart.RpProjectManager = rpProjectServices.GetService(typeof(IProjectManager)) as IProjectManager;
            variableDescriptionServicesPart.RpPythonInterpreter = rpPythonServices.GetService(typeof(IPythonInterpreter)) as IPythonInterpreter;
            variableDescriptionServicesPart.RpPoolProject = rpPersistenceServices.GetService(typeof(torneTec.SystemDesk.Components.Pool.IPoolComponent)) as IPoolProject;
        }

        /// <summary>
        /// Required ports are described by an interface name string; the provided port is described
        /// by its Type.
        /// </summary>
        protected override void CreateMultiPorts()
        {
            // required ports
            rpGuiServices         = this.CreateMultiPort("rpGuiServices", this.GetType().Name, "IGuiServices");
            rpProjectServices     = this.CreateMultiPort("rpProjectServices", this.GetType().Name, "IProjectServices");
            rpPythonServices      = this.CreateMultiPort("rpPythonServices", this.GetType().Name, "IPythonInterpreter");
            rpPersistenceServices = this.CreateMultiPort("rpPersistenceServices", this.GetType().Name, "IPersistenceServices");              

            // provided ports
            ppVariableDescriptionServices = this.CreateMultiPort("ppVariableDescriptionServices", this.GetType().Name, typeof(IVariableDescriptionServices));
        }
        
        protected override void CreateParts()
        {
            // own service part(s)
            this.variableDescriptionServicesPart = this.CreateIncludedComponentPart<VariableDescriptionServicesPart>();
        }

        /// <summary>
        /// Read-only access to the ports; each is null until CreateMultiPorts has run.
        /// </summary>
        public MultiPort PpVariableDescriptionServices
        {
            get { return ppVariableDescriptionServices; }
        }

        public MultiPort RpGuiServices
        {
            get { return rpGuiServices; }
        }

        public MultiPort RpProjectServices
        {
            get { return rpProjectServices; }
        }

        public MultiPort RpPythonServices
        {
            get { return rpPythonServices; }
        }

        public MultiPort RpPersistenceServices
        {
            get { return rpPersistenceServices; }
        }
        #endregion ComponentBase
    }
}
