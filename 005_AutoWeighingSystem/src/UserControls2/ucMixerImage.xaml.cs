/*
 * Defines a WPF user control whose one custom setting, LineNo, is a string dependency property, so
 * XAML can bind, style or animate it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace AutoWeighingSystem.UserControls2
{
    /// <summary>
    /// ucMixerImage.xaml 的交互逻辑
    /// </summary>
    public partial class ucMixerImage : UserControl
    {
        public ucMixerImage()
        {
            InitializeComponent();
        }
        //搅拌站序列号的属性
        public string LineNo
        {
            get { return (string)GetValue(xLineNo); }
            set { SetValue(xLineNo, value); }
        }
        /// <summary>
        /// Registered without metadata, so LineNo defaults to null and a change runs no callback.
        /// </summary>
        public static readonly DependencyProperty xLineNo = DependencyProperty.Register("LineNo", typeof(string), typeof(ucMixerImage));
    }
}
