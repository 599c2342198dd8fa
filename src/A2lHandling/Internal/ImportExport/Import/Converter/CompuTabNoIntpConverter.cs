/*
 * Builds the internal-to-physical computation of a computation method from a table of numeric
 * in/out pairs without interpolation. Each pair becomes a scale that covers exactly its one input
 * value and yields its output as a constant. After a fresh computation is created and its default
 * value is set through the base class, entries are converted in table order. Unlike the
 * interpolating converter, this one does not check the order of the input values.
 */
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
    internal class CompuTabNoIntpConverter : CompuTabBaseConverter
    {
        public CompuTabNoIntpConverter(torneTec.Common.VariableFramework.A2LParser.Model.ICompuMethod a2LCompuMethod, ICompuTab a2LCompuTab, ICompuMethod compuMethod) 
            : base(a2LCompuMethod, a2LCompuTab, compuMethod)
        {
        }

        internal void Convert()
        {
            var compu = CompuMethod.CompuInternalToPhys.SetNew();
            if (compu != null)
            {
                SetDefaultValue(compu);
                foreach (var compuTabInOutValue in A2LCompuTab.Values)
                {
                    CreateCompuTabCompuScale(compu, compuTabInOutValue);
                }
            }
        }

        private void CreateCompuTabCompuScale(ICompu compu, IInOutValueCompuTab inOutValueCompuTab)
        {
            var compuScale = compu.CompuScales.AddNew();
            if (compuScale != null)
            {
                // Lower and upper limit get the same input value, so the scale matches only that
                // exact raw value.
                var inVal = inOutValueCompuTab.InVal;
                SetLimits(compuScale, inVal, inVal);
                var compuConstResult = compuScale.TrySetConstValue(inOutValueCompuTab.OutVal);
                // A failed constant assignment does not stop the import: a warning carrying the
                // underlying reason as a child message is submitted, and the scale stays in the
                // computation without a constant.
                if (!compuConstResult)
                {
                    var message = VariableDescriptionServicesMessages.WarningSettingPropertyMessage(
                        A2LCompuTab.Name, inOutValueCompuTab.OutVal.ToString("R"), compuScale, 
                        compuScale.CompuConst.GetGuiPropertyName);
                    message.AddChild(compuConstResult.Message);
                    message.Submit();
                }
            }
        }
    }
}
