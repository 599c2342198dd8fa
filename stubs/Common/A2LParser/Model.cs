// Stand-in for the maker's torneTec.Common.VariableFramework.A2LParser library (not available here): the document
// model that the small real A2L parser (A2LParser.Parse) fills. Only the types and members the import converters
// use, with the names they write (e.g. IMeasurement.Datatype, ICharacteristic.Maxdiff).
// Absent optional parts: referenced names are "" (never null), free texts (Format, DisplayIdentifier,
// DefaultValue) are null, optional numbers/enums/structs are null, lists are empty.
using torneTec.Common.VariableFramework.A2LParser.Model.Axis;
using torneTec.Common.VariableFramework.A2LParser.Model.Axis.Enums;

namespace torneTec.Common.VariableFramework.A2LParser.Model
{
    /// <summary>Read-only list in file order.</summary>
    public interface IReadOnlyOrderedCollection<T> : IReadOnlyList<T>
    {
    }

    /// <summary>Read-only list in file order that can also be looked up by element name.</summary>
    public interface IReadOnlyKeyedCollection<T> : IReadOnlyOrderedCollection<T>
    {
        bool TryGetValue(string name, out T item);
    }

    public interface IA2LDocument
    {
        /// <summary>The PROJECT of the file; null if the file has none.</summary>
        IProject Project { get; }
    }

    public interface IProject
    {
        IReadOnlyOrderedCollection<IModule> Modules { get; }
    }

    public interface IModule
    {
        IReadOnlyOrderedCollection<IUnit> Units { get; }

        IReadOnlyOrderedCollection<ICompuMethod> CompuMethods { get; }

        IReadOnlyOrderedCollection<ICompuTab> CompuTabs { get; }

        IReadOnlyOrderedCollection<ICompuVTab> CompuVTabs { get; }

        IReadOnlyOrderedCollection<ICompuVTabRange> CompuVTabRanges { get; }

        IReadOnlyKeyedCollection<IRecordLayout> RecordLayouts { get; }

        IReadOnlyOrderedCollection<IAxisPts> AxisPts { get; }

        IReadOnlyOrderedCollection<ICharacteristic> Characteristics { get; }

        IReadOnlyOrderedCollection<IMeasurement> Measurements { get; }

        IReadOnlyOrderedCollection<IFunction> Functions { get; }

        IReadOnlyOrderedCollection<IGroup> Groups { get; }
    }

    public enum UnitType
    {
        DERIVED,
        EXTENDED_SI
    }

    public enum ConversionTypeEnum
    {
        Identical,
        /// <summary>A2L FORM (formula conversion, not supported by the model).</summary>
        No,
        Linear,
        RatFunc,
        TabIntp,
        TabNoIntp,
        TabVerb
    }

    public enum DataTypeEnum
    {
        UBYTE,
        SBYTE,
        UWORD,
        SWORD,
        ULONG,
        SLONG,
        A_UINT64,
        A_INT64,
        FLOAT16_IEEE,
        FLOAT32_IEEE,
        FLOAT64_IEEE
    }

    /// <summary>A2L BYTE, WORD, LONG.</summary>
    public enum DataSizeEnum
    {
        _8,
        _16,
        _32
    }

    public enum AddressTypeEnum
    {
        PBYTE,
        PWORD,
        PLONG,
        PLONGLONG,
        DIRECT
    }

    /// <summary>A2L INDEX_INCR, INDEX_DECR.</summary>
    public enum IndexOrderEnum
    {
        NormalIndexOrder,
        IndividualIndexOrder
    }

    /// <summary>A2L index modes; the converters use two naming sets, the second set aliases the first.</summary>
    public enum IndexModeEnum
    {
        ROW_DIR,
        COLUMN_DIR,
        /// <summary>A2L ALTERNATE_CURVES.</summary>
        ALTERNATE_X,
        ALTERNATE_WITH_X,
        ALTERNATE_WITH_Y,

        AlternateColumnsRows = ROW_DIR,
        AlternateRowsColumns = COLUMN_DIR,
        AlternateWithZ = ALTERNATE_X,
        AlternateWithX = ALTERNATE_WITH_X,
        AlternateWithY = ALTERNATE_WITH_Y
    }

    /// <summary>RECORD_LAYOUT element keywords; the second naming set (used by RecordLayoutConverter) aliases the first.</summary>
    public enum RecordLayoutElementTypeEnum
    {
        FNC_VALUES,
        IDENTIFICATION,
        AXIS_PTS_X,
        AXIS_PTS_Y,
        AXIS_PTS_Z,
        AXIS_PTS_4,
        AXIS_PTS_5,
        NO_AXIS_PTS_X,
        NO_AXIS_PTS_Y,
        NO_AXIS_PTS_Z,
        NO_AXIS_PTS_4,
        NO_AXIS_PTS_5,
        OFFSET_X,
        OFFSET_Y,
        OFFSET_Z,
        OFFSET_4,
        OFFSET_5,
        SHIFT_OP_X,
        SHIFT_OP_Y,
        SHIFT_OP_Z,
        SHIFT_OP_4,
        SHIFT_OP_5,
        DIST_OP_X,
        DIST_OP_Y,
        DIST_OP_Z,
        DIST_OP_4,
        DIST_OP_5,
        RIP_ADDR_X,
        RIP_ADDR_Y,
        RIP_ADDR_Z,
        RIP_ADDR_4,
        RIP_ADDR_5,
        RIP_ADDR_W,
        SRC_ADDR_X,
        SRC_ADDR_Y,
        SRC_ADDR_Z,
        SRC_ADDR_4,
        SRC_ADDR_5,
        RESERVED,

        FncValues = FNC_VALUES,
        Identification = IDENTIFICATION,
        AxisPtsX = AXIS_PTS_X,
        AxisPtsY = AXIS_PTS_Y,
        AxisPtsZ = AXIS_PTS_Z,
        AxisPts4 = AXIS_PTS_4,
        AxisPts5 = AXIS_PTS_5,
        NoAxisPtsX = NO_AXIS_PTS_X,
        NoAxisPtsY = NO_AXIS_PTS_Y,
        NoAxisPtsZ = NO_AXIS_PTS_Z,
        NoAxisPts4 = NO_AXIS_PTS_4,
        NoAxisPts5 = NO_AXIS_PTS_5,
        OffsetX = OFFSET_X,
        OffsetY = OFFSET_Y,
        OffsetZ = OFFSET_Z,
        Offset4 = OFFSET_4,
        Offset5 = OFFSET_5,
        ShiftOpX = SHIFT_OP_X,
        ShiftOpY = SHIFT_OP_Y,
        ShiftOpZ = SHIFT_OP_Z,
        ShiftOp4 = SHIFT_OP_4,
        ShiftOp5 = SHIFT_OP_5,
        DistOpX = DIST_OP_X,
        DistOpY = DIST_OP_Y,
        DistOpZ = DIST_OP_Z,
        DistOp4 = DIST_OP_4,
        DistOp5 = DIST_OP_5,
        AddressX = RIP_ADDR_X,
        AddressY = RIP_ADDR_Y,
        AddressZ = RIP_ADDR_Z,
        Address4 = RIP_ADDR_4,
        Address5 = RIP_ADDR_5,
        ResultAddress = RIP_ADDR_W,
        SourceAddressX = SRC_ADDR_X,
        SourceAddressY = SRC_ADDR_Y,
        SourceAddressZ = SRC_ADDR_Z,
        SourceAddress4 = SRC_ADDR_4,
        SourceAddress5 = SRC_ADDR_5,
        Reserved = RESERVED
    }

    /// <summary>A2L MON_INCREASE, MON_DECREASE, STRICT_INCREASE, STRICT_DECREASE, NOT_MON (Mon_Incr/Mon_Decr have no A2L keyword).</summary>
    public enum MonotonyEnum
    {
        Incr,
        Decr,
        Strict_Incr,
        Strict_Decr,
        Mon_Incr,
        Mon_Decr,
        None
    }

    public enum CalibrationAccessEnum
    {
        CALIBRATION,
        NO_CALIBRATION,
        NOT_IN_MCD_SYSTEM,
        OFFLINE_CALIBRATION
    }

    public enum CharacteristicTypeEnum
    {
        ASCII,
        CURVE,
        MAP,
        CUBOID,
        CUBE_4,
        CUBE_5,
        VAL_BLK,
        VALUE
    }

    public enum AxisDescrEnum
    {
        CurveAxis,
        ComAxis,
        FixAxis,
        ResAxis,
        StdAxis
    }

    public readonly struct SymbolLink
    {
        public SymbolLink(string symbolName, long offset)
        {
            SymbolName = symbolName;
            Offset = offset;
        }

        public string SymbolName { get; }

        public long Offset { get; }
    }

    /// <summary>UNIT_CONVERSION Gradient Offset.</summary>
    public readonly struct UnitConversion
    {
        public UnitConversion(double gradient, double offset)
        {
            Gradient = gradient;
            Offset = offset;
        }

        public double Gradient { get; }

        public double Offset { get; }
    }

    public readonly struct SiExponents
    {
        public SiExponents(int length, int mass, int time, int electricCurrent, int temperature, int amountOfSubstance, int luminousIntensity)
        {
            Length = length;
            Mass = mass;
            Time = time;
            ElectricCurrent = electricCurrent;
            Temperature = temperature;
            AmountOfSubstance = amountOfSubstance;
            LuminousIntensity = luminousIntensity;
        }

        public int Length { get; }

        public int Mass { get; }

        public int Time { get; }

        public int ElectricCurrent { get; }

        public int Temperature { get; }

        public int AmountOfSubstance { get; }

        public int LuminousIntensity { get; }
    }

    /// <summary>COEFFS_LINEAR a b (phys = a * int + b).</summary>
    public readonly struct CoeffsLinear
    {
        public CoeffsLinear(double a, double b)
        {
            A = a;
            B = b;
        }

        public double A { get; }

        public double B { get; }
    }

    /// <summary>COEFFS a b c d e f (int = (a*phys^2 + b*phys + c) / (d*phys^2 + e*phys + f)).</summary>
    public readonly struct Coeffs
    {
        public Coeffs(double a, double b, double c, double d, double e, double f)
        {
            A = a;
            B = b;
            C = c;
            D = d;
            E = e;
            F = f;
        }

        public double A { get; }

        public double B { get; }

        public double C { get; }

        public double D { get; }

        public double E { get; }

        public double F { get; }
    }

    public interface IUnit
    {
        string Name { get; }

        string LongIdentifier { get; }

        string Display { get; }

        UnitType UnitType { get; }

        /// <summary>REF_UNIT; "" if absent.</summary>
        string RefUnit { get; }

        UnitConversion? UnitConversion { get; }

        SiExponents? SiExponents { get; }
    }

    public interface ICompuMethod
    {
        string Name { get; }

        string LongIdentifier { get; }

        ConversionTypeEnum ConversionType { get; }

        string Format { get; }

        string Unit { get; }

        /// <summary>REF_UNIT; "" if absent.</summary>
        string RefUnit { get; }

        CoeffsLinear? CoeffsLinear { get; }

        Coeffs? Coeffs { get; }

        /// <summary>COMPU_TAB_REF; "" if absent.</summary>
        string CompuTabRef { get; }
    }

    public interface ICompuTab
    {
        string Name { get; }

        string DefaultValue { get; }

        double? DefaultValueNumeric { get; }

        IReadOnlyOrderedCollection<IInOutValueCompuTab> Values { get; }
    }

    public interface IInOutValueCompuTab
    {
        double InVal { get; }

        double OutVal { get; }
    }

    public interface ICompuVTab
    {
        string Name { get; }

        string DefaultValue { get; }

        IReadOnlyOrderedCollection<IInOutValueCompuVTab> Values { get; }
    }

    public interface IInOutValueCompuVTab
    {
        double InVal { get; }

        string OutVal { get; }
    }

    public interface ICompuVTabRange
    {
        string Name { get; }

        string DefaultValue { get; }

        IReadOnlyOrderedCollection<IInOutValueCompuVTabRange> Values { get; }
    }

    public interface IInOutValueCompuVTabRange
    {
        double InValMin { get; }

        double InValMax { get; }

        string OutVal { get; }
    }

    public interface IRecordLayout
    {
        string Name { get; }

        /// <summary>The elements ordered by their position.</summary>
        IReadOnlyOrderedCollection<IRecordLayoutElementBase> RecordLayoutElements { get; }

        uint? FixNumberOfAxisPointsX { get; }

        uint? FixNumberOfAxisPointsY { get; }

        uint? FixNumberOfAxisPointsZ { get; }

        uint? FixNumberOfAxisPoints4 { get; }

        uint? FixNumberOfAxisPoints5 { get; }
    }

    public interface IRecordLayoutElementBase
    {
        /// <summary>The keyword (e.g. AXIS_PTS_X); RESERVED_&lt;position&gt; for RESERVED.</summary>
        string Name { get; }

        RecordLayoutElementTypeEnum Type { get; }
    }

    public interface IRecordLayoutElementTyped : IRecordLayoutElementBase
    {
        DataTypeEnum DataType { get; }
    }

    public interface IRecordLayoutElementAxis : IRecordLayoutElementTyped
    {
        AddressTypeEnum AddressType { get; }

        IndexOrderEnum IndexOrder { get; }
    }

    public interface IRecordLayoutElementFunctionValues : IRecordLayoutElementTyped
    {
        IndexModeEnum IndexMode { get; }
    }

    public interface IRecordLayoutElementReserved : IRecordLayoutElementBase
    {
        DataSizeEnum DataSize { get; }
    }

    public interface IAxisPts
    {
        string Name { get; }

        string LongIdentifier { get; }

        string InputQuantity { get; }

        /// <summary>The record layout name.</summary>
        string Deposit { get; }

        double Maxdiff { get; }

        string Conversion { get; }

        uint MaxAxisPoints { get; }

        double LowerLimit { get; }

        double UpperLimit { get; }

        CalibrationAccessEnum? CalibrationAccess { get; }

        MonotonyEnum? Monotony { get; }

        string Format { get; }

        double? StepSize { get; }

        /// <summary>The DEPOSIT keyword (ABSOLUTE, DIFFERENCE).</summary>
        DepositModeEnum? DepositMode { get; }

        string DisplayIdentifier { get; }

        SymbolLink? SymbolLink { get; }
    }

    public interface ICharacteristic
    {
        string Name { get; }

        string LongIdentifier { get; }

        CharacteristicTypeEnum Type { get; }

        /// <summary>The record layout name.</summary>
        string Deposit { get; }

        double Maxdiff { get; }

        string Conversion { get; }

        double LowerLimit { get; }

        double UpperLimit { get; }

        IReadOnlyList<uint> MatrixDim { get; }

        uint? Number { get; }

        IReadOnlyOrderedCollection<IAxisDescr> AxisDescr { get; }

        string DisplayIdentifier { get; }

        string Format { get; }

        SymbolLink? SymbolLink { get; }
    }

    public interface IAxisDescr
    {
        AxisDescrEnum Attribute { get; }

        string InputQuantity { get; }

        string Conversion { get; }

        uint MaxAxisPoints { get; }

        double LowerLimit { get; }

        double UpperLimit { get; }

        /// <summary>AXIS_PTS_REF; "" if absent.</summary>
        string AxisPtsRef { get; }

        string Format { get; }

        FixAxisPar FixAxisPar { get; }

        FixAxisParDist FixAxisParDist { get; }

        FixAxisParList FixAxisParList { get; }
    }

    public interface IMeasurement
    {
        string Name { get; }

        string LongIdentifier { get; }

        DataTypeEnum Datatype { get; }

        string Conversion { get; }

        double LowerLimit { get; }

        double UpperLimit { get; }

        bool ReadWrite { get; }

        IReadOnlyList<uint> MatrixDim { get; }

        /// <summary>LAYOUT; ROW_DIR if absent.</summary>
        IndexModeEnum Layout { get; }

        string DisplayIdentifier { get; }

        string Format { get; }

        SymbolLink? SymbolLink { get; }
    }

    public interface IFunction
    {
        string Name { get; }

        string LongIdentifier { get; }

        IReadOnlyOrderedCollection<string> DefCharacteristic { get; }

        IReadOnlyOrderedCollection<string> RefCharacteristic { get; }

        IReadOnlyOrderedCollection<string> LocMeasurement { get; }

        IReadOnlyOrderedCollection<string> InMeasurement { get; }

        IReadOnlyOrderedCollection<string> OutMeasurement { get; }

        IReadOnlyOrderedCollection<string> SubFunction { get; }
    }

    public interface IGroup
    {
        string Name { get; }

        string LongIdentifier { get; }

        IReadOnlyOrderedCollection<string> RefCharacteristic { get; }

        IReadOnlyOrderedCollection<string> RefMeasurement { get; }

        IReadOnlyOrderedCollection<string> FunctionList { get; }

        IReadOnlyOrderedCollection<string> SubGroup { get; }
    }
}
