// Test-only stand-in for WPF's System.Windows.Application under Mono: as in WPF when no Application object was made
// (a test host), Current is null. LoadComponent loads no XAML: the named elements of a window stay null.
using System.Windows.Threading;

namespace System.Windows
{
    public class Application
    {
        public static Application Current
        {
            get { return null; }
        }

        public static void LoadComponent(object component, Uri resourceLocator)
        {
        }

        public Dispatcher Dispatcher
        {
            get { return Dispatcher.CurrentDispatcher; }
        }
    }
}
