/*
 * The header row of the weighing table. The constructor does not fill it. BindTitle must be called
 * to load three captions from application resources and then size the columns to fit them.
 */
using System.Windows;
using System.Windows.Controls;

namespace AutoWeighingSystem.UserControls
{
    /// <summary>
    /// ucGumScaleHead.xaml 的交互逻辑
    /// </summary>
    public partial class ucGumScaleHead : UserControl
    {
        public ucGumScaleHead()
        {
            InitializeComponent();
        }

        public void BindTitle()
        {
            // FindResource throws when a key is missing, so all three keys must be defined in the
            // application's resources.
            tb01.Text = Application.Current.FindResource("MaterialCode").ToString();
            tb02.Text = Application.Current.FindResource("SettingValue2").ToString();
            tb03.Text = Application.Current.FindResource("ActualValue").ToString();
            SetFormat();
        }
        private void SetFormat()
        {
            // The material-code column stays at 120 either way. A caption longer than 4
            // characters, for example 6 characters, widens the two value columns to 82; otherwise
            // they are 55.
            if (tb01.Text.Length > 4)
            {
                tb01.Width = 120;
                tb02.Width = 82;
                tb03.Width = 82;
            }
            else
            {
                tb01.Width = 120;
                tb02.Width = 55;
                tb03.Width = 55;
            }
        }
    }
}
