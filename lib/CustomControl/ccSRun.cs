/*
 * Run button that binds six status flags from the DataContext, recomputes its state through
 * StateRule whenever any of them changes, and redraws and raises ccRunStateChange only when the
 * state differs. Mtd.CommType chooses the line's state set and is read again on every redraw, so a
 * state from another line's set makes the text lookup throw.
 */
using Common;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

namespace CustomControl
{
    /// <summary>
    /// 运行按钮。DataContext 为系统参数(Ready、Pause、Measurement、Auto、PLCError、PCError、rEnable)，
    /// 按这些标志由 StateRule 给出本线体(Mtd.CommType)窗体所用的状态，单击时把当前状态交给 ccClick，状态变化时触发 ccRunStateChange。
    /// </summary>
    public class ccSRun : Button
    {
        public delegate void OnClickEventArgs(SRunEnum sRun);
        /// <summary>单击，参数为当前 RunState</summary>
        public event OnClickEventArgs ccClick;
        /// <summary>RunState 改变</summary>
        public event OnClickEventArgs ccRunStateChange;

        private static readonly DependencyProperty xReady = Flag("Ready");
        private static readonly DependencyProperty xPause = Flag("Pause");
        private static readonly DependencyProperty xMeasurement = Flag("Measurement");
        private static readonly DependencyProperty xAuto = Flag("Auto");
        private static readonly DependencyProperty xPLCError = Flag("PLCError");
        private static readonly DependencyProperty xPCError = Flag("PCError");

        private static DependencyProperty Flag(string name)
        {
            // Registers the property as "x" plus the DataContext name; the constructor strips that
            // first character to build each binding path.
            return DependencyProperty.Register("x" + name, typeof(bool), typeof(ccSRun),
                new PropertyMetadata(false, (d, e) => ((ccSRun)d).Refresh()));
        }

        private SRunEnum _NormalState;
        private SRunEnum _RunState;

        /// <summary>不计通讯故障的状态</summary>
        public SRunEnum NormalState { get { return _NormalState; } }
        /// <summary>当前状态，通讯故障时为 Fault</summary>
        public SRunEnum RunState { get { return _RunState; } }

        public ccSRun()
        {
            MinWidth = 80;
            foreach (DependencyProperty dp in new[] { xReady, xPause, xMeasurement, xAuto, xPLCError, xPCError })
                SetBinding(dp, new Binding(dp.Name.Substring(1)));
            // rEnable 为 false 时按钮不可点，防止重复启动
            SetBinding(IsEnabledProperty, new Binding("rEnable") { FallbackValue = true });
            // All flags false gives the manual state, e.g. Local on the default line; no event is
            // raised for this first state.
            _RunState = StateRule.GetRunState(Mtd.CommType, false, false, false, false, false, false, out _NormalState);
            Show();
        }

        private bool F(DependencyProperty dp) { return (bool)GetValue(dp); }

        private void Refresh()
        {
            // _NormalState is rewritten even when run is unchanged, so NormalState can move
            // without an event, e.g. while a fault lasts.
            SRunEnum run = StateRule.GetRunState(Mtd.CommType, F(xReady), F(xPause), F(xMeasurement), F(xAuto), F(xPLCError), F(xPCError), out _NormalState);
            if (run == _RunState) return;
            _RunState = run;
            Show();
            // Raised after the redraw, so handlers see the new text and colour.
            if (ccRunStateChange != null) ccRunStateChange(run);
        }

        private void Show()
        {
            Content = StateRule.GetStateText(Mtd.CommType, _RunState);
            Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString(StateRule.GetStateColor(Mtd.CommType, _RunState)));
        }

        protected override void OnClick()
        {
            base.OnClick();
            // Fault is passed too; the handler decides what it means.
            if (ccClick != null) ccClick(_RunState);
        }
    }
}
