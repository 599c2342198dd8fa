// Stand-in for the host SystemDesk's AUTOSAR view and ECU configuration manager (torneTec.SystemDesk.Components.
// ARViewComponentAccess, EcuConfigurationManagerComponentAccess): the views that locate (select) an element.
// The stand-in has no views: Locate does nothing.
namespace torneTec.SystemDesk.Components
{
    public interface ILocateView
    {
        void Locate(object element);
    }

    public interface IEcuConfigurationManager
    {
        bool ShowEcuConfigurationsInProjectManager { get; set; }
    }

    public static class ARViewComponentAccess
    {
        public static ILocateView ARView { get; } = new StandInView();
    }

    public static class EcuConfigurationManagerComponentAccess
    {
        public static IEcuConfigurationManager EcuConfigurationManager { get; } = new StandInManager();

        public static ILocateView EcuCView { get; } = new StandInView();

        private sealed class StandInManager : IEcuConfigurationManager
        {
            public bool ShowEcuConfigurationsInProjectManager { get; set; }
        }
    }

    internal sealed class StandInView : ILocateView
    {
        public void Locate(object element)
        {
        }
    }
}
