using AutoWeighingSystem.Business.CustomMachine;
using System.Windows;

namespace AutoWeighingSystem
{
    /// <summary>
    /// Test.xaml 的交互逻辑
    /// </summary>
    public partial class Test : Window
    {
        private CustomTemplate ms;
        public Test()
        {
            InitializeComponent();
            // All four buttons act on this single ELNERIAMachine instance, which is created
            // together with the window.
            ms = new ELNERIAMachine();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            this.ms.OnMixerReset();
        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            // The arguments are fixed: an empty string, 1 and true.
            this.ms.UpdateWorkOrderBatch("",1,true);
        }

        private void Button_Click_2(object sender, RoutedEventArgs e)
        {
            ms.test1();
        }

        private void Button_Click_3(object sender, RoutedEventArgs e)
        {
            ms.test2();
        }
    }
}
