/*
 * Backs a user control with four numbered slots of settings plus fill state and a scale number,
 * all held as dependency properties so the control's XAML and its host can bind to them. Each slot
 * is a flag, a bucket number, a visibility and a material string. Two handlers take an inner click
 * that carries one number and raise one of two public events, adding this control's ScaleNo, so a
 * subscriber learns both the scale and the item that was clicked. No state is kept outside the
 * dependency properties, and nothing in this class sets them; they change only through bindings or
 * through the host calling the setters.
 */
using System.Windows;
using System.Windows.Controls;
namespace AutoWeighingSystem.UserControls3
{
    /// <summary>
    /// FeederSetting.xaml 的交互逻辑
    /// </summary>
    public partial class FeederSetting : UserControl
    {
        /// <summary>
        /// Raised by ccSpiralTank_ccClick with (ScaleNo, bucket number); it fires only when at
        /// least one handler is attached.
        /// </summary>
        public event OnClickEventArgs ccSTClick;
        /// <summary>
        /// Raised by SuctionFan_ccClick through the same delegate type, so the second argument,
        /// named BucketNo in the signature, holds the SuctionFanNo passed to that handler.
        /// </summary>
        public event OnClickEventArgs ccSFClick;
        /// <summary>
        /// Shared by both events: the first argument is this control's ScaleNo at click time, the
        /// second the number of the clicked item.
        /// </summary>
        public delegate void OnClickEventArgs(int ScaleNo , int BucketNo);
       
        #region 依赖属性
        /// <summary>
        /// Slot 1 of four parallel sets, with suffixes _1 to _4. Each set registers the same four
        /// properties with the same defaults: false, 0, Visible and an empty string. The name
        /// string passed to Register must match the CLR wrapper's name, or XAML bindings by that
        /// name will not find the property.
        /// </summary>
        public static readonly DependencyProperty SettingFlag_1Property =
              DependencyProperty.Register("SettingFlag_1", typeof(bool), typeof(FeederSetting),
                                          new UIPropertyMetadata(false));

        public static readonly DependencyProperty BucketNo_1Property =
            DependencyProperty.Register("BucketNo_1", typeof(int), typeof(FeederSetting),
                                        new UIPropertyMetadata(0));

        /// <summary>
        /// Typed as Visibility rather than bool, so a template can bind it straight to an element's
        /// Visibility with no converter; the Visible default means each slot shows until the host
        /// hides it.
        /// </summary>
        public static readonly DependencyProperty ShowBucket_1Property =
           DependencyProperty.Register("ShowBucket_1", typeof(Visibility), typeof(FeederSetting),
                                       new UIPropertyMetadata(Visibility.Visible));

        public static readonly DependencyProperty MaterialNo_1Property =
            DependencyProperty.Register("MaterialNo_1", typeof(string), typeof(FeederSetting),
                                        new UIPropertyMetadata(""));

        public static readonly DependencyProperty SettingFlag_2Property =
             DependencyProperty.Register("SettingFlag_2", typeof(bool), typeof(FeederSetting),
                                         new UIPropertyMetadata(false));

        public static readonly DependencyProperty BucketNo_2Property =
            DependencyProperty.Register("BucketNo_2", typeof(int), typeof(FeederSetting),
                                        new UIPropertyMetadata(0));

        public static readonly DependencyProperty ShowBucket_2Property =
         DependencyProperty.Register("ShowBucket_2", typeof(Visibility), typeof(FeederSetting),
                                     new UIPropertyMetadata(Visibility.Visible));

        public static readonly DependencyProperty MaterialNo_2Property =
            DependencyProperty.Register("MaterialNo_2", typeof(string), typeof(FeederSetting),
                                        new UIPropertyMetadata(""));

        public static readonly DependencyProperty SettingFlag_3Property =
          DependencyProperty.Register("SettingFlag_3", typeof(bool), typeof(FeederSetting),
                                      new UIPropertyMetadata(false));

        public static readonly DependencyProperty BucketNo_3Property =
            DependencyProperty.Register("BucketNo_3", typeof(int), typeof(FeederSetting),
                                        new UIPropertyMetadata(0));

        public static readonly DependencyProperty ShowBucket_3Property =
         DependencyProperty.Register("ShowBucket_3", typeof(Visibility), typeof(FeederSetting),
                                     new UIPropertyMetadata(Visibility.Visible));

        public static readonly DependencyProperty MaterialNo_3Property =
            DependencyProperty.Register("MaterialNo_3", typeof(string), typeof(FeederSetting),
                                        new UIPropertyMetadata(""));

        public static readonly DependencyProperty SettingFlag_4Property =
          DependencyProperty.Register("SettingFlag_4", typeof(bool), typeof(FeederSetting),
                                      new UIPropertyMetadata(false));

        public static readonly DependencyProperty BucketNo_4Property =
            DependencyProperty.Register("BucketNo_4", typeof(int), typeof(FeederSetting),
                                        new UIPropertyMetadata(0));

        public static readonly DependencyProperty ShowBucket_4Property =
         DependencyProperty.Register("ShowBucket_4", typeof(Visibility), typeof(FeederSetting),
                                     new UIPropertyMetadata(Visibility.Visible));

        public static readonly DependencyProperty MaterialNo_4Property =
            DependencyProperty.Register("MaterialNo_4", typeof(string), typeof(FeederSetting),
                                        new UIPropertyMetadata(""));

        /// <summary>
        /// FillRun, FillNo and ScaleNo exist once, not per slot; ScaleNo is the value stamped into
        /// both click events.
        /// </summary>
        public static readonly DependencyProperty FillRunProperty =
          DependencyProperty.Register("FillRun", typeof(bool), typeof(FeederSetting),
                                      new UIPropertyMetadata(false));

        public static readonly DependencyProperty FillNoProperty =
          DependencyProperty.Register("FillNo", typeof(int), typeof(FeederSetting),
                                      new UIPropertyMetadata(0));

        public static readonly DependencyProperty ScaleNoProperty =
         DependencyProperty.Register("ScaleNo", typeof(int), typeof(FeederSetting),
                                     new UIPropertyMetadata(0));
 
        #endregion

        #region 属性
 
        /// <summary>
        /// Each wrapper only forwards to GetValue/SetValue. WPF bindings and styles set the value
        /// through the dependency property without calling these setters, so logic added here would
        /// be skipped; change handling belongs in the property metadata instead.
        /// </summary>
        public bool SettingFlag_1
        {
            get { return (bool)GetValue(SettingFlag_1Property); }
            set { SetValue(SettingFlag_1Property, value); }
        }

        public int BucketNo_1
        {
            get { return (int)GetValue(BucketNo_1Property); }
            set { SetValue(BucketNo_1Property, value); }
        }

        public Visibility ShowBucket_1
        {
            get { return (Visibility)GetValue(ShowBucket_1Property); }
            set { SetValue(ShowBucket_1Property, value); }
        }

        public string MaterialNo_1
        {
            get { return (string)GetValue(MaterialNo_1Property); }
            set { SetValue(MaterialNo_1Property, value); }
        }

        public bool SettingFlag_2
        {
            get { return (bool)GetValue(SettingFlag_2Property); }
            set { SetValue(SettingFlag_2Property, value); }
        }

        public int BucketNo_2
        {
            get { return (int)GetValue(BucketNo_2Property); }
            set { SetValue(BucketNo_2Property, value); }
        }

        public Visibility ShowBucket_2
        {
            get { return (Visibility)GetValue(ShowBucket_2Property); }
            set { SetValue(ShowBucket_2Property, value); }
        }

        public string MaterialNo_2
        {
            get { return (string)GetValue(MaterialNo_2Property); }
            set { SetValue(MaterialNo_2Property, value); }
        }

        public bool SettingFlag_3
        {
            get { return (bool)GetValue(SettingFlag_3Property); }
            set { SetValue(SettingFlag_3Property, value); }
        }

        public int BucketNo_3
        {
            get { return (int)GetValue(BucketNo_3Property); }
            set { SetValue(BucketNo_3Property, value); }
        }

        public Visibility ShowBucket_3
        {
            get { return (Visibility)GetValue(ShowBucket_3Property); }
            set { SetValue(ShowBucket_3Property, value); }
        }

        public string MaterialNo_3
        {
            get { return (string)GetValue(MaterialNo_3Property); }
            set { SetValue(MaterialNo_3Property, value); }
        }

        public bool SettingFlag_4
        {
            get { return (bool)GetValue(SettingFlag_4Property); }
            set { SetValue(SettingFlag_4Property, value); }
        }

        public int BucketNo_4
        {
            get { return (int)GetValue(BucketNo_4Property); }
            set { SetValue(BucketNo_4Property, value); }
        }

        public Visibility ShowBucket_4
        {
            get { return (Visibility)GetValue(ShowBucket_4Property); }
            set { SetValue(ShowBucket_4Property, value); }
        }

        public string MaterialNo_4
        {
            get { return (string)GetValue(MaterialNo_4Property); }
            set { SetValue(MaterialNo_4Property, value); }
        }

        public bool FillRun
        {
            get { return (bool)GetValue(FillRunProperty); }
            set { SetValue(FillRunProperty, value); }
        }

        public int FillNo
        {
            get { return (int)GetValue(FillNoProperty); }
            set { SetValue(FillNoProperty, value); }
        }

        public int ScaleNo
        {
            get { return (int)GetValue(ScaleNoProperty); }
            set { SetValue(ScaleNoProperty, value); }
        }
 
        #endregion

        /// <summary>
        /// InitializeComponent loads the paired XAML and creates its named elements, so it must run
        /// before any of them are used.
        /// </summary>
        public FeederSetting()
        {
            InitializeComponent();
        }
 

        /// <summary>
        /// Forwards a click that carries only a bucket number and adds ScaleNo as read at that
        /// moment; e.g. with ScaleNo 2 and bucket 3, subscribers receive (2, 3). With no
        /// subscribers the click is dropped.
        /// </summary>
        void ccSpiralTank_ccClick(int BucketNo)
        {
            if (ccSTClick != null)
            {
                ccSTClick(ScaleNo, BucketNo);
            }
        }

        /// <summary>
        /// Forwards the same way as the bucket handler but onto ccSFClick, so fan 1 on scale 2
        /// arrives as (2, 1). Subscribers tell fan clicks from bucket clicks only by which event
        /// they handle.
        /// </summary>
        void SuctionFan_ccClick(int SuctionFanNo)
        {
            if (ccSFClick != null)
            {
                ccSFClick(ScaleNo, SuctionFanNo);
            }
        }

    }
}
