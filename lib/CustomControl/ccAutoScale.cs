/*
 * Scale display controls whose appearance comes from their default styles in Themes/Generic.xaml;
 * the classes only declare the dependency properties those templates bind to. ScaleBase holds the
 * shared visibility settings and turns a left-button release into ScaleClick carrying a scale
 * number taken from the control's Name, so an instance must be named HostScale, DeputyScale or
 * LiquidScale to report 1, 2 or 3. ccAutoScale adds the powder/liquid flag and grid sizes,
 * ccPLScale a material title and value.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace CustomControl
{
    /// <summary>
    /// 秤的公共部分：中间斗与中间斗重量的显隐，单击触发 ScaleClick(秤号)。
    /// DataContext 为秤实时值(BucketNo、MaterialNo、MaterialName、SetValue、ScaleValue、MiddleScaleValue、
    /// ScaleAlarm、MiddleScaleAlarm、ValveState、BlowerState)，模板直接绑定这些名字。
    /// </summary>
    public abstract class ScaleBase : Control
    {
        public delegate void OnScaleClickEventArgs(int ScaleNo);
        public event OnScaleClickEventArgs ScaleClick;

        /// <summary>
        /// Defaults to Visible, so the middle hopper shows unless it is set to Collapsed or Hidden.
        /// </summary>
        public static readonly DependencyProperty MiddleScaleProperty =
            DependencyProperty.Register("MiddleScale", typeof(Visibility), typeof(ScaleBase), new PropertyMetadata(Visibility.Visible));
        /// <summary>
        /// Also Visible by default and set independently of MiddleScale.
        /// </summary>
        public static readonly DependencyProperty ShowRelayWeighingValueProperty =
            DependencyProperty.Register("ShowRelayWeighingValue", typeof(Visibility), typeof(ScaleBase), new PropertyMetadata(Visibility.Visible));

        /// <summary>中间斗</summary>
        public Visibility MiddleScale
        {
            get { return (Visibility)GetValue(MiddleScaleProperty); }
            set { SetValue(MiddleScaleProperty, value); }
        }

        /// <summary>中间斗重量</summary>
        public Visibility ShowRelayWeighingValue
        {
            get { return (Visibility)GetValue(ShowRelayWeighingValueProperty); }
            set { SetValue(ShowRelayWeighingValueProperty, value); }
        }

        /// <summary>
        /// Raised on any left-button release over the control, wherever the press began, since this
        /// is not Button click handling.
        /// </summary>
        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);
            // A name outside the three sends 0.
            if (ScaleClick != null) ScaleClick(StateRule.ScaleNoOf(Name));
        }
    }

    /// <summary>
    /// 自动秤。PorL 粉料(true)/液料(false)；左列(GBColumn)物料信息，中列(GBColumn1)称量斗，
    /// 右列(GMColumn)中间斗(行 GMRow、GMRow1，跨 GMRowSpan 行)与风机(MiddleBlower)。
    /// </summary>
    public class ccAutoScale : ScaleBase
    {
        /// <summary>
        /// true means powder and false liquid; the default true shows powder.
        /// </summary>
        public static readonly DependencyProperty PorLProperty =
            DependencyProperty.Register("PorL", typeof(bool), typeof(ccAutoScale), new PropertyMetadata(true));
        public static readonly DependencyProperty MiddleBlowerProperty =
            DependencyProperty.Register("MiddleBlower", typeof(Visibility), typeof(ccAutoScale), new PropertyMetadata(Visibility.Visible));
        public static readonly DependencyProperty GMRowSpanProperty =
            DependencyProperty.Register("GMRowSpan", typeof(int), typeof(ccAutoScale), new PropertyMetadata(2));
        public static readonly DependencyProperty GBColumnProperty = Length("GBColumn");
        public static readonly DependencyProperty GBColumn1Property = Length("GBColumn1");
        public static readonly DependencyProperty GMColumnProperty = Length("GMColumn");
        public static readonly DependencyProperty GMRowProperty = Length("GMRow");
        public static readonly DependencyProperty GMRow1Property = Length("GMRow1");

        /// <summary>
        /// Registers a GridLength property on ccAutoScale with a 1* default, so the five sizes
        /// start as equal star shares; e.g. GBColumn set to 2* takes twice the space of a 1*
        /// neighbour in the same grid.
        /// </summary>
        private static DependencyProperty Length(string name)
        {
            return DependencyProperty.Register(name, typeof(GridLength), typeof(ccAutoScale), new PropertyMetadata(new GridLength(1, GridUnitType.Star)));
        }

        public bool PorL { get { return (bool)GetValue(PorLProperty); } set { SetValue(PorLProperty, value); } }
        public Visibility MiddleBlower { get { return (Visibility)GetValue(MiddleBlowerProperty); } set { SetValue(MiddleBlowerProperty, value); } }
        public int GMRowSpan { get { return (int)GetValue(GMRowSpanProperty); } set { SetValue(GMRowSpanProperty, value); } }
        public GridLength GBColumn { get { return (GridLength)GetValue(GBColumnProperty); } set { SetValue(GBColumnProperty, value); } }
        public GridLength GBColumn1 { get { return (GridLength)GetValue(GBColumn1Property); } set { SetValue(GBColumn1Property, value); } }
        public GridLength GMColumn { get { return (GridLength)GetValue(GMColumnProperty); } set { SetValue(GMColumnProperty, value); } }
        public GridLength GMRow { get { return (GridLength)GetValue(GMRowProperty); } set { SetValue(GMRowProperty, value); } }
        public GridLength GMRow1 { get { return (GridLength)GetValue(GMRow1Property); } set { SetValue(GMRow1Property, value); } }

        static ccAutoScale()
        {
            // Makes WPF look up the ccAutoScale style in Themes/Generic.xaml, which the assembly's
            // ThemeInfo points to; without it no template from there is applied.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ccAutoScale), new FrameworkPropertyMetadata(typeof(ccAutoScale)));
        }
    }

    /// <summary>
    /// 配料/液料秤。PORL 粉料(true)/液料(false)；MaterialTitle 为物料栏标题，MaterialNo 为物料。
    /// </summary>
    public class ccPLScale : ScaleBase
    {
        /// <summary>
        /// Spelled PORL here and PorL on ccAutoScale; they are separate properties and XAML must
        /// use each class's own spelling.
        /// </summary>
        public static readonly DependencyProperty PORLProperty =
            DependencyProperty.Register("PORL", typeof(bool), typeof(ccPLScale), new PropertyMetadata(true));
        public static readonly DependencyProperty MaterialTitleProperty =
            DependencyProperty.Register("MaterialTitle", typeof(object), typeof(ccPLScale), new PropertyMetadata(null));
        /// <summary>
        /// Set on the control itself, independent of any MaterialNo in the DataContext.
        /// </summary>
        public static readonly DependencyProperty MaterialNoProperty =
            DependencyProperty.Register("MaterialNo", typeof(object), typeof(ccPLScale), new PropertyMetadata(null));

        public bool PORL { get { return (bool)GetValue(PORLProperty); } set { SetValue(PORLProperty, value); } }
        public object MaterialTitle { get { return GetValue(MaterialTitleProperty); } set { SetValue(MaterialTitleProperty, value); } }
        public object MaterialNo { get { return GetValue(MaterialNoProperty); } set { SetValue(MaterialNoProperty, value); } }

        static ccPLScale()
        {
            // Same default-style registration as ccAutoScale, keyed on ccPLScale.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ccPLScale), new FrameworkPropertyMetadata(typeof(ccPLScale)));
        }
    }
}
