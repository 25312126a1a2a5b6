// Test-only stand-in for WPF's WindowsBase under Mono, used by tests/Engine.Tests and tests/Windows.Tests in place of Mono's own WindowsBase,
// which lacks Dispatcher.Invoke(Action): the engine (CustomTemplate) calls it in its state setter, so its reset and start
// cannot run on Mono's. Dependency properties keep their values and call their changed callbacks; a dispatcher runs
// what it is given at once on the calling thread (a test has no UI thread running a message loop).
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Threading;

[assembly: AssemblyVersion("4.0.0.0")]

namespace System.Windows
{
    public delegate void PropertyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e);

    public class PropertyMetadata
    {
        public PropertyMetadata()
        {
        }

        public PropertyMetadata(object defaultValue) : this(defaultValue, null)
        {
        }

        public PropertyMetadata(object defaultValue, PropertyChangedCallback propertyChangedCallback)
        {
            DefaultValue = defaultValue;
            PropertyChangedCallback = propertyChangedCallback;
        }

        public object DefaultValue { get; set; }

        public PropertyChangedCallback PropertyChangedCallback { get; set; }
    }

    public struct DependencyPropertyChangedEventArgs
    {
        public DependencyPropertyChangedEventArgs(DependencyProperty property, object oldValue, object newValue)
        {
            Property = property;
            OldValue = oldValue;
            NewValue = newValue;
        }

        public DependencyProperty Property { get; }
        public object OldValue { get; }
        public object NewValue { get; }
    }

    public sealed class DependencyProperty
    {
        private readonly Dictionary<Type, PropertyMetadata> metadata = new Dictionary<Type, PropertyMetadata>();

        private DependencyProperty(string name, Type propertyType, Type ownerType, PropertyMetadata typeMetadata)
        {
            Name = name;
            PropertyType = propertyType;
            OwnerType = ownerType;
            // Without metadata, the default is the zero value of a value type (0, false) or null
            // for a reference type.
            DefaultMetadata = typeMetadata ?? new PropertyMetadata(propertyType.IsValueType ? Activator.CreateInstance(propertyType) : null);
        }

        public string Name { get; }
        public Type PropertyType { get; }
        public Type OwnerType { get; }
        public PropertyMetadata DefaultMetadata { get; }

        public static DependencyProperty Register(string name, Type propertyType, Type ownerType)
        {
            return Register(name, propertyType, ownerType, null);
        }

        /// <summary>
        /// Each call makes a new property object, with no lookup by name. Registering the same name
        /// twice gives two keys that store separate values.
        /// </summary>
        public static DependencyProperty Register(string name, Type propertyType, Type ownerType, PropertyMetadata typeMetadata)
        {
            return new DependencyProperty(name, propertyType, ownerType, typeMetadata);
        }

        public static DependencyProperty RegisterAttached(string name, Type propertyType, Type ownerType, PropertyMetadata defaultMetadata)
        {
            return Register(name, propertyType, ownerType, defaultMetadata);
        }

        /// <summary>
        /// A later override for the same type replaces the earlier one.
        /// </summary>
        public void OverrideMetadata(Type forType, PropertyMetadata typeMetadata)
        {
            lock (metadata)
            {
                metadata[forType] = typeMetadata;
            }
        }

        /// <summary>
        /// Searches the type and then its base types for the nearest override, falling back to
        /// DefaultMetadata. With an override on FrameworkElement, asking for Control returns that
        /// override.
        /// </summary>
        public PropertyMetadata GetMetadata(Type forType)
        {
            lock (metadata)
            {
                for (Type t = forType; t != null; t = t.BaseType)
                {
                    PropertyMetadata m;
                    if (metadata.TryGetValue(t, out m))
                    {
                        return m;
                    }
                }
            }
            return DefaultMetadata;
        }
    }

    public class DependencyObject : DispatcherObject
    {
        private readonly Dictionary<DependencyProperty, object> values = new Dictionary<DependencyProperty, object>();

        public object GetValue(DependencyProperty dp)
        {
            lock (values)
            {
                object value;
                if (values.TryGetValue(dp, out value))
                {
                    return value;
                }
            }
            // An unset property reads as the default from the metadata for the object's runtime
            // type, not a stored value.
            return dp.GetMetadata(GetType()).DefaultValue;
        }

        public void SetValue(DependencyProperty dp, object value)
        {
            // The old value is read before storing, so the callback sees the default when the
            // property was never set.
            object old = GetValue(dp);
            lock (values)
            {
                values[dp] = value;
            }
            PropertyChangedCallback changed = dp.GetMetadata(GetType()).PropertyChangedCallback;
            // The static Equals handles nulls, and an unchanged value raises no callback. The
            // callback runs after the store and outside the lock, so it may itself read or set
            // values.
            if (!Equals(old, value) && changed != null)
            {
                changed(this, new DependencyPropertyChangedEventArgs(dp, old, value));
            }
        }
    }

    public struct Size
    {
        public Size(double width, double height)
        {
            Width = width;
            Height = height;
        }

        public double Width { get; set; }
        public double Height { get; set; }
    }

    public struct Point
    {
        public Point(double x, double y)
        {
            X = x;
            Y = y;
        }

        public double X { get; set; }
        public double Y { get; set; }
    }
}

namespace System.Windows.Threading
{
    public enum DispatcherPriority
    {
        Invalid = -1, Inactive = 0, SystemIdle = 1, ApplicationIdle = 2, ContextIdle = 3, Background = 4,
        Input = 5, Loaded = 6, Render = 7, DataBind = 8, Normal = 9, Send = 10
    }

    public sealed class DispatcherOperation
    {
    }

    public sealed class Dispatcher
    {
        /// <summary>
        /// ThreadStatic gives each thread its own dispatcher, made on first use.
        /// </summary>
        [ThreadStatic]
        private static Dispatcher current;

        public static Dispatcher CurrentDispatcher
        {
            get { return current ?? (current = new Dispatcher()); }
        }

        public bool CheckAccess()
        {
            return true;
        }

        /// <summary>
        /// Runs the callback at once on the calling thread.
        /// </summary>
        public void Invoke(Action callback)
        {
            callback();
        }

        public object Invoke(Delegate method, params object[] args)
        {
            return Run(method, args);
        }

        /// <summary>
        /// The priority is ignored.
        /// </summary>
        public object Invoke(DispatcherPriority priority, Delegate method)
        {
            return Run(method, null);
        }

        /// <summary>
        /// The delegate runs to completion before this returns, so the returned operation carries
        /// nothing to wait on.
        /// </summary>
        public DispatcherOperation BeginInvoke(Delegate method, params object[] args)
        {
            Run(method, args);
            return new DispatcherOperation();
        }

        public DispatcherOperation BeginInvoke(DispatcherPriority priority, Delegate method)
        {
            Run(method, null);
            return new DispatcherOperation();
        }

        /// <summary>
        /// DynamicInvoke wraps any exception from the delegate in TargetInvocationException.
        /// Rethrowing the inner one lets callers catch the original type.
        /// </summary>
        private static object Run(Delegate method, object[] args)
        {
            try
            {
                return method.DynamicInvoke(args);
            }
            catch (TargetInvocationException ex)
            {
                throw ex.InnerException;
            }
        }
    }

    public class DispatcherObject
    {
        /// <summary>
        /// A field initializer, so each object takes the dispatcher of the thread that creates it.
        /// </summary>
        private readonly Dispatcher dispatcher = Dispatcher.CurrentDispatcher;

        public Dispatcher Dispatcher
        {
            get { return dispatcher; }
        }

        public bool CheckAccess()
        {
            return true;
        }
    }
}
