/*
 * Flattens a block group and all its subgroups, depth first, into one variable collection with
 * duplicates removed. A name dictionary and an index list sit alongside it. A variable whose
 * UniqueName was already seen is skipped, so the first occurrence wins. For example, a group with
 * X and Y and a subgroup with Y and Z yields X, Y, Z, with Count 3. The index list mirrors the
 * collection's order after each Sort.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using torneTec.Common;
using torneTec.Common.BasicVarDesc;
using BasicVarDesc = torneTec.Common.BasicVarDesc;

namespace torneTec.SystemDesk.Components.VariableDescriptionServices.Internal
{
    internal class  VariableCache
    {
        public BasicVarDesc.Variables vdVariables;
        public Dictionary<string, IVDVariable> byName;
        public List<IVDVariable> byIndex;
        
        /// <summary>
        /// Sort(null) leaves insertion order as it is and only fills byIndex.
        /// </summary>
        public VariableCache(IVDBlockGroup group)
        {
            vdVariables = new BasicVarDesc.VariablesClass();
            byName = new Dictionary<string, IVDVariable>();
            byIndex = new List<IVDVariable>();
            addVariablesOfGroup(group);
            Sort(null);
        }

        public VariableCache(IVDBlockGroup group, Sorts sorts)
        {
            byName = new Dictionary<string, IVDVariable>();
            byIndex = new List<IVDVariable>();
            vdVariables = new BasicVarDesc.VariablesClass();
            addVariablesOfGroup(group);
            Sort(sorts);
        }

        public int Count { get { return byIndex.Count; } }

        public IVDVariable this[int index]
        {
            get
            {
                return byIndex[index];
            }
        }

        
        /// <summary>
        /// Requires group.Variables to be non-null. SubGroups may be null, which ends the
        /// recursion.
        /// </summary>
        private void addVariablesOfGroup(IVDBlockGroup group)
        {
            if (group.Variables.Count > 0)
            {
                addVariableToCaches(group.Variables);
            }

            if (group.SubGroups != null)
            {
               foreach (IVDBlockGroup child in group.SubGroups)
               {
                   addVariablesOfGroup(child);
               }
            }
        }

        private void addVariableToCaches(IVDVariables variables)
        {
            IEnumerator varEnum = variables.GetEnumerator();
            while (varEnum.MoveNext())
            {
                // The UniqueName read needs every item to be an IVDVariable, because the cast
                // gives null otherwise.
                BasicVarDesc.IVDVariable variable = varEnum.Current as BasicVarDesc.IVDVariable;
                string uniqueName = variable.UniqueName;
                if (!byName.ContainsKey(uniqueName))
                {
                    byName.Add(uniqueName, variable);
                    vdVariables.Add(variable);
                }
            }
        }

        /// <summary>
        /// Sorting reorders only vdVariables and byIndex. byName is a lookup and keeps no order.
        /// byIndex is cleared and rebuilt in full on each call.
        /// </summary>
        public void Sort(Sorts sorts)
        {
            if (sorts != null)
            {
                vdVariables.Sort(sorts);
            }
            byIndex.Clear();
            IEnumerator varEnum = vdVariables.GetEnumerator();
            while (varEnum.MoveNext())
            {
                byIndex.Add(varEnum.Current as BasicVarDesc.IVDVariable);
            }
        }
    }
}
