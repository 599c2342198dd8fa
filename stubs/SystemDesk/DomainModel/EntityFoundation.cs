// Stand-in for the host SystemDesk's entity foundation (torneTec.SystemDesk.DomainModel.EntityFoundation):
// an in-memory model. Element interfaces are implemented at run time by Castle DynamicProxy (ModelFactory):
// every descriptor property gets a Descriptor<T> / ListDescriptor<T> (or the declared descriptor class),
// plain properties keep what is set, Owner/Delete/NotifyDeleted/PropertyChanged work for all elements.
using System.Collections.ObjectModel;
using System.ComponentModel;
using Castle.DynamicProxy;
using torneTec.SystemDesk.Core;
using torneTec.SystemDesk.Core.Enumerations;
using torneTec.SystemDesk.DomainModel.EntityFoundation.EntityDescriptors;

namespace torneTec.SystemDesk.DomainModel.EntityFoundation.Core
{
    public interface IBaseElement : INotifyPropertyChanged
    {
        IBaseElement Owner { get; }

        void Delete();

        event EventHandler NotifyDeleted;

        IPrimitiveDescriptor<string> Name { get; }

        IPrimitiveDescriptor<string> ShortName { get; }

        Guid SdId { get; }

        ElementImage ActualWpfImage { get; }

        /// <summary>The AUTOSAR meta-class name of the element, e.g. "ParameterDataPrototype".</summary>
        string ElementType { get; }
    }

    public class ElementCheckResult
    {
        public bool Succeeded { get; set; } = true;

        /// <summary>The reason of a failed check as a message, its text the one parameter.</summary>
        public RawMessage Message
        {
            get
            {
                if (MessageText == null)
                {
                    return null;
                }
                var message = RawMessage.CreateMessage("ElementCheck", 0, 0, 0, Severity.SevInfo);
                message.AddParameter(LinkType.None, MessageText);
                return message;
            }
        }

        public static ElementCheckResult Ok => new ElementCheckResult();

        public static implicit operator bool(ElementCheckResult result) => result.Succeeded;

        public string MessageText { get; set; }
    }

    /// <summary>The image the host shows for an element. The stand-in has no images: Source is null (typed
    /// dynamic so that WPF callers take it as their ImageSource while this assembly stays free of WPF).</summary>
    public class ElementImage
    {
        public dynamic Source => null;
    }

    /// <summary>Creates model elements (stand-in infrastructure, not a host type).</summary>
    public static class ModelFactory
    {
        private static readonly ProxyGenerator Generator = new ProxyGenerator();

        /// <summary>Computed properties by name, e.g. AUTOSARPathName.</summary>
        public static Dictionary<string, Func<ElementState, object>> ComputedProperties { get; } = new Dictionary<string, Func<ElementState, object>>();

        /// <summary>Behaviour of interface methods by name (arguments: element state, call arguments).</summary>
        public static Dictionary<string, Func<ElementState, object[], object>> Methods { get; } = new Dictionary<string, Func<ElementState, object[], object>>();

        static ModelFactory()
        {
            ModelBehaviour.Register();
        }

        /// <summary>The element and the elements it holds down to <paramref name="depth"/> levels, depth first.</summary>
        public static IEnumerable<IBaseElement> Descendants(IBaseElement element, int depth = int.MaxValue)
        {
            if (element == null)
            {
                yield break;
            }
            yield return element;
            if (depth <= 0)
            {
                yield break;
            }
            foreach (var child in StateOf(element)?.Children.ToList() ?? new List<IBaseElement>())
            {
                foreach (var descendant in Descendants(child, depth - 1))
                {
                    yield return descendant;
                }
            }
        }

        public static T Create<T>(IBaseElement owner = null) => (T)Create(typeof(T), owner);

        public static object Create(Type type, IBaseElement owner)
        {
            if (!type.IsInterface)
            {
                return Activator.CreateInstance(type);
            }
            var state = new ElementState(type, owner);
            state.Self = (IBaseElement)Generator.CreateInterfaceProxyWithoutTarget(type, new[] { typeof(IBaseElement) }, state);
            return state.Self;
        }

        public static ElementState StateOf(object element)
            => (element as IProxyTargetAccessor)?.GetInterceptors().OfType<ElementState>().FirstOrDefault();
    }

    /// <summary>The values behind one model element.</summary>
    public class ElementState : IInterceptor
    {
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();
        private PropertyChangedEventHandler propertyChanged;
        private EventHandler notifyDeleted;

        public ElementState(Type type, IBaseElement owner)
        {
            Type = type;
            Owner = owner;
        }

        public Type Type { get; }

        public IBaseElement Owner { get; set; }

        public IBaseElement Self { get; set; }

        public bool IsDeleted { get; private set; }

        public IEnumerable<object> Values => values.Values;

        /// <summary>The elements this element holds.</summary>
        public IEnumerable<IBaseElement> Children => values.Values.OfType<IStandInDescriptor>().SelectMany(d => d.Children);

        /// <summary>The element's SdId.</summary>
        public Guid Id { get; } = Guid.NewGuid();

        public object Get(string name, Type propertyType)
        {
            if (ModelFactory.ComputedProperties.TryGetValue(name, out var computed))
            {
                return computed(this);
            }
            if (!values.TryGetValue(name, out var value))
            {
                value = typeof(IBaseDescriptor).IsAssignableFrom(propertyType) ? DescriptorFactory.Create(propertyType, this, name)
                    : propertyType.IsValueType ? Activator.CreateInstance(propertyType) : null;
                values[name] = value;
            }
            return value;
        }

        public void Set(string name, object value)
        {
            values[name] = value;
            RaisePropertyChanged(name);
        }

        public void RaisePropertyChanged(string name) => propertyChanged?.Invoke(Self, new PropertyChangedEventArgs(name));

        public void Delete()
        {
            foreach (var child in Children.ToList())
            {
                child.Delete();
            }
            ModelFactory.StateOf(Owner)?.Values.OfType<IStandInDescriptor>().ToList().ForEach(d => d.Forget(Self));
            ReferenceIndex.Forget(Self);
            IsDeleted = true;
            notifyDeleted?.Invoke(Self, EventArgs.Empty);
        }

        public void Intercept(IInvocation invocation)
        {
            var method = invocation.Method;
            var name = method.Name;
            if (name == "get_Owner")
            {
                invocation.ReturnValue = Owner;
            }
            else if (name == "Delete" && method.GetParameters().Length == 0)
            {
                Delete();
            }
            else if (name.StartsWith("add_") || name.StartsWith("remove_"))
            {
                var add = name.StartsWith("add_");
                if (name.EndsWith("PropertyChanged"))
                {
                    var handler = (PropertyChangedEventHandler)invocation.Arguments[0];
                    propertyChanged = add ? propertyChanged + handler : propertyChanged - handler;
                }
                else if (name.EndsWith("NotifyDeleted"))
                {
                    var handler = (EventHandler)invocation.Arguments[0];
                    notifyDeleted = add ? notifyDeleted + handler : notifyDeleted - handler;
                }
            }
            else if (ModelFactory.Methods.TryGetValue(name, out var behaviour))
            {
                invocation.ReturnValue = behaviour(this, invocation.Arguments);
            }
            else if (method.IsSpecialName && name.StartsWith("get_") && invocation.Arguments.Length == 0)
            {
                invocation.ReturnValue = Get(name.Substring(4), method.ReturnType);
            }
            else if (method.IsSpecialName && name.StartsWith("set_") && invocation.Arguments.Length == 1)
            {
                Set(name.Substring(4), invocation.Arguments[0]);
            }
            else
            {
                throw new NotSupportedException($"Stand-in model: {Type.Name}.{name} has no behaviour.");
            }
        }
    }
}

namespace torneTec.SystemDesk.DomainModel.EntityFoundation.EntityDescriptors
{
    using torneTec.SystemDesk.DomainModel.EntityFoundation.Core;

    public interface IBaseDescriptor
    {
        string GetGuiPropertyName { get; }

        IBaseElement Owner { get; }
    }

    public interface IPrimitiveDescriptor<T> : IBaseDescriptor
    {
        T Value { get; }

        void Set(T value);

        ElementCheckResult TrySet(T value);

        bool TryGet(ref T value);

        event PropertyChangedEventHandler PropertyChanged;

        /// <summary>Checks whether the value may be set, without setting it.</summary>
        ElementCheckResult CheckSet(T value);
    }

    public interface IReferenceDescriptor<T> : IPrimitiveDescriptor<T>
    {
        void ForceResolve();
    }

    public interface ISingleChildDescriptor<T> : IPrimitiveDescriptor<T>
    {
        T SetNew();

        T SetNew(bool createMandatoryChildren);
    }

    public interface IListDescriptor<T> : IBaseDescriptor, IList<T>
    {
        T AddNew();

        T AddNew(bool createMandatoryChildren);
    }

    public interface ICreateableListDescriptor<T> : IListDescriptor<T>
    {
    }

    /// <summary>What the stand-in model needs of every descriptor (not a host type).</summary>
    public interface IStandInDescriptor
    {
        void Attach(ElementState owner, string name);

        IEnumerable<IBaseElement> Children { get; }

        void Forget(IBaseElement element);
    }

    internal static class DescriptorFactory
    {
        internal static object Create(Type type, ElementState owner, string name)
        {
            if (type.IsInterface)
            {
                var argument = type.GetGenericArguments().Single();
                type = (typeof(IListDescriptor<>).MakeGenericType(argument).IsAssignableFrom(type) ? typeof(ListDescriptor<>) : typeof(Descriptor<>)).MakeGenericType(argument);
            }
            var descriptor = (IStandInDescriptor)Activator.CreateInstance(type);
            descriptor.Attach(owner, name);
            return descriptor;
        }
    }

    /// <summary>A single value, reference or child.</summary>
    public class Descriptor<T> : ISingleChildDescriptor<T>, IReferenceDescriptor<T>, IStandInDescriptor
    {
        private ElementState ownerState;

        public string GetGuiPropertyName { get; private set; }

        public IBaseElement Owner => ownerState?.Self;

        public T Value { get; private set; }

        public IEnumerable<IBaseElement> Children
            => Value is IBaseElement element && element.Owner == Owner ? new[] { element } : Enumerable.Empty<IBaseElement>();

        public void Attach(ElementState owner, string name)
        {
            ownerState = owner;
            GetGuiPropertyName = name;
        }

        public virtual void Set(T value)
        {
            ReferenceIndex.Add(this, value);
            Value = value;
            ownerState?.RaisePropertyChanged(GetGuiPropertyName);
            PropertyChanged?.Invoke(Owner, new PropertyChangedEventArgs(GetGuiPropertyName));
            StaticDescriptors.RaisePropertyChanged(ownerState, GetGuiPropertyName);
        }

        public virtual ElementCheckResult TrySet(T value)
        {
            var result = CheckSet(value);
            if (result)
            {
                Set(value);
            }
            return result;
        }

        public T SetNew() => SetNew(true);

        public T SetNew(bool createMandatoryChildren)
        {
            Set((T)ModelFactory.Create(typeof(T), Owner));
            return Value;
        }

        public void Forget(IBaseElement element)
        {
            if (Equals(Value, element))
            {
                Set(default);
            }
        }

        public override string ToString() => Value?.ToString() ?? string.Empty;

        /// <summary>The in-memory model has no unresolved targets: always succeeds.</summary>
        public bool TryGet(ref T value)
        {
            value = Value;
            return true;
        }

        public void ForceResolve()
        {
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public virtual ElementCheckResult CheckSet(T value)
        {
            if (GetGuiPropertyName == "ShortName" && !System.Text.RegularExpressions.Regex.IsMatch(value as string ?? string.Empty, "^[a-zA-Z][a-zA-Z0-9_]{0,127}$"))
            {
                return new ElementCheckResult { Succeeded = false, MessageText = $"'{value}' is no valid AUTOSAR short name." };
            }
            return ElementCheckResult.Ok;
        }
    }

    /// <summary>A list of children or references.</summary>
    public class ListDescriptor<T> : Collection<T>, ICreateableListDescriptor<T>, IStandInDescriptor
    {
        private ElementState ownerState;

        public string GetGuiPropertyName { get; private set; }

        public IBaseElement Owner => ownerState?.Self;

        public IEnumerable<IBaseElement> Children => this.OfType<IBaseElement>().Where(e => e.Owner == Owner).ToList();

        public void Attach(ElementState owner, string name)
        {
            ownerState = owner;
            GetGuiPropertyName = name;
        }

        public T AddNew() => AddNew(true);

        public T AddNew(bool createMandatoryChildren) => AddNew<T>();

        /// <summary>Adds a new element of T or of a sub-type of T.</summary>
        public TSub AddNew<TSub>() where TSub : T
        {
            var item = (TSub)ModelFactory.Create(typeof(TSub), Owner);
            Add(item);
            // the host names a new element by its kind, unique among its siblings
            (item as AUTOSAR.GenericStructure.GeneralTemplateClasses.IReferrable)?.ShortName.Set(ElementNameHelper.CreateNewDefaultName((IBaseElement)item, null, typeof(TSub).Name.Substring(1)));
            return item;
        }

        public void Forget(IBaseElement element)
        {
            if (element is T item)
            {
                Remove(item);
            }
        }

        protected override void InsertItem(int index, T item)
        {
            ReferenceIndex.Add(this, item);
            base.InsertItem(index, item);
            ownerState?.RaisePropertyChanged(GetGuiPropertyName);
            StaticDescriptors.RaiseCollectionChanged(ownerState, GetGuiPropertyName, new System.Collections.Specialized.NotifyCollectionChangedEventArgs(System.Collections.Specialized.NotifyCollectionChangedAction.Add, item, index));
        }

        protected override void RemoveItem(int index)
        {
            var item = this[index];
            base.RemoveItem(index);
            ownerState?.RaisePropertyChanged(GetGuiPropertyName);
            StaticDescriptors.RaiseCollectionChanged(ownerState, GetGuiPropertyName, new System.Collections.Specialized.NotifyCollectionChangedEventArgs(System.Collections.Specialized.NotifyCollectionChangedAction.Remove, item, index));
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            ownerState?.RaisePropertyChanged(GetGuiPropertyName);
            StaticDescriptors.RaiseCollectionChanged(ownerState, GetGuiPropertyName, new System.Collections.Specialized.NotifyCollectionChangedEventArgs(System.Collections.Specialized.NotifyCollectionChangedAction.Reset));
        }
    }
}

namespace torneTec.SystemDesk.DomainModel.Extensions.EntityFoundation.EntityFoundation.Core
{
    using torneTec.SystemDesk.Components;
    using torneTec.SystemDesk.DomainModel.AUTOSAR.GenericStructure.GeneralTemplateClasses;
    using torneTec.SystemDesk.DomainModel.EntityFoundation.Core;
    using torneTec.SystemDesk.DomainModel.EntityFoundation.EntityDescriptors;

    /// <summary>An element that refers to another one.</summary>
    public class ElementReference
    {
        public ElementReference(IBaseElement element)
        {
            Element = element;
        }

        public IBaseElement Element { get; }
    }

    public static class BaseElementExtensions
    {
        /// <summary>
        /// The elements of the model that refer to the element (references, not ownership). A reference held by a
        /// non-identifiable part (e.g. an instance ref) is reported for the identifiable element owning that part.
        /// </summary>
        public static IEnumerable<ElementReference> GetReferencingElements(this IBaseElement element)
        {
            var root = element;
            while (root.Owner != null)
            {
                root = root.Owner;
            }
            var project = ProjectManagerComponentAccess.ProjectManager.ActiveProject;
            var roots = project != null && (project.RootAUTOSAR.Value == root || project.EcuConfigurations.Contains(root))
                ? new IBaseElement[] { project.RootAUTOSAR.Value }.Concat(project.EcuConfigurations) : new[] { root };
            foreach (var holder in roots.SelectMany(r => ModelFactory.Descendants(r)))
            {
                var state = ModelFactory.StateOf(holder);
                foreach (var descriptor in state.Values.OfType<IStandInDescriptor>().Cast<IBaseDescriptor>())
                {
                    var values = descriptor is System.Collections.IEnumerable list ? list.Cast<object>() : new[] { descriptor.GetType().GetProperty("Value")?.GetValue(descriptor) };
                    if (values.Any(v => ReferenceEquals(v, element) && ((IBaseElement)v).Owner != holder))
                    {
                        var referrer = holder;
                        while (referrer != null && !(referrer is IIdentifiable))
                        {
                            referrer = referrer.Owner;
                        }
                        yield return new ElementReference(referrer ?? holder);
                    }
                }
            }
        }
    }
}

namespace torneTec.SystemDesk.DomainModel.EntityFoundation.Core
{
    using System.Runtime.CompilerServices;
    using torneTec.SystemDesk.DomainModel.EntityFoundation.EntityDescriptors;

    /// <summary>
    /// The descriptors that refer to an element (not a host type): a deleted element leaves no reference behind,
    /// as in the host, where a reference never points to a deleted element.
    /// </summary>
    internal static class ReferenceIndex
    {
        private static readonly ConditionalWeakTable<IBaseElement, List<IStandInDescriptor>> Referrers = new ConditionalWeakTable<IBaseElement, List<IStandInDescriptor>>();

        internal static void Add(IStandInDescriptor descriptor, object value)
        {
            if (value is IBaseElement element && element.Owner != ((IBaseDescriptor)descriptor).Owner)
            {
                Referrers.GetOrCreateValue(element).Add(descriptor);
            }
        }

        internal static void Forget(IBaseElement element)
        {
            if (Referrers.TryGetValue(element, out var descriptors))
            {
                Referrers.Remove(element);
                descriptors.Distinct().ToList().ForEach(descriptor => descriptor.Forget(element));
            }
        }
    }
}
