/*
 * Shows the variables of one block group from a variable description in a virtual, detail-style
 * list and lets the user sort them by column header, drag a variable out, and resize columns that
 * are remembered in the settings. InitializeVariableListView must run first: it builds the columns
 * and image list, creates the group variable cache and the item cache, sets the virtual list size
 * and only then attaches the event handlers. UpdateListView and SelectedBlockGroupChanged later
 * swap the group or pool and reset the virtual size. Rows are built on demand in
 * OnRetrieveVirtualItem and kept in a cache keyed by the variable's unique name, so sorting or
 * switching group can reuse already built rows.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using torneTec.SystemDesk.Entities.EntityFoundation.Core;
using torneTec.SystemDesk.Entities.EntityFoundation;
using torneTec.SystemDesk.Entities.EcuConfigurations;
using torneTec.SystemDesk.Entities.SoftwareSystems.SoftwareComponent;
using torneTec.SystemDesk.Entities.SoftwareSystems.InternalBehaviour;
using torneTec.SystemDesk.DialogFoundation.Controls;
using torneTec.Common.BasicVarDesc;
using torneTec.Common.MergedInterop;
using torneTec.Common.VDSortServices;
using torneTec.SystemDesk.Components.VariableDescriptionServices.Properties;


namespace torneTec.SystemDesk.Components.VariableDescriptionServices.Internal
{
    public class VariableListView : ListViewBaseControl
    {
        #region Fields

        /// <summary>
        /// Element that owns the shown pools; OnMouseDown walks up from it to find the name of the
        /// variable description put into the drag data.
        /// </summary>
        private IBaseElement ownerEntity;

        /// <summary>
        /// Rows already built by OnRetrieveVirtualItem, keyed by the variable's unique name rather
        /// than by list index, so a row stays valid after the cache is re-sorted or the group
        /// changes.
        /// </summary>
        private Dictionary<string, ListViewItem> listViewItemCache;
        /// <summary>
        /// Column index to current sort direction, created on the first header click and filled per
        /// column on its first click.
        /// </summary>
        private Dictionary<int, VDSortDirection> headerSortOrder;
        /// <summary>
        /// Holds the variables of the current group in display order; its indexer supplies rows by
        /// virtual index and its Sort method reorders them.
        /// </summary>
        private GroupVariableCache variableCache;

        private ColumnHeader columnHeaderVariableType;
        private ColumnHeader columnHeaderVariableName;
        private ColumnHeader columnHeaderDescription;
        private ColumnHeader columnHeaderGroups;
        private ColumnHeader columnHeaderPath;
        private ColumnHeader columnHeaderUnit;
        private ColumnHeader columnHeaderType;
        private ColumnHeader columnHeaderAddress;
        private ColumnHeader columnHeaderOffset;
        private ColumnHeader columnHeaderSymbol;
        private ColumnHeader columnHeaderDisplayIdentifier;

        private IContainer components;

        /// <summary>
        /// Type captions for each variable type; the same resource strings are used as keys in the
        /// small image list, so a caption also selects the row icon.
        /// </summary>
        private readonly Dictionary<VDVariableTypeConstants, string> typeStrings = new Dictionary<VDVariableTypeConstants, string>()
        {
            { VDVariableTypeConstants.vdAxisPts, Resources.VariableTypeAxisPts },
            { VDVariableTypeConstants.vdAxisPts_X, Resources.VariableTypeAxisPtsX },
            { VDVariableTypeConstants.vdAxisPts_Y, Resources.VariableTypeAxisPtsY },
            { VDVariableTypeConstants.vdAxisPts_Z, Resources.VariableTypeAxisPtsZ },
            { VDVariableTypeConstants.vdAxisCuboid, Resources.VariableTypeAxisCuboid },
            { VDVariableTypeConstants.vdCurve, Resources.VariableTypeCurve },
            { VDVariableTypeConstants.vdFncValues, Resources.VariableTypeFncValues },
            { VDVariableTypeConstants.vdMap, Resources.VariableTypeMap },
            { VDVariableTypeConstants.vdMeasurement, Resources.VariableTypeMeasurement },
            { VDVariableTypeConstants.vdMeasurementArray, Resources.VariableTypeMeasurementArray },
            { VDVariableTypeConstants.vdNoAxisPts_X, Resources.VariableTypeNoAxisPtsX },
            { VDVariableTypeConstants.vdNoAxisPts_Y, Resources.VariableTypeNoAxisPtsY },
            { VDVariableTypeConstants.vdNoAxisPts_Z, Resources.VariableTypeNoAxisPtsZ },
            { VDVariableTypeConstants.vdScalar, Resources.VariableTypeScalar },
            { VDVariableTypeConstants.vdString, Resources.VariableTypeString },
            { VDVariableTypeConstants.vdValueBlock, Resources.VariableTypeValueBlock },
            { VDVariableTypeConstants.vdVirtualVariable, Resources.VariableTypeVirtualVariable }
        };

        /// <summary>
        /// Block group whose variables are listed, or null when no group is selected.
        /// </summary>
        private IVDBlockGroup currentBlockGroup;
        /// <summary>
        /// Index of the column clicked last, -1 before any click; only a repeat click on that same
        /// column flips its direction.
        /// </summary>
        private int lastClickedColumn = -1;
        #endregion

        #region Constructor & Destructor

        /// <summary>
        /// Initializes a new virtual ListView control.
        /// </summary>
        public VariableListView()
        {           
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();                       
        }
        #endregion Constructor & Destructor        

        #region ListView_Events
                
        /// <summary>
        /// Sorts the cache by the clicked column, matched by its caption text, so the captions set
        /// in CreateColumns must equal the compared resource strings. Direction example: first
        /// click on Name sorts ascending, a second click in a row flips it to descending, a click
        /// on Unit then sorts Unit ascending, and going back to Name keeps descending because Name
        /// was not the last clicked column.
        /// </summary>
        private void OnColumnClick(object sender, ColumnClickEventArgs e)
        {
            // The header object is needed only for its caption, which picks the comparer below.
            ColumnHeader column = Columns[e.Column];

            //Initialize VDSortDirection dictionary
            if (headerSortOrder == null)
                headerSortOrder = new Dictionary<int, VDSortDirection>();
            // A column seen for the first time starts ascending and is not flipped on that click,
            // since lastClickedColumn cannot already equal it.
            if (!headerSortOrder.ContainsKey(e.Column))
                headerSortOrder.Add(e.Column, VDSortDirection.vdSortDirectionAscending);

            // Flip only when the same column is clicked twice in a row; the check against -1 keeps
            // the first click ever from flipping.
            if ((lastClickedColumn >= 0) && (lastClickedColumn == e.Column))
            {
                if (headerSortOrder[e.Column] != VDSortDirection.vdSortDirectionAscending)
                    headerSortOrder[e.Column] = VDSortDirection.vdSortDirectionAscending;
                else
                    headerSortOrder[e.Column] = VDSortDirection.vdSortDirectionDescending;
            }
            // Recorded after the flip test so that the next click can tell whether it repeats this
            // column.
            lastClickedColumn = e.Column;
            
            // Each sort call reports whether the list has to be redrawn; columns without a
            // comparer leave this false and nothing is repainted.
            bool dirty = false;
            if (column.Text == Resources.ColumnCaptionVariableName)
            {
                // Each comparer gets the stored direction of this column and is handed to the
                // cache, which reorders its own list.
                SortVariableByNameClass sortVariableByName = new SortVariableByNameClass();
                sortVariableByName.SortDirection = headerSortOrder[e.Column];
                // The row cache is not cleared because rows are looked up by unique name, so after
                // sorting the same rows simply appear at new indexes.
                dirty = variableCache.Sort(sortVariableByName);                 
            }
            else if (column.Text == Resources.ColumnCaptionVariableType)
            {
                SortVariableByTypeClass sortVariableByType = new SortVariableByTypeClass();
                sortVariableByType.SortDirection = headerSortOrder[e.Column];
                dirty = variableCache.Sort(sortVariableByType); 
            }
            else if (column.Text == Resources.ColumnCaptionDisplayIdentifier)
            {
            }
            else if (column.Text == Resources.ColumnCaptionDescription)
            {
                SortVariableByDescriptionClass sortVariableByDescription = new SortVariableByDescriptionClass();
                sortVariableByDescription.SortDirection = headerSortOrder[e.Column];
                dirty = variableCache.Sort(sortVariableByDescription);                 
            }
            else if (column.Text == Resources.ColumnCaptionUnit)
            {
                SortVariableByUnitClass sortVariableByUnit = new SortVariableByUnitClass();
                sortVariableByUnit.SortDirection = headerSortOrder[e.Column];
                dirty = variableCache.Sort(sortVariableByUnit);                 
            }
            else if (column.Text == Resources.ColumnCaptionSymbol)
            {
                SortVariableBySymbolClass sortVariableBySymbol = new SortVariableBySymbolClass();
                sortVariableBySymbol.SortDirection = headerSortOrder[e.Column];
                dirty = variableCache.Sort(sortVariableBySymbol);                 
            }
            else if (column.Text == Resources.ColumnCaptionType)
            {
                SortVariableByTypedefClass sortVariableByTypedef = new SortVariableByTypedefClass();
                sortVariableByTypedef.SortDirection = headerSortOrder[e.Column];
                dirty = variableCache.Sort(sortVariableByTypedef);                 
            }
            else if (column.Text == Resources.ColumnCaptionAddress)
            {
                SortVariableByAddressClass sortVariableByAddress = new SortVariableByAddressClass();
                sortVariableByAddress.SortDirection = headerSortOrder[e.Column];
                dirty = variableCache.Sort(sortVariableByAddress);
            }

            // Redrawing makes the virtual list ask again for the rows at each visible index, now
            // in the new order.
            if (dirty)
                Refresh();                
        }

        /// <summary>
        /// A left-button press on a row starts a copy drag of that variable; a press on empty space
        /// does nothing.
        /// </summary>
        private void OnMouseDown(object sender, MouseEventArgs e)
        {            
            if ((e.Button & MouseButtons.Left) == MouseButtons.Left)
            {
                // The drag data is a map from variable path name to the name of its variable
                // description, holding a single entry here.
                Dictionary<string, string> variablePathNames = new Dictionary<string, string>();
                // The hit test returns null when the point is not on a row, which skips the drag.
                ListViewItem item = this.GetItemAt(e.X, e.Y);

                if (item != null)
                {
                    // The Tag holds the variable set when the row was built in
                    // OnRetrieveVirtualItem.
                    IVDVariable variable = item.Tag as IVDVariable;

                    // Create the unique name
                    string variablePathName = DataBaseWrapper.CreateVariablePathName(variable);
                    // Stays empty when the owner is neither an ECU configuration nor an internal
                    // behaviour nested inside one.
                    string variableDescriptionName = "";
                    // An ECU configuration owner gives the description name directly.
                    if (ownerEntity is torneTec.SystemDesk.Entities.EcuConfigurations.EcuConfiguration)
                    {
                        variableDescriptionName = DataBaseWrapper.GetVariableDescriptionName(ownerEntity as IEntityId);
                    }
                    else if (ownerEntity is InternalBehaviourEntityValue)
                    {
                        // An internal behaviour is followed up its owners: atomic component, then
                        // composition, then ECU configuration; any link of another type stops the
                        // walk and leaves the name empty.
                        InternalBehaviourEntityValue internalBehaviour = ownerEntity as InternalBehaviourEntityValue;
                        AtomicSoftwareComponentValue softwareComponent = internalBehaviour.Owner as AtomicSoftwareComponentValue;
                        if (softwareComponent != null)
                        {
                            CompositionValue composition = softwareComponent.Owner as CompositionValue;
                            if (composition != null)
                            {
                                EcuConfiguration ecuConfiguration = composition.Owner as EcuConfiguration;
                                if (ecuConfiguration != null)
                                {
                                    variableDescriptionName = DataBaseWrapper.GetVariableDescriptionName(ecuConfiguration as IEntityId);
                                }
                            }
                        }
                    }
                    // Keyed by the path name, so the map always carries this one variable.
                    variablePathNames.Add(variablePathName, variableDescriptionName);

                    // Creates the Data Object and sets the data to drag.
                    DataObject data = new DataObject("CF_SystemDesk_VariableBrowser", variablePathNames);
                    // The data uses a custom format name that drop targets must ask for; only the
                    // copy effect is allowed.
                    DoDragDrop(data, DragDropEffects.Copy);
                }
            }
        }

        /// <summary>
        /// Supplies the row for a virtual index, from the row cache if present, otherwise by
        /// building it and caching it under the variable's unique name.
        /// </summary>
        private void OnRetrieveVirtualItem(object sender, RetrieveVirtualItemEventArgs e)
        {
            // Any failure while fetching or building the row empties the list rather than letting
            // the exception escape the paint cycle.
            try             
            {
                // A null variable for a requested index is treated like an error: the list is
                // emptied and a blank row is returned.
                IVDVariable var = this.variableCache[e.ItemIndex];
                if (var == null)
                {                    
                    (sender as ListView).VirtualListSize = 0;
                    // The event must still receive an item, so the new cache routine also supplies
                    // an empty placeholder row.
                    CreateNewVariableCache(e);                              
                    return;
                }

                // A row built earlier for the same variable is reused, even if it was built at
                // another index or for another group.
                if (listViewItemCache.ContainsKey(var.UniqueName))
                {
                    e.Item = listViewItemCache[var.UniqueName];
                    return;
                }

                // One subitem per column, filled from the variable's properties.
                ListViewItem.ListViewSubItem[] subitems = CreateListViewEntry(var);
                // The type caption doubles as image key; an unknown type gives an empty key, which
                // finds no image and yields index -1.
                int imageIndex = this.SmallImageList.Images.IndexOfKey(GetVariableTypeString(var.Type));
                ListViewItem item  = new ListViewItem(subitems, imageIndex);
                item.Tag = var;
                // Shown because item tooltips are switched on in InitializeVariableListView.
                item.ToolTipText = "Description: " + var.Description;
                e.Item = item;
                // Cached after creation, so later requests for this variable skip the build.
                listViewItemCache.Add(var.UniqueName, e.Item);
            }
            catch (Exception)
            {
                // Delete all variables
                (sender as ListView).VirtualListSize = 0;
                CreateNewVariableCache(e);                              
            }
        }

        /// <summary>
        /// Drops all built rows and replaces the variable cache with a fresh one that has no
        /// current group set, then hands back an all-empty row, which CreateListViewEntry builds
        /// when given null.
        /// </summary>
        private void CreateNewVariableCache(RetrieveVirtualItemEventArgs e)
        {
            listViewItemCache.Clear();
            variableCache = new GroupVariableCache();
            ListViewItem.ListViewSubItem[] subitems = CreateListViewEntry(null);
            e.Item = new ListViewItem(subitems, 0);         
        }

        /// <summary>
        /// Saves column widths to the user settings on every change, in the same index order as
        /// Columns.
        /// </summary>
        private void OnColumnWidthChanged(object sender, ColumnWidthChangedEventArgs e)
        {
            // Missing or mismatched stored widths, such as after the column count changes, are
            // replaced by a snapshot of all current widths.
            if ((Settings.Default.ColumnWidths == null) || 
                (Settings.Default.ColumnWidths.Count != Columns.Count))
            {
                // Rebuilding the whole list also covers the changed column, so no separate update
                // is needed in this branch.
                Settings.Default.ColumnWidths = new ArrayList();
                for (int columnIndex = 0; columnIndex < Columns.Count; ++columnIndex)
                    Settings.Default.ColumnWidths.Add(Columns[columnIndex].Width);
            } else
                Settings.Default.ColumnWidths[e.ColumnIndex] = Columns[e.ColumnIndex].Width;
            // Saved right away, so each drag of a column border writes the settings.
            Settings.Default.Save();
        }

        #endregion

        /// <summary>
        /// Sets up the control for one owner and its pools; it must run before UpdateListView or
        /// SelectedBlockGroupChanged, which use the caches made here. Event handlers are attached
        /// at the end, so each further call would attach them again.
        /// </summary>
        public void InitializeVariableListView(IBaseElement ownerEntity, Dictionary<IBaseElement, VariableDescription> varPools)
        {
            // Kept for OnMouseDown, which derives the drag data's description name from it.
            this.ownerEntity = ownerEntity;

            // Tooltips are switched on through the first child control, assumed to be a ListView;
            // if that cast or access fails the error is ignored and rows show no tooltips.
            try
            {
                (base.Controls[0] as ListView).ShowItemToolTips = true;
            }
            catch{}

            // Layout and view settings; details view is needed for the column headers and subitems
            // to appear.
            this.AutoSize = false;
            this.Dock = DockStyle.Fill;
            this.FullRowSelect = true; 
            this.GridLines = true;
            this.HeaderStyle = ColumnHeaderStyle.Clickable;
            this.Location = new Point(0, 0);
            this.Name = "variableListView";
            this.ShowGroups = true;
            this.Size = new Size(540, 626);
            this.TabIndex = 3;
            this.View = View.Details;
            this.MultiSelect = false;
            // Columns come before the image list and before any row is requested, because
            // CreateListViewEntry sizes rows by the column count.
            CreateColumns();
            CreateVariableListViewImageList();

            // Used only to pull the single pool out of the dictionary values.
            VariableDescription[] vdArray;            
            
            // With exactly one variable pool its root group is shown, otherwise no group
            if (varPools.Count == 1)
            {    
                // Copying the values into a one-element array is how the single pool is fetched,
                // its root node becoming the shown group.
                vdArray = new VariableDescription[1];
                varPools.Values.CopyTo(vdArray, 0);
                currentBlockGroup = vdArray[0].RootNode;
            } else
                currentBlockGroup = null;

            // Determine the virtual list size
            variableCache = new GroupVariableCache();
            // The cache returns the variable count of the group, which becomes the number of
            // virtual rows; with two or more pools the group is null.
            int size = variableCache.SetCurrentGroup(currentBlockGroup);
            // Virtual mode makes rows come only from OnRetrieveVirtualItem, so the list keeps no
            // item objects of its own.
            this.VirtualMode = true;
            this.VirtualListSize = size;
            // Capacity set to the row count, since at most one cached row is built per variable.
            listViewItemCache = new Dictionary<string, ListViewItem>(size);
            // Handlers are attached after this first refresh, so no row request can arrive before
            // both caches exist.
            Refresh();
            AttachToEvents();
        }
        
        /// <summary>
        /// Replaces the shown pool when the pool set changes, unless the current group still
        /// belongs to a pool in the new set.
        /// </summary>
        internal void UpdateListView(Dictionary<IBaseElement, VariableDescription> varPools)
        {
            // Only update listview with another variable pool if the currently selected resided on former variable pool
            if (currentBlockGroup != null)
            {                
                // The description of the current group is compared by reference with each pool; a
                // match keeps the list as it is.
                torneTec.Common.BasicVarDesc.VariableDescription vd = currentBlockGroup.VariableDescription;
                foreach (torneTec.Common.BasicVarDesc.VariableDescription vdPresent in varPools.Values)
                    if ((object)vd == (object)vdPresent)
                        return;             
            }

            // Unlike the initial setup, any non-empty set picks the root of its first pool in the
            // dictionary's enumeration order, even when there are several pools.
            VariableDescription[] vdArray;
            if (varPools.Count > 0)
            {                
                vdArray = new VariableDescription[varPools.Count];
                varPools.Values.CopyTo(vdArray, 0);
                currentBlockGroup = vdArray[0].RootNode;
            } else
                currentBlockGroup = null;

            // A new cache and a cleared row cache avoid showing rows built from the former pool.
            variableCache = new GroupVariableCache();
            int size = variableCache.SetCurrentGroup(currentBlockGroup);        
            // Setting the size before the refresh makes the list ask only for indexes valid in the
            // new group.
            this.VirtualListSize = size;
            listViewItemCache.Clear();
            Refresh();
        }
        
        /// <summary>
        /// Switches the list to another block group in the existing cache; built rows are kept and
        /// reused when the same variables show up again.
        /// </summary>
        public void SelectedBlockGroupChanged(IVDBlockGroup selectedBlockGroup)
        {
            currentBlockGroup = selectedBlockGroup;
            // The new group's variable count becomes the virtual size, for example 0 for an empty
            // group, which shows no rows.
            int size = variableCache.SetCurrentGroup(currentBlockGroup);
            this.VirtualListSize = size;
            Refresh();
        }

        /// <summary>
        /// Subscribes the row supplier, drag start, width saving and sorting handlers; there is no
        /// matching unsubscribe.
        /// </summary>
        private void AttachToEvents()
        {
            this.RetrieveVirtualItem += new RetrieveVirtualItemEventHandler(OnRetrieveVirtualItem);
            this.MouseDown += new MouseEventHandler(OnMouseDown);
            this.ColumnWidthChanged += new ColumnWidthChangedEventHandler(OnColumnWidthChanged);
            this.ColumnClick += new ColumnClickEventHandler(OnColumnClick);            
        }
        
        /// <summary>
        /// Creates eleven columns, adds them in display order and then sets widths either to fixed
        /// defaults or to the stored ones.
        /// </summary>
        private void CreateColumns()
        {
            this.columnHeaderVariableType = new ColumnHeader();
            this.columnHeaderVariableName = new ColumnHeader();
            this.columnHeaderDescription = new ColumnHeader();
            this.columnHeaderGroups = new ColumnHeader();
            this.columnHeaderUnit = new ColumnHeader();
            this.columnHeaderType = new ColumnHeader();
            this.columnHeaderSymbol = new ColumnHeader();
            this.columnHeaderAddress = new ColumnHeader();
            this.columnHeaderOffset = new ColumnHeader();
            this.columnHeaderPath = new ColumnHeader();            
            this.columnHeaderDisplayIdentifier = new ColumnHeader();

            // Captions come from resources, and OnColumnClick relies on them to pick the sort
            // comparer.
            this.columnHeaderVariableType.Text = Resources.ColumnCaptionVariableType;
            this.columnHeaderVariableName.Text = Resources.ColumnCaptionVariableName;
            this.columnHeaderDescription.Text = Resources.ColumnCaptionDescription;
            this.columnHeaderGroups.Text = Resources.ColumnCaptionGroups;
            this.columnHeaderPath.Text = Resources.ColumnCaptionPath;
            this.columnHeaderUnit.Text = Resources.ColumnCaptionUnit;
            this.columnHeaderType.Text = Resources.ColumnCaptionType;
            this.columnHeaderAddress.Text = Resources.ColumnCaptionAddress;
            this.columnHeaderOffset.Text = Resources.ColumnCaptionOffset;
            this.columnHeaderSymbol.Text = Resources.ColumnCaptionSymbol;
            this.columnHeaderDisplayIdentifier.Text = Resources.ColumnCaptionDisplayIdentifier;
               
            // Right-aligned so the hex strings made in CreateListViewEntry line up.
            this.columnHeaderAddress.TextAlign = HorizontalAlignment.Right;
            this.columnHeaderOffset.TextAlign = HorizontalAlignment.Right;

            // Set the control columns
            this.Columns.AddRange(new ColumnHeader[] {
            this.columnHeaderVariableType,
            this.columnHeaderVariableName,
            this.columnHeaderDisplayIdentifier,                                                                                                       
            this.columnHeaderDescription,
            this.columnHeaderUnit,            
            this.columnHeaderSymbol,            
            this.columnHeaderType,                        
            this.columnHeaderAddress,
            this.columnHeaderOffset,
            this.columnHeaderGroups,
            this.columnHeaderPath});

            // Set the column size
            if ((Settings.Default.ColumnWidths == null) || (Settings.Default.ColumnWidths.Count != Columns.Count))
            {
                // Default widths apply when nothing is stored or the stored count does not match
                // the eleven columns; they are saved at once so that later runs restore them.
                this.columnHeaderVariableType.Width = 120;
                this.columnHeaderVariableName.Width = 240;
                this.columnHeaderDisplayIdentifier.Width = 120;
                this.columnHeaderDescription.Width = 300;
                this.columnHeaderUnit.Width = 45;
                this.columnHeaderType.Width = 80;
                this.columnHeaderAddress.Width = 60;
                this.columnHeaderOffset.Width = 50;
                this.columnHeaderGroups.Width = 60;
                this.columnHeaderPath.Width = 50;
                this.columnHeaderSymbol.Width = 80;

                Settings.Default.ColumnWidths = new ArrayList();
                // Widths are stored in Columns order, matching the index used in
                // OnColumnWidthChanged.
                foreach (ColumnHeader column in Columns)
                    Settings.Default.ColumnWidths.Add(column.Width);
                Settings.Default.Save();
            } else
                for (int columnIndex = 0; columnIndex < Columns.Count; ++columnIndex)
                    Columns[columnIndex].Width = (int)Settings.Default.ColumnWidths[columnIndex];
        }

        /// <summary>
        /// Builds the row icons; each key is the same caption that GetVariableTypeString returns,
        /// so every known type finds its image, with several types sharing a bitmap.
        /// </summary>
        private void CreateVariableListViewImageList()
        {
            this.SmallImageList = new ImageList();
            this.SmallImageList.Images.Add(Resources.VariableTypeAxisCuboid, Resources.CuboidBitmap);
            this.SmallImageList.Images.Add(Resources.VariableTypeAxisPts, Resources.AxispointsBitmap);
            this.SmallImageList.Images.Add(Resources.VariableTypeAxisPtsX, Resources.AxispointsBitmap);
            this.SmallImageList.Images.Add(Resources.VariableTypeAxisPtsY, Resources.AxispointsBitmap);
            this.SmallImageList.Images.Add(Resources.VariableTypeAxisPtsZ, Resources.AxispointsBitmap);
            this.SmallImageList.Images.Add(Resources.VariableTypeCurve, Resources.CurveBitmap);
            this.SmallImageList.Images.Add(Resources.VariableTypeFncValues, Resources.CalculatedBitmap);
            this.SmallImageList.Images.Add(Resources.VariableTypeMap, Resources.MapBitmap);
            this.SmallImageList.Images.Add(Resources.VariableTypeMeasurement, Resources.OutputBitmap);
            this.SmallImageList.Images.Add(Resources.VariableTypeMeasurementArray, Resources.ArrayBitmap);            
            this.SmallImageList.Images.Add(Resources.VariableTypeNoAxisPtsX, Resources.CalculatedBitmap);
            this.SmallImageList.Images.Add(Resources.VariableTypeNoAxisPtsY, Resources.CalculatedBitmap);
            this.SmallImageList.Images.Add(Resources.VariableTypeNoAxisPtsZ, Resources.CalculatedBitmap);
            this.SmallImageList.Images.Add(Resources.VariableTypeScalar, Resources.ParamBitmap);
            this.SmallImageList.Images.Add(Resources.VariableTypeString, Resources.StringBitmap);
            this.SmallImageList.Images.Add(Resources.VariableTypeValueBlock, Resources.ValueblockBitmap);
            this.SmallImageList.Images.Add(Resources.VariableTypeVirtualVariable, Resources.ParamBitmap);
        }

        /// <summary>
        /// Builds one subitem per column for a variable, or an all-empty row when the variable is
        /// null.
        /// </summary>
        private ListViewItem.ListViewSubItem[] CreateListViewEntry(IVDVariable variable) 
        {
            // Sized by the column count; each subitem is placed at its column's index, not in loop
            // order.
            ListViewItem.ListViewSubItem[] subitems = new ListViewItem.ListViewSubItem[this.Columns.Count];                                         
            foreach (ColumnHeader column in Columns) {                
				int index = Columns.IndexOf(column);                
				subitems[index] = new ListViewItem.ListViewSubItem();                
				subitems[index].Text = string.Empty;
                // A null variable leaves every cell empty, giving the placeholder row used after a
                // failed lookup.
                if (variable != null)
                {
                    // Errors while reading one property only blank that cell, so the rest of the
                    // row is still shown.
                    try                     
                    {
                        if (columnHeaderVariableType == column)                            
                             subitems[index].Text = GetVariableTypeString(variable.Type);
                        else if (columnHeaderVariableName == column)
                             subitems[index].Text = variable.Name;
                        else if (columnHeaderGroups == column)
                        {
                            // Collects the distinct names of the parent groups of each block group
                            // that references the variable, skipping nulls and groups without
                            // parent; for example, groups x and y under A and z under B give "A;
                            // B".
                            List<string> blockGroups = new List<string>();
                            foreach (IVDBlockGroup bg in variable.ReferencingBlockGroups) {
                                if (bg != null && bg.ParentBlockGroup != null && !blockGroups.Contains(((IVDBlockGroup)bg.ParentBlockGroup).Name))
                                     blockGroups.Add(((IVDBlockGroup)bg.ParentBlockGroup).Name);
                            }
                            subitems[index].Text = string.Join("; ", blockGroups.ToArray());                    
                        } 
                        else if (columnHeaderPath == column)
                             subitems[index].Text = string.Empty;
                        else if (columnHeaderDescription == column)
                             subitems[index].Text = variable.Description;
                        else if (columnHeaderUnit == column)
                        {
                            // Unit text is shown only when a scaling exists and its unit is not
                            // empty.
                            IVDScaling varScaling = variable.Scaling;
                            if (varScaling != null)
                            {
                                string varScale = (string)varScaling.UnitSafe;
                                if (!string.IsNullOrEmpty(varScale))
                                    subitems[index].Text = varScale;                               
                            }
                        }
                        else if (columnHeaderType == column)
                        {
                            // The type column shows the name of the variable's type definition
                            // when one is set.
                            if (variable.Typedef != null)
                                 subitems[index].Text = variable.Typedef.Name;
                        }
                        else if (columnHeaderSymbol == column)
                        {
                            IVDVariableAddressInfo addressInfo = variable.AddressInfo;
                            if (addressInfo != null)
                            {
                                string symbolName = (string)addressInfo.SymbolNameSafe;
                                if (!string.IsNullOrEmpty(symbolName))
                                {
                                    // Only the part after the last slash is shown, so "a/b/speed"
                                    // becomes "speed"; a name without slashes is kept whole.
                                    string[] splitSymbol = symbolName.Split('/');
                                    string symbolNameWoPath = splitSymbol[splitSymbol.Length - 1];
                                    subitems[index].Text = symbolNameWoPath;                                    
                                }
                            }
                        }
                        else if (columnHeaderAddress == column)
                        {
                            IVDVariableAddressInfo addressInfo = variable.AddressInfo;
                            if (addressInfo != null)
                            {
                                // Written as lower-case hex with a 0x prefix, so 4096 shows as
                                // "0x1000"; no value leaves the cell empty.
                                int? variableAddress = (int?)addressInfo.AddressSafe;
                                if (variableAddress.HasValue)
                                     subitems[index].Text = "0x" + variableAddress.Value.ToString("x");
                            }                            
                        }
                        else if (columnHeaderOffset == column)
                        {
                            IVDVariableAddressInfo addressInfo = variable.AddressInfo;
                            if (addressInfo != null)
                            {
                                // The offset uses the same hex format as the address.
                                int? variableOffset = (int?)addressInfo.AddressOffsetSafe;
                                if (variableOffset.HasValue)
                                     subitems[index].Text = "0x" + variableOffset.Value.ToString("x");
                            }
                        }
						else if (columnHeaderDisplayIdentifier == column)
						{
                            // The display identifier shows only when display info exists and its
                            // identifier is not empty.
                            IVDVariableDisplay variableDisplayInfo = variable.DisplayInfo;
                            if (variableDisplayInfo != null)
                            {
                                string variableDisplayIdentifier = (string)variableDisplayInfo.DisplayIdentifierSafe;
                                if (!string.IsNullOrEmpty(variableDisplayIdentifier))
                                    subitems[index].Text = variableDisplayIdentifier;                               
                            }                            
						}
                    }
                    catch
                    {
                        subitems[index].Text = string.Empty;                        
                    }
                }
            }
            return subitems;
        }

        /// <summary>
        /// Returns the type of variable as an image key attached to the image list.
        /// </summary>
        /// <param name="variableType">This is the type of a given variable</param>
        /// <returns>Returns the type of variable as an image key attached to the image list</returns>
        private string GetVariableTypeString(VDVariableTypeConstants variableType)
        {
            // Types missing from the map give an empty string, which also matches no image key.
            if (this.typeStrings.ContainsKey(variableType))
            {
                return this.typeStrings[variableType];
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Disposes the designer container, if one was created, before the base control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) {
                components.Dispose ();
            }
            base.Dispose (disposing);
        }

        /// <summary>
        /// Designer setup that only turns off multi-select and sets the name; the rest is done in
        /// InitializeVariableListView.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // VariableListView
            // 
            this.MultiSelect = false;
            this.Name = "VariableListView";
            this.ResumeLayout(false);
        }
    }
}
