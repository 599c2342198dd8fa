// Stand-in for DevExpress.Utils (third-party): the three-state boolean the grid columns use.
namespace DevExpress.Utils
{
    public enum DefaultBoolean
    {
        True,
        False
    }
}
