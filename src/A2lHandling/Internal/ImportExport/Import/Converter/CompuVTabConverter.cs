/*
 * Builds the internal-to-physical computation of a computation method from a verbal table, where
 * each numeric input value maps to a text. A fresh computation is created and an optional text
 * default value is set. Every table entry then becomes one scale holding the text as its constant,
 * a single-value range, and a symbol derived from the method's short name. Each property is set
 * independently: when a setter reports failure, a warning with the underlying reason is submitted,
 * and conversion continues with the next property and entry.
 */
using System.Globalization;
using torneTec.Common.VariableFramework.A2LParser.Model;

using torneTec.SystemDesk.Core;
using torneTec.SystemDesk.DomainModel.AUTOSAR.AsamHdo.ComputationMethod;
using torneTec.SystemDesk.Components.VariableDescriptionServices.Messages;
using ICompuMethod = torneTec.SystemDesk.DomainModel.AUTOSAR.AsamHdo.ComputationMethod.ICompuMethod;

namespace torneTec.SystemDesk.Components.VariableDescriptionServices.A2lHandling.Internal.ImportExport.Import.Converter
{
    internal class CompuVTabConverter : CompuVTabBaseConverter
    {
        private ICompuVTab A2LCompuVTab { get; }

        private ICompuMethod CompuMethod { get; }

        public CompuVTabConverter(ICompuVTab a2LCompuVTab, ICompuMethod compuMethod)
        {
            A2LCompuVTab = a2LCompuVTab;
            CompuMethod = compuMethod;
        }

        internal void Convert()
        {
            var compu = CompuMethod.CompuInternalToPhys.SetNew();
            if (compu != null)
            {
                // The default value element is only created when the table defines one, so a table
                // without a default leaves the computation without that element.
                var compuDefaultValue = A2LCompuVTab.DefaultValue != null ? compu.CompuDefaultValue.SetNew() : null;
                if (compuDefaultValue != null)
                {
                    var result = compuDefaultValue.Vt.TrySet(A2LCompuVTab.DefaultValue);
                    if (!result)
                    {
                        var message = VariableDescriptionServicesMessages.WarningSettingPropertyMessage(
                            A2LCompuVTab.Name, A2LCompuVTab.DefaultValue, compuDefaultValue,
                            compuDefaultValue.Vt.GetGuiPropertyName);
                        message.AddChild(result.Message);
                        message.Submit();
                    }
                }

                foreach (var compuTabInOutValue in A2LCompuVTab.Values)
                {
                    CreateCompuVTabCompuScale(compu, compuTabInOutValue);
                }
            }
        }

        /// <summary>
        /// If AddNew yields no scale, the entry is skipped without a warning; if only the constant
        /// element cannot be created, the limits and symbol are still set.
        /// </summary>
        private void CreateCompuVTabCompuScale(ICompu compu, IInOutValueCompuVTab inOutValueCompuVTab)
        {
            var compuScale = compu.CompuScales.AddNew();
            if (compuScale != null)
            {
                var compuConst = compuScale.CompuConst.SetNew();
                if (compuConst != null)
                {
                    var compuConstResult = compuConst.Vt.TrySet(inOutValueCompuVTab.OutVal);
                    if (!compuConstResult)
                    {
                        var message = VariableDescriptionServicesMessages.WarningSettingPropertyMessage(
                            A2LCompuVTab.Name, inOutValueCompuVTab.OutVal, compuConst,
                            compuConst.Vt.GetGuiPropertyName);
                        message.AddChild(compuConstResult.Message);
                        message.Submit();
                    }
                }

                // Lower and upper limit both receive the same input value, written with "R" and
                // invariant culture so the stored text parses back to the exact double; the
                // warning text uses "R" with the current culture.
                var result = compuScale.TrySetLowerLimit(inOutValueCompuVTab.InVal.ToString("R", CultureInfo.InvariantCulture));
                if (!result)
                {
                    var message = VariableDescriptionServicesMessages.WarningSettingPropertyMessage(
                        A2LCompuVTab.Name, inOutValueCompuVTab.InVal.ToString("R"), compuScale,
                        compuScale.LowerLimit.GetGuiPropertyName);
                    message.AddChild(result.Message);
                    message.Submit();
                }

                result = compuScale.TrySetUpperLimit(inOutValueCompuVTab.InVal.ToString("R", CultureInfo.InvariantCulture));
                if (!result)
                {
                    var message = VariableDescriptionServicesMessages.WarningSettingPropertyMessage(
                        A2LCompuVTab.Name, inOutValueCompuVTab.InVal.ToString("R"), compuScale,
                        compuScale.UpperLimit.GetGuiPropertyName);
                    message.AddChild(result.Message);
                    message.Submit();
                }

                // The symbol depends only on the method name and the output text, so entries
                // sharing a text get identical symbols; e.g. method "Gear" and text "Reverse Low"
                // yield "Gear_Reverse_Low".
                string symbol = GetValidSymbol(CompuMethod.ShortName.Value, inOutValueCompuVTab.OutVal);
                result = compuScale.Symbol.TrySet(symbol);
                if (!result)
                {
                    var message = VariableDescriptionServicesMessages.WarningSettingPropertyMessage(
                        A2LCompuVTab.Name, symbol, compuScale, compuScale.Symbol.GetGuiPropertyName);
                    message.AddChild(result.Message);
                    message.Submit();
                }
            }
        }
    }
}
