/*
 * Draws a screw-feed group of up to four screws, with a blower label and a child ucSelectRun
 * control, for one scale type. SelectScaleType chooses the screw images and is passed on to
 * SelectRun, while BeBottom chooses the top pipe image; both act through property-changed
 * callbacks. InitializeControl sorts the SuctionModel list by ScrewNo, fills the screw, material
 * and blower labels, and swaps unused screw slots for plain pipe images. InitializeControl reads
 * SelectScaleType for the label prefix and overwrites images those callbacks set, so scale type
 * and BeBottom should be set before calling it.
 */
using AutoScale.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Imaging;

namespace AutoWeighingSystem.UserControls3
{
    /// <summary>
    /// ucScrewSuction.xaml 的交互逻辑
    /// </summary>
    public partial class ucScrewSuction : UserControl
    {
        public ucScrewSuction()
        {
            InitializeComponent();
        }

        /// <summary>
        /// None is the default and leaves the images and SelectRun untouched.
        /// </summary>
        public enum ScaleType { None = 0, HostScale = 1, DeputyScale = 2, LiquidScale = 3 };
        public static readonly DependencyProperty SelectScaleTypeProperty =
            DependencyProperty.Register("SelectScaleType", typeof(ScaleType), typeof(ucScrewSuction),
                new PropertyMetadata(ScaleType.None, new PropertyChangedCallback(ucScrewSuction.OnSelectScaleTypePropertyChanged)));
        /// <summary>
        /// Only HostScale, DeputyScale and LiquidScale change anything; going back to None keeps
        /// the previous images. The host scale uses ScrewFeed.png for the four screw images, while
        /// the deputy and liquid scales both use ScrewFeed2.png. Each case forwards the matching
        /// ucSelectRun.ScaleType to SelectRun.
        /// </summary>
        public static void OnSelectScaleTypePropertyChanged(DependencyObject source, DependencyPropertyChangedEventArgs args)
        {
            //空类型
            if (args.NewValue == null) return;

            ucScrewSuction ucScS = source as ucScrewSuction;

            switch (ucScS.SelectScaleType)
            {
                case ScaleType.HostScale:
                    ucScS.img02.Source = new BitmapImage(new Uri("/AutoWeighingSystem;component/Images3/ScrewFeed.png", UriKind.RelativeOrAbsolute));
                    ucScS.img03.Source = new BitmapImage(new Uri("/AutoWeighingSystem;component/Images3/ScrewFeed.png", UriKind.RelativeOrAbsolute));
                    ucScS.img04.Source = new BitmapImage(new Uri("/AutoWeighingSystem;component/Images3/ScrewFeed.png", UriKind.RelativeOrAbsolute));
                    ucScS.img05.Source = new BitmapImage(new Uri("/AutoWeighingSystem;component/Images3/ScrewFeed.png", UriKind.RelativeOrAbsolute));
                    ucScS.SelectRun.SelectScaleType = ucSelectRun.ScaleType.HostScale;
                    break;
                case ScaleType.DeputyScale:
                    ucScS.img02.Source = new BitmapImage(new Uri("/AutoWeighingSystem;component/Images3/ScrewFeed2.png", UriKind.RelativeOrAbsolute));
                    ucScS.img03.Source = new BitmapImage(new Uri("/AutoWeighingSystem;component/Images3/ScrewFeed2.png", UriKind.RelativeOrAbsolute));
                    ucScS.img04.Source = new BitmapImage(new Uri("/AutoWeighingSystem;component/Images3/ScrewFeed2.png", UriKind.RelativeOrAbsolute));
                    ucScS.img05.Source = new BitmapImage(new Uri("/AutoWeighingSystem;component/Images3/ScrewFeed2.png", UriKind.RelativeOrAbsolute));
                    ucScS.SelectRun.SelectScaleType = ucSelectRun.ScaleType.DeputyScale;
                    break;
                case ScaleType.LiquidScale:
                    ucScS.img02.Source = new BitmapImage(new Uri("/AutoWeighingSystem;component/Images3/ScrewFeed2.png", UriKind.RelativeOrAbsolute));
                    ucScS.img03.Source = new BitmapImage(new Uri("/AutoWeighingSystem;component/Images3/ScrewFeed2.png", UriKind.RelativeOrAbsolute));
                    ucScS.img04.Source = new BitmapImage(new Uri("/AutoWeighingSystem;component/Images3/ScrewFeed2.png", UriKind.RelativeOrAbsolute));
                    ucScS.img05.Source = new BitmapImage(new Uri("/AutoWeighingSystem;component/Images3/ScrewFeed2.png", UriKind.RelativeOrAbsolute));
                    ucScS.SelectRun.SelectScaleType = ucSelectRun.ScaleType.LiquidScale;
                    break;
            }
        }
        public ScaleType SelectScaleType
        {
            get { return (ScaleType)GetValue(SelectScaleTypeProperty); }
            set { SetValue(SelectScaleTypeProperty, value); }
        }

        /// <summary>
        /// True selects pipe4.png for img01 and false selects pipe3.png; imgpipe02 is made visible
        /// on any change. Because the default is false, a first assignment of false raises no
        /// callback.
        /// </summary>
        public static void OnBeBottomPropertyChanged(DependencyObject source, DependencyPropertyChangedEventArgs args)
        {
            ucScrewSuction ucScS = source as ucScrewSuction;
            ucScS.img01.Source = new BitmapImage(new Uri(ucScS.BeBottom ? "/AutoWeighingSystem;component/Images3/pipe4.png" : "/AutoWeighingSystem;component/Images3/pipe3.png", UriKind.RelativeOrAbsolute));
            ucScS.imgpipe02.Visibility = Visibility.Visible;
        }
        public static readonly DependencyProperty BeBottomProperty =
            DependencyProperty.Register("BeBottom", typeof(bool), typeof(ucScrewSuction),
                new PropertyMetadata(false, new PropertyChangedCallback(OnBeBottomPropertyChanged)));
        public bool BeBottom
        {
            get { return (bool)GetValue(BeBottomProperty); }
            set { SetValue(BeBottomProperty, value); }
        }

        /// <summary>
        /// Prefix for screw labels; only DeputyScale, checked in InitializeControl, switches it to
        /// "D_S_".
        /// </summary>
        string StartHeader = "H_S_";//主秤 螺旋

        List<SuctionModel> ScrewCollection = new List<SuctionModel>();
        /// <summary>
        /// A null list makes OrderBy throw ArgumentNullException.
        /// </summary>
        public void InitializeControl(List<SuctionModel> Screws)
        {
            ScrewCollection = Screws.OrderBy(s => s.ScrewNo).ToList();
            // A count outside 1 to 4, meaning zero screws or five or more, hides the whole group.
            // In that case img01 shows only a vertical pipe, replacing the image BeBottom chose.
            int count = ScrewCollection.Count;

            //如果螺旋没有赋值，显示管道竖线显示
            if (count < 1 || count > 4)
            {
                img01.Source = new BitmapImage(new Uri("/AutoWeighingSystem;component/Images3/pipeV.png", UriKind.RelativeOrAbsolute));
                img02.Visibility = Visibility.Hidden; img03.Visibility = Visibility.Hidden; img04.Visibility = Visibility.Hidden; img05.Visibility = Visibility.Hidden; img06.Visibility = Visibility.Hidden;
                SelectRun.Visibility = Visibility.Hidden;
                tbScrewNo01.Visibility = Visibility.Hidden; tbScrewNo02.Visibility = Visibility.Hidden; tbScrewNo03.Visibility = Visibility.Hidden; tbScrewNo04.Visibility = Visibility.Hidden;
                tbBlowerNo01.Visibility = Visibility.Hidden;
            }
            else
            {
                // Every element is made visible again here, so a later call with a valid count
                // restores whatever an earlier out-of-range call hid.
                img02.Visibility = Visibility.Visible; img03.Visibility = Visibility.Visible; img04.Visibility = Visibility.Visible; img05.Visibility = Visibility.Visible; img06.Visibility = Visibility.Visible;
                SelectRun.Visibility = Visibility.Visible;
                tbScrewNo01.Visibility = Visibility.Visible; tbScrewNo02.Visibility = Visibility.Visible; tbScrewNo03.Visibility = Visibility.Visible; tbScrewNo04.Visibility = Visibility.Visible;
                tbBlowerNo01.Visibility = Visibility.Visible;
                // Read at call time, so SelectScaleType must already be set for deputy labels to
                // get "D_S_".
                if (SelectScaleType == ScaleType.DeputyScale) StartHeader = "D_S_";//副秤 螺旋

                // Screws with ScrewNo 5 and 3 on the deputy scale sort to 3, 5 and give "D_S_03"
                // and "D_S_05". Their material labels read like "02_A7", built from BucketNo and
                // MaterialNo.
                if (ScrewCollection.Count > 0)
                {
                    tbScrewNo01.Text = StartHeader + string.Format("{0:D2}", ScrewCollection[0].ScrewNo);
                    tbMaterial01.Text = string.Format("{0:D2}", ScrewCollection[0].BucketNo) + "_" + ScrewCollection[0].MaterialNo;
                }
                if (ScrewCollection.Count > 1)
                {
                    tbScrewNo02.Text = StartHeader + string.Format("{0:D2}", ScrewCollection[1].ScrewNo);
                    tbMaterial02.Text = string.Format("{0:D2}", ScrewCollection[1].BucketNo) + "_" + ScrewCollection[1].MaterialNo;
                }
                if (ScrewCollection.Count > 2)
                {
                    tbScrewNo03.Text = StartHeader + string.Format("{0:D2}", ScrewCollection[2].ScrewNo);
                    tbMaterial03.Text = string.Format("{0:D2}", ScrewCollection[2].BucketNo) + "_" + ScrewCollection[2].MaterialNo;
                }
                if (ScrewCollection.Count > 3)
                {
                    tbScrewNo04.Text = StartHeader + string.Format("{0:D2}", ScrewCollection[3].ScrewNo);
                    tbMaterial04.Text = string.Format("{0:D2}", ScrewCollection[3].BucketNo) + "_" + ScrewCollection[3].MaterialNo;
                }
                // Slots past the last screw get pipe.png and a hidden screw label. With two
                // screws, img04 and img05 become pipes and tbScrewNo03 and tbScrewNo04 are hidden,
                // while tbMaterial03 and tbMaterial04 are neither cleared nor hidden.
                if (count < 2)
                {
                    img03.Source = new BitmapImage(new Uri("/AutoWeighingSystem;component/Images3/pipe.png", UriKind.RelativeOrAbsolute));
                    tbScrewNo02.Visibility = Visibility.Hidden;
                }
                if (count < 3)
                {
                    img04.Source = new BitmapImage(new Uri("/AutoWeighingSystem;component/Images3/pipe.png", UriKind.RelativeOrAbsolute));
                    tbScrewNo03.Visibility = Visibility.Hidden;
                }
                if (count < 4)
                {
                    img05.Source = new BitmapImage(new Uri("/AutoWeighingSystem;component/Images3/pipe.png", UriKind.RelativeOrAbsolute));
                    tbScrewNo04.Visibility = Visibility.Hidden;
                }
                // The single blower label takes BlowerNo from the first sorted screw; for example,
                // 1 gives "B_01".
                tbBlowerNo01.Text = ScrewCollection.Count > 0 ? "B_" + string.Format("{0:D2}", ScrewCollection[0].BlowerNo) : "";

                // SelectRun receives the caller's original list, not the sorted copy.
                SelectRun.InitializeControl(Screws);
            }
        }
    }
}
