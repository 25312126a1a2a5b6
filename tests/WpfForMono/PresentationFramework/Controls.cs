// Test-only stand-in for WPF's element classes under Mono (PresentationFramework): enough of FrameworkElement, Control,
// UserControl and Window for the program's engine (CustomTemplate) and its scales (AutomaticScales) to be made in a test, and the
// element types of AutoScaleNews' and its grids' named parts (Border, TabControl, TabItem, DataGrid), so that those types load.
// No template is applied and no XAML is loaded: the named parts stay null, as before a window is shown.
namespace System.Windows
{
    public class FrameworkElement : UIElement
    {
        protected internal static readonly DependencyProperty DefaultStyleKeyProperty =
            DependencyProperty.Register("DefaultStyleKey", typeof(object), typeof(FrameworkElement));

        public virtual void OnApplyTemplate()
        {
        }

        protected DependencyObject GetTemplateChild(string childName)
        {
            return null;
        }

        public void SetResourceReference(DependencyProperty dp, object name)
        {
        }
    }

    public class FrameworkPropertyMetadata : PropertyMetadata
    {
        public FrameworkPropertyMetadata(object defaultValue) : base(defaultValue)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class TemplatePartAttribute : Attribute
    {
        public string Name { get; set; }
        public Type Type { get; set; }
    }
}

namespace System.Windows.Controls
{
    public class Control : FrameworkElement
    {
    }

    public class ContentControl : Control
    {
    }

    public class UserControl : ContentControl
    {
    }

    public class Panel : FrameworkElement
    {
    }

    public class Grid : Panel
    {
    }

    public class TextBox : Control
    {
    }

    public class Border : FrameworkElement
    {
    }

    public class TabControl : Control
    {
    }

    public class TabItem : ContentControl
    {
    }

    public class DataGrid : Control
    {
    }

    public class TextBlock : FrameworkElement
    {
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register("Text", typeof(string), typeof(TextBlock));
    }
}

namespace System.Windows.Controls.Primitives
{
    public class ButtonBase : System.Windows.Controls.ContentControl
    {
    }
}

namespace System.Windows.Controls
{
    public class Button : System.Windows.Controls.Primitives.ButtonBase
    {
    }
}

namespace System.Windows
{
    public class Window : System.Windows.Controls.ContentControl
    {
        public Window Owner { get; set; }

        public void Close()
        {
        }
    }
}
