// DevExpress namespaces that project files import without using a type of them (DevExpress has types there).
namespace DevExpress.Data.TreeList { internal class __Seed {} }
namespace DevExpress.Xpf.Core { internal class __Seed {} }
namespace DevExpress.Xpf.Grid.TreeList { internal class __Seed {} }
