// GuiFoundation namespaces that project files import without using a type of them (the host has types there).
namespace torneTec.SystemDesk.GuiFoundation.Controls.TreeListControl.Delete { internal class __Seed {} }
namespace torneTec.SystemDesk.GuiFoundation.Interfaces { internal class __Seed {} }
namespace torneTec.SystemDesk.GuiFoundation.Services { internal class __Seed {} }
