// Stand-in for the host SystemDesk's contract of the variable editor (torneTec.SystemDesk.Core): the service
// through which the host's ECU configuration views, ribbons and scripts open and drive the editor.
using torneTec.SystemDesk.DomainModel.EntityFoundation.Core;

namespace torneTec.SystemDesk.Core
{
    public interface IVariableEditor
    {
        void ShowVariableEditor(IEcuConfiguration ecuConfig);

        bool CloseVariableEditor(IEcuConfiguration ecuConfig);

        void ShowMcFunctionsAndGroupsDialog(IEcuConfiguration ecuConfig);

        void ExpandAll(IEcuConfiguration ecuConfig);
    }
}
