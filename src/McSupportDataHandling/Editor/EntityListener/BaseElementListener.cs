namespace torneTec.SystemDesk.Components.VariableDescriptionServices.McSupportDataHandling.Editor.EntityListener
{
  using System;
  using System.ComponentModel;
  using torneTec.SystemDesk.DomainModel.EntityFoundation.Core;

  /// <summary>
  /// A base class for entity listener
  /// </summary>
  internal abstract class BaseElementListener : IDisposable
  {
    /// <summary>Occurs when [notify refresh required].</summary>
    public event EventHandler NotifyRefreshRequired;

    /// <summary>Initializes a new instance of the <see cref="BaseElementListener"/> class.</summary>
    /// <param name="element">The element.</param>
    protected BaseElementListener(IBaseElement element)
    {
      this.BaseElement = element;
      element.NotifyDeleted += this.NotifyDeleted;
    }

    /// <summary>Gets the BaseElement.</summary>
    /// <value>
    /// The base element.
    /// </value>
    public IBaseElement BaseElement { get; private set; }

    /// <summary>
    /// Gets a value indicating whether the underlying entity makes quite a change, i.e. removed
    /// </summary>
    /// <value>
    /// The value if it's a serious change.
    /// </value>
    public bool IsSeriousChange { get; protected set; }

    /// <summary>Gets a value indicating whether this instance is disposed.</summary>
    /// <value>
    /// <c>true</c> if this instance is disposed; otherwise, <c>false</c>.
    /// </value>
    public bool IsDisposed { get; private set; }

    /// <summary>Notifies of deleted.</summary>
    /// <param name="sender">The sender</param>
    /// <param name="eventArgs">The event args.</param>
    private void NotifyDeleted(object sender, EventArgs eventArgs)
    {
      // Handlers are unhooked before the refresh is raised, so a deleted element sends this
      // listener no further changes. The refresh is flagged as serious.
      this.DisconnectEvents();
      this.OnNotifyRefreshRequired(eventArgs, true);
    }

    /// <summary>Properties the changed.</summary>
    /// <param name="sender">The sender</param>
    /// <param name="propertyChangedEventArgs">The property changed event args.</param>
    protected void PropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
    {
      this.OnNotifyRefreshRequired(propertyChangedEventArgs);
    }

    /// <summary>Called when [notify refresh required].</summary>
    /// <param name="e">The event args.</param>
    /// <param name="serious">If set to <c>true</c> this is a serious change.</param>
    protected void OnNotifyRefreshRequired(EventArgs e, bool serious = false)
    {
      // With no subscribers, nothing is raised and IsSeriousChange keeps its previous value.
      if (this.NotifyRefreshRequired != null)
      {
        // The flag is set before raising, so handlers can read it from the sender during the call.
        this.IsSeriousChange = serious;
        this.NotifyRefreshRequired(this, e);
      }
    }

    /// <summary>Passes the notify refresh required.</summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The event args.</param>
    protected void PassNotifyRefreshRequired(object sender, EventArgs e)
    {
      if (this.NotifyRefreshRequired != null)
      {
        // Forwarded notifications keep the original sender and are always reported as non-serious.
        this.IsSeriousChange = false;
        this.NotifyRefreshRequired(sender, e);
      }
    }

    /// <summary>Disconnects the events.</summary>
    protected virtual void DisconnectEvents()
    {
      this.BaseElement.NotifyDeleted -= this.NotifyDeleted;
    }

    /// <summary>
    /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
    /// </summary>
    public void Dispose()
    {
      if (!this.IsDisposed)
      {
        // The flag is set first, so any repeated Dispose call does nothing.
        this.IsDisposed = true;
        this.Dispose(true);
        GC.SuppressFinalize(this);
      }
    }

    /// <summary>
    /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
    /// </summary>
    /// <param name="disposing">if set to <c>true</c> [disposing].</param>
    protected virtual void Dispose(bool disposing)
    {
      if (disposing)
      {
        // This must run before BaseElement is cleared, because derived overrides reach their
        // element through it.
        this.DisconnectEvents();
        // After this, BaseElement and the typed accessors in derived classes return null.
        this.BaseElement = null;
      }
    }
  }
}
