/*
 * Supplies the OPC line's configuration forms, calibration form and two feeding windows. Each
 * class derives from a shared form or window and adds a constructor that takes a line setting.
 * WindowR and WindowS hand the setting to their base constructors. The calibration form builds one
 * label row per scale, then polls the scales' ScaleValue on a half-second timer. The timer is
 * disposed when the form closes.
 */
using System.Windows.Forms;
using AutoWeighingSystem.Business.PropertyUI;
using MitsubishiSetting = Mitsubishi.AutoWeighingSystem.Business.Common.SystemManage.SystemClass.SystemSetting;
using OpcSetting = OPC.AutoWeighingSystem.Business.Common.SystemManage.SystemClass.SystemSetting;

namespace OPC.AutoWeighingSystem.Business.SystemConfig
{
    // OPC线体（三菱线体同样）的配置窗体就是 Forms/ 里的那几个（它们读写的是同一份全局配置），只多一个带配置的构造函数

    public class frm_SystemConfig : global::AutoWeighingSystem.Forms.frm_SystemConfig
    {
        /// <summary>
        /// The setting is accepted so these forms can be built the same way as the other line
        /// forms; the base parameterless constructor does the set-up.
        /// </summary>
        public frm_SystemConfig(MitsubishiSetting setting) { }
    }

    public class frm_SystemConfig2 : global::AutoWeighingSystem.Forms.frm_SystemConfig2
    {
        public frm_SystemConfig2(MitsubishiSetting setting) { }
    }

    public class frm_FactoryConfig : global::AutoWeighingSystem.Forms.frm_FactoryConfig
    {
        public frm_FactoryConfig(MitsubishiSetting setting) { }
    }

    public class frm_FactoryScrewConfig : global::AutoWeighingSystem.Forms.frm_FactoryScrewConfig
    {
        public frm_FactoryScrewConfig(OpcSetting setting) { }
    }

    /// <summary>
    /// 校秤：列出三台秤（主称、副称、液体称）的当前秤值，每半秒刷新。
    /// 校秤本身的按钮（清零、砝码标定）不在这里。
    /// </summary>
    public class frm_CalibrationForMitsubishi : Form
    {
        /// <summary>
        /// Rows follow setting.ScaleType, and at most three are made because only the three
        /// notifiers host, deputy and liquid are given.
        /// </summary>
        public frm_CalibrationForMitsubishi(MitsubishiSetting setting, bool isRunning, ScaleRealTimeNotify host, ScaleRealTimeNotify deputy, ScaleRealTimeNotify liquid)
        {
            Text = "Calibration";
            StartPosition = FormStartPosition.CenterParent;
            // The height grows 40 pixels per scale type; for example, three types give 40 + 40 × 3
            // = 160.
            ClientSize = new System.Drawing.Size(360, 40 + 40 * setting.ScaleType.Length);
            ScaleRealTimeNotify[] scales = { host, deputy, liquid };
            Label[] values = new Label[scales.Length];
            // Both bounds are checked so a ScaleType longer than three never indexes past scales;
            // any unused values slots stay null.
            for (int i = 0; i < setting.ScaleType.Length && i < scales.Length; i++)
            {
                // The caption is the one-based row number plus that row's ScaleType character, for
                // example "1# (x)" for the first row.
                Controls.Add(new Label { Text = (i + 1) + "# (" + setting.ScaleType[i] + ")", Left = 20, Top = 20 + 40 * i, Width = 120 });
                values[i] = new Label { Left = 160, Top = 20 + 40 * i, Width = 180 };
                Controls.Add(values[i]);
            }
            // This is the Windows Forms timer, so Tick runs on the UI thread and can set label
            // text directly.
            Timer timer = new Timer { Interval = 500 };
            timer.Tick += (s, e) =>
            {
                // The null checks skip rows that were never created and scales that were passed as
                // null.
                for (int i = 0; i < values.Length; i++)
                    if (values[i] != null && scales[i] != null)
                        values[i].Text = scales[i].ScaleValue.ToString();
            };
            timer.Start();
            // Disposing the timer on close stops the ticks that would otherwise keep updating the
            // closed form's labels.
            FormClosed += (s, e) => timer.Dispose();
        }
    }
}

namespace OPC.AutoWeighingSystem
{
    /// <summary>
    /// 螺旋加料（与 AutoWeighingSystem.WindowR 相同的窗口）
    /// </summary>
    public class WindowR : global::AutoWeighingSystem.WindowR
    {
        public WindowR(OpcSetting setting) : base(setting) { }
    }

    /// <summary>
    /// 吸料设置（与 AutoWeighingSystem.WindowS 相同的窗口）
    /// </summary>
    public class WindowS : global::AutoWeighingSystem.WindowS
    {
        public WindowS(OpcSetting setting) : base(setting) { }
    }
}
