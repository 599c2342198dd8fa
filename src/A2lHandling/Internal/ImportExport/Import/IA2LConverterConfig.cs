namespace torneTec.SystemDesk.Components.VariableDescriptionServices.A2lHandling.Internal.ImportExport.Import
{
    using System;
    using torneTec.SystemDesk.DomainModel.AUTOSAR.AsamHdo.Units;
    using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.InternalBehavior;
    using torneTec.SystemDesk.DomainModel.AUTOSAR.GenericStructure.GeneralTemplateClasses;

    /// <summary>
    /// Used by a2l import but implemented by vEcu component. Do not implement yourself!
    /// </summary>
    public interface IA2LConverterConfig
    {
        /// <summary>
        /// Gets the unit defined by the given name.
        /// Creates the unit if it does not exist yet.
        /// </summary>
        /// <param name="name">Name of the unit.</param>
        /// <returns>The <see cref="IUnit"/>.</returns>
        IUnit CreateOrGetUnitFromString(string name);

        /// <summary>
        /// Gets the <see cref="IInternalBehavior"/> (probably create it) to a data instance defined by its name.
        /// </summary>
        /// <param name="name">Data instance name.</param>
        /// <returns>The <see cref="IInternalBehavior"/>.</returns>
        IInternalBehavior GetDestinationInternalBehaviorForDataInstance(string name);

        /// <summary>
        /// Gets the <see cref="IARPackage"/> which should contain the element defined by the given name.
        /// </summary>
        /// <param name="name">Name of the element.</param>
        /// <param name="elementType">Type of the element.</param>
        /// <returns>The <see cref="IARPackage"/>.</returns>
        IARPackage GetDestinationPackageForElement(string name, ElementType elementType);
    }
}
