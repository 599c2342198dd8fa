/*
 * Builds the internal-to-physical computation of a computation method from a verbal range table,
 * where each entry maps an input interval to a text. After a fresh computation is created, an
 * optional text default value is set. Every entry then becomes one scale holding the text as its
 * constant and the interval's minimum and maximum as lower and upper limit. Each scale also gets a
 * symbol built from the method's short name and the text. A failed setter produces a warning
 * carrying the underlying reason and does not stop the remaining properties or entries.
 */
using System.Globalization;
using torneTec.Common.VariableFramework.A2LParser.Model;

using torneTec.SystemDesk.Core;
using torneTec.SystemDesk.DomainModel.AUTOSAR.AsamHdo.ComputationMethod;
using torneTec.SystemDesk.DomainModel.AUTOSAR.GenericStructure.GeneralTemplateClasses;
using torneTec.SystemDesk.DomainModel.AUTOSAR.GenericStructure.VariantHandling;
using torneTec.SystemDesk.Components.VariableDescriptionServices.Messages;
using ICompuMethod = torneTec.SystemDesk.DomainModel.AUTOSAR.AsamHdo.ComputationMethod.ICompuMethod;

namespace torneTec.SystemDesk.Components.VariableDescriptionServices.A2lHandling.Internal.ImportExport.Import.Converter
{
    internal class CompuVTabRangeConverter : CompuVTabBaseConverter
    {
        private ICompuVTabRange A2LCompuVTabRange { get; }

        private ICompuMethod CompuMethod { get; }

        public CompuVTabRangeConverter(ICompuVTabRange a2LCompuVTabRange, ICompuMethod compuMethod)
        {
            A2LCompuVTabRange = a2LCompuVTabRange;
            CompuMethod = compuMethod;
        }

        internal void Convert()
        {
            var compu = CompuMethod.CompuInternalToPhys.SetNew();
            if (compu != null)
            {
                // The default value element is only created when the range table defines one;
                // otherwise the computation gets no default value element at all.
                var compuDefaultValue = A2LCompuVTabRange.DefaultValue != null ? compu.CompuDefaultValue.SetNew() : null;
                if (compuDefaultValue != null)
                {
                    var result = compuDefaultValue.Vt.TrySet(A2LCompuVTabRange.DefaultValue);
                    if (!result)
                    {
                        var message = VariableDescriptionServicesMessages.WarningSettingPropertyMessage(
                            A2LCompuVTabRange.Name, A2LCompuVTabRange.DefaultValue, compuDefaultValue,
                            compuDefaultValue.Vt.GetGuiPropertyName);
                        message.AddChild(result.Message);
                        message.Submit();
                    }
                }

                foreach (var compuTabInOutValue in A2LCompuVTabRange.Values)
                {
                    CreateCompuVTabRangeCompuScale(compu, compuTabInOutValue);
                }
            }
        }

        /// <summary>
        /// Unlike the point table converter, each scale spans InValMin to InValMax; e.g. an entry
        /// 0..9 mapped to "Low Range" in a method named "Temp" yields limits "0" and "9" and symbol
        /// "Temp_Low_Range".
        /// </summary>
        private void CreateCompuVTabRangeCompuScale(ICompu compu, IInOutValueCompuVTabRange inOutValueCompuVTabRange)
        {
            var compuScale = compu.CompuScales.AddNew();
            if (compuScale != null)
            {
                var compuConst = compuScale.CompuConst.SetNew();
                if (compuConst != null)
                {
                    // A failed constant assignment is only reported; the limits and symbol below
                    // are still set on the same scale.
                    var compuConstResult = compuConst.Vt.TrySet(inOutValueCompuVTabRange.OutVal);
                    if (!compuConstResult)
                    {
                        var message = VariableDescriptionServicesMessages.WarningSettingPropertyMessage(
                            A2LCompuVTabRange.Name, inOutValueCompuVTabRange.OutVal, compuConst,
                            compuConst.Vt.GetGuiPropertyName);
                        message.AddChild(compuConstResult.Message);
                        message.Submit();
                    }
                }

                // Limits are written with "R" and invariant culture so the stored text parses back
                // to the same double regardless of locale, while the warning shows the value
                // formatted with the current culture.
                var result = compuScale.TrySetLowerLimit(inOutValueCompuVTabRange.InValMin.ToString("R", CultureInfo.InvariantCulture));
                if (!result)
                {
                    var message = VariableDescriptionServicesMessages.WarningSettingPropertyMessage(
                        A2LCompuVTabRange.Name, inOutValueCompuVTabRange.InValMin.ToString("R"), compuScale,
                        compuScale.LowerLimit.GetGuiPropertyName);
                    message.AddChild(result.Message);
                    message.Submit();
                }

                result = compuScale.TrySetUpperLimit(inOutValueCompuVTabRange.InValMax.ToString("R", CultureInfo.InvariantCulture));
                if (!result)
                {
                    var message = VariableDescriptionServicesMessages.WarningSettingPropertyMessage(
                        A2LCompuVTabRange.Name, inOutValueCompuVTabRange.InValMax.ToString("R"), compuScale,
                        compuScale.UpperLimit.GetGuiPropertyName);
                    message.AddChild(result.Message);
                    message.Submit();
                }

                string symbol = GetValidSymbol(CompuMethod.ShortName.Value, inOutValueCompuVTabRange.OutVal);
                // Because the symbol is derived only from the method name and the text, range
                // entries that share a text receive identical symbols.
                result = compuScale.Symbol.TrySet(symbol);
                if (!result)
                {
                    var message = VariableDescriptionServicesMessages.WarningSettingPropertyMessage(
                        A2LCompuVTabRange.Name, symbol, compuScale, compuScale.Symbol.GetGuiPropertyName);
                    message.AddChild(result.Message);
                    message.Submit();
                }
            }
        }
    }
}
