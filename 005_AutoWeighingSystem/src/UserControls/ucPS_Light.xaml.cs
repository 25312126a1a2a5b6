/*
 * Shows a two-state image whose picture follows a boolean. A change to the registered PSLight
 * property runs its callback, which calls the CLR setter. That setter stores the value in the
 * separate Grade1 attached property, which the getter reads, and then swaps the image between two
 * pictures.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace AutoWeighingSystem.UserControls
{
    /// <summary>
    /// ucPS_Light.xaml 的交互逻辑
    /// </summary>
    public partial class ucPS_Light : UserControl
    {
        public ucPS_Light()
        {
            InitializeComponent();
        }
        public static readonly DependencyProperty GradeProperty1 =
            DependencyProperty.RegisterAttached("Grade1", typeof(bool),
                typeof(ucPS_Light), new UIPropertyMetadata(false));
        /// <summary>
        /// The callback runs only when the value changes, so the default false picks no image here.
        /// </summary>
        public static readonly DependencyProperty xPSLight =
            DependencyProperty.Register("PSLight", typeof(bool), typeof(ucPS_Light),
            new PropertyMetadata(false, (p, args) =>
            {
                var sp = (ucPS_Light)p;
                sp.PSLight = (bool)args.NewValue;
            }));
        public bool PSLight
        {
            set
            {
                // Stored before the image load, so if the load fails (the exception is swallowed
                // below), the value is still kept.
                SetValue(GradeProperty1, value);  
                try
                {
                    if (value)
                    {
                        BitmapImage bitmap = new BitmapImage(new Uri("../Images/PSlight2.png", UriKind.Relative));
                        this.imgLight.Source = bitmap;
                    }
                    else
                    {
                        BitmapImage bitmap = new BitmapImage(new Uri("../Images/PSlight1.png", UriKind.Relative));
                        this.imgLight.Source = bitmap;
                    }
                }
                catch (Exception ex)
                {
                   
                }
            }
            get { return (bool)GetValue(GradeProperty1); }
        }
    }
}
