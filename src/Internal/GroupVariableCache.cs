/*
 * Keeps one flattened, sorted variable list per block group so that a group's variables can be
 * read by index. Each cache is created on first selection of its group and keyed by the
 * description's name plus the group's path. A single active sorter applies to all groups. Changing
 * it re-sorts only the current group at once; each other group is re-sorted when it is next
 * selected. Call SetCurrentGroup before using the indexer, which returns null while no cached
 * group is current.
 */
using System;
using System.Collections.Generic;
using torneTec.Common;
using torneTec.Common.BasicVarDesc;
using torneTec.Common.VDSortServices;
using System.Windows.Forms;

namespace torneTec.SystemDesk.Components.VariableDescriptionServices.Internal
{
    /// <summary>
    /// Cache for variables per group
    /// </summary>
    internal class GroupVariableCache
    {
        /// <summary>
        /// The sorter that every cache is brought into line with when its group is selected; starts
        /// as sort by name.
        /// </summary>
        private IVDSort currentSorter;
        private IVDBlockGroup currentGroup = null;
        /// <summary>
        /// Holds only currentSorter and is what VariableCache.Sort receives.
        /// </summary>
        private Sorts sorts;

        /// <summary>
        /// Both dictionaries always gain the same keys together, in SetCurrentGroup.
        /// </summary>
        private Dictionary<string, VariableCache> groupVariableDic;
        /// <summary>
        /// Records the sorter instance each group's cache was last sorted with.
        /// </summary>
        private Dictionary<string, IVDSort> groupSorterDic;

        public GroupVariableCache()
        {
            groupVariableDic = new Dictionary<string, VariableCache>();
            groupSorterDic = new Dictionary<string, IVDSort>();

            sorts = new torneTec.Common.BasicVarDesc.SortsClass();
            currentSorter = new torneTec.Common.VDSortServices.SortVariableByNameClass();
            sorts.Add(currentSorter);
        }

        /// <summary>
        /// Gets the variable when index is valid.
        /// </summary>
        /// <exception cref="ArgumentOutOfRangeException">When index is out of range.</exception>
        /// <value>The variable.</value>
        public IVDVariable this[int index]
        {
            get
            {
                IVDVariable variable = null;
                string groupId = GetGroupId(currentGroup);
                if (groupId != null && groupVariableDic.ContainsKey(groupId) == true)
                {
                    // An index outside 0..Count-1 throws from the list indexer.
                    variable = groupVariableDic[groupId].byIndex[index];
                }
                return variable;
            }
        }

        /// <summary>
        /// A description named "A" with path "B/C" gives "A/B/C", and an empty path gives "A". The
        /// result is null if the group, its description or its information is null. Groups with
        /// equal ids share one cache.
        /// </summary>
        private string GetGroupId(IVDBlockGroup newGroup)
        {
            string groupId = null;
            if (newGroup != null && newGroup.VariableDescription != null && newGroup.VariableDescription.Information != null)
            {
                groupId = newGroup.VariableDescription.Information.Name;
                if (!string.IsNullOrEmpty(newGroup.PathName))
                {
                    groupId = groupId + "/" + newGroup.PathName;
                }
            }
            return groupId;
        }

        /// <summary>
        /// Sets the current group.
        /// </summary>
        /// <param name="newGroup">The new group.</param>
        /// <returns>returns 0 or the number of variables of the group.</returns>
        public int SetCurrentGroup(IVDBlockGroup newGroup)
        {
            int variableCount = 0;
            if (newGroup != null)
            {
                string groupId = GetGroupId(newGroup);
                if (groupId != null)
                {
                    // The new cache is sorted by its constructor using the current sorts, so
                    // recording currentSorter marks it up to date.
                    if (groupVariableDic.ContainsKey(groupId) == false)
                    {
                        VariableCache cache = new VariableCache(newGroup, sorts);
                        groupSorterDic.Add(groupId, currentSorter);
                        groupVariableDic.Add(groupId, cache);
                    }
                    // Re-sorts a cache built under an older sorter, then records the sorter that
                    // now applies to it.
                    if (needsResort(groupSorterDic[groupId], currentSorter))
                    {
                        groupVariableDic[groupId].Sort(sorts);
                        groupSorterDic[groupId] = currentSorter;
                    }

                    // Changes only when the id is non-null, so a group without an id leaves the
                    // previous current group in place.
                    currentGroup = newGroup;
                    variableCount = groupVariableDic[groupId].Count;
                }
            }
            return variableCount;
        }

        /// <summary>
        /// Re-sorting is needed when the sorter types differ, or the types match but SortDirection
        /// differs. Two sorters of the same type must both implement IVDSortConfig, because a
        /// failed cast yields null and the property read throws. Other differing settings do not
        /// trigger a re-sort.
        /// </summary>
        private bool needsResort(IVDSort oldSorter, IVDSort newSorter)
        {
            return oldSorter.GetType() != newSorter.GetType() ||
                        oldSorter.GetType() == newSorter.GetType() &&
                        (oldSorter as IVDSortConfig).SortDirection != (newSorter as IVDSortConfig).SortDirection;
        }

        /// <summary>
        /// Returns true only when a re-sort happened. When no re-sort is needed, currentSorter
        /// keeps the old instance. If no group is current, only the sorter changes.
        /// </summary>
        public bool Sort(IVDSort newSorter)
        {
            bool isChanged = false;
            if (needsResort(currentSorter, newSorter))
            {
                Cursor oldCursor = Cursor.Current;
                Cursor.Current = Cursors.WaitCursor;
                // A fresh collection ensures the new sorter replaces the old one instead of being
                // added after it.
                sorts = new torneTec.Common.BasicVarDesc.SortsClass();
                sorts.Add(newSorter);
                currentSorter = newSorter;
                SetCurrentGroup(currentGroup);
                isChanged = true;
                Cursor.Current = oldCursor;
            }
            return isChanged;
        }
    }
}
