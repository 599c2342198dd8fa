using torneTec.SystemDesk.Core.MessageHelper;
using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.Implementation;

namespace torneTec.SystemDesk.Components.VariableDescriptionServices.McSupportDataHandling.Generation.Services
{
    /// <summary>
    /// Interface IMcSupportDataGenerationService
    /// Generates the McSupportData of an implementation.
    /// </summary>
    public interface IMcSupportDataGenerationService
    {
        /// <summary>
        /// Generates the McSupportData of the implementation.
        /// </summary>
        /// <param name="implementation">The implementation.</param>
        /// <returns>The first submitted message.</returns>
        SubmittedMessageAdapter GenerateMcSupportData(IImplementation implementation);
    }
}
