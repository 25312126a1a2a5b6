/*
 * Shows the mixer's process values through ten string dependency properties: set and actual
 * temperature, pressure, speed and time, plus actual current and actual power. None has a default
 * or a change callback, so setting one only stores the value. On load, the six text blocks for
 * actual values get a green foreground, which marks them apart from the set values that this code
 * leaves unchanged.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace AutoWeighingSystem.UserControls
{
    /// <summary>
    /// ucBanburyMonitor.xaml 的交互逻辑
    /// </summary>
    public partial class ucBanburyMonitor : UserControl
    {
        #region Dependency Properties
        /// <summary>
        /// Set values pair with actual values as SetTemp/ActTemp, SetPressure/ActPressure,
        /// SetSpeed/ActSpeed and SetTime/ActTime. Because they are strings, any number formatting
        /// is left to whoever sets them.
        /// </summary>
        public static readonly DependencyProperty xSetTemp =
            DependencyProperty.Register("SetTemp", typeof(string), typeof(ucBanburyMonitor));

        public string SetTemp
        {
            get { return (string)GetValue(xSetTemp); }
            set { SetValue(xSetTemp, value); }
        }

        public static readonly DependencyProperty xActTemp =
            DependencyProperty.Register("ActTemp", typeof(string), typeof(ucBanburyMonitor));

        public string ActTemp
        {
            get { return (string)GetValue(xActTemp); }
            set { SetValue(xActTemp, value); }
        }
        public static readonly DependencyProperty xSetPressure =
            DependencyProperty.Register("SetPressure", typeof(string), typeof(ucBanburyMonitor));

        public string SetPressure
        {
            get { return (string)GetValue(xSetPressure); }
            set { SetValue(xSetPressure, value); }
        }

        public static readonly DependencyProperty xActPressure =
            DependencyProperty.Register("ActPressure", typeof(string), typeof(ucBanburyMonitor));

        public string ActPressure
        {
            get { return (string)GetValue(xActPressure); }
            set { SetValue(xActPressure, value); }
        }
        public static readonly DependencyProperty xSetSpeed =
            DependencyProperty.Register("SetSpeed", typeof(string), typeof(ucBanburyMonitor));

        public string SetSpeed
        {
            get { return (string)GetValue(xSetSpeed); }
            set { SetValue(xSetSpeed, value); }
        }

        public static readonly DependencyProperty xActSpeed =
            DependencyProperty.Register("ActSpeed", typeof(string), typeof(ucBanburyMonitor));

        public string ActSpeed
        {
            get { return (string)GetValue(xActSpeed); }
            set { SetValue(xActSpeed, value); }
        }
        public static readonly DependencyProperty xSetTime =
            DependencyProperty.Register("SetTime", typeof(string), typeof(ucBanburyMonitor));

        public string SetTime
        {
            get { return (string)GetValue(xSetTime); }
            set { SetValue(xSetTime, value); }
        }

        public static readonly DependencyProperty xActTime =
            DependencyProperty.Register("ActTime", typeof(string), typeof(ucBanburyMonitor));

        public string ActTime
        {
            get { return (string)GetValue(xActTime); }
            set { SetValue(xActTime, value); }
        }
        /// <summary>
        /// Current and power have only actual values, with no set counterpart.
        /// </summary>
        public static readonly DependencyProperty xActCurrent =
            DependencyProperty.Register("ActCurrent", typeof(string), typeof(ucBanburyMonitor));

        public string ActCurrent
        {
            get { return (string)GetValue(xActCurrent); }
            set { SetValue(xActCurrent, value); }
        }
        public static readonly DependencyProperty xActPower =
            DependencyProperty.Register("ActPower", typeof(string), typeof(ucBanburyMonitor));

        public string ActPower
        {
            get { return (string)GetValue(xActPower); }
            set { SetValue(xActPower, value); }
        }
        #endregion

        /// <summary>
        /// The constructor comes after the properties. The static registrations still run before
        /// any instance is built, whatever their order in the source.
        /// </summary>
        public ucBanburyMonitor()
        {
            InitializeComponent();
        }
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Color 18,250,177 is written into six separate brushes. Loaded can run again when the
            // control is re-added to the visual tree, and that only reassigns the same color.
            tbActCurrent.Foreground = new SolidColorBrush(Color.FromRgb(18, 250, 177));
            tbActPower.Foreground = new SolidColorBrush(Color.FromRgb(18, 250, 177));
            tbActPressure.Foreground = new SolidColorBrush(Color.FromRgb(18, 250, 177));
            tbActSpeed.Foreground = new SolidColorBrush(Color.FromRgb(18, 250, 177));
            tbActTemp.Foreground = new SolidColorBrush(Color.FromRgb(18, 250, 177));
            tbActTime.Foreground = new SolidColorBrush(Color.FromRgb(18, 250, 177));
        }
    }
}
