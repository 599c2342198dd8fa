// Stand-in for the host SystemDesk's element name helper (torneTec.SystemDesk.Core): display names for
// messages, unique default names among siblings, AUTOSAR short-name shortening.
using torneTec.SystemDesk.DomainModel.AUTOSAR.GenericStructure.GeneralTemplateClasses;
using torneTec.SystemDesk.DomainModel.EntityFoundation.Core;

namespace torneTec.SystemDesk.Core
{
    public static class ElementNameHelper
    {
        public static void GetMessageInfos(object element, out string displayName, out string path)
        {
            path = (element as IReferrable)?.AUTOSARPathName;
            displayName = (element as IReferrable)?.ShortName.Value ?? element?.ToString();
        }

        /// <summary>
        /// No delaying happens here: names are made unique at once.
        /// </summary>
        public static IDisposable DelayUniqueNameCreation() => new NoOpScope();

        /// <summary>A name based on <paramref name="baseName"/> that no sibling of the element has yet.</summary>
        public static string CreateNewDefaultName(IBaseElement element, string baseName, string defaultName)
        {
            var name = string.IsNullOrEmpty(baseName) ? defaultName : baseName;
            var siblings = ModelFactory.StateOf(element?.Owner)?.Values.OfType<IEnumerable<object>>()
                .Where(list => list.Contains(element)).SelectMany(list => list).OfType<IReferrable>()
                .Where(r => r != element).Select(r => r.ShortName.Value).ToList() ?? new List<string>();
            var result = name;
            for (var index = 1; siblings.Contains(result); index++)
            {
                result = name + "_" + index;
            }
            return result;
        }

        /// <summary>Shortens a name to <paramref name="maxLength"/> characters, keeping it unique by a hash suffix.</summary>
        public static string ShortenBswName(string name, int maxLength = 128)
        {
            if (name == null || name.Length <= maxLength)
            {
                return name;
            }
            var hash = ((uint)name.GetHashCode()).ToString("X8");
            return name.Substring(0, maxLength - hash.Length - 1) + "_" + hash;
        }
    }
}
