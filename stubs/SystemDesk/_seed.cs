// Stand-in for namespaces of the host SystemDesk that the project's files import but take nothing from
// (so the using directives resolve).
namespace torneTec.SystemDesk.Model { internal class __Seed {} }
namespace torneTec.SystemDesk.Core.Exceptions { internal class __Seed {} }
namespace torneTec.SystemDesk.DomainModel.AUTOSAR { internal class __Seed {} }
