/*
 * Packages export options into the input object that the A2L export script receives. The
 * constructor copies names and flags from the options and converts the domain ECU configuration
 * and each selected implementation into their automation-facade counterparts. It also picks the
 * template file. Everything is fixed at construction; only A2LTemplateFile and, internally,
 * ExportSymbolLink can change afterwards.
 */
namespace torneTec.SystemDesk.Components.VariableDescriptionServices.A2lHandling.Internal.A2LExportScriptEngine
{
	using System.Collections.Generic;
	using A2lHandling.Internal.ImportExport.Export;
	using BswAutomationBase.BswModuleScript;
	using torneTec.SystemDesk.Components.VariableDescriptionServices.A2lHandling.Internal;
	using System.IO;

	internal class A2LExportInput : IA2LExportInput
	{

		public A2LExportInput(IA2LExportOptions options, string generatorDirectory)
		{
			this.ExportSymbolLink = options.ExportSymbolLink;
			this.ModuleName = options.ModuleName;
			this.ProjectName = options.ProjectName;
			this.A2LFileName = options.A2LFileName;
			// The cast uses as, so an entity that is not an automation IEcuConfiguration leaves
			// EcuConfiguration null rather than throwing.
			this.EcuConfiguration = torneTec.SystemDesk.Components.AutomationFacadeComponentAccess.AutomationFacade.GetAutomationEntity(options.EcuConfiguration) as torneTec.SystemDesk.Components.AutomationFacade.IEcuConfiguration;
			// UseTemplate is true only for the UseTemplate choice; the Default choice and any
			// other value give false.
			this.UseTemplate = options.SelectedA2LTemplateKind == ChoiceCreateVariableDescription.UseTemplate;
			this.GeneratorDirectory = generatorDirectory;
			this.SelectedImplementations = this.GetImplementations(options.SelectedElements);

			// The Default choice uses the template in the generator directory, e.g.
			// generatorDirectory gen gives gen/A2lGenerator.a2l.st. Every other choice takes the
			// template path from the options unchanged, even when it is empty.
			if (options.SelectedA2LTemplateKind == ChoiceCreateVariableDescription.Default)
			{
				this.A2LTemplateFile = Path.Combine(generatorDirectory, @"A2lGenerator.a2l.st");
			}
			else
			{
				this.A2LTemplateFile = options.A2LTemplateFile;
			}
		}

		/// <summary>
		/// Maps each domain implementation to its automation-facade entity in input order. An
		/// entity that is not an automation IImplementation becomes a null entry, so the result has
		/// exactly one entry per input element.
		/// </summary>
		private List<torneTec.SystemDesk.Components.AutomationFacade.AUTOSAR.CommonStructure.Implementation.IImplementation> GetImplementations(List<DomainModel.AUTOSAR.CommonStructure.Implementation.IImplementation> autosarImplementations)
		{
			List<torneTec.SystemDesk.Components.AutomationFacade.AUTOSAR.CommonStructure.Implementation.IImplementation> implementations = new List<torneTec.SystemDesk.Components.AutomationFacade.AUTOSAR.CommonStructure.Implementation.IImplementation>();
			foreach (var autosarImplementation in autosarImplementations)
			{
				var actualImplementation = torneTec.SystemDesk.Components.AutomationFacadeComponentAccess.AutomationFacade.GetAutomationEntity(autosarImplementation) as torneTec.SystemDesk.Components.AutomationFacade.AUTOSAR.CommonStructure.Implementation.IImplementation;
				implementations.Add(actualImplementation);
			}
			return implementations;
		}
		
		/// <copydoc cref="IA2LExportInput.A2LTemplateFile" />
		public string A2LTemplateFile { get; set; } //filepath

		/// <copydoc cref="IA2LExportInput.GeneratorDirectory" />
		public string GeneratorDirectory { get; }	//filepath

		/// <copydoc cref="IA2LExportInput.ExportSymbolLink" />
		public bool ExportSymbolLink { get; internal set; }
		
		/// <copydoc cref="IA2LExportInput.ModuleName" />
		public string ModuleName { get; }

		/// <copydoc cref="IA2LExportInput.ProjectName" />
		public string ProjectName { get; }

		/// <copydoc cref="IA2LExportInput.A2LFileName" />
		public string A2LFileName { get; }	//filepath

		/// <copydoc cref="IA2LExportInput.EcuConfiguration" />
		public torneTec.SystemDesk.Components.AutomationFacade.IEcuConfiguration EcuConfiguration { get; }
		
		/// <copydoc cref="IA2LExportInput.UseTemplate" />
        public bool UseTemplate { get; }

        /// <copydoc cref="IA2LExportInput.SelectedImplementations" />
        public List<torneTec.SystemDesk.Components.AutomationFacade.AUTOSAR.CommonStructure.Implementation.IImplementation> SelectedImplementations { get; }
	}
}
