// Host namespaces that project files import without using a type of them (the host has types there).
namespace torneTec.SystemDesk.DomainModel.AUTOSAR.BaseClasses { internal class __Seed {} }
namespace torneTec.SystemDesk.DomainModel.AUTOSAR.GenericStructure.SoftwareComponentTemplate { internal class __Seed {} }
namespace torneTec.SystemDesk.DomainModel.GeneratedApi { internal class __Seed {} }
namespace torneTec.SystemDesk.Model { internal class __Seed {} }
namespace torneTec.SystemDesk.Core.Exceptions { internal class __Seed {} }
namespace torneTec.SystemDesk.Core.Severities { internal class __Seed {} }
