// Stand-in for the host SystemDesk's type-level ("static") descriptors (torneTec.SystemDesk.DomainModel...*Static):
// one descriptor per interface property whose PropertyChanged / CollectionChanged events fire for a change of that
// property on any element of the interface; the sender is the element that owns the changed property.
using System.Collections.Specialized;
using System.ComponentModel;
using torneTec.SystemDesk.DomainModel.EntityFoundation.Core;

namespace torneTec.SystemDesk.DomainModel.EntityFoundation.EntityDescriptors
{
    /// <summary>A type-level descriptor: the events of one property of all elements of an interface.</summary>
    public class StaticDescriptor
    {
        public StaticDescriptor(Type elementType, string propertyName)
        {
            ElementType = elementType;
            PropertyName = propertyName;
            StaticDescriptors.All.Add(this);
        }

        public Type ElementType { get; }

        public string PropertyName { get; }

        public event PropertyChangedEventHandler PropertyChanged;

        public event NotifyCollectionChangedEventHandler CollectionChanged;

        internal void OnPropertyChanged(object element) => PropertyChanged?.Invoke(element, new PropertyChangedEventArgs(PropertyName));

        internal void OnCollectionChanged(object element, NotifyCollectionChangedEventArgs args) => CollectionChanged?.Invoke(element, args);
    }

    /// <summary>Stand-in infrastructure (not a host type): hands descriptor changes on to the static descriptors.</summary>
    public static class StaticDescriptors
    {
        internal static List<StaticDescriptor> All { get; } = new List<StaticDescriptor>();

        public static StaticDescriptor For<T>(string propertyName) => new StaticDescriptor(typeof(T), propertyName);

        internal static void RaisePropertyChanged(ElementState owner, string propertyName)
        {
            foreach (var descriptor in Matching(owner, propertyName))
            {
                descriptor.OnPropertyChanged(owner.Self);
            }
        }

        internal static void RaiseCollectionChanged(ElementState owner, string propertyName, NotifyCollectionChangedEventArgs args)
        {
            foreach (var descriptor in Matching(owner, propertyName))
            {
                descriptor.OnCollectionChanged(owner.Self, args);
            }
        }

        private static List<StaticDescriptor> Matching(ElementState owner, string propertyName)
            => owner?.Self == null ? new List<StaticDescriptor>()
                : All.Where(d => d.PropertyName == propertyName && d.ElementType.IsInstanceOfType(owner.Self)).ToList();
    }

    public static class ReferenceDescriptorExtensions
    {
        /// <summary>Removes the reference.</summary>
        public static void Clear<T>(this IReferenceDescriptor<T> descriptor) => descriptor.Set(default);
    }
}
