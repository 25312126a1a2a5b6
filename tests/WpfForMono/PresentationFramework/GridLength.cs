// Test-only stand-in for WPF's System.Windows.GridLength under Mono: the row/column sizes that the
// program's notify classes hold (value and unit), so that their static state can load in a test.
namespace System.Windows
{
    public enum GridUnitType
    {
        Auto = 0,
        Pixel = 1,
        Star = 2
    }

    public struct GridLength
    {
        public GridLength(double value, GridUnitType type)
        {
            Value = value;
            GridUnitType = type;
        }

        public double Value { get; }

        public GridUnitType GridUnitType { get; }
    }
}
