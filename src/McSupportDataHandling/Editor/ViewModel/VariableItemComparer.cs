namespace torneTec.SystemDesk.Components.VariableDescriptionServices.McSupportDataHandling.Editor.ViewModel
{
  using System.Collections.Generic;

  /// <summary>
  /// The default compare method for the variable tree items:
  /// <para/> 1) Compare null items
  /// <para/> - If an item is null, It's considered greater than any others
  /// <para/> 2) If both items are the same type, compare their display name
  /// <para/> - OrdinalCompare is used because control characters must be sorted appropriately
  /// <para/> 3) If both items are different type, compares their order
  /// </summary>
  public class VariableItemComparer : IComparer<IVariableTreeListItem>
  {
    /// <summary>
    /// The Instance of the singleton
    /// </summary>
    public static VariableItemComparer Instance = new VariableItemComparer();

    /// <summary> 
    /// Private to enforce singleton 
    /// </summary> 
    private VariableItemComparer()
    {
    }

    /// <summary>
    /// Returns an integer as specified in <see cref="IComparer{T}"/>
    /// </summary>
    /// <param name="a">The first item to compare</param>
    /// <param name="b">The second item to compare</param>
    public int Compare(IVariableTreeListItem a, IVariableTreeListItem b)
    {
      // Null items sort after all non-null items, and two nulls compare as equal.
      if (a == null && b != null)
      {
        return 1;
      }
      else if (a != null && b == null)
      {
        return -1;
      }
      else if (a == null && b == null)
      {
        return 0;
      }
      else
      {
        // same type then compare name otherwise compare order
        if (a.GetType() == b.GetType())
        {
          // Ordinal comparison orders by character code, so culture settings never change the
          // order. For example, "Zeta" sorts before "alpha".
          return string.Compare(a.DisplayName, b.DisplayName, System.StringComparison.Ordinal);
        }
        else
        {
          // Items of different types are ordered only by Order, regardless of their names.
          return a.Order.CompareTo(b.Order);
        }
      }
    }
  }
}
