// Test-only stand-ins for the WPF controls that a window made in a test names as fields (Mono loads the field types with the window).
// Nothing fills them: see Application.LoadComponent.
namespace System.Windows.Controls
{
    public class TextBox
    {
    }

    public class Button
    {
    }
}
