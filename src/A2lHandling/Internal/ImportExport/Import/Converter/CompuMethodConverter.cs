/*
 * Turns each A2L compu method in every module of the loaded document into an AUTOSAR compu method
 * through IAutosarAccess. For each one it copies the long identifier, a category derived from the
 * conversion type, an optional display format and a unit, then fills in the conversion content
 * that matches the type and registers an alias under the A2L name. Linear and rational types get
 * their rational coefficients written here. Tabular and verbal types look up the referenced table
 * by name across all modules and pass it to a dedicated table converter. Rejected properties and
 * missing coefficients or tables become submitted warnings, so one faulty entry does not stop the
 * import.
 */
using System.Globalization;
#nullable enable

namespace torneTec.SystemDesk.Components.VariableDescriptionServices.A2lHandling.Internal.ImportExport.Import.Converter
{
    using System;

    using torneTec.Common.VariableFramework.A2LParser.Model;
    using torneTec.SystemDesk.DomainModel.AUTOSAR;
    using torneTec.SystemDesk.DomainModel.AUTOSAR.AsamHdo.ComputationMethod;
    using torneTec.SystemDesk.DomainModel.AUTOSAR.AsamHdo.Units;
    using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.FlatMap;
    using torneTec.SystemDesk.DomainModel.AUTOSAR.GenericStructure.GeneralTemplateClasses;
    using torneTec.SystemDesk.DomainModel.AUTOSAR.GenericStructure.VariantHandling;
    using torneTec.SystemDesk.Components.VariableDescriptionServices.Messages;
    using torneTec.SystemDesk.Core;

    using A2LModel = torneTec.Common.VariableFramework.A2LParser.Model;
    using ICompuMethod = torneTec.SystemDesk.DomainModel.AUTOSAR.AsamHdo.ComputationMethod.ICompuMethod;
    using IUnit = torneTec.SystemDesk.DomainModel.AUTOSAR.AsamHdo.Units.IUnit;

    internal class CompuMethodConverter : ConverterBase
    {
        /// <summary>
        /// A null document is accepted here; Convert then does nothing and the table lookups return
        /// null.
        /// </summary>
        public CompuMethodConverter(IA2LDocument? a2LDocument, IAutosarAccess autosarAccess)
            : base(a2LDocument, autosarAccess)
        {
        }

        internal override void Convert()
        {
            // Without a document or a project there is nothing to import, so the AUTOSAR model is
            // left untouched.
            if (this.A2LDocument == null ||
                this.A2LDocument.Project == null)
            {
                return;
            }

            foreach (var module in this.A2LDocument.Project.Modules)
            {
                foreach (var a2LCompuMethod in module.CompuMethods)
                {
                    // A null result from CreateCompuMethod skips the whole entry, including its
                    // alias.
                    var compuMethod = this.AutosarAccess.CreateCompuMethod(a2LCompuMethod.Name);
                    if (compuMethod != null)
                    {
                        // A rejected description does not abort the entry: the warning carries the
                        // check result's message as a child, and conversion carries on with the
                        // category.
                        var elementCheckResult = compuMethod.SdDescription.TrySet(a2LCompuMethod.LongIdentifier);

                        if (!elementCheckResult)
                        {
                            var errorMessage = VariableDescriptionServicesMessages.WarningSettingPropertyMessage(
                                                a2LCompuMethod.Name,
                                                a2LCompuMethod.LongIdentifier,
                                                compuMethod,
                                                compuMethod.SdDescription.GetGuiPropertyName);
                            errorMessage.AddChild(elementCheckResult.Message);
                            errorMessage.Submit();
                        }

                        // The category must be set before SetUnit below, because SetUnit reads
                        // Category.Value to decide whether a NoUnit link is needed; for
                        // ConversionTypeEnum.No the category is the empty string.
                        var category = GetCategory(a2LCompuMethod.ConversionType);
                        elementCheckResult = compuMethod.Category.TrySet(category);
                        if (!elementCheckResult)
                        {
                            var errorMessage = VariableDescriptionServicesMessages.WarningSettingPropertyMessage(
                                                                                            a2LCompuMethod.Name,
                                                                                            a2LCompuMethod.ConversionType.ToString(),
                                                                                            compuMethod,
                                                                                            compuMethod.Category.GetGuiPropertyName);
                            errorMessage.AddChild(elementCheckResult.Message);
                            errorMessage.Submit();
                        }

                        // The display format is applied only when the A2L entry defines one;
                        // otherwise DisplayFormat is left as created.
                        if (a2LCompuMethod.Format != null)
                        {
                            this.SetDisplayFormat(compuMethod, compuMethod.DisplayFormat, a2LCompuMethod.Format, a2LCompuMethod.Name);
                        }

                        this.SetUnit(a2LCompuMethod, compuMethod);

                        // Identical and No carry no conversion data, so only the common properties
                        // written above apply to them.
                        switch (a2LCompuMethod.ConversionType)
                        {
                            case ConversionTypeEnum.Linear:
                                this.ConvertLinearConversion(a2LCompuMethod, compuMethod);
                                break;

                            case ConversionTypeEnum.RatFunc:
                                this.ConvertRationalConversion(a2LCompuMethod, compuMethod);
                                break;

                            case ConversionTypeEnum.TabIntp:
                                this.ConvertTabularWithInterpolation(a2LCompuMethod, compuMethod);
                                break;

                            case ConversionTypeEnum.TabNoIntp:
                                this.ConvertTabularWithoutInterpolation(a2LCompuMethod, compuMethod);
                                break;

                            case ConversionTypeEnum.TabVerb:
                                this.ConvertVerbalTabular(a2LCompuMethod, compuMethod);
                                break;

                            case ConversionTypeEnum.Identical:
                            case ConversionTypeEnum.No:
                                break;

                            default:
                                throw new ArgumentOutOfRangeException();
                        }

                        // Every created compu method gets an entry in the shared "CompuMethods"
                        // alias name set, keyed by its A2L name.
                        var aliasNameSet = this.AutosarAccess.CreateOrGetAliasNameSet("CompuMethods");
                        this.CreateAliasName(aliasNameSet, null, compuMethod, a2LCompuMethod.Name);
                    }
                }
            }
        }

        /// <summary>
        /// A referenced unit takes precedence: it is resolved by name and linked. Only without a
        /// reference is the unit text kept, as a custom attribute. Example: with RefUnit empty,
        /// Unit "rpm" and category "LINEAR", the attribute A2LUnitString is "rpm" and NoUnit is
        /// linked. With category "TEXTTABLE", only the attribute is written.
        /// </summary>
        private void SetUnit(A2LModel.ICompuMethod a2LCompuMethod, ICompuMethod arCompuMethod)
        {
            if (!string.IsNullOrEmpty(a2LCompuMethod.RefUnit))
            {
                var unit = this.AutosarAccess.GetUnit(a2LCompuMethod.RefUnit!);
                arCompuMethod.UnitRef.Set(unit);
            }
            else
            {
                // add custom attribute for not referencing units
                // we need this attribute to set unit attribute afterwards
                arCompuMethod.AddCustomStringAttribute("A2LUnitString", a2LCompuMethod.Unit ?? string.Empty);

                // Note: The unit is a mandatory element in AUTOSAR standard for a CompuMethod
                //       but not in A2L.
                //       So we create a NoUnit unit for all categories except TEXTTABLE, BITFIELD_TEXTTABLE and IDENTICAL.
                if (arCompuMethod.Category.Value != "TEXTTABLE" &&
                    arCompuMethod.Category.Value != "BITFIELD_TEXTTABLE" &&
                    arCompuMethod.Category.Value != "IDENTICAL")
                {
                    var unit = this.CreateOrGetNoUnit();
                    arCompuMethod.UnitRef.Set(unit);
                }
            }
        }

        /// <summary>
        /// An existing unit named "NoUnit" is reused unchanged. Only a newly created one gets
        /// factor 1.0 and offset 0.0 to SI, the NoDimension physical dimension and an alias in the
        /// "Units" set.
        /// </summary>
        private IUnit CreateOrGetNoUnit()
        {
            var unitName = "NoUnit";
            var unit = this.AutosarAccess.GetUnit(unitName);
            if (unit == null)
            {
                unit = this.AutosarAccess.CreateUnit(unitName);
                var aliasNameSet = this.AutosarAccess.CreateOrGetAliasNameSet("Units");
                this.CreateAliasName(aliasNameSet, null, unit, unitName);

                if (unit != null)
                {
                    unit.FactorSiToUnit.Set(1.0);
                    unit.OffsetSiToUnit.Set(0.0);
                    var physicalDimension = this.CreateOrGetPhysicalDimension();
                    unit.PhysicalDimensionRef.Set(physicalDimension);
                }
            }

            return unit;
        }

        /// <summary>
        /// Finds or creates the "NoDimension" physical dimension. Its alias in the "Units" set is
        /// requested on each call, whether the dimension was found or created.
        /// </summary>
        private IPhysicalDimension CreateOrGetPhysicalDimension()
        {
            var physicalDimensionName = "NoDimension";
            var physicalDimension = this.AutosarAccess.GetPhysicalDimension(physicalDimensionName);
            if (physicalDimension == null)
            {
                physicalDimension = this.AutosarAccess.CreatePhysicalDimension(physicalDimensionName);
            }

            var aliasNameSet = this.AutosarAccess.CreateOrGetAliasNameSet("Units");
            this.CreateAliasName(aliasNameSet, null, physicalDimension, physicalDimensionName);

            return physicalDimension;
        }

        /// <summary>
        /// Without linear coefficients, a warning is submitted and no CompuInternalToPhys is
        /// created for this compu method.
        /// </summary>
        private void ConvertLinearConversion(A2LModel.ICompuMethod a2LCompuMethod, ICompuMethod compuMethod)
        {
            if (!a2LCompuMethod.CoeffsLinear.HasValue)
            {
                var message = VariableDescriptionServicesMessages.WarningNoCoeffsLinearMessage(a2LCompuMethod.Name, compuMethod);
                message.Submit();
                return;
            }

            // Linear is not RatFunc, so SetCompuRationalCoeffs places these coefficients under
            // CompuInternalToPhys.
            var compuRationalCoeffs = this.SetCompuRationalCoeffs(a2LCompuMethod.ConversionType, compuMethod);
            this.SetNumeratorLinear(compuRationalCoeffs, a2LCompuMethod);
            this.SetDenominatorLinear(compuRationalCoeffs);
        }

        /// <summary>
        /// Writes the numerator as two V entries, B first and A second. Each uses the round-trip
        /// "R" format in invariant culture, so the text keeps a '.' separator and full double
        /// precision. Example: A = 2 and B = 0.5 give the V entries "0.5" then "2".
        /// </summary>
        private void SetNumeratorLinear(ICompuRationalCoeffs compuRationalCoeffs, A2LModel.ICompuMethod a2LCompuMethod)
        {
            var compuNumerator = compuRationalCoeffs.CompuNumerator.SetNew();
            if (compuNumerator != null)
            {
                var v = compuNumerator.V.AddNew();
                var vf = compuNumerator.V.AddNew();

                if (a2LCompuMethod.CoeffsLinear.HasValue &&
                    v != null &&
                    vf != null)
                {
                    v.MixedContent.AddStringContent(a2LCompuMethod.CoeffsLinear.Value.B.ToString("R", CultureInfo.InvariantCulture));
                    vf.MixedContent.AddStringContent(a2LCompuMethod.CoeffsLinear.Value.A.ToString("R", CultureInfo.InvariantCulture));
                }
            }
        }

        /// <summary>
        /// The denominator is the single constant "1", so the linear form has no divisor.
        /// </summary>
        private void SetDenominatorLinear(ICompuRationalCoeffs compuRationalCoeffs)
        {
            var compuDenominator = compuRationalCoeffs.CompuDenominator.SetNew();
            if (compuDenominator != null)
            {
                var v = compuDenominator.V.AddNew();
                if (v != null)
                {
                    v.MixedContent.AddStringContent("1");
                }
            }
        }

        /// <summary>
        /// Without rational coefficients, a warning is submitted and no CompuPhysToInternal is
        /// created.
        /// </summary>
        private void ConvertRationalConversion(A2LModel.ICompuMethod a2LCompuMethod, ICompuMethod compuMethod)
        {
            if (!a2LCompuMethod.Coeffs.HasValue)
            {
                var message = VariableDescriptionServicesMessages.WarningNoCoeffsMessage(a2LCompuMethod.Name, compuMethod);
                message.Submit();
                return;
            }

            // RatFunc is the only type whose coefficients go under CompuPhysToInternal rather than
            // CompuInternalToPhys.
            var compuRationalCoeffs = this.SetCompuRationalCoeffs(a2LCompuMethod.ConversionType, compuMethod);
            this.SetNumeratorRational(compuRationalCoeffs, a2LCompuMethod);
            this.SetDenominatorRational(compuRationalCoeffs, a2LCompuMethod);
        }

        /// <summary>
        /// Fills three V entries with the denominator coefficients in reverse letter order: F, then
        /// E, then D. Example: D = 0, E = 0 and F = 1 give "1", "0", "0". The three V elements are
        /// added before the coefficients are checked.
        /// </summary>
        private void SetDenominatorRational(ICompuRationalCoeffs compuRationalCoeffs, A2LModel.ICompuMethod a2LCompuMethod)
        {
            var compuDenominator = compuRationalCoeffs.CompuDenominator.SetNew();
            if (compuDenominator != null)
            {
                var a = compuDenominator.V.AddNew();
                var b = compuDenominator.V.AddNew();
                var c = compuDenominator.V.AddNew();

                if (a2LCompuMethod != null &&
                    a2LCompuMethod.Coeffs.HasValue)
                {
                    if (a != null)
                    {
                        a.MixedContent.AddStringContent(a2LCompuMethod.Coeffs.Value.F.ToString("R", CultureInfo.InvariantCulture));
                    }

                    if (b != null)
                    {
                        b.MixedContent.AddStringContent(a2LCompuMethod.Coeffs.Value.E.ToString("R", CultureInfo.InvariantCulture));
                    }

                    if (c != null)
                    {
                        c.MixedContent.AddStringContent(a2LCompuMethod.Coeffs.Value.D.ToString("R", CultureInfo.InvariantCulture));
                    }
                }
            }
        }

        /// <summary>
        /// Fills three V entries with the numerator coefficients in reverse letter order: C, then
        /// B, then A, the same order as the denominator. Example: A = 0, B = 4 and C = 1 give "1",
        /// "4", "0".
        /// </summary>
        private void SetNumeratorRational(ICompuRationalCoeffs compuRationalCoeffs, A2LModel.ICompuMethod a2LCompuMethod)
        {
            var compuNumerator = compuRationalCoeffs.CompuNumerator.SetNew();
            if (compuNumerator != null)
            {
                var a = compuNumerator.V.AddNew();
                var b = compuNumerator.V.AddNew();
                var c = compuNumerator.V.AddNew();

                if (a2LCompuMethod != null &&
                    a2LCompuMethod.Coeffs.HasValue)
                {
                    if (a != null)
                    {
                        a.MixedContent.AddStringContent(a2LCompuMethod.Coeffs.Value.C.ToString("R", CultureInfo.InvariantCulture));
                    }

                    if (b != null)
                    {
                        b.MixedContent.AddStringContent(a2LCompuMethod.Coeffs.Value.B.ToString("R", CultureInfo.InvariantCulture));
                    }

                    if (c != null)
                    {
                        c.MixedContent.AddStringContent(a2LCompuMethod.Coeffs.Value.A.ToString("R", CultureInfo.InvariantCulture));
                    }
                }
            }
        }

        /// <summary>
        /// Searches every module's verbal range tables in order and returns the first whose name
        /// matches by case-sensitive ordinal equality. Returns null if nothing matches or no
        /// project is loaded.
        /// </summary>
        private ICompuVTabRange? GetCompuVTabRange(string name)
        {
            if (this.A2LDocument == null ||
                this.A2LDocument.Project == null)
            {
                return null;
            }

            foreach (var module in this.A2LDocument.Project.Modules)
            {
                foreach (var compuVTabRange in module.CompuVTabRanges)
                {
                    if (compuVTabRange.Name == name)
                    {
                        return compuVTabRange;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Same first-match search as GetCompuVTabRange, over the plain verbal tables.
        /// </summary>
        private ICompuVTab? GetCompuVTab(string name)
        {
            if (this.A2LDocument == null ||
                this.A2LDocument.Project == null)
            {
                return null;
            }

            foreach (var module in this.A2LDocument.Project.Modules)
            {
                foreach (var compuVTab in module.CompuVTabs)
                {
                    if (compuVTab.Name == name)
                    {
                        return compuVTab;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Same first-match search, over the numeric conversion tables used by both tabular types.
        /// </summary>
        private ICompuTab? GetCompuTab(string name)
        {
            if (this.A2LDocument == null ||
                this.A2LDocument.Project == null)
            {
                return null;
            }

            foreach (var module in this.A2LDocument.Project.Modules)
            {
                foreach (var compuTab in module.CompuTabs)
                {
                    if (compuTab.Name == name)
                    {
                        return compuTab;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// A verbal range table takes precedence: a plain verbal table is tried only when no range
        /// table has the referenced name. If neither exists, a warning naming the missing reference
        /// is submitted.
        /// </summary>
        private void ConvertVerbalTabular(A2LModel.ICompuMethod a2LCompuMethod, ICompuMethod compuMethod)
        {
            var compuVTabRange = this.GetCompuVTabRange(a2LCompuMethod.CompuTabRef);
            if (compuVTabRange != null)
            {
                var converter = new CompuVTabRangeConverter(compuVTabRange, compuMethod);
                converter.Convert();
            }
            else
            {
                var compuVTab = this.GetCompuVTab(a2LCompuMethod.CompuTabRef);
                if (compuVTab != null)
                {
                    var converter = new CompuVTabConverter(compuVTab, compuMethod);
                    converter.Convert();
                }
                else
                {
                    var message = VariableDescriptionServicesMessages.WarningNoCompuTabRefMessage(a2LCompuMethod.CompuTabRef, a2LCompuMethod.Name, compuMethod);
                    message.Submit();
                }
            }
        }

        private void ConvertTabularWithInterpolation(A2LModel.ICompuMethod a2LCompuMethod, ICompuMethod compuMethod)
        {
            // The A2L type is stored as custom attribute "A2LCompuConversionType" with value
            // "TabIntp" before the lookup, so the attribute is present even when the table is
            // missing.
            compuMethod.AddCustomStringAttribute("A2LCompuConversionType", ConversionTypeEnum.TabIntp.ToString());

            var compuTab = this.GetCompuTab(a2LCompuMethod.CompuTabRef);
            if (compuTab != null)
            {
                var converter = new CompuTabIntpConverter(a2LCompuMethod, compuTab, compuMethod);
                converter.Convert();
            }
            else
            {
                var message = VariableDescriptionServicesMessages.WarningNoCompuTabRefMessage(a2LCompuMethod.CompuTabRef, a2LCompuMethod.Name, compuMethod);
                message.Submit();
            }
        }

        /// <summary>
        /// Unlike the interpolating case, no custom attribute is written here, and a missing table
        /// yields only a warning.
        /// </summary>
        private void ConvertTabularWithoutInterpolation(A2LModel.ICompuMethod a2LCompuMethod, ICompuMethod compuMethod)
        {
            var compuTab = this.GetCompuTab(a2LCompuMethod.CompuTabRef);
            if (compuTab != null)
            {
                var converter = new CompuTabNoIntpConverter(a2LCompuMethod, compuTab, compuMethod);
                converter.Convert();
            }
            else
            {
                var message = VariableDescriptionServicesMessages.WarningNoCompuTabRefMessage(a2LCompuMethod.CompuTabRef, a2LCompuMethod.Name, compuMethod);
                message.Submit();
            }
        }

        /// <summary>
        /// Creates CompuPhysToInternal for RatFunc and CompuInternalToPhys for every other type. It
        /// adds one CompuScale to that element and returns the scale's new rational coefficients. A
        /// null anywhere along this chain makes the result null.
        /// </summary>
        private ICompuRationalCoeffs? SetCompuRationalCoeffs(ConversionTypeEnum compuMethodCategory, ICompuMethod compuMethod)
        {
            ICompuRationalCoeffs? coeffs = null;
            ICompu? compu = null;
            if (compuMethodCategory == ConversionTypeEnum.RatFunc)
            {
                compu = compuMethod.CompuPhysToInternal.SetNew();
            }
            else
            {
                compu = compuMethod.CompuInternalToPhys.SetNew();
            }

            if (compu != null)
            {
                var compuScale = compu.CompuScales.AddNew();
                if (compuScale != null)
                {
                    coeffs = compuScale.CompuRationalCoeffs.SetNew();
                }
            }

            return coeffs;
        }

        /// <summary>
        /// Maps each conversion type to its AUTOSAR category string: TabIntp becomes
        /// "SCALE_LINEAR", TabVerb becomes "TEXTTABLE", and No becomes an empty string. An unlisted
        /// value throws ArgumentOutOfRangeException.
        /// </summary>
        private static string GetCategory(ConversionTypeEnum conversionType)
        {
            return conversionType switch
            {
                ConversionTypeEnum.Identical => "IDENTICAL",
                ConversionTypeEnum.No => string.Empty,
                ConversionTypeEnum.Linear => "LINEAR",
                ConversionTypeEnum.RatFunc => "RAT_FUNC",
                ConversionTypeEnum.TabIntp => "SCALE_LINEAR",
                ConversionTypeEnum.TabNoIntp => "TAB_NOINTP",
                ConversionTypeEnum.TabVerb => "TEXTTABLE",
                _ => throw new ArgumentOutOfRangeException(nameof(conversionType), conversionType, null)
            };
        }
    }
}
