/*
 * Imports the units of every module in a parsed A2L project into the AUTOSAR model. Each non-null
 * unit of type DERIVED becomes an AUTOSAR unit, linked by name to a physical dimension for its
 * reference unit and given factor and offset from its conversion. Every other unit becomes, or
 * reuses, a physical dimension of the same name that carries its SI exponents. Both kinds then get
 * the unit's long identifier as description and an alias under the "Units" alias name set. A
 * property that cannot be set, or a missing reference unit, conversion or exponent set, is
 * reported as a warning while the import goes on.
 */
namespace torneTec.SystemDesk.Components.VariableDescriptionServices.A2lHandling.Internal.ImportExport.Import.Converter
{
    using torneTec.Common.VariableFramework.A2LParser.Model;
    using torneTec.SystemDesk.DomainModel.AUTOSAR.AsamHdo.Units;
    using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.FlatMap;
    using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.FlatMap.AliasNameAssignmentSubtypes;
    using torneTec.SystemDesk.DomainModel.EntityFoundation.Core;
    using torneTec.SystemDesk.Components.VariableDescriptionServices.Messages;

    using A2LModel = torneTec.Common.VariableFramework.A2LParser.Model;
    using IUnit = torneTec.SystemDesk.DomainModel.AUTOSAR.AsamHdo.Units.IUnit;
    using torneTec.SystemDesk.DomainModel.AUTOSAR.GenericStructure.GeneralTemplateClasses;
    using torneTec.SystemDesk.Core;

    /// <summary>
    /// Provides handling of conversion between ASAM- and AUTOSAR-DataObjects.
    /// </summary>
    internal class UnitConverter : ConverterBase
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="UnitConverter"/> class.
        /// </summary>
        /// <param name="a2LDocument">The a2l document.</param>
        /// <param name="autosarAccess">The autosar acess.</param>
        public UnitConverter(IA2LDocument a2LDocument, IAutosarAccess autosarAccess)
            : base(a2LDocument, autosarAccess)
        {
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// Converts the input to an output.
        /// </summary>
        internal override void Convert()
        {
            // A null document or a document without a project makes the conversion a no-op and
            // submits no message.
            if (A2LDocument == null || A2LDocument.Project == null)
            {
                // A2LDocument does contain no project.
                return;
            }

            foreach (var module in A2LDocument.Project.Modules)
            {
                foreach (var unit in module.Units)
                {
                    // Null entries in a module's unit list are skipped silently.
                    if (unit != null)
                    {
                        IIdentifiableRef entityToSet;
                        // Only DERIVED units become AUTOSAR units; every other unit type is
                        // treated as a physical dimension.
                        if (IsAutosarUnit(unit))
                        {
                            entityToSet = ConvertToAutosarUnit(unit);
                        }
                        else
                        {
                            entityToSet = ConvertToAutosarPhysicalDimension(unit);
                        }                        

                        // A failed TrySet is tested as a boolean. On failure a warning naming the
                        // unit, the value, the target entity and the property is submitted with
                        // the failure attached as a child, and the conversion continues.
                        var sdDescriptionMessage = ((IIdentifiable)entityToSet).SdDescription.TrySet(unit.LongIdentifier);
                        if (!sdDescriptionMessage)
                        {
                            var message = VariableDescriptionServicesMessages.WarningSettingPropertyMessage(unit.Name, unit.LongIdentifier, entityToSet, ((IIdentifiable)entityToSet).SdDescription.GetGuiPropertyName);
                            message.AddChild(sdDescriptionMessage.Message);
                            message.Submit();
                        }

                        // This runs once per unit, and the alias is named after the A2L unit name
                        // for whichever entity was produced above.
                        IAliasNameSet categoryFolder = AutosarAccess.CreateOrGetAliasNameSet("Units");
                        CreateAliasName(categoryFolder, null, entityToSet, unit.Name);
                    }
                }
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Determines whether the specified unit is a autosar unit or not (physical dimension). 
        /// </summary>
        /// <param name="unit">The unit to check.</param>
        /// <returns><c>true</c> if it is a autosarUnit otherwise <c>false</c></returns>
        private bool IsAutosarUnit(A2LModel.IUnit unit)
        {
            return unit.UnitType == A2LModel.UnitType.DERIVED;
        }

        /// <summary>
        /// Converts an A2L unit into an AUTOSAR unit.
        /// </summary>
        /// <param name="a2LUnit">The A2L unit to convert.</param>
        /// <returns>The AUTOSAR unit.</returns>
        private IUnit ConvertToAutosarUnit(A2LModel.IUnit a2LUnit)
        {
            // Units are created directly without a lookup, unlike physical dimensions, which are
            // reused by name.
            IUnit sdUnit = AutosarAccess.CreateUnit(a2LUnit.Name);

            // The A2L display text is stored as string content in a newly set display name.
            sdUnit.DisplayName.SetNew().MixedContent.AddStringContent(a2LUnit.Display);

            // An empty reference leaves the unit without a physical dimension reference, and only
            // a warning records this.
            if (a2LUnit.RefUnit == string.Empty)
            {
                VariableDescriptionServicesMessages.WarningA2LUnitReferenceUnitNotSetMessage(a2LUnit.Name, sdUnit).Submit();
            }
            else
            {
                // Because the dimension is found or created by name, a DERIVED unit can refer to a
                // dimension unit that appears later. When that later unit is converted, it reuses
                // this same dimension and fills in its exponents.
                IPhysicalDimension refUnit = CreateOrGetPhysicalDimension(a2LUnit.RefUnit);
                sdUnit.PhysicalDimensionRef.Set(refUnit);
            }

            if (a2LUnit.UnitConversion != null)
            {
                // Gradient becomes the SI-to-unit factor and Offset the SI-to-unit offset; for
                // example, gradient 1000 and offset 0 give factor 1000 and offset 0. The "R"
                // format shows the exact double in the warning.
                var factorSiToUnitMessage = sdUnit.FactorSiToUnit.TrySet(a2LUnit.UnitConversion.Value.Gradient);
                if (!factorSiToUnitMessage)
                {
                    var message = VariableDescriptionServicesMessages.WarningSettingPropertyMessage(a2LUnit.Name, a2LUnit.UnitConversion.Value.Gradient.ToString("R"), sdUnit, sdUnit.FactorSiToUnit.GetGuiPropertyName);
                    message.AddChild(factorSiToUnitMessage.Message);
                    message.Submit();
                }

                var offsetSiToUnitMessage = sdUnit.OffsetSiToUnit.TrySet(a2LUnit.UnitConversion.Value.Offset);
                if (!offsetSiToUnitMessage)
                {
                    var message = VariableDescriptionServicesMessages.WarningSettingPropertyMessage(a2LUnit.Name, a2LUnit.UnitConversion.Value.Offset.ToString("R"), sdUnit, sdUnit.OffsetSiToUnit.GetGuiPropertyName);
                    message.AddChild(offsetSiToUnitMessage.Message);
                    message.Submit();
                }
            }
            else
            {
                // Without a conversion, the factor and offset are left unset and a warning records
                // this.
                VariableDescriptionServicesMessages.WarningA2LUnitHasNoConversionMessage(a2LUnit.Name, sdUnit).Submit();
            }

            return sdUnit;
        }

        /// <summary>
        /// Creates a dimension only when none with this name exists, so every unit using the same
        /// name shares one dimension.
        /// </summary>
        private IPhysicalDimension CreateOrGetPhysicalDimension(string a2LUnitName)
        {
            return AutosarAccess.GetPhysicalDimension(a2LUnitName) ?? AutosarAccess.CreatePhysicalDimension(a2LUnitName);
        }

        /// <summary>
        /// Converts an A2L unit into an AUTOSAR physical dimension.
        /// </summary>
        /// <param name="a2LUnit">The A2L unit to convert.</param>
        /// <returns>The AUTOSAR physical dimension.</returns>
        private IPhysicalDimension ConvertToAutosarPhysicalDimension(A2LModel.IUnit a2LUnit)
        {
            IPhysicalDimension sdDimensionUnit = CreateOrGetPhysicalDimension(a2LUnit.Name);

            if (a2LUnit.SiExponents != null)
            {
                // SiExponents was checked as non-null above, so this returns the parsed exponents
                // rather than a default.
                SiExponents exponents = a2LUnit.SiExponents.GetValueOrDefault();
                
                // All seven exponents are set one after another, from length through luminous
                // intensity. Each failure produces its own warning, and the remaining exponents
                // are still set.
                var lengthExpMessage = sdDimensionUnit.LengthExp.TrySet(exponents.Length);
                if (!lengthExpMessage)
                {
                    var message = VariableDescriptionServicesMessages.WarningSettingPropertyMessage(a2LUnit.Name, exponents.Length.ToString(), sdDimensionUnit, sdDimensionUnit.LengthExp.GetGuiPropertyName);
                    message.AddChild(lengthExpMessage.Message);
                    message.Submit();
                }

                var massExponentsMessage = sdDimensionUnit.MassExp.TrySet(exponents.Mass);
                if (!massExponentsMessage)
                {
                    var message = VariableDescriptionServicesMessages.WarningSettingPropertyMessage(a2LUnit.Name, exponents.Mass.ToString(), sdDimensionUnit, sdDimensionUnit.MassExp.GetGuiPropertyName);
                    message.AddChild(massExponentsMessage.Message);
                    message.Submit();
                }

                var timeExpMessage = sdDimensionUnit.TimeExp.TrySet(exponents.Time);
                if (!timeExpMessage)
                {
                    var message = VariableDescriptionServicesMessages.WarningSettingPropertyMessage(a2LUnit.Name, exponents.Time.ToString(), sdDimensionUnit, sdDimensionUnit.TimeExp.GetGuiPropertyName);
                    message.AddChild(timeExpMessage.Message);
                    message.Submit();
                }

                var currentExpMessage = sdDimensionUnit.CurrentExp.TrySet(exponents.ElectricCurrent);
                if (!currentExpMessage)
                {
                    var message = VariableDescriptionServicesMessages.WarningSettingPropertyMessage(a2LUnit.Name, exponents.ElectricCurrent.ToString(), sdDimensionUnit, sdDimensionUnit.CurrentExp.GetGuiPropertyName);
                    message.AddChild(currentExpMessage.Message);
                    message.Submit();
                }

                var temperatureExpMessage = sdDimensionUnit.TemperatureExp.TrySet(exponents.Temperature);
                if (!temperatureExpMessage)
                {
                    var message = VariableDescriptionServicesMessages.WarningSettingPropertyMessage(a2LUnit.Name, exponents.Temperature.ToString(), sdDimensionUnit, sdDimensionUnit.TemperatureExp.GetGuiPropertyName);
                    message.AddChild(temperatureExpMessage.Message);
                    message.Submit();
                }

                var molarAmountMessage = sdDimensionUnit.MolarAmountExp.TrySet(exponents.AmountOfSubstance);
                if (!molarAmountMessage)
                {
                    var message = VariableDescriptionServicesMessages.WarningSettingPropertyMessage(a2LUnit.Name, exponents.AmountOfSubstance.ToString(), sdDimensionUnit, sdDimensionUnit.MolarAmountExp.GetGuiPropertyName);
                    message.AddChild(molarAmountMessage.Message);
                    message.Submit();
                }

                var luminousIntensityMessage = sdDimensionUnit.LuminousIntensityExp.TrySet(exponents.LuminousIntensity);
                if (!luminousIntensityMessage)
                {
                    var message = VariableDescriptionServicesMessages.WarningSettingPropertyMessage(a2LUnit.Name, exponents.LuminousIntensity.ToString(), sdDimensionUnit, sdDimensionUnit.LuminousIntensityExp.GetGuiPropertyName);
                    message.AddChild(luminousIntensityMessage.Message);
                    message.Submit();
                }
            }
            else
            {
                // Without exponents, a reused dimension keeps whatever exponents it already had.
                VariableDescriptionServicesMessages.WarningA2LUnitHasNoSiExponentsMessage(a2LUnit.Name, sdDimensionUnit).Submit();
            }

            return sdDimensionUnit;
        }

        #endregion
    }
}
