/*
 * Holds the A2L compu method, the A2L conversion table and the target AUTOSAR compu method for
 * table converters. It supplies two helpers they can call: one writes the table's default value
 * into a given ICompu, and one writes a scale's lower and upper limits. Both helpers report
 * rejected values as submitted warnings carrying the check result's message as a child, so
 * conversion continues after a failure. The three references are fixed at construction and read
 * through protected get-only properties.
 */
using System.Globalization;
#nullable enable

namespace torneTec.SystemDesk.Components.VariableDescriptionServices.A2lHandling.Internal.ImportExport.Import.Converter
{
    using torneTec.Common.VariableFramework.A2LParser.Model;
    using torneTec.SystemDesk.DomainModel.AUTOSAR.AsamHdo.ComputationMethod;
    using torneTec.SystemDesk.Components.VariableDescriptionServices.Messages;

    using A2LModel = torneTec.Common.VariableFramework.A2LParser.Model;
    using ICompuMethod = torneTec.SystemDesk.DomainModel.AUTOSAR.AsamHdo.ComputationMethod.ICompuMethod;

    internal class CompuTabBaseConverter
    {
        protected A2LModel.ICompuMethod A2LCompuMethod
        {
            get;
        }

        protected ICompuTab A2LCompuTab
        {
            get;
        }

        protected ICompuMethod CompuMethod
        {
            get;
        }

        /// <summary>
        /// The constructor is protected, so instances come only from subclasses; the references are
        /// stored exactly as passed in.
        /// </summary>
        protected CompuTabBaseConverter(A2LModel.ICompuMethod a2LCompuMethod, ICompuTab a2LCompuTab, ICompuMethod compuMethod)
        {
            this.A2LCompuMethod = a2LCompuMethod;
            this.A2LCompuTab = a2LCompuTab;
            this.CompuMethod = compuMethod;
        }

        /// <summary>
        /// A CompuDefaultValue element is created only if the table has a text or a numeric
        /// default. If both are present, the new element stays empty and a warning is submitted
        /// instead of choosing one. Otherwise the text goes into Vt, or the number into a newly
        /// created Vf.
        /// </summary>
        protected void SetDefaultValue(ICompu compu)
        {
            if (!string.IsNullOrEmpty(this.A2LCompuTab.DefaultValue) ||
                this.A2LCompuTab.DefaultValueNumeric != null)
            {
                var compuDefaultValue = compu.CompuDefaultValue.SetNew();

                if (compuDefaultValue != null)
                {
                    if (!string.IsNullOrEmpty(this.A2LCompuTab.DefaultValue) &&
                        this.A2LCompuTab.DefaultValueNumeric != null)
                    {
                        var message = VariableDescriptionServicesMessages.WarningDefaultValueNumericAndDefaultValueMessage(
                            this.A2LCompuTab.Name,
                            this.CompuMethod);
                        message.Submit();
                    }
                    else if (!string.IsNullOrEmpty(this.A2LCompuTab.DefaultValue))
                    {
                        var elementCheckResult = compuDefaultValue.Vt.TrySet(this.A2LCompuTab.DefaultValue);

                        if (!elementCheckResult)
                        {
                            var errorMessage = VariableDescriptionServicesMessages.WarningSettingPropertyMessage(
                                                this.A2LCompuTab.Name,
                                                this.A2LCompuTab.DefaultValue,
                                                compuDefaultValue,
                                                compuDefaultValue.Vt.GetGuiPropertyName);
                            errorMessage.AddChild(elementCheckResult.Message);
                            errorMessage.Submit();
                        }
                    }
                    else
                    {
                        if (this.A2LCompuTab.DefaultValueNumeric != null)
                        {
                            var v = compuDefaultValue.Vf.SetNew();
                            if (v != null)
                            {
                                // The numeric default is set through TrySetValue. A rejection is
                                // reported using the number's ToString text and the Vf element's
                                // mixed content property name.
                                var elementCheckResult = v.TrySetValue(this.A2LCompuTab.DefaultValueNumeric.Value);
                                if (!elementCheckResult)
                                {
                                    var errorMessage = VariableDescriptionServicesMessages.WarningSettingPropertyMessage(
                                        this.A2LCompuTab.Name,
                                        this.A2LCompuTab.DefaultValueNumeric.ToString()!,
                                        v,
                                        v.MixedContent.GetGuiPropertyName);
                                    errorMessage.AddChild(elementCheckResult.Message);
                                    errorMessage.Submit();
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Each limit is formatted with round-trip "R" in invariant culture and set on its own, so
        /// a rejected lower limit does not prevent setting the upper one. Example: 0.1 and 255
        /// become "0.1" and "255".
        /// </summary>
        protected void SetLimits(ICompuScale compuScale, double lowerLimit, double upperLimit)
        {
            var limit = lowerLimit.ToString("R", CultureInfo.InvariantCulture);
            var elementCheckResult = compuScale.TrySetLowerLimit(limit);
            if (!elementCheckResult)
            {
                var message = VariableDescriptionServicesMessages.WarningSettingPropertyMessage(
                    this.A2LCompuTab.Name,
                    limit,
                    compuScale,
                    compuScale.LowerLimit.GetGuiPropertyName);
                message.AddChild(elementCheckResult.Message);
                message.Submit();
            }

            limit = upperLimit.ToString("R", CultureInfo.InvariantCulture);
            elementCheckResult = compuScale.TrySetUpperLimit(limit);
            if (!elementCheckResult)
            {
                var message = VariableDescriptionServicesMessages.WarningSettingPropertyMessage(
                    this.A2LCompuTab.Name,
                    limit,
                    compuScale,
                    compuScale.UpperLimit.GetGuiPropertyName);
                message.AddChild(elementCheckResult.Message);
                message.Submit();
            }
        }
    }
}
