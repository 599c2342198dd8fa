using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using torneTec.SystemDesk.Components.VariableDescriptionServices.Messages;
using torneTec.SystemDesk.Components.VariableDescriptionServices.Properties;
using torneTec.SystemDesk.Entities.EcuConfigurations;
using torneTec.SystemDesk.Entities.EntityFoundation.Core;
using torneTec.SystemDesk.Entities.Projects;
using torneTec.SystemDesk.Entities.SoftwareSystems;
using torneTec.SystemDesk.Entities.SoftwareSystems.InternalBehaviour;
using torneTec.SystemDesk.Entities.Topology;
using torneTec.Common.BasicVarDesc;
using torneTec.SystemDesk.Components.VariableDescriptionServices.Internal.VariableBrowser;

namespace torneTec.SystemDesk.Components.VariableDescriptionServices.Internal
{
    internal class VariableBrowserManager
    {
        private VariableDescriptionServicesPart services;
        /// <summary>
        /// Holds at most one browser per element. Keys are ECU configurations or internal
        /// behaviours.
        /// </summary>
        private Dictionary<IBaseElement, VariableBrowserEntity> variableBrowser; //blackbox+swc browser
        private IBarKeeper barKeeper;
        private DataBaseWrapper dataBaseWrapper;
        private int variableBrowserWindowIndex;
        
        /// <summary>
        /// Returns the list of all variable browser entities.
        /// </summary>
        internal Dictionary<IBaseElement, VariableBrowserEntity> VariableBrowserEntities
        {
            get
            {
                return variableBrowser;
            }
        }


        internal VariableBrowserManager(VariableDescriptionServicesPart services, DataBaseWrapper dataBaseWrapper, IBarKeeper barKeeper)
        {
            this.services = services;
            this.dataBaseWrapper = dataBaseWrapper;
            this.barKeeper = barKeeper;

            variableBrowser = new Dictionary<IBaseElement, VariableBrowserEntity>();
        }

        public static string CreateCaptionNameForBrowser(IBaseElement entity)
        {
            string s = null;

            // Walks up the owner chain until it reaches a Project or an owner that is not an
            // INamedEntity. The Project itself is excluded. SoftwareSystem, LibraryFolder and
            // TopologyValue levels are skipped unless they are also a ProjectLibrary. Example:
            // library "Lib" > folder "F" > element "C" gives "Lib\C".
            for (INamedEntity namedEnt = entity as INamedEntity; namedEnt != null && !(namedEnt is Project); namedEnt = namedEnt.Owner as INamedEntity)
            {
                if (namedEnt is ProjectLibrary
                 || (!(namedEnt is SoftwareSystem)
                 && !(namedEnt is LibraryFolder)
                 && !(namedEnt is TopologyValue)))
                {
                    if (s == null)
                    {
                        s = namedEnt.Name;
                    }
                    else
                    {
                        s = namedEnt.Name + "\\" + s;
                    }
                }
            }

            // Null when the entity is not named, is a Project, or every level was skipped.
            return s;
        }

        /// <summary>
        /// Creates a unique name for the variable description data base window.
        /// </summary>
        /// <returns>The unique window name.</returns>
        private string CreateUniqueVariableDescriptionBrowserWindowName()
        {
            // The index only grows, so each call within this manager yields a new name:
            // "VariableDescriptionBrowser0", "VariableDescriptionBrowser1", and so on.
            string candidate = "VariableDescriptionBrowser" + variableBrowserWindowIndex;
            variableBrowserWindowIndex++;
            return candidate;
        }

        /// <summary>
        /// Creates the window for the variable browser.
        /// </summary>
        /// <param name="ownerEntity">The entity the browser belongs to.</param>
        /// <param name="varPools">The variable descriptions shown in the browser.</param>
        /// <param name="name">The window caption.</param>
        /// <returns>The reference to the new window.</returns>
        public IWindow CreateVariableBrowserWindow(IBaseElement ownerEntity, Dictionary<IBaseElement, VariableDescription> varPools, string name)
        {
            IWindow window = null;
            // Returns null when there is no bar keeper, no window list or application window, or
            // no variable pools to show.
            if (barKeeper != null
                && barKeeper.Windows != null
                && barKeeper.ApplicationWindow != null
                && varPools != null
                && varPools.Count > 0)
            {
                // create the control which should be added to the window
                Control variableBrowserControl = new VariableBrowser.VariableBrowserControl(ownerEntity, varPools);

                if (variableBrowserControl != null)
                {
                    // create the new window
                    window = barKeeper.Windows.Create(CreateUniqueVariableDescriptionBrowserWindowName(), name, DockingState.Document, false);
                    if (window != null)
                    {
                        variableBrowserControl.Dock = DockStyle.Fill;

                        // set the window icon and content
                        window.WindowIcon = Icon.FromHandle(Resources.VariableBrowserIcon.GetHicon());
                        // The window is only made visible when the control could be placed in its
                        // content.
                        if (window.Content != null && window.Content.Controls != null)
                        {
                            window.Content.Controls.Add(variableBrowserControl);
                            
                            //needed because otherwise window won't be shown
                            window.Visible = true;
                        }
                    }
                }
            }

            return window;
        }

        /// <summary>
        /// Shows the variable browser for a given ECU configuration. If not yet created the browser window will be newly be created.
        /// Use this to open the variable browser on an ECU configuration element.
        /// </summary>
        /// <param name="ecuConfig">The ECU configuration.</param>
        public void ShowVariableBrowserEcu(EcuConfiguration ecuConfig, Dictionary<IBaseElement, VariableDescription> varPools)
        {
            // Any failure, including a null key reaching the dictionary, is reported as a message
            // instead of propagating to the caller.
            try
            {
                if (ecuConfig != null && varPools != null)
                {
                    // The browser is reused if one exists, and the varPools passed in are then
                    // ignored.
                    VariableBrowserEntity entity = this.GetBrowser(ecuConfig);
                    if (entity == null)
                    {
                        entity = new VariableBrowserEntity(services, dataBaseWrapper, this, ecuConfig, varPools);
                        variableBrowser.Add(ecuConfig, entity);
                    }
                    // show variable browser
                    if (entity != null)
                    {
                        entity.ShowBrowser();
                    }
                }
            }
            catch (Exception ex)
            {
                (new ErrConverterUnknownMessage(ex.Message)).Submit();
            }
        }

        /// <summary>
        /// Shows the variable browser for a given internal behavior element. If not yet created the browser window will be newly be created.
        /// </summary>
        /// <param name="internalBehavoir">The internal behavior element.</param>
        public void ShowVariableBrowserIb(BaseElement internalBehavoir, VariableDescription varDesc)
        {
            try
            {
                // check first if we use a link in a software system (use then link!)
                InternalBehaviourEntityValue internalBeh = internalBehavoir as InternalBehaviourEntityValue;
                // A linked behaviour is keyed by its library element, so all links to one library
                // behaviour share a single browser.
                if (internalBeh != null && internalBeh.LibraryLinkStatus == torneTec.SystemDesk.Entities.EntityFoundation.TypedElements.LibraryLinkStatusEnum.Linked)
                {
                    internalBehavoir = internalBeh.LibraryElementLink;
                }

                // The browser is reused if one exists, and varDesc is then ignored. It is only
                // used when a new browser is built.
                VariableBrowserEntity entity = this.GetBrowser(internalBehavoir);
                if (entity == null)
                {
                    Dictionary<IBaseElement, VariableDescription> selectedVarDescs = new Dictionary<IBaseElement, VariableDescription>(1);
                    selectedVarDescs.Add(internalBehavoir, varDesc);
                    entity = new VariableBrowserEntity(services, dataBaseWrapper, this, internalBehavoir, selectedVarDescs);
                    variableBrowser.Add(internalBehavoir, entity);
                }
                // show variable browser
                if (entity != null)
                {
                    entity.ShowBrowser();
                }
            }
            catch (Exception ex)
            {
                (new ErrConverterUnknownMessage(ex.Message)).Submit();
            }
        }

        /// <summary>
        /// Returns the variable browser for a given entity.
        /// </summary>
        /// <param name="internalBehavoir"></param>
        /// <returns></returns>
        public VariableBrowserEntity GetBrowser(IBaseElement internalBehavoir)
        {
            VariableBrowserEntity entity = null;
            // Returns null for an unknown element. A null key throws.
            variableBrowser.TryGetValue(internalBehavoir, out entity);
            return entity;
        }

        public void Delete(IBaseElement baseElement)
        {
            // Removing an element without a browser does nothing.
            if (variableBrowser.ContainsKey(baseElement))
            {
                variableBrowser.Remove(baseElement);
            }
        }

        internal void Update(IBaseElement entityId, VariableDescription varDesc)
        {
            // Elements without an open browser get none created here. A null key makes ContainsKey
            // throw.
            if (variableBrowser.ContainsKey(entityId))
            {
                Dictionary<IBaseElement, VariableDescription> selectedVarDescs = new Dictionary<IBaseElement, VariableDescription>(1);
                selectedVarDescs.Add(entityId, varDesc);
                // A true result means the browser has nothing left to show, so it is dropped from
                // the map. Showing the same element later builds a new one.
                bool deletable = variableBrowser[entityId].Update(selectedVarDescs);
                if (deletable)
                {
                    variableBrowser.Remove(entityId);
                }
            }
            //if behavior was changed then we have to update ecu configs too
            if (entityId is InternalBehaviourEntityValue)
            {
                // Iterates a copy of the keys, so the dictionary can change while ECU
                // configuration browsers update without breaking the enumeration.
                foreach (BaseElement entity in new List<IBaseElement>(variableBrowser.Keys))
                {
                    EcuConfiguration ecuConfig = entity as EcuConfiguration;
                    if (ecuConfig != null)
                    {
                        Dictionary<IBaseElement, VariableDescription> pools = services.GetInternalBehaviorVarDescDic(ecuConfig);
                        variableBrowser[entity].Update(pools);
                    }
                }
            }
        }
    }
}
