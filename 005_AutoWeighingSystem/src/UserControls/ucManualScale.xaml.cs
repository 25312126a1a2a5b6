/*
 * Displays one manual scale: two reading strings, a light-signal number, and two online lamps for
 * the PLC and the scale. Each signal or lamp uses two dependency properties. The registered one is
 * the binding target, and its change callback calls the CLR setter. That setter stores the value
 * in a second property, which the getter reads, and for the lamps it swaps between the G-on and
 * G-off images packed in the AutoWeighingSystem assembly.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;


namespace AutoWeighingSystem.UserControls
{
    /// <summary>
    /// ucManualScale.xaml 的交互逻辑
    /// </summary>
    public partial class ucManualScale : UserControl
    {
        public ucManualScale()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Readings are plain text; no parsing or unit handling happens in this control.
        /// </summary>
        public static readonly DependencyProperty xWeighingValue = DependencyProperty.Register("WeighingValue", typeof(string), typeof(ucManualScale));
        public string WeighingValue
        {
            get { return (string)this.GetValue(xWeighingValue); }
            set { this.SetValue(xWeighingValue, value); }
        }

        public static readonly DependencyProperty xWeighingTValue = DependencyProperty.Register("WeighingTValue", typeof(string), typeof(ucManualScale));
        public string WeighingTValue
        {
            get { return (string)this.GetValue(xWeighingTValue); }
            set { this.SetValue(xWeighingTValue, value); }
        }

        /// <summary>
        /// Store read by WeighingLightSignal, registered as WeighingLightSignalGrade. Its default
        /// is 99, the same as xWeighingLightSignal.
        /// </summary>
        public static readonly DependencyProperty WeighingLightSignalProperty = DependencyProperty.Register("WeighingLightSignalGrade", typeof(Int32), typeof(ucManualScale), new UIPropertyMetadata(99));
        /// <summary>
        /// Binding target; each change is forwarded to the WeighingLightSignal setter. The callback
        /// does not run for the default 99, only when a different value arrives.
        /// </summary>
        public static readonly DependencyProperty xWeighingLightSignal = DependencyProperty.Register("WeighingLightSignal", typeof(Int32), typeof(ucManualScale), new PropertyMetadata(99,
            new PropertyChangedCallback((p, args) =>
            {
                ucManualScale myself = (ucManualScale)p;
                myself.WeighingLightSignal = (int)args.NewValue;
            })));

        /// <summary>
        /// 称重灯信号
        /// </summary>
        public int WeighingLightSignal
        {
            get { return (int)this.GetValue(WeighingLightSignalProperty); }
            set
            {
                // Only the stored value changes here; no visual element is updated.
                this.SetValue(WeighingLightSignalProperty, value);
                try
                {
                }
                catch (Exception)
                {

                }
            }
        }

        /// <summary>
        /// Store read by PLCOnlineState, registered under the name GradePLCOnlineState with default
        /// false.
        /// </summary>
        public static readonly DependencyProperty GradePropertyPLCOnlineState = DependencyProperty.RegisterAttached("GradePLCOnlineState", typeof(bool), typeof(ucManualScale), new UIPropertyMetadata(false));

        /// <summary>
        /// Change callback forwards to PLCOnlineState, which records the value and sets
        /// imgPLCOnline. Because it fires only on change, imgPLCOnline is untouched until the value
        /// first becomes true.
        /// </summary>
        public static readonly DependencyProperty xPLCOnlineState = DependencyProperty.Register("PLCOnlineState", typeof(bool), typeof(ucManualScale),
            new PropertyMetadata(false, new PropertyChangedCallback((p, args) =>
            {
                ucManualScale myself = (ucManualScale)p;
                myself.PLCOnlineState = (bool)args.NewValue;
            })));
        /// <summary>
        /// 网络状态，在线或者离线
        /// </summary>
        public bool PLCOnlineState
        {
            get { return (bool)this.GetValue(GradePropertyPLCOnlineState); }
            set
            {
                this.SetValue(GradePropertyPLCOnlineState, value);
                // The state was already written above, so failures creating or assigning the image
                // are dropped without affecting it.
                try
                {
                    if (value)
                    {
                        // Pack-style relative URI naming a resource in the AutoWeighingSystem
                        // assembly, so it resolves the same way wherever this control is used.
                        System.Windows.Media.Imaging.BitmapImage bi = new BitmapImage(new Uri("/AutoWeighingSystem;component/Images/G-on.png", UriKind.Relative));
                        imgPLCOnline.Source = bi;
                    }
                    else
                    {
                        System.Windows.Media.Imaging.BitmapImage bi = new BitmapImage(new Uri("/AutoWeighingSystem;component/Images/G-off.png", UriKind.Relative));
                        imgPLCOnline.Source = bi;
                    }
                }
                catch (Exception)
                {
                    
                }
            }
        }

     

        /// <summary>
        /// Same pairing as the PLC lamp, here storing the scale's online state and driving
        /// imgScaleOnline.
        /// </summary>
        public static readonly DependencyProperty GradePropertyScaleOnlineState = DependencyProperty.RegisterAttached("GradeScaleOnlineState", typeof(bool), typeof(ucManualScale), new UIPropertyMetadata(false));

        public static readonly DependencyProperty xScaleOnlineState = DependencyProperty.Register("ScaleOnlineState", typeof(bool), typeof(ucManualScale),
            new PropertyMetadata(false, new PropertyChangedCallback((p, args) =>
            {
                ucManualScale myself = (ucManualScale)p;
                myself.ScaleOnlineState = (bool)args.NewValue;
            })));
        /// <summary>
        /// 网络状态，在线或者离线
        /// </summary>
        public bool ScaleOnlineState
        {
            get { return (bool)this.GetValue(GradePropertyScaleOnlineState); }
            set
            {
                this.SetValue(GradePropertyScaleOnlineState, value);
                try
                {
                    if (value)
                    {
                        System.Windows.Media.Imaging.BitmapImage bi = new BitmapImage(new Uri("/AutoWeighingSystem;component/Images/G-on.png", UriKind.Relative));
                        imgScaleOnline.Source = bi;
                    }
                    else
                    {
                        System.Windows.Media.Imaging.BitmapImage bi = new BitmapImage(new Uri("/AutoWeighingSystem;component/Images/G-off.png", UriKind.Relative));
                        imgScaleOnline.Source = bi;
                    }
                }
                catch (Exception)
                {

                }
            }
        }

    }
}
