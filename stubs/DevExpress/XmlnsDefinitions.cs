// Stand-in for the XAML namespace mapping of DevExpress.Xpf (third-party WPF controls, not served by NuGet):
// the http://schemas.devexpress.com/winfx/2008/xaml/... namespaces the plug-in's XAML uses.
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/grid", "DevExpress.Xpf.Grid")]
[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/editors", "DevExpress.Xpf.Editors")]
