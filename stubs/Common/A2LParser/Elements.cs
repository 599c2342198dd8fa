// Stand-in for the maker's torneTec.Common.VariableFramework.A2LParser library (not available here): the simple
// classes behind the model interfaces, filled by A2LReader. Defaults are those of an absent A2L keyword.
using torneTec.Common.VariableFramework.A2LParser.Model;
using torneTec.Common.VariableFramework.A2LParser.Model.Axis;
using torneTec.Common.VariableFramework.A2LParser.Model.Axis.Enums;

namespace torneTec.Common.VariableFramework.A2LParser.Internal
{
    internal class OrderedCollection<T> : List<T>, IReadOnlyOrderedCollection<T>
    {
    }

    internal sealed class RecordLayoutCollection : OrderedCollection<IRecordLayout>, IReadOnlyKeyedCollection<IRecordLayout>
    {
        private readonly Dictionary<string, IRecordLayout> byName = new Dictionary<string, IRecordLayout>();

        public void AddLayout(IRecordLayout layout)
        {
            Add(layout);
            if (!byName.ContainsKey(layout.Name))
            {
                byName.Add(layout.Name, layout);
            }
        }

        public bool TryGetValue(string name, out IRecordLayout item)
        {
            item = null;
            return name != null && byName.TryGetValue(name, out item);
        }
    }

    internal sealed class A2LDocument : IA2LDocument
    {
        public IProject Project { get; set; }
    }

    internal sealed class Project : IProject
    {
        public OrderedCollection<IModule> Modules { get; } = new OrderedCollection<IModule>();

        IReadOnlyOrderedCollection<IModule> IProject.Modules => Modules;
    }

    internal sealed class Module : IModule
    {
        public OrderedCollection<IUnit> Units { get; } = new OrderedCollection<IUnit>();

        public OrderedCollection<ICompuMethod> CompuMethods { get; } = new OrderedCollection<ICompuMethod>();

        public OrderedCollection<ICompuTab> CompuTabs { get; } = new OrderedCollection<ICompuTab>();

        public OrderedCollection<ICompuVTab> CompuVTabs { get; } = new OrderedCollection<ICompuVTab>();

        public OrderedCollection<ICompuVTabRange> CompuVTabRanges { get; } = new OrderedCollection<ICompuVTabRange>();

        public RecordLayoutCollection RecordLayouts { get; } = new RecordLayoutCollection();

        public OrderedCollection<IAxisPts> AxisPts { get; } = new OrderedCollection<IAxisPts>();

        public OrderedCollection<ICharacteristic> Characteristics { get; } = new OrderedCollection<ICharacteristic>();

        public OrderedCollection<IMeasurement> Measurements { get; } = new OrderedCollection<IMeasurement>();

        public OrderedCollection<IFunction> Functions { get; } = new OrderedCollection<IFunction>();

        public OrderedCollection<IGroup> Groups { get; } = new OrderedCollection<IGroup>();

        IReadOnlyOrderedCollection<IUnit> IModule.Units => Units;

        IReadOnlyOrderedCollection<ICompuMethod> IModule.CompuMethods => CompuMethods;

        IReadOnlyOrderedCollection<ICompuTab> IModule.CompuTabs => CompuTabs;

        IReadOnlyOrderedCollection<ICompuVTab> IModule.CompuVTabs => CompuVTabs;

        IReadOnlyOrderedCollection<ICompuVTabRange> IModule.CompuVTabRanges => CompuVTabRanges;

        IReadOnlyKeyedCollection<IRecordLayout> IModule.RecordLayouts => RecordLayouts;

        IReadOnlyOrderedCollection<IAxisPts> IModule.AxisPts => AxisPts;

        IReadOnlyOrderedCollection<ICharacteristic> IModule.Characteristics => Characteristics;

        IReadOnlyOrderedCollection<IMeasurement> IModule.Measurements => Measurements;

        IReadOnlyOrderedCollection<IFunction> IModule.Functions => Functions;

        IReadOnlyOrderedCollection<IGroup> IModule.Groups => Groups;
    }

    internal sealed class Unit : IUnit
    {
        public string Name { get; set; }

        public string LongIdentifier { get; set; }

        public string Display { get; set; }

        public UnitType UnitType { get; set; }

        public string RefUnit { get; set; } = string.Empty;

        public UnitConversion? UnitConversion { get; set; }

        public SiExponents? SiExponents { get; set; }
    }

    internal sealed class CompuMethod : ICompuMethod
    {
        public string Name { get; set; }

        public string LongIdentifier { get; set; }

        public ConversionTypeEnum ConversionType { get; set; }

        public string Format { get; set; }

        public string Unit { get; set; }

        public string RefUnit { get; set; } = string.Empty;

        public CoeffsLinear? CoeffsLinear { get; set; }

        public Coeffs? Coeffs { get; set; }

        public string CompuTabRef { get; set; } = string.Empty;
    }

    internal sealed class CompuTab : ICompuTab
    {
        public string Name { get; set; }

        public string DefaultValue { get; set; }

        public double? DefaultValueNumeric { get; set; }

        public OrderedCollection<IInOutValueCompuTab> Values { get; } = new OrderedCollection<IInOutValueCompuTab>();

        IReadOnlyOrderedCollection<IInOutValueCompuTab> ICompuTab.Values => Values;
    }

    internal sealed class InOutValueCompuTab : IInOutValueCompuTab
    {
        public double InVal { get; set; }

        public double OutVal { get; set; }
    }

    internal sealed class CompuVTab : ICompuVTab
    {
        public string Name { get; set; }

        public string DefaultValue { get; set; }

        public OrderedCollection<IInOutValueCompuVTab> Values { get; } = new OrderedCollection<IInOutValueCompuVTab>();

        IReadOnlyOrderedCollection<IInOutValueCompuVTab> ICompuVTab.Values => Values;
    }

    internal sealed class InOutValueCompuVTab : IInOutValueCompuVTab
    {
        public double InVal { get; set; }

        public string OutVal { get; set; }
    }

    internal sealed class CompuVTabRange : ICompuVTabRange
    {
        public string Name { get; set; }

        public string DefaultValue { get; set; }

        public OrderedCollection<IInOutValueCompuVTabRange> Values { get; } = new OrderedCollection<IInOutValueCompuVTabRange>();

        IReadOnlyOrderedCollection<IInOutValueCompuVTabRange> ICompuVTabRange.Values => Values;
    }

    internal sealed class InOutValueCompuVTabRange : IInOutValueCompuVTabRange
    {
        public double InValMin { get; set; }

        public double InValMax { get; set; }

        public string OutVal { get; set; }
    }

    internal sealed class RecordLayout : IRecordLayout
    {
        public string Name { get; set; }

        public OrderedCollection<IRecordLayoutElementBase> RecordLayoutElements { get; } = new OrderedCollection<IRecordLayoutElementBase>();

        public uint? FixNumberOfAxisPointsX { get; set; }

        public uint? FixNumberOfAxisPointsY { get; set; }

        public uint? FixNumberOfAxisPointsZ { get; set; }

        public uint? FixNumberOfAxisPoints4 { get; set; }

        public uint? FixNumberOfAxisPoints5 { get; set; }

        IReadOnlyOrderedCollection<IRecordLayoutElementBase> IRecordLayout.RecordLayoutElements => RecordLayoutElements;
    }

    internal abstract class RecordLayoutElement : IRecordLayoutElementBase
    {
        public string Name { get; set; }

        public RecordLayoutElementTypeEnum Type { get; set; }

        /// <summary>Position in the record (the elements are ordered by it).</summary>
        public uint Position { get; set; }
    }

    internal class RecordLayoutElementTyped : RecordLayoutElement, IRecordLayoutElementTyped
    {
        public DataTypeEnum DataType { get; set; }
    }

    internal sealed class RecordLayoutElementAxis : RecordLayoutElementTyped, IRecordLayoutElementAxis
    {
        public AddressTypeEnum AddressType { get; set; }

        public IndexOrderEnum IndexOrder { get; set; }
    }

    internal sealed class RecordLayoutElementFunctionValues : RecordLayoutElementTyped, IRecordLayoutElementFunctionValues
    {
        public IndexModeEnum IndexMode { get; set; }
    }

    internal sealed class RecordLayoutElementReserved : RecordLayoutElement, IRecordLayoutElementReserved
    {
        public DataSizeEnum DataSize { get; set; }
    }

    internal sealed class AxisPts : IAxisPts
    {
        public string Name { get; set; }

        public string LongIdentifier { get; set; }

        public string InputQuantity { get; set; }

        public string Deposit { get; set; }

        public double Maxdiff { get; set; }

        public string Conversion { get; set; }

        public uint MaxAxisPoints { get; set; }

        public double LowerLimit { get; set; }

        public double UpperLimit { get; set; }

        public CalibrationAccessEnum? CalibrationAccess { get; set; }

        public MonotonyEnum? Monotony { get; set; }

        public string Format { get; set; }

        public double? StepSize { get; set; }

        public DepositModeEnum? DepositMode { get; set; }

        public string DisplayIdentifier { get; set; }

        public SymbolLink? SymbolLink { get; set; }
    }

    internal sealed class Characteristic : ICharacteristic
    {
        public string Name { get; set; }

        public string LongIdentifier { get; set; }

        public CharacteristicTypeEnum Type { get; set; }

        public string Deposit { get; set; }

        public double Maxdiff { get; set; }

        public string Conversion { get; set; }

        public double LowerLimit { get; set; }

        public double UpperLimit { get; set; }

        public IReadOnlyList<uint> MatrixDim { get; set; } = new List<uint>();

        public uint? Number { get; set; }

        public OrderedCollection<IAxisDescr> AxisDescr { get; } = new OrderedCollection<IAxisDescr>();

        public string DisplayIdentifier { get; set; }

        public string Format { get; set; }

        public SymbolLink? SymbolLink { get; set; }

        IReadOnlyOrderedCollection<IAxisDescr> ICharacteristic.AxisDescr => AxisDescr;
    }

    internal sealed class AxisDescr : IAxisDescr
    {
        public AxisDescrEnum Attribute { get; set; }

        public string InputQuantity { get; set; }

        public string Conversion { get; set; }

        public uint MaxAxisPoints { get; set; }

        public double LowerLimit { get; set; }

        public double UpperLimit { get; set; }

        public string AxisPtsRef { get; set; } = string.Empty;

        public string Format { get; set; }

        public FixAxisPar FixAxisPar { get; set; }

        public FixAxisParDist FixAxisParDist { get; set; }

        public FixAxisParList FixAxisParList { get; set; }
    }

    internal sealed class Measurement : IMeasurement
    {
        public string Name { get; set; }

        public string LongIdentifier { get; set; }

        public DataTypeEnum Datatype { get; set; }

        public string Conversion { get; set; }

        public double LowerLimit { get; set; }

        public double UpperLimit { get; set; }

        public bool ReadWrite { get; set; }

        public IReadOnlyList<uint> MatrixDim { get; set; } = new List<uint>();

        public IndexModeEnum Layout { get; set; } = IndexModeEnum.ROW_DIR;

        public string DisplayIdentifier { get; set; }

        public string Format { get; set; }

        public SymbolLink? SymbolLink { get; set; }
    }

    internal sealed class Function : IFunction
    {
        public string Name { get; set; }

        public string LongIdentifier { get; set; }

        public OrderedCollection<string> DefCharacteristic { get; } = new OrderedCollection<string>();

        public OrderedCollection<string> RefCharacteristic { get; } = new OrderedCollection<string>();

        public OrderedCollection<string> LocMeasurement { get; } = new OrderedCollection<string>();

        public OrderedCollection<string> InMeasurement { get; } = new OrderedCollection<string>();

        public OrderedCollection<string> OutMeasurement { get; } = new OrderedCollection<string>();

        public OrderedCollection<string> SubFunction { get; } = new OrderedCollection<string>();

        IReadOnlyOrderedCollection<string> IFunction.DefCharacteristic => DefCharacteristic;

        IReadOnlyOrderedCollection<string> IFunction.RefCharacteristic => RefCharacteristic;

        IReadOnlyOrderedCollection<string> IFunction.LocMeasurement => LocMeasurement;

        IReadOnlyOrderedCollection<string> IFunction.InMeasurement => InMeasurement;

        IReadOnlyOrderedCollection<string> IFunction.OutMeasurement => OutMeasurement;

        IReadOnlyOrderedCollection<string> IFunction.SubFunction => SubFunction;
    }

    internal sealed class Group : IGroup
    {
        public string Name { get; set; }

        public string LongIdentifier { get; set; }

        public OrderedCollection<string> RefCharacteristic { get; } = new OrderedCollection<string>();

        public OrderedCollection<string> RefMeasurement { get; } = new OrderedCollection<string>();

        public OrderedCollection<string> FunctionList { get; } = new OrderedCollection<string>();

        public OrderedCollection<string> SubGroup { get; } = new OrderedCollection<string>();

        IReadOnlyOrderedCollection<string> IGroup.RefCharacteristic => RefCharacteristic;

        IReadOnlyOrderedCollection<string> IGroup.RefMeasurement => RefMeasurement;

        IReadOnlyOrderedCollection<string> IGroup.FunctionList => FunctionList;

        IReadOnlyOrderedCollection<string> IGroup.SubGroup => SubGroup;
    }
}
