// Stand-in for the maker's torneTec.Common.VariableFramework.A2LParser library (not available here): the axis
// parts of the document model (fixed axis parameters of AXIS_DESCR, deposit mode of AXIS_PTS).
namespace torneTec.Common.VariableFramework.A2LParser.Model.Axis
{
    /// <summary>FIX_AXIS_PAR Offset Shift Numberapo.</summary>
    public sealed class FixAxisPar
    {
        public FixAxisPar(double offset, double shift)
        {
            Offset = offset;
            Shift = shift;
        }

        public double Offset { get; }

        public double Shift { get; }
    }

    /// <summary>FIX_AXIS_PAR_DIST Offset Distance Numberapo.</summary>
    public sealed class FixAxisParDist
    {
        public FixAxisParDist(double offset, double distance)
        {
            Offset = offset;
            Distance = distance;
        }

        public double Offset { get; }

        public double Distance { get; }
    }

    /// <summary>/begin FIX_AXIS_PAR_LIST AxisPtsValue* /end FIX_AXIS_PAR_LIST.</summary>
    public sealed class FixAxisParList
    {
        public FixAxisParList(IReadOnlyList<double> axisPtsValue)
        {
            AxisPtsValue = axisPtsValue;
        }

        public IReadOnlyList<double> AxisPtsValue { get; }
    }
}

namespace torneTec.Common.VariableFramework.A2LParser.Model.Axis.Enums
{
    /// <summary>DEPOSIT keyword of AXIS_PTS.</summary>
    public enum DepositModeEnum
    {
        ABSOLUTE,
        DIFFERENCE
    }
}
