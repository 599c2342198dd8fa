namespace torneTec.SystemDesk.Components.VariableDescriptionServices.McSupportDataHandling.Editor.EntityListener
{
  using System.ComponentModel;
  using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.FlatMap;

  /// <summary>
  /// Listener for FlatInstanceDescriptor
  /// </summary>
  internal class FlatInstanceListener : BaseEntityListener
  {
    /// <summary>Initializes a new instance of the <see cref="FlatInstanceListener" /> class.</summary>
    /// <param name="flatInstanceDescriptor">The FlatInstanceDescriptor.</param>
    public FlatInstanceListener(IFlatInstanceDescriptor flatInstanceDescriptor)
      : base(flatInstanceDescriptor)
    {
    }

    /// <summary>Gets the FlatInstanceDescriptor.</summary>
    /// <value>
    /// The FlatInstanceDescriptor.
    /// </value>
    public IFlatInstanceDescriptor FlatInstanceDescriptor
    {
      // Becomes null once disposal clears BaseElement. This listener reacts only to short-name
      // changes and deletion, both inherited from its base classes.
      get { return this.Entity as IFlatInstanceDescriptor; }
    }
  }
}
