// Test-only stand-in for WPF's PresentationCore under Mono: the element and brush types that the program's engine
// (CustomTemplate, a Control) and its scales are built on, so that a test can make them. Nothing is drawn.
using System.Reflection;
using System.Windows.Media;

[assembly: AssemblyVersion("4.0.0.0")]

namespace System.Windows.Media
{
    public abstract class Visual : DependencyObject
    {
    }

    public abstract class Brush : DependencyObject
    {
    }

    public sealed class SolidColorBrush : Brush
    {
        public SolidColorBrush(Color color)
        {
            Color = color;
        }

        public Color Color { get; set; }
    }

    public struct Color
    {
        public byte A { get; set; }
        public byte R { get; set; }
        public byte G { get; set; }
        public byte B { get; set; }

        public static Color FromRgb(byte r, byte g, byte b)
        {
            return new Color { A = 255, R = r, G = g, B = b };
        }
    }

    public static class Colors
    {
        public static Color White { get { return Color.FromRgb(255, 255, 255); } }
        public static Color Black { get { return Color.FromRgb(0, 0, 0); } }
    }
}

namespace System.Windows
{
    public class UIElement : Visual
    {
    }

    public class SizeChangedInfo
    {
        public Size NewSize { get; set; }
    }
}
