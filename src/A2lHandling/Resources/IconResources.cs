/*
 * Loads a XAML resource dictionary from this assembly once and hands out its image entries by key
 * for use as tree and dialog icons. Every property does a keyed lookup in the same shared
 * dictionary and casts the entry to a WPF Image.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace torneTec.SystemDesk.Components.VariableDescriptionServices.A2lHandling.Resources
{
    internal static class IconResources
    {
        /// <summary>
        /// Filled only by the static constructor; every icon getter reads from this one dictionary.
        /// </summary>
        private static ResourceDictionary Resources { get; set; }

        /// <summary>
        /// Runs once, before the first icon is read; if loading the XAML fails, the runtime wraps
        /// the error in a TypeInitializationException and every later access to the class throws
        /// again.
        /// </summary>
        static IconResources()
        {
            Resources = new ResourceDictionary();
            // Setting Source is what loads the XAML; the relative pack-style path points into this
            // assembly's own component resources.
            Resources.Source = new Uri(@"/torneTec.SystemDesk.Components.VariableDescriptionServices;component/A2lHandling/Resources/IconResources.xaml", UriKind.RelativeOrAbsolute);
        }

        internal static Image ArrayIcon
        {
            // Each getter casts the looked-up entry with a direct cast, so an entry of another
            // type throws InvalidCastException instead of returning null.
            get { return (Image)Resources["ArrayIcon"]; }
        }
        internal static Image AxisPointsIcon
        {
            get { return (Image)Resources["AxisPointsIcon"]; }
        }
        internal static Image CalculatedIcon
        {
            get { return (Image)Resources["CalculatedIcon"]; }
        }
        internal static Image CuboidIcon
        {
            get { return (Image)Resources["CuboidIcon"]; }
        }
        internal static Image CurveIcon
        {
            get { return (Image)Resources["CurveIcon"]; }
        }
        internal static Image MapIcon
        {
            get { return (Image)Resources["MapIcon"]; }
        }
        internal static Image NormalIcon
        {
            get { return (Image)Resources["NormalIcon"]; }
        }
        internal static Image OutputIcon
        {
            get { return (Image)Resources["OutputIcon"]; }
        }
        internal static Image ParamIcon
        {
            get { return (Image)Resources["ParamIcon"]; }
        }
        internal static Image StringIcon
        {
            get { return (Image)Resources["StringIcon"]; }
        }
        internal static Image SubsysIcon
        {
            get { return (Image)Resources["SubsysIcon"]; }
        }
        internal static Image ValueblockIcon
        {
            get { return (Image)Resources["ValueblockIcon"]; }
        }
    }
}
