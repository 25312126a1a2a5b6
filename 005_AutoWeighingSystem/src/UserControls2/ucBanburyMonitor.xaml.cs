/*
 * Holds ten string dependency properties: four set values (temperature, pressure, speed and time)
 * and six actual values (temperature, pressure, speed, time, current and power). Each CLR property
 * only wraps GetValue and SetValue, with no change callback, so a value written by a binding and
 * one assigned in code land in the same store. The handler with the RoutedEventArgs signature
 * gives the six actual-value text blocks one shared cyan colour.
 */
using System.Windows.Controls;
using System.Windows;
using System.Windows.Media;

namespace AutoWeighingSystem.UserControls2
{
    /// <summary>
    /// Interaction logic for ucBanburyMonitor.xaml
    /// </summary>
    public partial class ucBanburyMonitor : UserControl
    {
        /// <summary>
        /// The static field initialisers register all ten properties before this constructor first
        /// runs. No default metadata is given, so an unset property reads back as null.
        /// </summary>
        public ucBanburyMonitor()
        {
            // Fills the named element fields such as tbActTemp; they stay null until this call,
            // and the colouring handler relies on them.
            InitializeComponent();
        }

        #region Properties
        /// <summary>
        /// 设定温度
        /// </summary>
        public static readonly DependencyProperty xSetTemp = DependencyProperty.Register("SetTemp", typeof(string), typeof(ucBanburyMonitor));
        /// <summary>
        /// 设定压力
        /// </summary>
        public static readonly DependencyProperty xSetPressure = DependencyProperty.Register("SetPressure", typeof(string), typeof(ucBanburyMonitor));
        /// <summary>
        /// 设定速度
        /// </summary>
        public static readonly DependencyProperty xSetSpeed = DependencyProperty.Register("SetSpeed", typeof(string), typeof(ucBanburyMonitor));
        /// <summary>
        /// 设定时间
        /// </summary>
        public static readonly DependencyProperty xSetTime = DependencyProperty.Register("SetTime", typeof(string), typeof(ucBanburyMonitor));
        /// <summary>
        /// 实际温度
        /// </summary>
        public static readonly DependencyProperty xActTemp = DependencyProperty.Register("ActTemp", typeof(string), typeof(ucBanburyMonitor));
        /// <summary>
        /// 实际压力
        /// </summary>
        public static readonly DependencyProperty xActPressure = DependencyProperty.Register("ActPressure", typeof(string), typeof(ucBanburyMonitor));
        /// <summary>
        /// 实际速度
        /// </summary>
        public static readonly DependencyProperty xActSpeed = DependencyProperty.Register("ActSpeed", typeof(string), typeof(ucBanburyMonitor));
        /// <summary>
        /// 实际时间
        /// </summary>
        public static readonly DependencyProperty xActTime = DependencyProperty.Register("ActTime", typeof(string), typeof(ucBanburyMonitor));
        /// <summary>
        /// 实际电流
        /// </summary>
        public static readonly DependencyProperty xActCurrent = DependencyProperty.Register("ActCurrent", typeof(string), typeof(ucBanburyMonitor));
        /// <summary>
        /// 实际功率
        /// </summary>
        public static readonly DependencyProperty xActPower = DependencyProperty.Register("ActPower", typeof(string), typeof(ucBanburyMonitor));

        /// <summary>
        /// 设定温度
        /// </summary>
        public string SetTemp
        {
            // The registered name "SetTemp" matches this wrapper's name. A binding writes through
            // xSetTemp directly and skips this accessor, so logic added here would not run for
            // bound values.
            get { return (string)GetValue(xSetTemp); }
            set { SetValue(xSetTemp, value); }
        }
        /// <summary>
        /// 实际温度
        /// </summary>
        public string ActTemp
        {
            // The cast back to string cannot fail, because SetValue rejects values that are not
            // strings under this registration.
            get { return (string)GetValue(xActTemp); }
            set { SetValue(xActTemp, value); }
        }
        /// <summary>
        /// 设定压力
        /// </summary>
        public string SetPressure
        {
            get { return (string)GetValue(xSetPressure); }
            set { SetValue(xSetPressure, value); }
        }
        /// <summary>
        /// 实际压力
        /// </summary>
        public string ActPressure
        {
            get { return (string)GetValue(xActPressure); }
            set { SetValue(xActPressure, value); }
        }
        /// <summary>
        /// 设定速度
        /// </summary>
        public string SetSpeed
        {
            get { return (string)GetValue(xSetSpeed); }
            set { SetValue(xSetSpeed, value); }
        }
        /// <summary>
        /// 实际速度
        /// </summary>
        public string ActSpeed
        {
            get { return (string)GetValue(xActSpeed); }
            set { SetValue(xActSpeed, value); }
        }
        /// <summary>
        /// 设定时间
        /// </summary>
        public string SetTime
        {
            get { return (string)GetValue(xSetTime); }
            set { SetValue(xSetTime, value); }
        }
        /// <summary>
        /// 实际时间
        /// </summary>
        public string ActTime
        {
            get { return (string)GetValue(xActTime); }
            set { SetValue(xActTime, value); }
        }
        /// <summary>
        /// 实际电流
        /// </summary>
        public string ActCurrent
        {
            // Current and power exist only as actual values; no set counterparts are registered.
            get { return (string)GetValue(xActCurrent); }
            set { SetValue(xActCurrent, value); }
        }
        /// <summary>
        /// 实际功率
        /// </summary>
        public string ActPower
        {
            get { return (string)GetValue(xActPower); }
            set { SetValue(xActPower, value); }
        }
        #endregion

        /// <summary>
        /// Touches only the six actual-value text blocks, so set-value elements keep whatever
        /// foreground they already have.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Red 10 with full green and blue gives a cyan tone; FromRgb makes the colour opaque
            // (alpha 255).
            Color myColor=Color.FromRgb(10,255,255);
            // Each text block gets its own SolidColorBrush of the same colour. A local Foreground
            // value outranks any style setter on these elements.
            tbActCurrent.Foreground = new SolidColorBrush(myColor);
            tbActPower.Foreground = new SolidColorBrush(myColor);
            tbActPressure.Foreground = new SolidColorBrush(myColor);
            tbActSpeed.Foreground = new SolidColorBrush(myColor);
            tbActTemp.Foreground = new SolidColorBrush(myColor);
            tbActTime.Foreground = new SolidColorBrush(myColor);
        }
    }
}
