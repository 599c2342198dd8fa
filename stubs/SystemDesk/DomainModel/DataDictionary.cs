// Stand-in for the host SystemDesk's AUTOSAR data dictionary model (record layouts, axes):
// interfaces implemented at run time by the stand-in model (EntityFoundation.cs).
using torneTec.SystemDesk.DomainModel.AUTOSAR.GenericStructure.GeneralTemplateClasses;
using torneTec.SystemDesk.DomainModel.EntityFoundation.Core;
using torneTec.SystemDesk.DomainModel.EntityFoundation.EntityDescriptors;

namespace torneTec.SystemDesk.DomainModel.AUTOSAR.DataDictionary
{
    public interface ISwRecordLayout : IARElement
    {
    }

    public interface ISwGenericAxisParamType : IIdentifiable
    {
    }

    public interface ISwGenericAxisParam : IBaseElement
    {
    }
}
