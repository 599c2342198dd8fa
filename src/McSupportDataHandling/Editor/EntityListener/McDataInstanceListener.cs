namespace torneTec.SystemDesk.Components.VariableDescriptionServices.McSupportDataHandling.Editor.EntityListener
{
  using System.ComponentModel;
  using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.MeasurementCalibrationSupport;

  /// <summary>
  /// The class represents the listener of the McDataInstance.
  /// </summary>
  internal class McDataInstanceListener : BaseEntityListener
  {
    /// <summary> Initializes a new instance of the <see cref="McDataInstanceListener"/> class. </summary>
    /// <param name="mcDataInstance">The MeasurementCalibrationSupportData.</param>
    public McDataInstanceListener(IMcDataInstance mcDataInstance)
      : base(mcDataInstance)
    {
      // Symbol changes raise a non-serious refresh request, in addition to the short-name and
      // deletion handling of the base classes.
      mcDataInstance.Symbol.PropertyChanged += this.PropertyChanged;
    }

    /// <summary> Gets the MeasurementCalibrationSupportData.</summary>
    /// <value>The MeasurementCalibrationSupportData.</value>
    public IMcDataInstance McDataInstance
    {
      get { return this.Entity as IMcDataInstance; }
    }

    /// <summary> Disconnects the events. </summary>
    protected override void DisconnectEvents()
    {
      base.DisconnectEvents();

      // The base removes its handlers first. McDataInstance still resolves here because disposal
      // clears BaseElement only afterwards.
      this.McDataInstance.Symbol.PropertyChanged -= this.PropertyChanged;
    }
  }
}
