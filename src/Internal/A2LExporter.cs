/*
 * Builds an ASAP2 (.a2l) file from one or more selected variable descriptions. ExportA2LFile first
 * imports a working variable description, either from a generated empty A2L skeleton or from a
 * template file. For each selected description it then temporarily appends "f" to printf-style
 * formats, exports the description to a temporary VXF file, inserts that file into the working
 * copy, restores the source formats and copies group types and reference data across. After
 * merging, it restores formats on the working copy, optionally clears byte orders, imports a map
 * file or just updates symbols, writes the A2L file and removes the working copy from the
 * database. The progress bar, status text, wait cursor and message context are set up first and
 * reset in the finally block.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Windows.Forms;

using torneTec.Common.BasicVarDesc;
using torneTec.CmnVarDesc.ATS;
using torneTec.CmnVarDesc.Converter;
using torneTec.CmnEnvInfo.EnvSetup;
using torneTec.CmnDSErrorServicesInterfacesLib;

using torneTec.SystemDesk.Components.VariableDescriptionServices.Messages;

using torneTec.SystemDesk.Core;
using torneTec.SystemDesk.Core.DsError;
using torneTec.SystemDesk.Core.MessageHelper;
using torneTec.SystemDesk.Entities.EntityFoundation.Core;
using torneTec.SystemDesk.Entities.Topology;

namespace torneTec.SystemDesk.Components.VariableDescriptionServices.Internal
{
    /// <summary>
    /// Holds only static members, so all working state lives in locals, the passed options and the
    /// database wrapper.
    /// </summary>
    class A2LExporter
    {
        /// <summary>
        /// Exports an ASAP2 File (.a2l-File)
        /// </summary>
        public static SubmittedMessageAdapter ExportA2LFile(DataBaseWrapper dataBaseWrapper, IA2LExportOptions options, IProgressBar progressBar, ITextStrip statusText)
        {
            // Stays null when the interactive dialog is cancelled, so the method then returns
            // null. Otherwise it holds the submitted info message, which is returned and whose
            // context is removed in the finally block.
            SubmittedMessageAdapter submittedMessageAdapter = null;
            
            try
            {
                // show the export dialog
                if (options.Interactive)
                {

                    // The dialog works on the same options object. Cancelling returns before any
                    // progress UI is shown, and the finally block still runs and hides the bar and
                    // status text.
                    using (ExportASAP2FileDialog dialog = new ExportASAP2FileDialog(options))
                    {
                        if (dialog.ShowDialog() != DialogResult.OK)
                        {
                            return null;
                        }
                        // Lets the UI repaint after the dialog closes and before the long-running
                        // work starts.
                        Application.DoEvents();
                    }
                }

                // info message
                submittedMessageAdapter = new torneTec.SystemDesk.Components.VariableDescriptionServices.Messages.InfoStatingASAP2ExportMessage().Submit();
                // Makes later submitted messages nest under this info message until RemoveContext
                // runs in the finally block.
                submittedMessageAdapter.SetAsContext();


                progressBar.Reset();
                // There is one step for the working copy, two per selected description (after the
                // VXF export and after the merge), one for the address update and one for writing
                // the A2L file. For example, 3 descriptions with address info give 2 + 6 + 1 = 9,
                // which matches the Step calls that follow.
                progressBar.Maximum = 2 + (options.SelectedVariableDescriptions.Count * 2) + (options.CreateAddressInfo ? 1 : 0);
                progressBar.Minimum = 0;
                progressBar.StepSize = 1;
                progressBar.Visible = true;
                statusText.Visible = true;

                Application.UseWaitCursor = true;
                Application.DoEvents();

                // A null progress bar is passed, so the import does not drive the shared bar. The
                // result is null when the import fails, and then every loop body and the A2L
                // export are skipped.
                VariableDescription initialVariableDescription = createInitialVariableDescription(dataBaseWrapper, options, null, statusText);
                progressBar.Step();

                // Requires the ECU configuration's owner to be an EcuInstanceValue. Its platform's
                // target config path locates the target type information.
                string targetConfigPath = (((BaseElement)options.EcuConfiguration).Owner as EcuInstanceValue).Platform.TargetConfigPath;
                if (!(System.IO.Path.IsPathRooted(targetConfigPath)))
                {
                    // A relative path is resolved against the application root. For example,
                    // "cfg\targets" becomes the root plus "\cfg\targets".
                    targetConfigPath = torneTec.SystemDesk.Core.EnvironmentManager.ApplicationRoot + "\\" + targetConfigPath;
                }
                // Used only by UpdateSymbols when address info is created.
                Dictionary<TargetTypeKind, TargetType> targetTypeManager = VariableCalculation.ImportTargetTypeInfo(targetConfigPath);

            // Importieren der VariableDescription
                Dictionary<string, string> formats = new Dictionary<string, string>();
                // These two dictionaries are shared across all selected descriptions. formats
                // keeps the first original format seen per scaling name and variableFormats keeps
                // it per variable unique name; both are used after the merge to restore the
                // working copy.
                Dictionary<string, string> variableFormats = new Dictionary<string, string>();
                // Matches a printf-style format that has only width and precision with a literal
                // dot, such as "%8.3" or "%.2". "%8.3f" and "%d" do not match, so a format is
                // never suffixed twice.
                System.Text.RegularExpressions.Regex regEx = new System.Text.RegularExpressions.Regex(@"^%[0-9]*[.][0-9]*$");

                // Each entry is a name that A2LExportOptions resolves to its owning node and
                // description, so options must actually be an A2LExportOptions.
                foreach (string SelectedVariableDescription in options.SelectedVariableDescriptions)
                {
                    // check if scaling has an affected encoding and switch to float (only if scaling has format highRes)
                System.Nullable<KeyValuePair<IBaseElement, VariableDescription>> result = ((options as A2LExportOptions).GetVariableDescriptionKeyValuePair(SelectedVariableDescription));
                    // Names that do not resolve are skipped without a progress step, which leaves
                    // the bar short of its maximum.
                    if (result.HasValue && initialVariableDescription != null)
                    {
                        IBaseElement varDescNode;
                        VariableDescription varDesc;

                        varDescNode = (result.Value).Key;
                        varDesc = result.Value.Value;

                        // The owner's name is the display text of the message, and the encoded
                        // link points at the description node.
                        string valueOfVarDescNode = ((INamedEntity)varDescNode.Owner).Name;


                        string encVariableDescription = MessageForwarder.EncodeParameterLinkInfo("entity", varDescNode);

                        SubmittedMessageAdapter addingInternalVariables = new torneTec.SystemDesk.Components.VariableDescriptionServices.Messages.InfoAddingInternalVariablesMessage(valueOfVarDescNode, encVariableDescription).Submit();

                        statusText.Text = addingInternalVariables.MessageText;
                        Application.DoEvents();

                        // replace float style from scalings
                        Dictionary<string, string> descriptionFormats = new Dictionary<string, string>();
                        Dictionary<string, string> descriptionVariableFormats = new Dictionary<string, string>();
                        // For example, "%8.3" becomes "%8.3f" before the VXF export.
                        // descriptionFormats keeps this description's originals so the source can
                        // be restored after insertion.
                        foreach (IVDScaling scaling in varDesc.Scalings)
                        {
                                if (regEx.IsMatch(scaling.Format))
                                {
                                    if (!formats.ContainsKey(scaling.Name))
                                    {
                                        formats.Add(scaling.Name, scaling.Format);
                                    }
                                    descriptionFormats[scaling.Name] = scaling.Format;
                                    scaling.Format = scaling.Format + "f";
                                }
                        }


                        // replace float style from variables 
                        foreach (IVDVariable variable in varDesc.Variables)
                        {
                            // Uses the same suffixing as for scalings, keyed by unique name
                            // because variable names may repeat.
                            if (regEx.IsMatch(variable.DisplayInfo.Format))
                            {
                                if (!variableFormats.ContainsKey(variable.UniqueName))
                                {
                                    variableFormats.Add(variable.UniqueName, variable.DisplayInfo.Format);
                                }
                                descriptionVariableFormats[variable.UniqueName] = variable.DisplayInfo.Format;
                                variable.DisplayInfo.Format = variable.DisplayInfo.Format + "f";
                            }
                        }

                        // export vxf
                        string vxfOutFileName = System.IO.Path.GetTempFileName();

                        // exportVxf temporarily points the configuration environment variable at
                        // the application's variable-description folder while the export runs.
                        exportVxf(varDesc, vxfOutFileName, null, null);
                        progressBar.Step();

                        // insert vxf
                        insertVxf(vxfOutFileName, initialVariableDescription);

                        // restore float syle from scalings
                        if (descriptionFormats.Count > 0)
                        {
                            foreach (IVDScaling scaling in varDesc.Scalings)
                            {
                                if (descriptionFormats.ContainsKey(scaling.Name))
                                {
                                    scaling.Format = descriptionFormats[scaling.Name];
                                }
                            }
                        }

                        // restore float style from variables
                        if (descriptionVariableFormats.Count > 0)
                        {
                            foreach (IVDVariable variable in varDesc.Variables)
                            {
                                if (descriptionVariableFormats.ContainsKey(variable.UniqueName))
                                {
                                    variable.DisplayInfo.Format = descriptionVariableFormats[variable.UniqueName];
                                }
                            }
                        }

                        // Matches groups by name from both root nodes and copies group types and
                        // reference data that the VXF round trip does not carry over.
                        CopyGroupTypes(varDesc.RootNode, initialVariableDescription.RootNode);

                        File.Delete(vxfOutFileName);

                        progressBar.Step();
                    }
                }


                // Becomes true only when the map file import succeeds or no address info is
                // requested. It decides whether the A2L file is written.
                bool oDataBaseSuccsessfullyModified = false;
 
                    if ((initialVariableDescription != null) && (dataBaseWrapper != null))
                    {
                        // restore float style from scalings
                        if (formats.Count > 0)
                        {
                            // Because the keys are names, a scaling shared by several descriptions
                            // gets back the format recorded for the first of them.
                            foreach (IVDScaling scaling in initialVariableDescription.Scalings)
                            {
                                if (formats.ContainsKey(scaling.Name))
                                {
                                    scaling.Format = formats[scaling.Name];
                                }
                            }
                        }

                        if ((variableFormats.Count > 0) || !options.ExportByteOrder)
                        {
                            // The loop can also run only to clear byte orders, in which case no
                            // formats are restored.
                            bool allVariableFormats = variableFormats.Count > 0;
                            foreach (IVDVariable variable in initialVariableDescription.Variables)
                            {
                                // remove byte orders when they are not exported
                                if (!options.ExportByteOrder)
                                {
                                    // btoUnknown removes each variable's byte order from the
                                    // working copy before export.
                                    variable.ByteOrder = VDByteOrderConstants.btoUnknown;
                                }

                                // restore float style from variables
                                if ( allVariableFormats && variableFormats.ContainsKey(variable.UniqueName) )
                                {
                                    variable.DisplayInfo.Format = variableFormats[variable.UniqueName];
                                }
                            }
                        }

                        if (options.CreateAddressInfo)
                        {
                            SubmittedMessageAdapter mapFileMessage = null;
                            statusText.Text = Properties.Resources.InfoImportingMapfile;
                            Application.DoEvents();
                            // On failure, no symbols are updated, no A2L file is written and no
                            // progress step is taken.
                            oDataBaseSuccsessfullyModified = dataBaseWrapper.ImportMapFile(initialVariableDescription, options.MapFileName, options.MapFileParser, out mapFileMessage);
                            if (oDataBaseSuccsessfullyModified)
                            {
                                statusText.Text = Properties.Resources.InfoUpdateAddressInfo;
                                Application.DoEvents();
                                // Passes true, the map file name and the target types so address
                                // info is computed from the imported map.
                                dataBaseWrapper.UpdateSymbols(true, initialVariableDescription, options.MapFileName, targetTypeManager);
                                progressBar.Step();
                            }
                        }
                        else
                        {
                            oDataBaseSuccsessfullyModified = true;
                            // Without address info, symbols are still updated, with false and no
                            // map file or target type data.
                            dataBaseWrapper.UpdateSymbols(false, initialVariableDescription, null, null);
                        }

                        if (oDataBaseSuccsessfullyModified)
                        {
                            // export a2l-file
                            string encFileNameOldWay = MessageForwarder.EncodeParameterLinkInfo("url", options.A2LFileName);
                            new torneTec.SystemDesk.Components.VariableDescriptionServices.Messages.InfoExportingASAP2FileMessage(options.A2LFileName, encFileNameOldWay).Submit();

                            statusText.Text = Properties.Resources.InfoExportingASAP2File;
                            Application.DoEvents();

                            string fileName = options.A2LFileName;
                            torneTec.Common.VDConverterManager.IVDExportConverter VDA2LConverter = new torneTec.Common.VDA2LConverter.dll.VDExportConverterClass();
                            torneTec.Common.VDA2LConverter.dll.IVDA2LExportOptions VDA2LExpOpt = new torneTec.Common.VDA2LConverter.dll.VDA2LExportOptionsClass();
                            // Always sets the flag 2u and adds 16u only when symbol links are
                            // requested; |= keeps any flags the options object starts with.
                            VDA2LExpOpt.A2LExportOptions |= 2u; 
                            if (options.ExportSymbolLink) VDA2LExpOpt.A2LExportOptions |= 16u;

                            // Null progress and status arguments keep the converter from touching
                            // the shared UI.
                            ExportConverterWrapper converterWrapper = new ExportConverterWrapper(initialVariableDescription, VDA2LConverter, VDA2LExpOpt, fileName, null, null);
                            converterWrapper.Export(true);

                            progressBar.Step();
                            Application.DoEvents();

                        }
                    }

                    if (initialVariableDescription != null)
                    {
                        // Removes the working copy that the import added to the database, whether
                        // or not the A2L file was written.
                        dataBaseWrapper.Remove(initialVariableDescription);
                    }
                }
                finally
            {
                // Runs on cancel, normal completion or exception, so the UI and the cursor are
                // always restored.
                progressBar.Visible = false;
                statusText.Text = null;
                statusText.Visible = false;
                Application.UseWaitCursor = false;
                if (submittedMessageAdapter != null)
                {
            submittedMessageAdapter.RemoveContext();
                }
             }
            // On success this is the info message adapter, whose context has already been removed.
            return submittedMessageAdapter;
        }

        /// <summary>
        /// Copies the group type and variable data when the two groups have the same name. It then
        /// recurses into every pair of equally named subgroups, even when the parents themselves
        /// did not match. Each source subgroup is compared with every destination subgroup, so
        /// duplicate names are each matched.
        /// </summary>
        private static void CopyGroupTypes(BlockGroup source, BlockGroup destination)
        {
            if (source.Name.Equals(destination.Name))
            {
                destination.Type = source.Type;
                CopyVariableTypes(source, destination);
            }
            foreach (BlockGroup sourceSubGroup in source.SubGroups)
            {
                foreach (BlockGroup destSubGroup in destination.SubGroups)
                {
                    if (sourceSubGroup.Name.Equals(destSubGroup.Name))
                    {
                        CopyGroupTypes(sourceSubGroup, destSubGroup);
                    }
                }
            }
        }

        /// <summary>
        /// For every reference variable in the source group, finds each destination reference with
        /// the same origin unique name and copies its Classification and "TypeInfo" custom
        /// property. Non-reference variables are ignored, and a null or empty list on either side
        /// copies nothing. Both variables must implement IVDUserData.
        /// </summary>
        private static void CopyVariableTypes(BlockGroup sourceGroup, BlockGroup destGroup)
        {
            if ((sourceGroup.Variables != null) && (sourceGroup.Variables.Count > 0) && (destGroup.Variables != null) && (destGroup.Variables.Count > 0))
            {
                foreach (IVDVariable sourceVariable in sourceGroup.Variables)
                {
                    IVDVariableReference sourceReference = sourceVariable as IVDVariableReference;
                    if (sourceReference != null)
                    {
                        foreach (IVDVariable destVariable in destGroup.Variables)
                        {
                            IVDVariableReference destReference = destVariable as IVDVariableReference;
                            if ((destReference != null) && sourceReference.Origin.UniqueName.Equals(destReference.Origin.UniqueName))
                            {
                                destReference.Classification = sourceReference.Classification;
                                object value = ((IVDUserData)sourceVariable).GetCustomProperty("TypeInfo");
                                ((IVDUserData)destVariable).SetCustomProperty("TypeInfo", value);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Imports a working variable description into the database's collection and returns it, or
        /// returns null when the import fails. Any temporary skeleton files are deleted before
        /// returning.
        /// </summary>
        private static VariableDescription createInitialVariableDescription(DataBaseWrapper dataBaseWrapper, IA2LExportOptions options, IProgressBar progressBar, ITextStrip statusText)
        {
            List<string> filesToBeDeleted = new List<string>();
            SubmittedMessageAdapter submittedMessage = null;

            string xmlFileName = null;
            bool interactiveMode = true;

            RawMessage rawMessage = null;

            // The import always runs non-interactively, whatever the initial value was.
            interactiveMode = false;

            // An empty choice generates an A2L skeleton; any other choice uses the template file
            // from the options.
            if ((options.ChoiceCreateVariableDescription == ChoiceCreateVariableDescription.EmptyVariableDescription))
            {
         
                rawMessage = new torneTec.SystemDesk.Components.VariableDescriptionServices.Messages.InfoCreatingNewVariableDescriptionMessage();
                submittedMessage = rawMessage.Submit().SetAsContext();
                
                

                    // create an empty variable description
                xmlFileName = createEmptyVariableDescription(options, ref filesToBeDeleted);
                                
            }
            else
            {
                // default options given: create a variable description from the file specified in the options
                    if (!String.IsNullOrEmpty(options.A2LTemplateFile))
                        {
                            // A missing template file is reported as an error message and raised
                            // as FileNotFoundException, which passes through the caller's finally
                            // block to its caller.
                            if (File.Exists(options.A2LTemplateFile))
                                {
                                    xmlFileName = options.A2LTemplateFile;
                                }
                            else
                                {
                                    string encA2LTemplateFile = MessageForwarder.EncodeParameterLinkInfo("url", options.A2LTemplateFile);
                                    new torneTec.SystemDesk.Components.VariableDescriptionServices.Messages.ErrA2lExportFailedTemplateFileDoesNotExistMessage(options.A2LTemplateFile, encA2LTemplateFile).Submit();

                                    throw new FileNotFoundException();
                                }
                        }

                        // When no template name is set, xmlFileName is still null here and is
                        // passed to the import as is.
                        string encFileName = MessageForwarder.EncodeParameterLinkInfo("url", xmlFileName);
                        rawMessage = new torneTec.SystemDesk.Components.VariableDescriptionServices.Messages.InfoImportingTemplateFileMessage(xmlFileName, encFileName);
                        // Makes the converter's messages nest under this info message until
                        // RemoveContext runs below.
                        submittedMessage = new torneTec.SystemDesk.Components.VariableDescriptionServices.Messages.InfoImportingTemplateFileMessage( xmlFileName, encFileName ).Submit().SetAsContext();

            }

            torneTec.Common.VDConverterManager.IVDImportConverter VDA2L1Importer = new torneTec.Common.A2LVDConverter.dll.VDImportConverterClass();
            torneTec.Common.A2LVDConverter.dll.IVDA2LImportOptions VDA2L1ImportOptions = new torneTec.Common.A2LVDConverter.dll.VDA2LImportOptionsClass();

            // Imports into the database's own collection, which is why ExportA2LFile removes the
            // result afterwards.
            ImportConverterWrapper converterWrapper = new ImportConverterWrapper(dataBaseWrapper.VariableDescriptions, VDA2L1Importer, VDA2L1ImportOptions, xmlFileName, progressBar, statusText);

            bool result = converterWrapper.Import( interactiveMode );
            
            // Groups each converter error as a child of one error message; the method then returns
            // null.
            if( !result )
          {
             rawMessage = new torneTec.SystemDesk.Components.VariableDescriptionServices.Messages.ErrImportingTemplateFileFailedMessage ();
            foreach (IDsUserErrorInfo msg in converterWrapper.Messages.ErrorMessages)
               {
                  RawMessage submessage = ConverterWrapperMessage.CreateMessages (msg);
                  rawMessage.AddChild (submessage);
            }
            rawMessage.Submit ();
         }

         if (submittedMessage != null)
         {
            // The context is removed on both success and failure, before the temporary files are
            // deleted.
            submittedMessage.RemoveContext ();
         }

            // Only the skeleton path registers files here, so a template file is never deleted.
            foreach (string fileToBeDeleted in filesToBeDeleted)
                {
                    if (File.Exists(fileToBeDeleted))
                    {
                        File.Delete(fileToBeDeleted);
                    }
                }


                VariableDescription createdVariableDescription = null;
                if (result == true  )
                {
                    // Takes the first imported description and records xmlFileName as its related
                    // file. For a skeleton, that is the temporary .a2l name that was deleted
                    // above.
                    createdVariableDescription = converterWrapper.ImportedVariableDescriptions.Item(0);

                    // set related file to the actual filename
                    ((IVDRelatedFile)createdVariableDescription.RelatedFiles.Item(0)).FilePathName = xmlFileName;
                }

                return createdVariableDescription;
            }

            /// <summary>
            /// Writes a minimal PROJECT block holding one MODULE block, with the project and module
            /// names inserted unquoted and empty quoted long identifiers. For project P and module
            /// M, the first line reads /begin  PROJECT P "" .
            /// </summary>
            private static string createEmptyVariableDescription(IA2LExportOptions options, ref List<String> filesToBeDeleted)
            {
                string outFile = Path.GetTempFileName();
                StreamWriter fileWriter = new StreamWriter(outFile);

                fileWriter.WriteLine("/begin  PROJECT " + options.ProjectName + " \"\" ");
                fileWriter.WriteLine("");
                fileWriter.WriteLine("    /begin  MODULE " + options.ModuleName + " \"\" ");
                fileWriter.WriteLine("");
                fileWriter.WriteLine("    /end  MODULE ");
                fileWriter.WriteLine("/end  PROJECT ");

                fileWriter.Close();


                // Appends the suffix to the temp name, for example "tmpAB12.tmp" becomes
                // "tmpAB12.tmp.a2l". The copy and the original are both registered for deletion by
                // the caller.
                string a2lFileName = outFile + ".a2l";
                File.Copy(outFile, a2lFileName);

                filesToBeDeleted.Add(a2lFileName);
                filesToBeDeleted.Add(outFile);

                return a2lFileName;

            }

        /// <summary>
        /// Merges a VXF file into the given description using the fixed insert option value 710u,
        /// with no progress or status UI.
        /// </summary>
        private static void insertVxf(string vxfFile, VariableDescription varDesc)
        {
            torneTec.Common.VDConverterManager.IVDInsertConverter VDVXFInserter = new torneTec.Common.VXFConverter.VDInsertConverterClass();
            torneTec.Common.VXFConverter.VDVXFInsertOptionsClass VDVXFInsertOption = new torneTec.Common.VXFConverter.VDVXFInsertOptionsClass();

            VDVXFInsertOption.VXFInsertOptions = 710u;
            InsertConverterWrapper converterWrapper = new InsertConverterWrapper(varDesc, VDVXFInserter, VDVXFInsertOption, vxfFile, null, null);
            converterWrapper.Insert(true);
        }

        /// <summary>
        /// Writes the description as a VXF file while the configuration environment variable points
        /// at the application's variable-description folder. The previous value is restored in the
        /// finally block even if the export throws. Because the variable is process-wide, other
        /// threads see the changed value during the export.
        /// </summary>
        private static void exportVxf(VariableDescription varDesc, string outFileName, IProgressBar progressBar, ITextStrip statusText)
        {
            torneTec.Common.VDConverterManager.IVDExportConverter VDVXFExporter = new torneTec.Common.VXFConverter.VDExportConverterClass();
            torneTec.Common.VXFConverter.IVDVXFExportOptions VDVXFExportOption = new torneTec.Common.VXFConverter.VDVXFExportOptionsClass();
            VDVXFExportOption.VXFExportOptions = 0;

            // Is null when the variable was unset, and setting null in the finally block removes
            // it again.
            string OldDSPACECONFIG = System.Environment.GetEnvironmentVariable("TORNETEC_CONFIG");
            string NewDSPACECONFIG = torneTec.SystemDesk.Core.EnvironmentManager.ApplicationRoot + Properties.Resources.DSVarDescPath;

            System.Environment.SetEnvironmentVariable("TORNETEC_CONFIG", NewDSPACECONFIG);
            try
            {
                ExportConverterWrapper converterWrapper = new ExportConverterWrapper(varDesc, VDVXFExporter, VDVXFExportOption, outFileName, progressBar, statusText);
                bool interactive = true;
                converterWrapper.Export(interactive);
            }
            finally
            {
            System.Environment.SetEnvironmentVariable("TORNETEC_CONFIG", OldDSPACECONFIG);
            }

        }  // end private static void exportVxf
   }  // end class A2LExporter
}// end namespace torneTec.SystemDesk.Components.VariableDescriptionServices.Internal
