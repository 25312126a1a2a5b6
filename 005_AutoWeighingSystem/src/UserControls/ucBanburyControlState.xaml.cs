/*
 * Shows a boolean control state as an on or off image. The ControlState value is registered twice:
 * xControlState receives values from bindings and, on a change, calls the CLR setter, which stores
 * the value in the attached property Grade1 and loads G-on.png for true or G-off.png for false.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace AutoWeighingSystem.UserControls
{
    /// <summary>
    /// ucBanburyControlState.xaml 的交互逻辑
    /// </summary>
    public partial class ucBanburyControlState : UserControl
    {
        public ucBanburyControlState()
        {
            InitializeComponent();
        }
        #region Dependency Properties

        /// <summary>
        /// Grade1 is what the getter reads, so reading ControlState returns the last value passed
        /// through the setter, with a default of false.
        /// </summary>
        public static readonly DependencyProperty GradeProperty1 =
DependencyProperty.RegisterAttached("Grade1", typeof(bool), typeof(UserControls.ucBanburyControlState), new UIPropertyMetadata(false));
        public static readonly DependencyProperty xControlState =
            DependencyProperty.Register("ControlState", typeof(bool), typeof(UserControls.ucBanburyControlState), new PropertyMetadata(false, new PropertyChangedCallback((d, e) =>
            {
                var wBScale = (UserControls.ucBanburyControlState)d;
                wBScale.ControlState = (bool)e.NewValue;
            })));

        public bool ControlState
        {
            get { return (bool)GetValue(GradeProperty1); }
            set
            {
                SetValue(GradeProperty1, value);
                // Any exception raised while building the image is caught and ignored.
                try
                {
                    if (value)
                    {
                        imgControlState.Source = new BitmapImage(new Uri("../Images/G-on.png", UriKind.Relative));
                    }
                    else
                    {
                        imgControlState.Source = new BitmapImage(new Uri("../Images/G-off.png", UriKind.Relative));
                    }
                }
                catch (Exception) { }
            }
        }
        #endregion
    }

}
