/*
 * Shows an on or off image for a bool state. A change to the AutoManualState dependency property
 * runs its callback, which sets the CLR property. That setter stores the value in the Grade1
 * property and swaps the image.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace AutoWeighingSystem.UserControls2
{
    public partial class ucRubberFuncButton : UserControl
    {
        public ucRubberFuncButton()
        {
            InitializeComponent();
        }

        public static readonly DependencyProperty GradeProperty1 =
            DependencyProperty.RegisterAttached("Grade1", typeof(bool), typeof(ucRubberFuncButton), new UIPropertyMetadata(false));

        public bool AutoManualState
        {
            get
            {
                // The getter reads Grade1, not the AutoManualState dependency property, so it
                // returns the last value that went through the setter.
                return (bool)GetValue(GradeProperty1);
            }
            set
            {
                SetValue(GradeProperty1, value);
                // If the image fails to load, the error is swallowed and the previous image stays,
                // even though the new state is already stored.
                try
                {
                    if (value == true)
                    {
                        imgAutoManualState.Source = new BitmapImage(new Uri("../Images/G-on.png", UriKind.Relative));
                    }
                    else
                    {
                        imgAutoManualState.Source = new BitmapImage(new Uri("../Images/G-off.png", UriKind.Relative));
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        public static readonly DependencyProperty xAutoManualState = DependencyProperty.Register("AutoManualState",
         typeof(bool), typeof(ucRubberFuncButton), new PropertyMetadata(false, new PropertyChangedCallback((p, args) =>
         {
             ucRubberFuncButton c = (ucRubberFuncButton)p;
             c.AutoManualState = (bool)args.NewValue;
         })));
    }
}
