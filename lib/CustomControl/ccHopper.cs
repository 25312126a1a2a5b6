/*
 * Grid-placed buttons that work out their own number from Grid.Row and Grid.Column once loaded,
 * show it as content, bind a green or grey background to that number's path in the DataContext and
 * report it on click. ccPump changes only the numbering and path rules through the two virtual
 * methods.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

namespace CustomControl
{
    /// <summary>
    /// 料斗按钮。排在每行 4 个的网格里，序号 = 行 * 4 + 列 + 1；
    /// 显示 DataContext 的 BucketSettingNotify_序号.BucketSetting，单击触发 ccClick(0, 序号)。
    /// </summary>
    public class ccHopper : Button
    {
        public delegate void OnClickEventArgs(int ClientHanle, int Index);
        public event OnClickEventArgs ccClick;

        internal static readonly DependencyProperty xOn = DependencyProperty.Register("xOn", typeof(bool), typeof(ccHopper),
            new PropertyMetadata(false, (d, e) => ((Button)d).Background = (bool)e.NewValue ? Brushes.LimeGreen : Brushes.Gainsboro));

        protected int Index;

        public ccHopper()
        {
            MinWidth = 40;
            Background = Brushes.Gainsboro;
            Loaded += (s, e) =>
            {
                // Runs in Loaded because XAML sets the attached Grid values after the constructor;
                // until then Index is 0, so an early click reports 0.
                Index = GetIndex(Grid.GetRow(this), Grid.GetColumn(this));
                Content = Index;
                // E.g. row 1, column 2 gives 7 and path BucketSettingNotify_07.BucketSetting; a
                // ccPump in row 2 gives 3 and BucketSetting_3.
                SetBinding(xOn, new Binding(GetPath(Index)));
            };
        }

        protected virtual int GetIndex(int row, int column) { return StateRule.HopperIndex(row, column); }
        protected virtual string GetPath(int index) { return StateRule.HopperPath(index); }

        protected override void OnClick()
        {
            base.OnClick();
            if (ccClick != null) ccClick(0, Index);
        }
    }

    /// <summary>
    /// 风机按钮，每行一个，序号 = 行 + 1；显示 DataContext 的 BucketSetting_序号，单击触发 ccClick(0, 序号)。
    /// </summary>
    public class ccPump : ccHopper
    {
        protected override int GetIndex(int row, int column) { return StateRule.PumpIndex(row); }
        protected override string GetPath(int index) { return StateRule.PumpPath(index); }
    }
}
