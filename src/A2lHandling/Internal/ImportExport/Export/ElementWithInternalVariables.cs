/*
 * Wraps one implementation with a selection flag for the export options. New entries start
 * selected, and the copy constructor takes over the same implementation and flag.
 */
using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.Implementation;
using torneTec.SystemDesk.DomainModel.AUTOSAR.GenericStructure.GeneralTemplateClasses;
using torneTec.SystemDesk.DomainModel.EntityFoundation.Core;

namespace torneTec.SystemDesk.Components.VariableDescriptionServices.A2lHandling.Internal.ImportExport.Export
{
	public class ElementWithInternalVariables
	{
		internal IImplementation Element { get; private set; }

		internal string ElementName
		{
			get
			{
				// Named after the owner of the implementation's internal behavior when there is
				// one, otherwise after the implementation itself.
				return ((IIdentifiable)this.Element.GetInternalBehavior()?.Owner ?? this.Element).ShortName.Value;
			}
		}

		/// <summary>
		/// The AUTOSAR path serves as the identity key when the options sync their entries.
		/// </summary>
		internal string AutosarPathName
		{
			get
			{
				return Element.AUTOSARPathName;
			}
		}

		internal bool IsSelected { get; set; }

		internal ElementWithInternalVariables(IImplementation element)
		{
			this.Element = element;
			this.IsSelected = true;
		}

		internal ElementWithInternalVariables(ElementWithInternalVariables original)
		{
			this.CopyFrom(original);
		}

		internal void CopyFrom(ElementWithInternalVariables original)
		{
			this.Element = original.Element;
			this.IsSelected = original.IsSelected;
		}
	}
}
