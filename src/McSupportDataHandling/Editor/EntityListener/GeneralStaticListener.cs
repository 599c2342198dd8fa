namespace torneTec.SystemDesk.Components.VariableDescriptionServices.McSupportDataHandling.Editor.EntityListener
{
  using System;
  using System.Collections.Generic;
  using System.Collections.Specialized;
  using System.ComponentModel;
  using System.Linq;
  using static torneTec.SystemDesk.Components.DialogManagerComponentAccess;
  using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.FlatMap;
  using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.Implementation;
  using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.MeasurementCalibrationSupport;
  using torneTec.SystemDesk.DomainModel.AUTOSAR.GenericStructure.GeneralTemplateClasses;
  using torneTec.SystemDesk.DomainModel.AUTOSAR.GenericStructure.SoftwareComponentTemplate;
  using torneTec.SystemDesk.DomainModel.EntityFoundation.Core;

  /// <summary>
  /// General static listener
  /// </summary>
  internal class GeneralStaticListener : IDisposable
  {
    /// <summary>
    /// contains all currently observed implementations
    /// </summary>
    private readonly List<IImplementation> implementations;

    /// <summary>The ECU configuration.</summary>
    private IEcuConfiguration ecuConfiguration;

    /// <summary>Initializes data.</summary>
    /// <param name="ecuConfiguration">The ecu configuration.</param>
    public GeneralStaticListener(IEcuConfiguration ecuConfiguration)
    {
      this.ecuConfiguration = ecuConfiguration;

      // These handlers hang on type-wide static descriptors, so every matching element in the
      // model raises them, not only those of this ECU configuration. Each handler filters on its
      // own. This list must stay identical to the one in Dispose(bool), or the static events keep
      // this listener alive and it keeps firing.
      ImplementationStatic.McSupport.PropertyChanged += this.McSupportsInImplementationChanged;
      // One handler serves both the variable and the parameter instance collections.
      McSupportDataStatic.McVariableInstances.CollectionChanged += this.McSupportDataCollectionChanged;
      McSupportDataStatic.McParameterInstances.CollectionChanged += this.McSupportDataCollectionChanged;
      McDataInstanceStatic.FlatMapEntryRef.PropertyChanged += this.McDataInstanceReferenceChanged;
      McFunctionStatic.SubFunctionRefs.CollectionChanged += this.FunctionHierarchyChanged;
      McFunctionDataRefSetStatic.McFunctionDataRefSetVariants.CollectionChanged += this.ReferencedVariablesCollectionChanged;
      McFunctionDataRefSetContentStatic.FlatMapEntryRefs.CollectionChanged += this.ReferencedVariableContentCollectionChanged;
      AliasNameSetStatic.AliasNames.CollectionChanged += this.AliasNameCollectionChanged;
      AliasNameAssignmentStatic.FlatInstanceRef.PropertyChanged += this.AliasReferenceChanged;

      this.implementations = new List<IImplementation>();
    }

    /// <summary>Occurs when [notify refresh required].</summary>
    public event EventHandler NotifyRefreshRequired;

    /// <summary>Aliases the reference changed.</summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The Event args.</param>
    private void AliasReferenceChanged(object sender, PropertyChangedEventArgs e)
    {
      // While any dialog is open, every change is ignored. With no dialog open, only senders
      // inside this ECU configuration raise a refresh. The same pattern repeats in the handlers
      // below.
      if (DialogManager.OpenedDialogsCount <= 0)
      {
        if (!(sender is IAliasNameAssignment aliasNameAssignment && this.BelongsToEcuConfiguration(aliasNameAssignment)))
        {
          return;
        }
      }
      else
      {
        return;
      }

      this.OnNotifyRefreshRequired(e);
    }

    /// <summary>The alias name collection changed method.</summary>
    /// <param name="sender">The triggering sender.</param>
    /// <param name="e">The Args.</param>
    private void AliasNameCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
      if (DialogManager.OpenedDialogsCount <= 0)
      {
        if (!(sender is IAliasNameSet aliasNameSet && this.BelongsToEcuConfiguration(aliasNameSet)))
        {
          return;
        }
      }
      else
      {
        return;
      }

      this.OnNotifyRefreshRequired(e);
    }

    /// <summary>Mcs the data instance reference changed.</summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The The PropertyChangedEventArgs instance containing the event data.</param>
    private void McDataInstanceReferenceChanged(object sender, PropertyChangedEventArgs e)
    {
      // Only instances whose Owner chain runs McSupportData, then Implementation are considered.
      // That implementation must also have been added through AddObservedImplementations.
      if (DialogManager.OpenedDialogsCount > 0
          || !(sender is IMcDataInstance mcDataInstance && mcDataInstance.Owner is IMcSupportData mcSupportData && mcSupportData.Owner is IImplementation implementation))
      {
        return;
      }

      if (!this.implementations.Contains(implementation))
      {
        return;
      }

      this.OnNotifyRefreshRequired(e);
    }

    /// <summary>Functions the hierarchy changed.</summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The NotifyCollectionChangedEventArgs.</param>
    private void FunctionHierarchyChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
      if (DialogManager.OpenedDialogsCount <= 0)
      {
        if (!(sender is IMcFunction mcFunction && this.BelongsToEcuConfiguration(mcFunction)))
        {
          return;
        }
      }
      else
      {
        return;
      }

      this.OnNotifyRefreshRequired(e);
    }

    /// <summary>Referenced variables collection changed.</summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The NotifyCollectionChangedEventArgs instance containing the event data.</param>
    private void ReferencedVariablesCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
      if (DialogManager.OpenedDialogsCount <= 0)
      {
        if (!(sender is IMcFunctionDataRefSet mcFunctionDataRefSet && this.BelongsToEcuConfiguration(mcFunctionDataRefSet)))
        {
          return;
        }
      }
      else
      {
        return;
      }

      this.OnNotifyRefreshRequired(e);
    }

    /// <summary>Referenced variables collection changed.</summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The NotifyCollectionChangedEventArgs instance containing the event data.</param>
    private void ReferencedVariableContentCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
      if (DialogManager.OpenedDialogsCount <= 0)
      {
        if (!(sender is IMcFunctionDataRefSetConditional mcFunctionDataRefSetConditional && this.BelongsToEcuConfiguration(mcFunctionDataRefSetConditional)))
        {
          return;
        }
      }
      else
      {
        return;
      }

      this.OnNotifyRefreshRequired(e);
    }

    /// <summary>Mcs the data collection changed.</summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The NotifyCollectionChangedEventArgs instance containing the event data.</param>
    private void McSupportDataCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
      // Unlike the ECU-based handlers, this one filters only on the observed implementations, not
      // on the ECU configuration.
      if (DialogManager.OpenedDialogsCount > 0
          || !(sender is IMcSupportData mcSupportData && mcSupportData.Owner is IImplementation implementation))
      {
        return;
      }

      if (!this.implementations.Contains(implementation))
      {
        return;
      }

      this.OnNotifyRefreshRequired(e);
    }

    /// <summary>[Event handler] McSupports in implementation changed.</summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The PropertyChangedEventArgs instance containing the event data.</param>
    private void McSupportsInImplementationChanged(object sender, PropertyChangedEventArgs e)
    {
      // The sender itself must be an observed implementation.
      if (DialogManager.OpenedDialogsCount > 0 || !(sender is IImplementation implementation))
      {
        return;
      }

      if (!this.implementations.Contains(implementation))
      {
        return;
      }

      this.OnNotifyRefreshRequired(e);
    }

    /// <summary>
    /// Checks if the entity belongs to the ECU configuration
    /// </summary>
    /// <param name="element">the element</param>
    /// <returns><c>True</c> if yes.</returns>
    private bool BelongsToEcuConfiguration(IBaseElement element)
    {
      // Walks up the Owner chain until it hits null. Packageable elements with another RootAutosar
      // are passed over, and the walk continues upward. A null element, or a chain with no
      // matching root, gives false.
      var baseElement = element;

      while (baseElement != null)
      {
        if (baseElement is IPackageableElement packageableElement
            && packageableElement.RootAutosar.Equals(this.ecuConfiguration))
        {
          return true;
        }

        baseElement = baseElement.Owner;
      }

      return false;
    }

    /// <summary>Called when [notify refresh required].</summary>
    /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
    private void OnNotifyRefreshRequired(EventArgs e)
    {
      // The original event args are passed on unchanged. Subscribers receive this listener as
      // sender and either PropertyChangedEventArgs or NotifyCollectionChangedEventArgs.
      this.NotifyRefreshRequired?.Invoke(this, e);
    }

    /// <summary>
    /// Manages the observed implementations
    /// </summary>
    /// <param name="newImplementations">The new implementations.</param>
    public void AddObservedImplementations(IEnumerable<IImplementation> newImplementations)
    {
      //// Check whether new implementations are in the list.
      var newAddingImplementations = newImplementations.Except(this.implementations).ToList();
      // Except is set-based, so it also drops duplicates inside the input. Example: observed {A},
      // input {A, B, B} adds only {B}.
      this.implementations.AddRange(newAddingImplementations);
    }

    /// <summary>
    /// Manages the observed implementations
    /// </summary>
    public void ClearObservedImplementations()
    {
      // After clearing, the implementation-based handlers raise nothing until implementations are
      // added again. The ECU-configuration-based handlers keep working.
      this.implementations.Clear();
    }

    /// <summary>
    /// Gets a value indicating whether this instance is disposed.
    /// </summary>
    public bool IsDisposed { get; private set; }

    /// <summary>
    /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
    /// </summary>
    public void Dispose()
    {
      // The flag makes repeated Dispose calls no-ops, so the unsubscription runs once.
      if (!this.IsDisposed)
      {
        this.IsDisposed = true;
        this.Dispose(true);
        GC.SuppressFinalize(this);
      }
    }

    /// <summary>
    /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
    /// </summary>
    /// <param name="disposing">if set to <c>true</c> [disposing].</param>
    private void Dispose(bool disposing)
    {
      if (disposing)
      {
        this.ecuConfiguration = null;
        this.implementations.Clear();

        // Mirrors the constructor subscriptions one for one.
        ImplementationStatic.McSupport.PropertyChanged -= this.McSupportsInImplementationChanged;
        McSupportDataStatic.McVariableInstances.CollectionChanged -= this.McSupportDataCollectionChanged;
        McSupportDataStatic.McParameterInstances.CollectionChanged -= this.McSupportDataCollectionChanged;
        McDataInstanceStatic.FlatMapEntryRef.PropertyChanged -= this.McDataInstanceReferenceChanged;
        McFunctionStatic.SubFunctionRefs.CollectionChanged -= this.FunctionHierarchyChanged;
        McFunctionDataRefSetStatic.McFunctionDataRefSetVariants.CollectionChanged -= this.ReferencedVariablesCollectionChanged;
        McFunctionDataRefSetContentStatic.FlatMapEntryRefs.CollectionChanged -= this.ReferencedVariableContentCollectionChanged;
        AliasNameSetStatic.AliasNames.CollectionChanged -= this.AliasNameCollectionChanged;
        AliasNameAssignmentStatic.FlatInstanceRef.PropertyChanged -= this.AliasReferenceChanged;
      }
    }
  }
}
