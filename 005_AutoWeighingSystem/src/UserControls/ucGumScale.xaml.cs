/*
 * One row of a weighing table, showing material number, set value and actual value through string
 * dependency properties meant for binding. Numbers therefore arrive already formatted. TbStyle has
 * to be set before the control loads. On Loaded it picks one of two border layouts for the three
 * cells: a DownSide row closes the frame with a bottom edge and rounded outer corners, and any
 * other row draws only side lines plus separator lines under the cells. TbStyle is a plain CLR
 * property, so changing it later has no effect until Loaded fires again.
 */
using System.Windows;
using System.Windows.Controls;

namespace AutoWeighingSystem.UserControls
{
    /// <summary>
    /// ucGumScale.xaml 的交互逻辑
    /// </summary>
    public partial class ucGumScale : UserControl
    {
        /// <summary>
        /// These are registered without metadata, so each value starts as null until set or bound.
        /// </summary>
        public static readonly DependencyProperty xMaterialSetValue = DependencyProperty.Register("MaterialSetValue", typeof(string), typeof(ucGumScale));
        public static readonly DependencyProperty xMaterialNo = DependencyProperty.Register("MaterialNo", typeof(string), typeof(ucGumScale));
        public static readonly DependencyProperty xActualValue = DependencyProperty.Register("ActualValue", typeof(string), typeof(ucGumScale));
        public string MaterialSetValue
        {
            get { return (string)GetValue(xMaterialSetValue); }
            set { SetValue(xMaterialSetValue, value); }
        }
        public string MaterialNo
        {
            get { return (string)GetValue(xMaterialNo); }
            set { SetValue(xMaterialNo, value); }
        }
        public string ActualValue
        {
            get { return (string)GetValue(xActualValue); }
            set { SetValue(xActualValue, value); }
        }


        public ucGumScale()
        {
            InitializeComponent();
        }

        /// <summary>
        /// These are plain auto-properties, not dependency properties, so they cannot be bound or
        /// animated.
        /// </summary>
        public uc.UserControlStyles TbStyle { get; set; }
        public uc.WoScheduleColor TbColor { get; set; }
        public string C0Text { get; set; }
        public string C1Text { get; set; }
        public string C2Text { get; set; }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            switch (TbStyle)
            {
                // Thickness is (left, top, right, bottom) and CornerRadius is (topLeft, topRight,
                // bottomRight, bottomLeft). Here the outer borders bd001–bd003 draw a 2-pixel
                // bottom edge, with the left side on bd001 and the right side on bd003. The
                // bottom-left and bottom-right corners get radius 3. The inner borders draw
                // nothing and sit 3 pixels above that edge.
                case uc.UserControlStyles.DownSide:
                    {
                        bd001.BorderThickness = new Thickness(2, 0, 0, 2);
                        bd001.CornerRadius = new CornerRadius(0, 0, 0, 3);
                        bd011.BorderThickness = new Thickness(0, 0, 0, 0);
                        bd011.CornerRadius = new CornerRadius(0, 0, 0, 3);
                        bd011.Margin = new Thickness(3, 0, 0, 3);

                        bd002.BorderThickness = new Thickness(0, 0, 0, 2);
                        bd002.CornerRadius = new CornerRadius(0, 0, 0, 0);
                        bd012.BorderThickness = new Thickness(0, 0, 0, 0);
                        bd012.CornerRadius = new CornerRadius(0, 0, 0, 0);
                        bd012.Margin = new Thickness(1, 0, 0, 3);

                        bd003.BorderThickness = new Thickness(0, 0, 2, 2);
                        bd003.CornerRadius = new CornerRadius(0, 0, 3, 0);
                        bd013.BorderThickness = new Thickness(0, 0, 0, 0);
                        bd013.CornerRadius = new CornerRadius(0, 0, 3, 0);
                        bd013.Margin = new Thickness(1, 0, 3, 3);
                    } break;
                // Here the outer borders draw only the left side (bd001) and the right side
                // (bd003). Each inner border draws a 2-pixel bottom line as a row separator, with
                // no bottom margin so it lines up with the next row.
                default:
                    {
                        bd001.BorderThickness = new Thickness(2, 0, 0, 0);
                        bd001.CornerRadius = new CornerRadius(0, 0, 0, 0);
                        bd011.BorderThickness = new Thickness(0, 0, 0, 2);
                        bd011.CornerRadius = new CornerRadius(0, 0, 0, 0);
                        bd011.Margin = new Thickness(3, 0, 0, 0);

                        bd002.BorderThickness = new Thickness(0, 0, 0, 0);
                        bd002.CornerRadius = new CornerRadius(0, 0, 0, 0);
                        bd012.BorderThickness = new Thickness(0, 0, 0, 2);
                        bd012.CornerRadius = new CornerRadius(0, 0, 0, 0);
                        bd012.Margin = new Thickness(1, 0, 0, 0);

                        bd003.BorderThickness = new Thickness(0, 0, 2, 0);
                        bd003.CornerRadius = new CornerRadius(0, 0, 0, 0);
                        bd013.BorderThickness = new Thickness(0, 0, 0, 2);
                        bd013.CornerRadius = new CornerRadius(0, 0, 0, 0);
                        bd013.Margin = new Thickness(1, 0, 3, 0);
                    }
                    break;
            }
        }

        public void BindData()
        {
        }
    }
}
