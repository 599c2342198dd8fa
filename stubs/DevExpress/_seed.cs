namespace DevExpress.Data.TreeList { internal class __Seed {} }
namespace DevExpress.Xpf.Bars { internal class __Seed {} }
namespace DevExpress.Xpf.Core { internal class __Seed {} }
namespace DevExpress.Xpf.Grid { internal class __Seed {} }
namespace DevExpress.Xpf.Grid.TreeList { internal class __Seed {} }
