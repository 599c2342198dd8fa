/*
 * Holds the user's A2L export settings, either for an ECU configuration with selected
 * implementations or for a VEcu implementation, and validates them. Each implementation is wrapped
 * in an ElementWithInternalVariables entry that carries a selection flag, and the selection and
 * name views are recomputed from that list on every access. The two non-copy constructors run
 * validation once to repair project and module names the default template cannot use.
 * ValidateReturnErrorCode collects every problem rather than stopping at the first. CopyFrom and
 * the copy constructor give independent selection state over the same implementations.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using torneTec.SystemDesk.Components.VariableDescriptionServices.A2lHandling.Internal.ImportExport.Export;
using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.Implementation;
using torneTec.SystemDesk.DomainModel.EntityFoundation.Core;
using torneTec.SystemDesk.DomainModel.VEcu.General;
using torneTec.SystemDesk.DomainModel.VEcu.VEcuImpl;
using torneTec.SystemDesk.GuiFoundation.Services;

// ReSharper disable once CheckNamespace

namespace torneTec.SystemDesk.Components.VariableDescriptionServices.A2lHandling.Internal.ImportExport.Export
{
	internal class A2LExportOptions : IA2LExportOptions
	{
		public IEcuConfiguration EcuConfiguration { get; private set; }
		public IVEcuImplementation VEcuImplementation { get; private set; }
		internal List<ElementWithInternalVariables> ElementsWithInternalVariables { get; } = new List<ElementWithInternalVariables>();
		/// <summary>
		/// Directory part of the A2L file name, falling back to the project root when no file name
		/// is set; e.g. out/x.a2l gives out.
		/// </summary>
		public string A2LFilePath
		{
			get
			{
				if (!string.IsNullOrEmpty(A2LFileName))
				{
					return Path.GetDirectoryName(A2LFileName);
				}
				return Helpers.ProjectRootPath;
			}
		}

		private string a2LFileName;

		public string A2LFileName
		{
			get
			{
				return a2LFileName;
			}
			set
			{
				// Strips every leading and trailing double quote, so a pasted "x.a2l" in quotes
				// becomes x.a2l; null stays null.
				a2LFileName = value?.Trim('\"');
			}
		}

		public ChoiceCreateVariableDescription SelectedA2LTemplateKind { get; set; }

		public string A2LTemplateFile { get; set; } //filepath

		public string ModuleName { get; set; }
		
		public string ProjectName { get; set; }

		/// <summary>
		/// Selected variable description elments of the options
		/// </summary>
		public List<string> SelectedVariableDescriptions => ElementsWithInternalVariables.Where( elementsWithInternalVariable => elementsWithInternalVariable.IsSelected).Select(elementsWithInternalVariable => elementsWithInternalVariable.ElementName).ToList();
		
		/// <summary>
		/// Selected elements of the options
		/// </summary>
		public List<IImplementation> SelectedElements => ElementsWithInternalVariables.Where( elementsWithInternalVariable => elementsWithInternalVariable.IsSelected).Select(elementsWithInternalVariable => elementsWithInternalVariable.Element).ToList();

		/// <summary>
		/// All variable description names of the options' variable description names
		/// </summary>
		public string[] VariableDescriptions => ElementsWithInternalVariables.Select( elementsWithInternalVariable => elementsWithInternalVariable.ElementName).ToArray();

		public bool ExportSymbolLink { get; set; }

		public bool Interactive { get; set; }

		public bool SilentMode { get; set; }

		/// <summary>
		/// Starts in interactive mode with the Default template kind, empty file names and every
		/// given implementation selected. The Default kind is what makes the later name repair in
		/// the other constructors apply.
		/// </summary>
		private A2LExportOptions(List<IImplementation> elementsWithInternalVariables)
		{
			this.Interactive = true;
			this.SilentMode = false;

			this.A2LFileName = string.Empty;
			this.A2LTemplateFile = string.Empty;
			this.SelectedA2LTemplateKind = ChoiceCreateVariableDescription.Default;
			this.ExportSymbolLink = false;

			foreach (var element in elementsWithInternalVariables)
			{
				this.ElementsWithInternalVariables.Add(new ElementWithInternalVariables(element));
			}
		}

		internal A2LExportOptions(torneTec.SystemDesk.DomainModel.EntityFoundation.Core.IEcuConfiguration ecuConfig, List<IImplementation> elements) : this(elements)
		{
			this.EcuConfiguration = ecuConfig;
			this.ProjectName = ecuConfig.GetProject().Name.Value;
			this.ModuleName = ecuConfig.Name.Value;
			// Runs after the names are set, so EnforceValidNames checks the real project and ECU
			// configuration names.
			this.EnforceValidNames();
		}

		internal A2LExportOptions(IVEcuImplementation vEcuImplementation) : this(new List<IImplementation>())
		{
			this.VEcuImplementation = vEcuImplementation;
			this.ProjectName = this.VEcuImplementation.GetProject().Name.Value;
			this.ModuleName = this.VEcuImplementation.VEcu.Name.Value;
			this.EnforceValidNames();
		}

		/// <summary>
		/// Skips the private constructor, so every setting, including the element list, comes from
		/// original through CopyFrom.
		/// </summary>
		internal A2LExportOptions(A2LExportOptions original)
		{
			this.CopyFrom(original);
		}

		/// <summary>
		/// Checks if generated files will be in an existing and valid path
		/// </summary>
		/// <returns>Returns true if path is valid</returns>
		public bool CheckFilePath(out ValidationError checkError)
		{
			try
			{
				checkError = default;

				// Force all chars of .NET framework and also others which can be problematic like *, ? and ".
				var invalidPathCharacter = Path.GetInvalidPathChars().ToList();

				invalidPathCharacter.AddRange(new[] { '?', '*', '\"' });

				// The directory name is compared character by character against the invalid set
				// before any file-system call, so a path containing ? fails without touching the
				// disk.
				var actualCharacterOfString = this.A2LFilePath.ToCharArray().Distinct();

				var characterIntersecting = actualCharacterOfString.Intersect(invalidPathCharacter);

				if (characterIntersecting.Any())
				{
					checkError = ValidationError.IncorrectPath;
					return false;
				}

				// Only an existing directory passes; the A2L file itself need not exist.
				if (this.A2LFilePath == null || !Directory.Exists(this.A2LFilePath))
				{
					checkError = ValidationError.IncorrectPath;
					return false;
				}
			}
			catch (PathTooLongException)
			{
				checkError = ValidationError.IncorrectPath;
				return false;
			}
			catch (ArgumentException)
			{
				checkError = ValidationError.IncorrectPath;
				return false;
			}
			catch (IOException)
			{
				checkError = ValidationError.IncorrectPath;
				return false;
			}

			return true;
		}

		public bool CheckFilePath()
		{
			return CheckFilePath(out _);
		}

		/// <summary>
		/// Returns true when the file does not exist yet. Otherwise it opens the file for writing
		/// and closes it at once, and any exception, such as a lock by another process or a
		/// read-only file, counts as no access.
		/// </summary>
		public bool CheckFileAccess()
		{
			try
			{
				if (!File.Exists(this.A2LFileName))
				{
					return true;
				}

				using (File.Open(this.A2LFileName, FileMode.Open, FileAccess.Write))
				{
				}

				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}

		public void UnselectVariableDescription(string varDescriptionName)
		{
			this.ChangeSelection(varDescriptionName, false);
		}

		public void SelectVariableDescription(string varDescriptionName)
		{
			this.ChangeSelection(varDescriptionName, true);
		}

		/// <summary>
		/// Validation of the options
		/// </summary>
		/// <returns>Retruns true if options are valid</returns>
		public bool Validate()
		{
			var validationErrors = this.ValidateReturnErrorCode();

			return (validationErrors == null || validationErrors.Length == 0);
		}

		#region Implementation of ICopyableFrom<in IExportOptions>

		/// <summary>
		/// original must be an A2LExportOptions, because its element list is read through a cast.
		/// Element entries are copied into new objects, so selecting on the copy leaves the
		/// original unchanged while both still refer to the same implementations.
		/// </summary>
		public void CopyFrom(IA2LExportOptions original)
		{
			this.Interactive = original.Interactive;
			this.A2LTemplateFile = original.A2LTemplateFile;
			this.A2LFileName = original.A2LFileName;
			this.SelectedA2LTemplateKind = original.SelectedA2LTemplateKind;
			this.ExportSymbolLink = original.ExportSymbolLink;
			this.SilentMode = original.SilentMode;

			this.EcuConfiguration = original.EcuConfiguration;
			this.VEcuImplementation = original.VEcuImplementation;
			this.ProjectName = original.ProjectName;
			this.ModuleName = original.ModuleName;

			this.ElementsWithInternalVariables.Clear();

			foreach (var elementWithInternalVariable in ((A2LExportOptions)original).ElementsWithInternalVariables)
			{
				var newElementWithInternalVariable = new ElementWithInternalVariables(elementWithInternalVariable);
				this.ElementsWithInternalVariables.Add(newElementWithInternalVariable);
			}
		}

		#endregion

		/// <summary>
		/// Checks every rule and returns all failures, or an empty array when none apply. The name
		/// rules only run for the Default template kind, so a user template may use any project or
		/// module name.
		/// </summary>
		public ValidationError[] ValidateReturnErrorCode()
		{
			List<ValidationError> validationResults = new List<ValidationError>();

			if (this.VEcuImplementation == null && this.SelectedElements.Count == 0)
			{
				validationResults.Add(ValidationError.NoDataToWorkWith);
			}
			
			if (string.IsNullOrEmpty(this.A2LFileName))
			{
				validationResults.Add(ValidationError.NoA2LFileName);
			}
			else if (!this.CheckFileAccess())
			{
				validationResults.Add(ValidationError.A2LFileAccessFailed);
			}

			// An A2L file name without a directory part gives an empty A2LFilePath, which skips
			// the path check.
			if (!string.IsNullOrEmpty(this.A2LFilePath) && !this.CheckFilePath(out ValidationError valError))
			{
				validationResults.Add(valError);
			}
			
			if (this.SelectedA2LTemplateKind == ChoiceCreateVariableDescription.UseTemplate)
			{
				if (string.IsNullOrEmpty(this.A2LTemplateFile))
				{
					validationResults.Add(ValidationError.NoTemplateFile);
				}
				else
				{
					if (!File.Exists(this.A2LTemplateFile))
					{
						validationResults.Add(ValidationError.NoExistingTemplateFile);
					}
				}
			}

			if (this.SelectedA2LTemplateKind == ChoiceCreateVariableDescription.Default)
			{
				if (IsA2LKeyWord(this.ModuleName))
				{
					validationResults.Add(ValidationError.A2lModuleNameConflict);
				}

				if (!IsValidIdentifier(this.ModuleName))
				{
					validationResults.Add(ValidationError.A2lModuleNameInvalid);
				}

				if (IsA2LKeyWord(this.ProjectName))
				{
					validationResults.Add(ValidationError.A2lProjectNameConflict);
				}

				if (!IsValidIdentifier(this.ProjectName))
				{
					validationResults.Add(ValidationError.A2lProjectNameInvalid);
				}

			}
			
			return validationResults.ToArray();
		}

		/// <summary>
		/// Syncs the entry list with actualElements by AUTOSAR path: new implementations are
		/// appended selected, existing entries keep their selection, and entries no longer present
		/// are removed. E.g. entries A,B with actual B,C become A,B,C; the counts 3 and 2 differ,
		/// so A is removed, leaving B,C.
		/// </summary>
		public void UpdateElementsWithInternalVariables(List<IImplementation> actualElements)
		{
			foreach (var actualElement in actualElements)
			{
				if (ElementsWithInternalVariables.Exists(c => c.AutosarPathName == actualElement.AUTOSARPathName)) continue;

				var elementWithInternalVariables = new ElementWithInternalVariables(actualElement);

				this.ElementsWithInternalVariables.Add(elementWithInternalVariables);
			}

			if(ElementsWithInternalVariables.Count == actualElements.Count) return;

			// Iterates a reversed copy so entries can be removed from the live list during the
			// loop.
			foreach (var previousElement in ElementsWithInternalVariables.ToList().Reverse<ElementWithInternalVariables>())
			{
				if (actualElements.Exists(c => c.AUTOSARPathName == previousElement.AutosarPathName)) continue;

				ElementsWithInternalVariables.Remove(previousElement);
			}
		}

		/// <summary>
		/// Repairs names the validation rejects: a keyword such as ECU gets a leading underscore,
		/// giving _ECU, and a name that is not a valid identifier, e.g. 1st, is replaced by
		/// Default. Other validation errors are left for later validation.
		/// </summary>
		private void EnforceValidNames()
		{
			ValidationError[] validationErrors = this.ValidateReturnErrorCode();

			if (validationErrors == null || validationErrors.Length == 0)
			{
				return;
			}

			if (validationErrors.Contains(ValidationError.A2lModuleNameConflict))
			{
				ModuleName = "_" + ModuleName;
			}

			if (validationErrors.Contains(ValidationError.A2lModuleNameInvalid))
			{
				ModuleName = "Default";
			}

			if (validationErrors.Contains(ValidationError.A2lProjectNameConflict))
			{
				ProjectName = "_" + ProjectName;
			}

			if (validationErrors.Contains(ValidationError.A2lProjectNameInvalid))
			{
				ProjectName = "Default";
			}
		}

		/// <summary>
		/// Exact, case-sensitive match, so ecu or Project are not keywords.
		/// </summary>
		private bool IsA2LKeyWord(string identifier)
		{
			return (identifier == "ECU" || identifier == "PROJECT" || identifier == "MODULE");
		}

		/// <summary>
		/// Accepts dot-separated parts, each a C-style name followed by any number of numeric
		/// indexes, such as a.b[3].c, while a[3]b fails. The whole identifier may have at most 1024
		/// characters and each part at most 128.
		/// </summary>
		private bool IsValidIdentifier(string identifier)
		{
			if (string.IsNullOrEmpty(identifier))
			{
				return false;
			}

			//From ASAP2 standard Release 2.0, Table 4. Ch. 5.2, p. 30
			if (identifier.Length > 1024)
			{
				return false;
			}

			//From C-Standard
			string alNumFirStr = @"([a-zA-Z_][a-zA-Z0-9_]*)";
			string partStr = @"(" + alNumFirStr + @"(\[\d+\])*)";

			Regex identifierRegex = new Regex(@"^(" + partStr + @"(\." + partStr + @")*)$");

			if (!identifierRegex.IsMatch(identifier))
			{
				return false;
			}

			Regex partRegex = new Regex(@"^" + partStr + @"$");

			// Index brackets hold only digits, so splitting on dots yields exactly the matched
			// parts.
			var parts = Regex.Split(identifier, @"\.");

			return parts.All(p => p.Length <= 128 && partRegex.IsMatch(p));
		}

		/// <summary>
		/// Changes whether the option is selected or not
		/// </summary>
		/// <param name="elementName">The option</param>
		/// <param name="selection">New Selection State</param>
		private void ChangeSelection(string elementName, bool selection)
		{
			// Only the first entry with a matching name changes; an unknown name changes nothing.
			foreach (var elementWithInternalVariables in this.ElementsWithInternalVariables)
			{
				if (elementWithInternalVariables.ElementName == elementName)
				{
					elementWithInternalVariables.IsSelected = selection;
					break;
				}
			}
		}

	}
}
