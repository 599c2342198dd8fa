namespace torneTec.SystemDesk.Components.VariableDescriptionServices.A2lHandling.Internal.ImportExport.Import
{
    using torneTec.SystemDesk.Core.MessageHelper;
    using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.InternalBehavior;

    /// <summary>
    /// Defines an a2l importer.
    /// </summary>
    internal interface IA2LImporter
    {
        /// <summary>
        /// Import a2l file into the vEcu.
        /// </summary>
        /// <param name="internalBehavior">The <see cref="IInternalBehavior"/>.</param>
        /// <param name="a2LFileName">Name of the a2l file.</param>
        /// <returns>The <see cref="SubmittedMessageAdapter"/>.</returns>
        SubmittedMessageAdapter ImportA2L(IInternalBehavior internalBehavior, string a2LFileName);
    }
}
