/*
 * Code-behind for a header with two text blocks whose text is set through the write-only C0Text
 * and C1Text properties. Its Loaded handler does nothing.
 */
using System.Windows;
using System.Windows.Controls;

namespace AutoWeighingSystem.UserControls
{
    /// <summary>
    /// ucLackMaterialListHead.xaml 的交互逻辑
    /// </summary>
    public partial class ucLackMaterialListHead : UserControl
    {
        public ucLackMaterialListHead()
        {
            InitializeComponent();
        }


        public string C0Text
        {
            set { tb00.Text = value; }
        }


        public string C1Text
        {
            set { tb01.Text = value; }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
        }


    }
}
