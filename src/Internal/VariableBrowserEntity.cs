/*
 * Tracks one variable browser window for a model element and keeps that window in step with the
 * element's variable pools. Construction computes the pool ids, opens the window through the
 * manager and subscribes to deletion and property-change notifications on the element and on its
 * owner. Update compares a new pool set with the stored ids regardless of order, then either
 * refreshes the window or deletes it when no pools remain. Property changes can retitle, reload or
 * close the window. The close handler asks the manager to drop its entry for the element, and
 * Delete closes the window and unsubscribes from the element events.
 */
using System;
using System.Collections.Generic;
using torneTec.Common.BasicVarDesc;
using torneTec.SystemDesk.ComponentFoundation.Managers;
using torneTec.SystemDesk.Entities.EcuConfigurations;
using torneTec.SystemDesk.Entities.EntityFoundation;
using torneTec.SystemDesk.Entities.EntityFoundation.Core;
using torneTec.SystemDesk.Entities.SoftwareSystems.SoftwareComponent;
using torneTec.SystemDesk.Entities.EntityFoundation.TypedElements;
using torneTec.SystemDesk.Usability.Docking;
using System.ComponentModel;
using torneTec.SystemDesk.Components.VariableDescriptionServices.Internal.VariableBrowser;
using torneTec.SystemDesk.Components.VariableDescriptionServices.Messages;
using System.Windows.Forms;

namespace torneTec.SystemDesk.Components.VariableDescriptionServices.Internal
{
    [CLSCompliant(false)]
    internal class VariableBrowserEntity
    {
        /// <summary>
        /// Pools keyed by element. The values are handed to the browser control on every refresh,
        /// and their ids make up poolIds.
        /// </summary>
        private Dictionary<IBaseElement, VariableDescription> varPools;
        private VariableDescriptionServicesPart services;
        private DataBaseWrapper dataBaseWrapper;
        private VariableBrowserManager vbManager;
        private IBaseElement baseElement;
        /// <summary>
        /// The owner is stored at registration so that unregisterEvents detaches from the same
        /// object even if baseElement.Owner changes later.
        /// </summary>
        private IBaseElement registeredOwner;
        private IWindow browser;
        private List<string> poolIds;
        /// <summary>
        /// The handler delegates are kept in fields so that the same instances can be removed again
        /// with -=.
        /// </summary>
        private EventHandler tableItemDeletedEvent;
        private EventHandler variableBrowserWindowClosed;
        private PropertyChangedEventHandler nameChangedEvent;

        public IWindow Browser
        {
            get
            {
                return browser;
            }
            set
            {
                browser = value;
            }
        }

        /// <summary>
        /// The corresponding base element.
        /// </summary>
        public IBaseElement BaseElement
        {
            get
            {
                return baseElement;
            }
        }

        ///<summary>
        ///The poolIds.
        ///</summary>
        public List<string> PoolIds
        {
            get { return poolIds; }
        }

        /// <summary>
        /// The assignments must come first, because getPoolIds needs dataBaseWrapper and
        /// createBrowser reads varPools. Events are registered only once the window exists.
        /// </summary>
        internal VariableBrowserEntity(VariableDescriptionServicesPart services, DataBaseWrapper dataBaseWrapper, VariableBrowserManager vbManager, IBaseElement baseElement, Dictionary<IBaseElement, VariableDescription> varPools)
        {
            this.services = services;
            this.dataBaseWrapper = dataBaseWrapper;
            this.vbManager = vbManager;
            this.baseElement = baseElement;
            this.varPools = varPools;
            this.poolIds = getPoolIds(varPools);
            createBrowser();
            registerEvents();
        }

        /// <summary>
        /// Pools whose id is null or empty are skipped, so the result can be shorter than
        /// varPools.Count. For example, three pools with one empty id give two ids.
        /// </summary>
        private List<string> getPoolIds(Dictionary<IBaseElement, VariableDescription> varPools)
        {
            List<string> poolIds = new List<string>();
            string poolId;
            foreach (VariableDescription varPool in varPools.Values)
            {
                poolId = dataBaseWrapper.GetVariableDescriptionId(varPool);
                if (!string.IsNullOrEmpty(poolId))
                {
                    poolIds.Add(poolId);
                }
            }
            return poolIds;
        }
        /// <summary>
        /// Returns true only when the ids changed and none remain, in which case Delete has already
        /// closed the window and unsubscribed. If the ids match, varPools is not replaced and the
        /// window is not refreshed.
        /// </summary>
        public bool Update(Dictionary<IBaseElement, VariableDescription> varPools)
        {
            bool resetBrowser = false;
            bool result = false;
            List<string> newPoolIds = getPoolIds(varPools);
            if (newPoolIds.Count != poolIds.Count)
            {
                poolIds = newPoolIds;
                resetBrowser = true;
            }
            else
            {
                // Sorting both lists makes the comparison independent of order, and it also
                // reorders the stored poolIds in place. For example, stored {"B","A"} and new
                // {"A","B"} both become {"A","B"}, so there is no reset and the result is false.
                newPoolIds.Sort();
                poolIds.Sort();
                for (int i = 0; i < poolIds.Count; i++)
                {
                    if (newPoolIds[i] != poolIds[i])
                    {
                        poolIds = newPoolIds;
                        resetBrowser = true;
                        break;
                    }
                }
            }
            if (resetBrowser)
            { //the var pool has changed, delete or refresh the browser
                // The new dictionary is kept only when the id set differs.
                this.varPools = varPools;
                result = poolIds.Count == 0;
                if (result)
                    Delete();
                else if (browser != null)
                {
                    // The caption is rebuilt from the element before the control reloads the new
                    // pools.
                    browser.Caption = VariableBrowserManager.CreateCaptionNameForBrowser(this.baseElement);
                    (browser.Content.Controls[0] as VariableBrowser.VariableBrowserControl).UpdateBrowser(varPools);
                }
            }
            return result;
        }

        /// <summary>
        /// After the window has been closed, browser is null, so a new window is created from the
        /// current varPools. Otherwise the existing window is brought to the front.
        /// </summary>
        public void ShowBrowser()
        {
            if (browser == null)
            {
                createBrowser();
            }
            else
            {
                this.browser.BringToFront();
            }
        }

        private void createBrowser()
        {
            string captionName = VariableBrowserManager.CreateCaptionNameForBrowser(this.baseElement);
            browser = vbManager.CreateVariableBrowserWindow(this.baseElement, varPools, captionName);
            // Any time the browser is closed so should be the variable browser window
            variableBrowserWindowClosed = new EventHandler(BrowserWindowClosed);
            browser.MdiWindowClosed += variableBrowserWindowClosed;
        }

        /// <summary>
        /// Detaches itself from the window before asking the manager to delete the element's entry.
        /// Setting browser to null lets ShowBrowser create a fresh window later.
        /// </summary>
        public void BrowserWindowClosed(object sender, EventArgs eventArgs)
        {
            if (variableBrowserWindowClosed != null)
            {
                browser.MdiWindowClosed -= variableBrowserWindowClosed;
                vbManager.Delete(this.BaseElement);
            }
            browser = null;
        }

        /// <summary>
        /// Handles element deletion by only closing the window. Unsubscribing from the element
        /// events happens in Delete.
        /// </summary>
        private void deletedEventHandler(object sender, EventArgs e)
        {
            if (browser != null)
            { //automatically delete the browser
                browser.Close();
            }
        }

        /// <summary>
        /// One handler serves both the element and its owner, so sender may be either of them. ecu
        /// is null unless the element is an ECU configuration.
        /// </summary>
        private void propertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                EcuConfiguration ecu = this.baseElement as EcuConfiguration;
                // For an ECU only the caption changes, while other elements also get the control
                // refreshed with the stored pools.
                if (e.PropertyName == "Name")
                {
                    if (browser != null)
                    {
                        string name = VariableBrowserManager.CreateCaptionNameForBrowser(this.baseElement);
                        if (ecu != null)
                        {
                            browser.Caption = name;
                        }
                        else
                        {
                            browser.Caption = name;
                            (browser.Content.Controls[0] as VariableBrowser.VariableBrowserControl).UpdateBrowser(varPools);
                        }
                    }
                }
                // Reloads the pools for the ECU from the services and replaces poolIds directly,
                // without the comparison Update makes. If no ids remain the window is closed,
                // otherwise the control is refreshed.
                if (e.PropertyName == "BswConnectionAffectorChange" || e.PropertyName == "RunnableMappingAffectorChange") // ECU Configuration changed ...
                {
                    if (browser != null && ecu != null)
                    {
                        varPools = this.services.GetInternalBehaviorVarDescDic(ecu);
                        this.poolIds = this.getPoolIds(varPools);
                        if (this.poolIds.Count == 0)
                        {
                            if (browser != null)
                            {
                                browser.Close();
                            }
                        }
                        else
                        {
                            (browser.Content.Controls[0] as VariableBrowser.VariableBrowserControl).UpdateBrowser(varPools);
                        }
                    }
                }
                // A component value whose library link becomes Detached closes the window.
                if (e.PropertyName == "LibraryLinkStatus" && sender is AtomicSoftwareComponentValue)
                {
                    AtomicSoftwareComponentValue aswcvalue = sender as AtomicSoftwareComponentValue;
                    if (((SynchronizableValueElement) aswcvalue).LibraryLinkStatus == LibraryLinkStatusEnum.Detached)
                    {
                        if (browser != null)
                        {
                            browser.Close();
                        }
                    }
                }
                // A component value whose library element link is cleared to null also closes the
                // window.
                if (e.PropertyName == "LibraryElementLink" && sender is AtomicSoftwareComponentValue)
                {
                    AtomicSoftwareComponentValue aswcvalue = sender as AtomicSoftwareComponentValue;
                    if (((SynchronizableValueElement) aswcvalue).LibraryElementLink == null)
                    {
                        vbManager.GetBrowser(this.baseElement);
                        if (browser != null)
                        {
                            browser.Close();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure while handling a change is reported as a message instead of
                // propagating back to the object that raised the event.
                new ErrConverterUnknownMessage(ex.Message).Submit();
            }
        }

        /// <summary>
        /// With a null baseElement nothing is subscribed and the handler fields stay null.
        /// </summary>
        private void registerEvents()
        {
            if (baseElement != null)
            {
                nameChangedEvent = new PropertyChangedEventHandler(this.propertyChanged);
                tableItemDeletedEvent = new EventHandler(this.deletedEventHandler);
                baseElement.NotifyDeleted += tableItemDeletedEvent;
                baseElement.PropertyChanged += nameChangedEvent;
                registeredOwner = baseElement.Owner;
                if (registeredOwner != null)
                {
                    registeredOwner.PropertyChanged += nameChangedEvent;
                }
            }
        }

        /// <summary>
        /// The null checks mirror registerEvents, so calling this without a prior registration does
        /// nothing.
        /// </summary>
        private void unregisterEvents()
        {
            if (baseElement != null)
            {
                if (tableItemDeletedEvent != null)
                {
                    baseElement.NotifyDeleted -= tableItemDeletedEvent;
                }
                if (nameChangedEvent != null)
                {
                    baseElement.PropertyChanged -= nameChangedEvent;
                    if (registeredOwner != null)
                    {
                        registeredOwner.PropertyChanged -= nameChangedEvent;
                    }
                }
            }
        }

        /// <summary>
        /// Closes the window first, then detaches from the element and owner notifications so that
        /// later changes no longer reach this entity.
        /// </summary>
        public void Delete()
        {
            if (this.browser != null)
            {
                this.browser.Close();
            }
            this.unregisterEvents();
        }
    }
}
