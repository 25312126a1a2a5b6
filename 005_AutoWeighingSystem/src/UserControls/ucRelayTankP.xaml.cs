/*
 * Displays a tank with a text reading and a two-state picture. WeighingValue is a plain dependency
 * property with no callback. A change to DischargeValue runs its callback, which calls the CLR
 * setter. That setter records the value in the Grade attached property, which the getter reads,
 * and picks one of two images.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace AutoWeighingSystem.UserControls
{
    /// <summary>
    /// ucRelayTankP.xaml 的交互逻辑
    /// </summary>
    public partial class ucRelayTankP : UserControl
    {
        public ucRelayTankP()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Registered without metadata, so its default is null; bindings write it directly and
        /// never pass through the CLR setter below.
        /// </summary>
        public static readonly DependencyProperty xWeighingValue =
        DependencyProperty.Register("WeighingValue", typeof(string), typeof(ucRelayTankP));
        public string WeighingValue
        {
            set
            {
                SetValue(xWeighingValue, value);
            }
            get { return (string)GetValue(xWeighingValue); }
        }

        public static readonly DependencyProperty GradeProperty =
            DependencyProperty.RegisterAttached("Grade", typeof(bool),
                typeof(ucRelayTankP), new UIPropertyMetadata(false));

        /// <summary>
        /// The callback runs only on a change, so the default false does not set the image here.
        /// </summary>
        public static readonly DependencyProperty xDischargeValue =
        DependencyProperty.Register("DischargeValue", typeof(bool), typeof(ucRelayTankP),
        new PropertyMetadata(false, (p, args) =>
        {
            var sp = (ucRelayTankP)p;
            sp.DischargeValue = (bool)args.NewValue;
        }));
        public bool DischargeValue
        {
            set
            {
                // Saved before the image load, so a failed load, whose exception is ignored, still
                // leaves the flag set.
                SetValue(GradeProperty, value);
                try
                {
                    if (value)
                    {
                        BitmapImage bitmap = new BitmapImage(new Uri("../Images/RelayTank_P_G.png", UriKind.Relative));
                        this.MiddlebucketImg.Source = bitmap;
                    }
                    else
                    {
                        BitmapImage bitmap = new BitmapImage(new Uri("../Images/RelayTank_P_W.png", UriKind.Relative));
                        this.MiddlebucketImg.Source = bitmap;
                    }
                }
                catch (Exception ex)
                {
                    
                }
            }
            get { return (bool)GetValue(GradeProperty); }
        }
    }
}
