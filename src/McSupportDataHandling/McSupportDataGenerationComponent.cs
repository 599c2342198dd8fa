/*
 * Registers a newly created McSupportDataGenerationService with the component's service provider
 * as the IMcSupportDataGenerationService implementation when the platform asks the component to
 * create and publish its parts.
 */
using torneTec.SystemDesk.ComponentFoundation;
using torneTec.SystemDesk.Core;
using torneTec.SystemDesk.Components.VariableDescriptionServices.McSupportDataHandling.Generation.Internal;
using torneTec.SystemDesk.Components.VariableDescriptionServices.McSupportDataHandling.Generation.Services;

namespace torneTec.SystemDesk.Components.VariableDescriptionServices.McSupportDataHandling
{
    /// <summary>
    /// Class McSupportDataGenerationComponent
    /// Implements class McSupportDataGenerationComponent.
    /// </summary>
    public class McSupportDataGenerationComponent : ComponentBase
    {
        #region Overridden

        /// <summary>
        /// Creates the parts.
        /// </summary>
        protected override void CreateAndPublishParts()
        {
            // Consumers get this registered instance through the service provider instead of
            // constructing their own.
            ServiceProvider.RegisterService<IMcSupportDataGenerationService>(new McSupportDataGenerationService());
        }
        #endregion
    }
}
