/*
 * Displays a scale with two text values and two independent two-state pictures, one for the scale
 * and one for the conveyor. WeighingValue and RubberBarcode are plain string dependency properties
 * without callbacks. ScalePS and ConveyorPS follow the same pattern: a change to the registered
 * property runs its callback, which calls the CLR setter. That setter stores the value in its own
 * attached property, Grade1 or Grade2, which the getter reads, and replaces the matching image.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace AutoWeighingSystem.UserControls
{
    /// <summary>
    /// ucRubberScale.xaml 的交互逻辑
    /// </summary>
    public partial class ucRubberScale : UserControl
    {
        public ucRubberScale()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Both string properties default to null, and a binding sets them without going through
        /// the CLR wrappers.
        /// </summary>
        public static readonly DependencyProperty xWeighingValue =
        DependencyProperty.Register("WeighingValue", typeof(string), typeof(ucRubberScale));
        public string WeighingValue
        {
            set
            {
                SetValue(xWeighingValue, value);
            }
            get { return (string)GetValue(xWeighingValue); }
        }

        public static readonly DependencyProperty xRubberBarcode =
        DependencyProperty.Register("RubberBarcode", typeof(string), typeof(ucRubberScale));
        public string RubberBarcode
        {
            set
            {
                SetValue(xRubberBarcode, value);
            }
            get { return (string)GetValue(xRubberBarcode); }
        }

        /// <summary>
        /// Backing store read by the ScalePS getter, separate from the ScalePS registration itself.
        /// </summary>
        public static readonly DependencyProperty GradeProperty1 =
            DependencyProperty.RegisterAttached("Grade1", typeof(bool),
                typeof(ucRubberScale), new UIPropertyMetadata(false));
        /// <summary>
        /// A change to true shows RubberScale_1 and a change to false shows RubberScale_0; the
        /// initial false triggers nothing.
        /// </summary>
        public static readonly DependencyProperty xScalePS =
        DependencyProperty.Register("ScalePS", typeof(bool), typeof(ucRubberScale),
        new PropertyMetadata(false, (p, args) =>
        {
            var sp = (ucRubberScale)p;
            sp.ScalePS = (bool)args.NewValue;
        }));
        public bool ScalePS
        {
            set
            {
                SetValue(GradeProperty1, value);
                try
                {
                    this.imgScale.Source = value ? new BitmapImage(new Uri("../Images/RubberScale_1.png", UriKind.Relative)) : new BitmapImage(new Uri("../Images/RubberScale_0.png", UriKind.Relative));
                }
                catch (Exception ex)
                {
                    
                }
            }
            get { return (bool)GetValue(GradeProperty1); }
        }

        /// <summary>
        /// Backing store read by the ConveyorPS getter; it is distinct from Grade1, so the scale
        /// and conveyor states stay independent.
        /// </summary>
        public static readonly DependencyProperty GradeProperty2 =
            DependencyProperty.RegisterAttached("Grade2", typeof(bool),
                typeof(ucRubberScale), new UIPropertyMetadata(false));
        public static readonly DependencyProperty xConveyorPS =
        DependencyProperty.Register("ConveyorPS", typeof(bool), typeof(ucRubberScale),
        new PropertyMetadata(false, (p, args) =>
        {
            var sp = (ucRubberScale)p;
            sp.ConveyorPS = (bool)args.NewValue;
        }));
        public bool ConveyorPS
        {
            set
            {
                SetValue(GradeProperty2, value);
                try
                {
                    // True shows RubberScale_3 and false shows RubberScale_2; load errors are
                    // swallowed after the value is already stored.
                    this.imgConveyor.Source = value ? new BitmapImage(new Uri("../Images/RubberScale_3.png", UriKind.Relative)) : new BitmapImage(new Uri("../Images/RubberScale_2.png", UriKind.Relative));
                }
                catch (Exception ex)
                {
                    
                }
            }
            get { return (bool)GetValue(GradeProperty2); }
        }

    }
}
