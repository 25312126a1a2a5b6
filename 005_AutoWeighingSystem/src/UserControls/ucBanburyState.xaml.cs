/*
 * Shows three on/off machine states as lamp images, with G-on.png for true and G-off.png for
 * false. Each state has two dependency properties. Binding or styling sets the registered one (for
 * example ShangDingShuan), and its change callback calls the CLR setter of the same name. That
 * setter stores the value in a separate attached Grade property and swaps the matching image. The
 * CLR getter reads the Grade property back.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace AutoWeighingSystem.UserControls
{
    /// <summary>
    /// ucBanburyState.xaml 的交互逻辑
    /// </summary>
    public partial class ucBanburyState : UserControl
    {
        public ucBanburyState()
        {
            InitializeComponent();
        }

        // Using a DependencyProperty as the backing store for Grade1.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty GradeProperty1 =
            DependencyProperty.RegisterAttached("Grade1", typeof(bool), typeof(ucBanburyState), new UIPropertyMetadata(false));

        /// <summary>
        /// Binding targets this property. Its callback runs only when the value changes, so the
        /// default false never triggers it and the image keeps whatever the XAML sets until the
        /// first change.
        /// </summary>
        public static readonly DependencyProperty xShangDingShuan =
            DependencyProperty.Register("ShangDingShuan", typeof(bool), typeof(ucBanburyState), new PropertyMetadata(false,
                (DependencyObject p, DependencyPropertyChangedEventArgs args) =>
                {
                    ucBanburyState control = (ucBanburyState)p;
                    // Forwarding through the CLR setter is what updates the image; this property
                    // itself only holds the bound value.
                    control.ShangDingShuan = (bool)args.NewValue;
                }));

        /// <summary>
        /// Reads and writes Grade1 rather than xShangDingShuan, so assigning this property directly
        /// does not change the bound dependency property.
        /// </summary>
        public bool ShangDingShuan
        {
            get
            {
                return (bool)GetValue(GradeProperty1);
            }
            set
            {
                // The value is stored before the image is loaded, so the getter returns it even if
                // the image load throws.
                SetValue(GradeProperty1, value);
                try
                {
                    // For example, true loads ../Images/G-on.png and false loads
                    // ../Images/G-off.png. If loading throws, the exception is dropped and the
                    // previous image stays.
                    imgShangDingShuan.Source = value ? new BitmapImage(new Uri("../Images/G-on.png", UriKind.Relative)) : new BitmapImage(new Uri("../Images/G-off.png", UriKind.Relative));
                }
                catch (Exception)
                {
                }
            }
        }

        // Using a DependencyProperty as the backing store for Grade2.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty GradeProperty2 =
            DependencyProperty.RegisterAttached("Grade2", typeof(bool), typeof(ucBanburyState), new UIPropertyMetadata(false));

        /// <summary>
        /// Same pattern as ShangDingShuan: a change of RuJiaoMen is stored in Grade2 and shown on
        /// imgRuJiaoMen.
        /// </summary>
        public static readonly DependencyProperty xRuJiaoMen =
            DependencyProperty.Register("RuJiaoMen", typeof(bool), typeof(ucBanburyState), new PropertyMetadata(false,
                (DependencyObject p, DependencyPropertyChangedEventArgs args) =>
                {
                    ucBanburyState control = (ucBanburyState)p;
                    control.RuJiaoMen = (bool)args.NewValue;
                }));

        public bool RuJiaoMen
        {
            get
            {
                return (bool)GetValue(GradeProperty2);
            }
            set
            {
                SetValue(GradeProperty2, value);
                try
                {
                    imgRuJiaoMen.Source = value ? new BitmapImage(new Uri("../Images/G-on.png", UriKind.Relative)) : new BitmapImage(new Uri("../Images/G-off.png", UriKind.Relative));
                }
                catch (Exception)
                {
                }
            }
        }

        // Using a DependencyProperty as the backing store for Grade3.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty GradeProperty3 =
            DependencyProperty.RegisterAttached("Grade3", typeof(bool), typeof(ucBanburyState), new UIPropertyMetadata(false));

        /// <summary>
        /// Same pattern again: a change of PaiLiao is stored in Grade3 and shown on imgPaiLiao.
        /// </summary>
        public static readonly DependencyProperty xPaiLiao =
            DependencyProperty.Register("PaiLiao", typeof(bool), typeof(ucBanburyState), new PropertyMetadata(false,
                (DependencyObject p, DependencyPropertyChangedEventArgs args) =>
                {
                    ucBanburyState control = (ucBanburyState)p;
                    control.PaiLiao = (bool)args.NewValue;
                }));

        public bool PaiLiao
        {
            get
            {
                return (bool)GetValue(GradeProperty3);
            }
            set
            {
                // Stored in Grade3 first, so the getter reflects it even when the image update
                // fails.
                SetValue(GradeProperty3, value);
                try
                {
                    imgPaiLiao.Source = value ? new BitmapImage(new Uri("../Images/G-on.png", UriKind.Relative)) : new BitmapImage(new Uri("../Images/G-off.png", UriKind.Relative));
                }
                catch (Exception)
                {
                }
            }
        }

    }
}
