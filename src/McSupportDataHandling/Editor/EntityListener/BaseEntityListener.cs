namespace torneTec.SystemDesk.Components.VariableDescriptionServices.McSupportDataHandling.Editor.EntityListener
{
  using System.ComponentModel;
  using torneTec.SystemDesk.DomainModel.AUTOSAR.GenericStructure.GeneralTemplateClasses;

  /// <summary>
  /// A base class for entity listener
  /// </summary>
  internal abstract class BaseEntityListener : BaseElementListener
  {
    /// <summary>Initializes a new instance of the <see cref="BaseEntityListener" /> class.</summary>
    /// <param name="entity">The entity.</param>
    protected BaseEntityListener(IIdentifiable entity)
      : base(entity)
    {
      // Renaming the entity raises a non-serious refresh request.
      entity.ShortName.PropertyChanged += this.PropertyChanged;
    }

    /// <summary>Gets the entity.</summary>
    /// <value>
    /// The entity.
    /// </value>
    public IIdentifiable Entity
    {
      get { return this.BaseElement as IIdentifiable; }
    }

    /// <summary>Disconnects the events.</summary>
    protected override void DisconnectEvents()
    {
      base.DisconnectEvents();

      // Entity casts BaseElement, so this works only while BaseElement is still set. Disposal
      // clears it only after DisconnectEvents.
      this.Entity.ShortName.PropertyChanged -= this.PropertyChanged;
    }
  }
}
