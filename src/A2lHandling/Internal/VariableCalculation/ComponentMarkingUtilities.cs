using System.Collections.Generic;
using System.Xml;
using torneTec.SystemDesk.Components.VariableDescriptionServices.A2lHandling;

namespace torneTec.SystemDesk.Components.VariableDescriptionServices.A2lHandling.Internal.VariableCalculation
{
	/// <summary>
	/// Utilities for marking components in type description xml
	/// </summary>
	internal static class ComponentMarkingUtilities
	{
		#region Multidim Indices
		/// <summary>
		/// Parses the bracketed sizes of a size info string, e.g. "[2][3]".
		/// </summary>
		/// <param name="sizeInfo">Sizeinfo string</param>
		/// <returns>List of sizes</returns>
		private static List<uint> GetArraySize(string sizeInfo)
		{
			// For example, "[2][3]" yields 2 and 3. Each pass consumes everything up to the first
			// ']'. A null or empty string gives an empty list.
			List<uint> list = new List<uint>();
			while (!string.IsNullOrEmpty(sizeInfo))
			{
				int start = sizeInfo.IndexOf("[") + 1;
				int end = sizeInfo.IndexOf("]");

				uint next = uint.Parse(sizeInfo.Substring(start, end - start));

				sizeInfo = sizeInfo.Substring(end + 1);
				list.Add(next);
			}

			return list;
		}

		/// <summary>
		/// Idea based upon an idea from www.rosettacode.org
		/// Converts nDimIndex into a 1-dimensional index
		/// </summary>
		/// <param name="dimLength"> The array specifying the length of each dimension.</param>
		/// <param name="nDimIndex"> The index in the multidimensional array to convert into the 1 dimensional index.</param>
		/// <returns>Returns a single integer index into the array of objects.</returns>
		private static int GetOneDimIndex(uint[] dimLength, uint[] nDimIndex)
		{
			// Row-major order: the last dimension varies fastest. With lengths [2,3] and index
			// [1,2]: 0 + 1*2 = 2, then m = 3, giving 2 + 3*1 = 5.
			uint m = 1;
			uint oneDimIndex = 0;
			for (int i = dimLength.Length - 1; i >= 0; i--)
			{
				oneDimIndex += m * nDimIndex[i];
				m = m * dimLength[i];
			}
			return (int)oneDimIndex;
		}

		#endregion

		#region Component Marking Methods

		/// <summary>
		///   Handles Array Marking inside the typedef.
		/// </summary>
		/// <param name="typedef">Typedef Node for current variable type</param>
		/// <param name="variableName">the name of the current variable that will be used for comparing</param>
		/// <param name="variableIndex">the index of the current variable that will be used for comparing</param>
		/// <returns>The index in the Dims Array (multi-dim as onedim), if existing</returns>
		private static int? GetArrayIndex(XmlNode typedef, string[] variableName, int variableIndex)
		{
			// there will be a "[]" behind the variableName is it is an array
			int nextLevel = variableIndex + 1;
			// The index is taken from the segment after the variable name, such as "[1][2]".
			// Lengths come from Dimensions, or else Width, as a comma-separated list like "2,3".
			if (variableName.Length > nextLevel && variableName[nextLevel].Contains("["))
			{
				string dims = (typedef.Attributes["Dimensions"] ?? typedef.Attributes["Width"]).InnerText;
				List<uint> indices = GetArraySize(variableName[nextLevel]);
				List<uint> arrSize = dims.Split(',').Select(uint.Parse).ToList();
				// Calculate the 1-Dim Index and change looping routine, so that there will be no loop while dims will be found
				return GetOneDimIndex(arrSize.ToArray(), indices.ToArray());
			}
			return null;
		}

		/// <summary>
		///   Marks the components recursively
		/// </summary>
		/// <param name="typedef">The current type descritonNode</param>
		/// <param name="hierarchy">The variable which is marked</param>
		/// <param name="level">the current level will be used for &quot;looping&quot; trough the levels</param>
		private static void MarkComponent(XmlNode typedef, string[] hierarchy, int level)
		{
			// get current Currently Marked Component and its Typedef Node. With TypeDef: Look for SymbolName.Equals(hierarchy[level])
			int? arrayIndex = GetArrayIndex(typedef, hierarchy, level);

			// For an array, its index segment is consumed too, so the level advances by two. A
			// non-array is marked "0" and advances by one.
			if (arrayIndex.HasValue)
			{
				((XmlElement)typedef).SetAttribute("Mark", arrayIndex.Value.ToString());
				// Components of an array is one level behind the typedef node from the array
				level += 2;
			}
			else
			{
				((XmlElement)typedef).SetAttribute("Mark", "0");
				level++;
			}

			// now Marking all Components of the Typedef. It is recursively.
			var childComponents = typedef.SelectNodes("Components/Typedef");
			if (childComponents != null)
			{
				foreach (XmlNode subTypedef in childComponents)
				{
					if (subTypedef.Attributes != null && subTypedef.Attributes["SymbolName"] != null)
					{
						// saving value of the current symbol name for the current hierarchy variable
						string symName = subTypedef.Attributes["SymbolName"].Value;

						// Only the child whose SymbolName equals the next hierarchy segment is
						// descended into. Recursion stops once the hierarchy is used up.
						if (hierarchy.Length > level && symName == hierarchy[level])
						{
							// continue recursively
							MarkComponent(subTypedef, hierarchy, level);
						}
					}
				}
			}
		}

		/// <summary>
		///   Marks the Components inside the TypeDescription (for displaying them)
		/// </summary>
		/// <param name="typeDescription">Type descritpion for the Components</param>
		/// <param name="hierarchy">name of the A2L Component which wil be marked</param>
		/// <param name="level">Current level in the typeDescription xml</param>
		/// <returns>New typeDescription containing Marked Components</returns>
		internal static XmlDocument MarkComponent(XmlDocument typeDescription, string[] hierarchy, int level)
		{
			// we will have to remove the elements later, when the DOM tree is not bound anymore to the original XML tree
			XmlDocument typeDescriptionCopy = new XmlDocument();
			// Marks are written only into this copy; the caller's document stays unmarked.
			typeDescriptionCopy.LoadXml(typeDescription.InnerXml);
			XmlNode typeDefinition = typeDescriptionCopy.SelectSingleNode("/Typedef");

			// Without a root Typedef the unmarked copy is returned.
			if (typeDefinition == null)
			{
				return typeDescriptionCopy;
			}

			MarkComponent(typeDefinition, hierarchy, level);

			return typeDescriptionCopy;
		}

		#endregion
	}
}
