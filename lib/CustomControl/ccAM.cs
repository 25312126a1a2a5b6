/*
 * Button that shows the bound Auto flag as text on a green or orange background and hands the
 * current flag to ccClick when clicked, leaving any mode change to the handler.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

namespace CustomControl
{
    /// <summary>
    /// 手自动按钮。显示 DataContext 的 Auto，单击时把当前 Auto 交给 ccClick。
    /// </summary>
    public class ccAM : Button
    {
        public delegate void OnClickEventArgs(bool AM);
        public event OnClickEventArgs ccClick;

        private static readonly DependencyProperty xAuto = DependencyProperty.Register("xAuto", typeof(bool), typeof(ccAM),
            new PropertyMetadata(false, (d, e) => ((ccAM)d).Show()));

        public ccAM()
        {
            MinWidth = 60;
            // Binds to Auto on the inherited DataContext; the change callback on xAuto redraws,
            // and until a value arrives the default false shows manual.
            SetBinding(xAuto, new Binding("Auto"));
            Show();
        }

        private void Show()
        {
            bool auto = (bool)GetValue(xAuto);
            Content = StateRule.GetModeText(auto);
            Background = auto ? Brushes.LimeGreen : Brushes.Orange;
        }

        protected override void OnClick()
        {
            base.OnClick();
            if (ccClick != null) ccClick((bool)GetValue(xAuto));
        }
    }
}
