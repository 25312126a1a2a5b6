/*
 * Shows the state of one mixer: three on/off lamps, formula, batch, temperature, time, current and
 * process text, plus a row of batch values sized at load time. Each lamp uses two dependency
 * properties. Bindings target the registered property, whose change callback calls the CLR setter,
 * and that setter stores the value in a separate attached-style property and swaps the lamp image.
 * The getter reads that separate property. On load the batch grid is built from Mtd.LowMixerBatch,
 * with each cell bound to Batch1, Batch2 and so on. Clicking the reset image raises LMixerReset
 * for any subscriber.
 */
using Common;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;


namespace AutoWeighingSystem.UserControls
{
    /// <summary>
    /// ucHighLowMixer_L.xaml 的交互逻辑
    /// </summary>
    public partial class ucHighLowMixer_L : UserControl
    {
        public ucHighLowMixer_L()
        {
            InitializeComponent();
        }

        #region ===== 程序中使用的事件 ======

        /// <summary>
        /// Parameterless signature used by LMixerReset, so subscribers receive no sender or
        /// arguments.
        /// </summary>
        public delegate void WindowEventArgs();
        /// <summary>
        /// Raised from the reset image click; the control itself performs no reset work.
        /// </summary>
        public event WindowEventArgs LMixerReset;

        #endregion

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // InitLowMixerBatchGrid catches and logs its own exceptions, so this outer catch
                // only sees failures that escape that method, such as from its own logging.
                InitLowMixerBatchGrid();
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Express);
            }
        }

     

        #region ============================ UI界面相关事件 ===================================
        private void imgBanburyReset_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // With no subscriber nothing happens. An exception thrown by a subscriber is
                // caught here and logged under the Weighing log type, so it does not reach the
                // mouse event pipeline.
                if (LMixerReset != null)
                    LMixerReset();
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Weighing);
            }
        }

        #endregion


        #region ============================== 界面显示相关  ===================================

        /// <summary>
        /// Backing store for ControlState: the CLR property reads and writes this (registered as
        /// Grade1, default false), not xControlState.
        /// </summary>
        public static readonly DependencyProperty GradeProperty1 = DependencyProperty.RegisterAttached("Grade1", typeof(bool), typeof(ucHighLowMixer_L), new UIPropertyMetadata(false));
        /// <summary>
        /// Binding target. Its callback forwards each change to the ControlState setter, which
        /// stores the value in GradeProperty1 and updates imgControlState. The callback fires only
        /// on a real change, so the image is not set while the value stays at its default false.
        /// </summary>
        public static readonly DependencyProperty xControlState = DependencyProperty.Register("ControlState", typeof(bool), typeof(ucHighLowMixer_L),
            new PropertyMetadata(false, new PropertyChangedCallback((p, args) =>
            {
                ucHighLowMixer_L myself = (ucHighLowMixer_L)p;
                myself.ControlState = (bool)args.NewValue;
            })));
        /// <summary>
        /// Setting this from code updates Grade1 and the image but leaves the xControlState value
        /// as it was. Reading always returns Grade1.
        /// </summary>
        public bool ControlState
        {
            get { return (bool)this.GetValue(GradeProperty1); }
            set
            {
                this.SetValue(GradeProperty1, value);
                // The value is stored before this block, so a failure while loading or assigning
                // the image is swallowed and the stored state still holds.
                try
                {
                    if (value) imgControlState.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(@"../Images/G-on.png", UriKind.Relative));
                    else imgControlState.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(@"../Images/G-off.png", UriKind.Relative));
                }
                catch (Exception) { }
            }
        }

        /// <summary>
        /// Same pairing as GradeProperty1 and xControlState, here storing DischargeState and
        /// driving imgPaiLiao.
        /// </summary>
        public static readonly DependencyProperty GradeProperty2 = DependencyProperty.RegisterAttached("Grade2", typeof(bool), typeof(ucHighLowMixer_L), new UIPropertyMetadata(false));
        public static readonly DependencyProperty xDischargeState = DependencyProperty.Register("DischargeState", typeof(bool), typeof(ucHighLowMixer_L),
            new PropertyMetadata(false, new PropertyChangedCallback((p, args) =>
            {
                ucHighLowMixer_L myself = (ucHighLowMixer_L)p;
                myself.DischargeState = (bool)args.NewValue;
            })));
        public bool DischargeState
        {
            get { return (bool)this.GetValue(GradeProperty2); }
            set
            {
                this.SetValue(GradeProperty2, value);
                try
                {
                    if (value) imgPaiLiao.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(@"../Images/G-on.png", UriKind.Relative));
                    else imgPaiLiao.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(@"../Images/G-off.png", UriKind.Relative));
                }
                catch (Exception) { }
            }
        }

        /// <summary>
        /// Same pairing again, storing LowMixerRunning and driving imgRuning.
        /// </summary>
        public static readonly DependencyProperty GradeProperty3 = DependencyProperty.RegisterAttached("Grade3", typeof(bool), typeof(ucHighLowMixer_L), new UIPropertyMetadata(false));
        public static readonly DependencyProperty xLowMixerRunning = DependencyProperty.Register("LowMixerRunning", typeof(bool), typeof(ucHighLowMixer_L),
            new PropertyMetadata(false, new PropertyChangedCallback((p, args) =>
            {
                ucHighLowMixer_L myself = (ucHighLowMixer_L)p;
                myself.LowMixerRunning = (bool)args.NewValue;
            })));
        public bool LowMixerRunning
        {
            get { return (bool)this.GetValue(GradeProperty3); }
            set
            {
                this.SetValue(GradeProperty3, value);
                try
                {
                    if (value) imgRuning.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(@"../Images/G-on.png", UriKind.Relative));
                    else imgRuning.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(@"../Images/G-off.png", UriKind.Relative));
                }
                catch (Exception) { }
            }
        }

        public static readonly DependencyProperty xFormulaNo = DependencyProperty.Register("FormulaNo", typeof(string), typeof(ucHighLowMixer_L));
        public string FormulaNo
        {
            get { return (string)this.GetValue(xFormulaNo); }
            set { this.SetValue(xFormulaNo, value); }
        }


        /// <summary>
        /// The default is looked up once, when this class's static fields initialize, by calling
        /// Application.Current.FindResource with key FormulaNo. That needs a running Application
        /// holding the resource at that moment, because FindResource throws on a missing key.
        /// Register also rejects a default that is not a string.
        /// </summary>
        public static readonly DependencyProperty xFormulaName = DependencyProperty.Register("FormulaName", typeof(string), typeof(ucHighLowMixer_L),
    new PropertyMetadata(Application.Current.FindResource("FormulaNo")));
        public string FormulaName
        {
            get { return (string)this.GetValue(xFormulaName); }
            set { this.SetValue(xFormulaName, value); }
        }

        /// <summary>
        /// Batch1 to Batch5 are the binding sources for the value cells built in
        /// InitLowMixerBatchGrid; the cell for batch n binds by name to Batchn.
        /// </summary>
        public static readonly DependencyProperty xBatch1 = DependencyProperty.Register("Batch1", typeof(string), typeof(ucHighLowMixer_L));
        public string Batch1
        {
            get { return (string)this.GetValue(xBatch1); }
            set { this.SetValue(xBatch1, value); }
        }


        public static readonly DependencyProperty xBatch2 = DependencyProperty.Register("Batch2", typeof(string), typeof(ucHighLowMixer_L));
        public string Batch2
        {
            get { return (string)this.GetValue(xBatch2); }
            set { this.SetValue(xBatch2, value); }
        }


        public static readonly DependencyProperty xBatch3 = DependencyProperty.Register("Batch3", typeof(string), typeof(ucHighLowMixer_L));
        public string Batch3
        {
            get { return (string)this.GetValue(xBatch3); }
            set { this.SetValue(xBatch3, value); }
        }


        public static readonly DependencyProperty xBatch4 = DependencyProperty.Register("Batch4", typeof(string), typeof(ucHighLowMixer_L));
        public string Batch4
        {
            get { return (string)this.GetValue(xBatch4); }
            set { this.SetValue(xBatch4, value); }
        }


        public static readonly DependencyProperty xBatch5 = DependencyProperty.Register("Batch5", typeof(string), typeof(ucHighLowMixer_L));
        public string Batch5
        {
            get { return (string)this.GetValue(xBatch5); }
            set { this.SetValue(xBatch5, value); }
        }


        /// <summary>
        /// Temperature, time, current and process values are held as ready-made text; this control
        /// does no parsing or unit handling.
        /// </summary>
        public static readonly DependencyProperty xSetTemp = DependencyProperty.Register("SetTemp", typeof(string), typeof(ucHighLowMixer_L));
        public string SetTemp
        {
            get { return (string)this.GetValue(xSetTemp); }
            set { this.SetValue(xSetTemp, value); }
        }


        public static readonly DependencyProperty xActTemp = DependencyProperty.Register("ActTemp", typeof(string), typeof(ucHighLowMixer_L));
        public string ActTemp
        {
            get { return (string)this.GetValue(xActTemp); }
            set { this.SetValue(xActTemp, value); }
        }

        public static readonly DependencyProperty xSetTime = DependencyProperty.Register("SetTime", typeof(string), typeof(ucHighLowMixer_L));
        public string SetTime
        {
            get { return (string)this.GetValue(xSetTime); }
            set { this.SetValue(xSetTime, value); }
        }

        public static readonly DependencyProperty xActTime = DependencyProperty.Register("ActTime", typeof(string), typeof(ucHighLowMixer_L));
        public string ActTime
        {
            get { return (string)this.GetValue(xActTime); }
            set { this.SetValue(xActTime, value); }
        }


        public static readonly DependencyProperty xActCurrent = DependencyProperty.Register("ActCurrent", typeof(string), typeof(ucHighLowMixer_L));
        public string ActCurrent
        {
            get { return (string)this.GetValue(xActCurrent); }
            set { this.SetValue(xActCurrent, value); }
        }

        public static readonly DependencyProperty xLowMixerProcess = DependencyProperty.Register("LowMixerProcess", typeof(string), typeof(ucHighLowMixer_L));
        public string LowMixerProcess
        {
            get { return (string)this.GetValue(xLowMixerProcess); }
            set { this.SetValue(xLowMixerProcess, value); }
        }


        #endregion

        /// <summary>
        /// 初始化低混机批次重量栅格
        /// </summary>
        private void InitLowMixerBatchGrid()
        {
            try
            {
                // k counts cells added. Every cell except the last gets a star column plus a
                // 10-pixel gap column, and the last gets a star column alone.
                int k = 1;
                ColumnDefinition cd = new ColumnDefinition();
                // The target is N*2-1 columns for N = Mtd.LowMixerBatch. For N=3, k=1 and k=2 each
                // add a star and a gap (count 4), then k=3 adds one star (count 5) and the loop
                // stops. Columns already defined count toward the target, and for N of 0 or less
                // nothing is added.
                while (gdLowMixerBatch.ColumnDefinitions.Count < Mtd.LowMixerBatch * 2 - 1)
                {
                    if (k < Mtd.LowMixerBatch)
                    {
                        cd = new ColumnDefinition();
                        cd.Width = new GridLength(1, GridUnitType.Star);
                        this.gdLowMixerBatch.ColumnDefinitions.Add(cd);

                        cd = new ColumnDefinition();
                        cd.Width = new GridLength(10, GridUnitType.Pixel);
                        this.gdLowMixerBatch.ColumnDefinitions.Add(cd);
                    }
                    else
                    {
                        cd = new ColumnDefinition();
                        cd.Width = new GridLength(1, GridUnitType.Star);
                        this.gdLowMixerBatch.ColumnDefinitions.Add(cd);
                    }
                    k++;
                }

                // dd is the batch number minus one. It advances only on value cells, so columns 0,
                // 2 and 4 bind to Batch1, Batch2 and Batch3.
                int dd = 0;
                for (int c = 0; c < Mtd.LowMixerBatch * 2 - 1; c++)
                {
                    // Even columns hold values and odd columns hold a | separator, lining up with
                    // the star and 10-pixel columns built above.
                    if (c % 2 == 0)
                    {
                        TextBlock tbSettingBatch = new TextBlock();
                        // The name uses column index plus one, so the cell in column 2 is named
                        // tbBatch3 while bound to Batch2.
                        tbSettingBatch.Name = "tbBatch" + (c + 1);
                        tbSettingBatch.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.White);
                        tbSettingBatch.TextAlignment = TextAlignment.Center;
                        tbSettingBatch.VerticalAlignment = VerticalAlignment.Center;
                        // Source = this binds to this control's own Batch properties instead of
                        // the inherited DataContext.
                        tbSettingBatch.SetBinding(TextBlock.TextProperty, new System.Windows.Data.Binding("Batch" + (dd + 1)) { Source = this });
                        gdLowMixerBatch.Children.Add(tbSettingBatch);
                        Grid.SetRow(tbSettingBatch, 0);
                        Grid.SetColumn(tbSettingBatch, c);
                        dd++;
                    }
                    else
                    {
                        TextBlock tbSettingBatch2 = new TextBlock();
                        tbSettingBatch2.Name = "tbSettingBatch" + (c + 1);
                        tbSettingBatch2.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.White);
                        tbSettingBatch2.TextAlignment = TextAlignment.Center;
                        tbSettingBatch2.VerticalAlignment = VerticalAlignment.Center;
                        tbSettingBatch2.Text = "|";
                        gdLowMixerBatch.Children.Add(tbSettingBatch2);
                        Grid.SetRow(tbSettingBatch2, 0);
                        Grid.SetColumn(tbSettingBatch2, c);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Express);
            }
        }

    }


}
