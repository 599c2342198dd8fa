// Stand-in for the host SystemDesk's AUTOSAR ASAM HDO model (computation methods, units, constraints):
// interfaces implemented at run time by the stand-in model (EntityFoundation.cs).
using torneTec.SystemDesk.DomainModel.AUTOSAR.GenericStructure.GeneralTemplateClasses;
using torneTec.SystemDesk.DomainModel.EntityFoundation.EntityDescriptors;

namespace torneTec.SystemDesk.DomainModel.AUTOSAR.AsamHdo.ComputationMethod
{
    public interface ICompuMethod : IARElement
    {
        IPrimitiveDescriptor<string> Category { get; }

        IPrimitiveDescriptor<string> DisplayFormat { get; }

        IReferenceDescriptor<Units.IUnit> UnitRef { get; }

        ISingleChildDescriptor<ICompu> CompuInternalToPhys { get; }

        ISingleChildDescriptor<ICompu> CompuPhysToInternal { get; }
    }
}

namespace torneTec.SystemDesk.DomainModel.AUTOSAR.AsamHdo.Units
{
    public interface IUnit : IARElement
    {
        ISingleChildDescriptor<ISingleLanguageUnitNames> DisplayName { get; }

        IReferenceDescriptor<IPhysicalDimension> PhysicalDimensionRef { get; }

        IPrimitiveDescriptor<double?> FactorSiToUnit { get; }

        IPrimitiveDescriptor<double?> OffsetSiToUnit { get; }
    }

    public interface IPhysicalDimension : IARElement
    {
        IPrimitiveDescriptor<int?> LengthExp { get; }

        IPrimitiveDescriptor<int?> MassExp { get; }

        IPrimitiveDescriptor<int?> TimeExp { get; }

        IPrimitiveDescriptor<int?> CurrentExp { get; }

        IPrimitiveDescriptor<int?> TemperatureExp { get; }

        IPrimitiveDescriptor<int?> MolarAmountExp { get; }

        IPrimitiveDescriptor<int?> LuminousIntensityExp { get; }
    }
}

namespace torneTec.SystemDesk.DomainModel.AUTOSAR.AsamHdo.BaseTypes
{
    /// <summary>A base type: size in bits and encoding ("2C", "NONE", "IEEE754", "BOOLEAN").</summary>
    public interface ISwBaseType : IARElement
    {
        IPrimitiveDescriptor<uint> BaseTypeSize { get; }

        IPrimitiveDescriptor<string> BaseTypeEncoding { get; }
    }
}

namespace torneTec.SystemDesk.DomainModel.AUTOSAR.AsamHdo.ComputationMethod
{
    using torneTec.SystemDesk.DomainModel.AUTOSAR.GenericStructure.VariantHandling;
    using torneTec.SystemDesk.DomainModel.EntityFoundation.Core;

    /// <summary>A conversion direction: its scales and default value.</summary>
    public interface ICompu : IARObject
    {
        IListDescriptor<ICompuScale> CompuScales { get; }

        ISingleChildDescriptor<ICompuConst> CompuDefaultValue { get; }
    }

    public interface ICompuScale : IARObject
    {
        IPrimitiveDescriptor<string> Symbol { get; }

        ISingleChildDescriptor<Constraints.ILimit> LowerLimit { get; }

        ISingleChildDescriptor<Constraints.ILimit> UpperLimit { get; }

        ISingleChildDescriptor<ICompuConst> CompuConst { get; }

        ISingleChildDescriptor<ICompuRationalCoeffs> CompuRationalCoeffs { get; }

        ElementCheckResult TrySetLowerLimit(string value);

        ElementCheckResult TrySetUpperLimit(string value);

        ElementCheckResult TrySetConstValue(double value);
    }

    /// <summary>A constant: text (Vt) or number (Vf).</summary>
    public interface ICompuConst : IARObject
    {
        IPrimitiveDescriptor<string> Vt { get; }

        ISingleChildDescriptor<INumericalValueVariationPoint> Vf { get; }
    }

    public interface ICompuRationalCoeffs : IARObject
    {
        ISingleChildDescriptor<ICompuNominatorDenominator> CompuNumerator { get; }

        ISingleChildDescriptor<ICompuNominatorDenominator> CompuDenominator { get; }
    }

    /// <summary>The coefficients of a numerator or denominator, lowest power first.</summary>
    public interface ICompuNominatorDenominator : IARObject
    {
        IListDescriptor<INumericalValueVariationPoint> V { get; }
    }
}

namespace torneTec.SystemDesk.DomainModel.AUTOSAR.AsamHdo.Units
{
    using torneTec.SystemDesk.DomainModel.AUTOSAR.GenericStructure.VariantHandling;

    /// <summary>The display name of a unit.</summary>
    public interface ISingleLanguageUnitNames : IValueVariationPoint
    {
    }
}

namespace torneTec.SystemDesk.DomainModel.AUTOSAR.AsamHdo.Constraints
{
    using torneTec.SystemDesk.DomainModel.AUTOSAR.GenericStructure.VariantHandling;
    using torneTec.SystemDesk.DomainModel.EntityFoundation.Core;

    /// <summary>A limit value (interval bound).</summary>
    public interface ILimit : IValueVariationPoint
    {
    }

    public interface IDataConstr : IARElement
    {
        IListDescriptor<IDataConstrRule> DataConstrRules { get; }

        /// <summary>The lower physical limit of the first rule.</summary>
        ILimit StrongestPhysMin { get; }

        ILimit StrongestPhysMax { get; }

        ILimit StrongestInternalMin { get; }

        ILimit StrongestInternalMax { get; }

        ElementCheckResult TrySetStrongestPhysMin(string value);

        ElementCheckResult TrySetStrongestPhysMax(string value);

        ElementCheckResult TrySetStrongestInternalMin(string value);

        ElementCheckResult TrySetStrongestInternalMax(string value);
    }

    public interface IDataConstrRule : IARObject
    {
        ISingleChildDescriptor<IPhysConstrs> PhysConstrs { get; }

        ISingleChildDescriptor<IInternalConstrs> InternalConstrs { get; }
    }

    public interface IPhysConstrs : IARObject
    {
        ISingleChildDescriptor<ILimit> LowerLimit { get; }

        ISingleChildDescriptor<ILimit> UpperLimit { get; }

        IPrimitiveDescriptor<double?> MaxDiff { get; }
    }

    public interface IInternalConstrs : IARObject
    {
        ISingleChildDescriptor<ILimit> LowerLimit { get; }

        ISingleChildDescriptor<ILimit> UpperLimit { get; }

        IPrimitiveDescriptor<double?> MaxDiff { get; }
    }
}
