// Test-only stand-in for WPF's System.Windows.Window under Mono: a window that is never shown, so that a test can make one of
// the program's windows (its XAML is not loaded, see Application.LoadComponent) and call its code that draws nothing.
namespace System.Windows
{
    public class Window
    {
    }
}
