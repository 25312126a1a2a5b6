// Test-only stand-in for WPF's System.Windows.Application under Mono: as in WPF, Current is null until an Application
// object is made (a test host makes none), and then it is that object, with the dispatcher of the thread that made it.
// LoadComponent loads nothing; FindResource gives the key back.
using System.Windows.Threading;

namespace System.Windows
{
    public class Application
    {
        private static Application current;
        private readonly Dispatcher dispatcher;

        public Application()
        {
            dispatcher = Dispatcher.CurrentDispatcher;
            current = this;
        }

        public static Application Current
        {
            get { return current; }
        }

        public Dispatcher Dispatcher
        {
            get { return dispatcher; }
        }

        public Window MainWindow { get; set; }

        /// <summary>
        /// No resource dictionary is loaded: a key stands for its own text.
        /// </summary>
        public object FindResource(object resourceKey)
        {
            return resourceKey;
        }

        /// <summary>
        /// No XAML is loaded: the named elements of the component stay null.
        /// </summary>
        public static void LoadComponent(object component, Uri resourceLocator)
        {
        }
    }
}
