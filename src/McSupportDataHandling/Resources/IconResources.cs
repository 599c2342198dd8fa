using System;

namespace torneTec.SystemDesk.Components.VariableDescriptionServices.McSupportDataHandling.Resources
{
    /// <summary>
    /// Class IconResources
    /// Icon resources
    /// </summary>
    internal static class IconResources
    {
        /// <summary>
        /// Gets the variable editor icon.
        /// </summary>
        /// <value>The variable editor icon.</value>
        internal static System.Windows.Controls.Image VariableEditorIcon => (System.Windows.Controls.Image)Resources["VariableEditorIcon"];

        /// <summary>
        /// Gets the MC Function icon.
        /// </summary>
        /// <value>The MC Function icon.</value>
        internal static System.Windows.Controls.Image McFunctionIcon => (System.Windows.Controls.Image)Resources["McFunction"];

        /// <summary>
        /// Gets the MC Group icon.
        /// </summary>
        /// <value>The MC Group icon.</value>
        internal static System.Windows.Controls.Image McGroupIcon => (System.Windows.Controls.Image)Resources["McGroup"];

        /// <summary>
        /// Gets resource dictionary.
        /// </summary>
        /// <value>The resource dictionary.</value>
        internal static System.Windows.ResourceDictionary Resources { get; } = new System.Windows.ResourceDictionary { Source = new Uri("/torneTec.SystemDesk.Components.VariableDescriptionServices;component/McSupportDataHandling/Resources/IconResources.xaml", UriKind.RelativeOrAbsolute) };
    }
}
