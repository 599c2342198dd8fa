/*
 * Builds the internal-to-physical computation of a computation method from a table of numeric
 * in/out pairs, interpolating linearly between neighbouring pairs. Convert first checks that the
 * input values rise strictly; if they do not, it submits a warning and creates nothing. Otherwise
 * it creates a fresh computation and sets its default value through the base class. It then emits
 * either one constant scale for a single pair, or one linear rational scale per adjacent pair.
 * With more than one pair, the raw output values are also kept on the method as a comma-separated
 * custom string attribute.
 */
using System.Globalization;
using System.Linq;

using torneTec.Common.VariableFramework.A2LParser.Model;

using torneTec.SystemDesk.Core;
using torneTec.SystemDesk.DomainModel.AUTOSAR.AsamHdo.ComputationMethod;
using torneTec.SystemDesk.DomainModel.AUTOSAR.GenericStructure.GeneralTemplateClasses;
using torneTec.SystemDesk.DomainModel.AUTOSAR.GenericStructure.VariantHandling;
using torneTec.SystemDesk.DomainModel.EntityFoundation.Core;
using torneTec.SystemDesk.Components.VariableDescriptionServices.Messages;
using ICompuMethod = torneTec.SystemDesk.DomainModel.AUTOSAR.AsamHdo.ComputationMethod.ICompuMethod;

namespace torneTec.SystemDesk.Components.VariableDescriptionServices.A2lHandling.Internal.ImportExport.Import.Converter
{
    internal class CompuTabIntpConverter : CompuTabBaseConverter
    {
        public CompuTabIntpConverter(torneTec.Common.VariableFramework.A2LParser.Model.ICompuMethod a2LCompuMethod, ICompuTab a2LCompuTab, ICompuMethod compuMethod) 
            : base(a2LCompuMethod, a2LCompuTab, compuMethod)
        {
        }

        /// <summary>
        /// Validation runs before SetNew, so an invalid table never causes a new computation to be
        /// created on the method.
        /// </summary>
        internal void Convert()
        {
            if (IsA2LCompuTabValid())
            {
                var compu = CompuMethod.CompuInternalToPhys.SetNew();
                if (compu != null)
                {
                    SetDefaultValue(compu);
                    // A single pair has no neighbour to interpolate with, so it gets its own
                    // constant scale instead of going through the pairwise loop.
                    if (A2LCompuTab.Values.Count == 1)
                    {
                        CreateOneCompuScale(compu, A2LCompuTab.Values[0]);
                    }
                    else
                    {
                        // Pairs are taken as overlapping neighbours, so n values give n-1 scales;
                        // e.g. inputs 0, 2 and 5 give scales [0,2] and [2,5], which share the
                        // boundary 2.
                        for (var i = 0; i < A2LCompuTab.Values.Count - 1; i++)
                        {
                            CreateCompuTabCompuScale(compu, A2LCompuTab.Values[i], A2LCompuTab.Values[i + 1]);
                        }

                        // Invariant culture keeps '.' as the decimal mark, so the comma used as
                        // separator stays unambiguous; e.g. outputs 10, 14.5 and 20 are stored as
                        // "10,14.5,20".
                        var outValues = A2LCompuTab.Values.Select(x => x.OutVal.ToString(CultureInfo.InvariantCulture));
                        CompuMethod.AddCustomStringAttribute("A2LCompuTabIntpOutValues", string.Join(",", outValues));
                    }
                }
            }
            else
            {
                var message = VariableDescriptionServicesMessages.WarningA2LCompuTabNotValidMessage(
                    A2LCompuTab.Name, A2LCompuMethod.Name, CompuMethod);
                message.Submit();
            }
        }

        /// <summary>
        /// A single pair is accepted outright; otherwise every input value must be strictly greater
        /// than the one before it. Because Convert builds scales only after this passes, the
        /// divisor in CalculateNumeratorCoefficientX1 is always positive, and the generated scales
        /// ascend.
        /// </summary>
        private bool IsA2LCompuTabValid()
        {
            if (A2LCompuTab.Values.Count == 1)
            {
                return true;
            }

            for (var i = 0; i < A2LCompuTab.Values.Count - 1; i++)
            {
                if (A2LCompuTab.Values[i].InVal >= A2LCompuTab.Values[i + 1].InVal)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Builds a degenerate scale whose lower and upper limit are both the one input value, with
        /// numerator (OutVal, 0) over denominator 1, i.e. the constant OutVal.
        /// </summary>
        private void CreateOneCompuScale(ICompu compu, IInOutValueCompuTab inOutValueCompuTab)
        {
            var compuScale = compu.CompuScales.AddNew();
            if(compuScale != null)
            {
                SetLimits(compuScale, inOutValueCompuTab.InVal, inOutValueCompuTab.InVal);
                var compuRationalCoeffs = compuScale.CompuRationalCoeffs.SetNew();
                SetNumeratorIfOnlyOneCompuScaleExists(compuRationalCoeffs, inOutValueCompuTab);
                SetDenominator(compuRationalCoeffs);
            }
        }

        private void SetNumeratorIfOnlyOneCompuScaleExists(ICompuRationalCoeffs compuRationalCoeffs, IInOutValueCompuTab inOutValueTab)
        {
            if(compuRationalCoeffs != null)
            {
                var numerator = compuRationalCoeffs.CompuNumerator.SetNew();
                if(numerator != null)
                {
                    var v0 = numerator.V.AddNew();
                    if (v0 != null)
                    {
                        // V0 is the constant term; "R" with invariant culture writes a double that
                        // parses back to the same value, with '.' whatever the user's locale.
                        v0.MixedContent.AddStringContent(inOutValueTab.OutVal.ToString("R", CultureInfo.InvariantCulture));
                    }

                    var v1 = numerator.V.AddNew();
                    if (v1 != null)
                    {
                        // V1, the coefficient of x, is zero, so the scale is flat at OutVal.
                        v1.MixedContent.AddStringContent("0");
                    }
                }
            }
        }

        /// <summary>
        /// Each scale covers the input range from the first pair's InVal to the second's and maps
        /// it along the straight line through both points.
        /// </summary>
        private void CreateCompuTabCompuScale(ICompu compu, IInOutValueCompuTab compuTabInOutValue1, IInOutValueCompuTab compuTabInOutValue2)
        {
            var compuScale = compu.CompuScales.AddNew();
            if(compuScale != null)
            {
                SetLimits(compuScale, compuTabInOutValue1.InVal, compuTabInOutValue2.InVal);
                var compuRationalCoeffs = compuScale.CompuRationalCoeffs.SetNew();
                SetNumerator(compuRationalCoeffs, compuTabInOutValue1, compuTabInOutValue2);
                SetDenominator(compuRationalCoeffs);
            }
        }

        private double CalculateNumeratorCoefficientX1(IInOutValueCompuTab compuTabInOutValue1, IInOutValueCompuTab compuTabInOutValue2)
        {
            // Slope of the segment between the two points; the strictly rising check in
            // IsA2LCompuTabValid keeps the divisor positive.
            return (compuTabInOutValue2.OutVal - compuTabInOutValue1.OutVal) / (compuTabInOutValue2.InVal - compuTabInOutValue1.InVal);
        }

        private double CalculateNumeratorCoefficientX0(IInOutValueCompuTab compuTabInOutValue2, double numeratorCoeffX1)
        {
            // Intercept solved from the second point via y2 = X1*x2 + X0; e.g. points (0,10) and
            // (2,14) give X1 = 2 and X0 = 14 - 2*2 = 10, so the scale stores V0 "10" and V1 "2".
            return (compuTabInOutValue2.OutVal) - numeratorCoeffX1 * compuTabInOutValue2.InVal;
        }

        private void SetDenominator(ICompuRationalCoeffs compuRationalCoeffs)
        {
            if(compuRationalCoeffs != null)
            {
                // A lone denominator coefficient of 1 reduces the rational formula to the plain
                // line given by the numerator.
                var denominator = compuRationalCoeffs.CompuDenominator.SetNew();
                if(denominator != null)
                {
                    var v0 = denominator.V.AddNew();
                    if (v0 != null)
                    {
                        v0.MixedContent.AddStringContent("1");
                    }
                }
            }
        }

        private void SetNumerator(ICompuRationalCoeffs compuRationalCoeffs, IInOutValueCompuTab inOutCompuTabValue1, IInOutValueCompuTab inOutCompuTabValue2)
        {
            if (compuRationalCoeffs != null)
            {
                var numerator = compuRationalCoeffs.CompuNumerator.SetNew();
                if(numerator != null)
                {
                    //y = Cx*x + Dx with Cx = Numerator coefficient x1, Dx = Numerator coefficient x0
                    var numeratorCoeffX1 = CalculateNumeratorCoefficientX1(inOutCompuTabValue1, inOutCompuTabValue2);
                    var numeratorCoeffX0 = CalculateNumeratorCoefficientX0(inOutCompuTabValue2, numeratorCoeffX1);

                    //V_0
                    var v0 = numerator.V.AddNew();
                    if (v0 != null)
                    {
                        // V0 carries the intercept and V1 the slope; the order of the AddNew calls
                        // decides which coefficient is which, so swapping them would invert the
                        // meaning.
                        v0.MixedContent.AddStringContent(numeratorCoeffX0.ToString("R", CultureInfo.InvariantCulture));
                    }

                    //V_1
                    var v1 = numerator.V.AddNew();
                    if (v1 != null)
                    {
                        v1.MixedContent.AddStringContent(numeratorCoeffX1.ToString("R", CultureInfo.InvariantCulture));
                    }
                }
            }
        }
    }
}
