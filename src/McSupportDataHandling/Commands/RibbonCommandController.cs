/*
 * Builds one instance of each of seven editor commands around a shared view model, then registers
 * or unregisters them as a group.
 */
using torneTec.SystemDesk.Components.VariableDescriptionServices.McSupportDataHandling.Editor.ViewModel;
using System.Collections.Generic;

namespace torneTec.SystemDesk.Components.VariableDescriptionServices.McSupportDataHandling.Commands
{
    internal class RibbonCommandController
    {
        /// <summary>
        /// The list is filled once in the constructor, and the same instances are reused by every
        /// register and unregister call.
        /// </summary>
        private readonly List<BaseCommand> commands = [];

        internal RibbonCommandController(VariableEditorViewModel editorViewModel)
        {
            commands.Add(new EditFunctionsCommand(editorViewModel));
            commands.Add(new SelectFunctionsCommand(editorViewModel));
            commands.Add(new SelectGroupsCommand(editorViewModel));
            commands.Add(new CreateDisplayIdentifiersCommand(editorViewModel));
            commands.Add(new RemoveDisplayIdentifiersCommand(editorViewModel));
            commands.Add(new CollapseAllCommand(editorViewModel));
            commands.Add(new ExpandAllCommand(editorViewModel));
        }

        internal void RegisterCommands()
        {
            // Calls Register on each command in the order they were added, starting with
            // EditFunctionsCommand.
            commands.ForEach(c => c.Register());
        }

        internal void UnregisterCommands()
        {
            commands.ForEach(c => c.Unregister());
        }
    }
}
