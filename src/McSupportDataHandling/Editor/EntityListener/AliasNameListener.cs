namespace torneTec.SystemDesk.Components.VariableDescriptionServices.McSupportDataHandling.Editor.EntityListener
{
  using System.ComponentModel;
  using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.FlatMap;

  /// <summary>
  /// Listener for AliasName
  /// </summary>
  internal class AliasNameListener : BaseElementListener
  {
    /// <summary>Initializes a new instance of the <see cref="AliasNameListener" /> class.</summary>
    /// <param name="aliasNameAssignment">The AliasNameAssignment.</param>
    public AliasNameListener(IAliasNameAssignment aliasNameAssignment)
      : base(aliasNameAssignment)
    {
      // Edits to the short label raise a non-serious refresh request through the shared
      // PropertyChanged handler.
      aliasNameAssignment.ShortLabel.PropertyChanged += this.PropertyChanged;
    }

    /// <summary>Gets the AliasName.</summary>
    /// <value>
    /// The AliasName
    /// </value>
    public IAliasNameAssignment AliasNameAssignment
    {
      get { return this.BaseElement as IAliasNameAssignment; }
    }

    /// <summary>Disconnects the events.</summary>
    protected override void DisconnectEvents()
    {
      base.DisconnectEvents();
      // Runs after the base unhooks the deletion event. It resolves the assignment through
      // BaseElement, so disposal must not clear it first.
      this.AliasNameAssignment.ShortLabel.PropertyChanged -= this.PropertyChanged;
    }
  }
}
