/*
 * Draws a row of up to twelve material tanks, with their labels and connecting pipes, driven by
 * the TankCount dependency property. InitializeControl takes a list of SuctionModel entries and
 * keeps one entry per distinct BucketNo, in ascending order. It writes each kept entry into the
 * next tbMaterialNoNN label and then sets TankCount to the number of distinct buckets. Every
 * change of TankCount runs OnTankCountPropertyChanged. That callback shows the first TankCount
 * tanks and labels, hides the rest, and picks a pipe image for each tank based on whether another
 * tank follows it.
 */
using AutoScale.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace AutoWeighingSystem.UserControls3
{
    /// <summary>
    /// ucMaterialTanks.xaml 的交互逻辑
    /// </summary>
    public partial class ucMaterialTanks : UserControl
    {
        public ucMaterialTanks()
        {
            // Builds the named elements from markup; the callback and InitializeControl both use
            // them, so they only work after this has run.
            InitializeComponent();
        }

        /// <summary>
        /// 更新进料罐数量
        /// </summary>
        public static void OnTankCountPropertyChanged(DependencyObject source, DependencyPropertyChangedEventArgs args)
        {
            ucMaterialTanks ucMT = source as ucMaterialTanks;

            // The upper-left pipe uses pipe2.png only when there are more than six tanks;
            // otherwise it uses pipeV.png.
            ucMT.ImgLeftTopPipe2.Source = new BitmapImage(new Uri(ucMT.TankCount > 6 ?
                "/AutoWeighingSystem;component/Images3/pipe2.png" : "/AutoWeighingSystem;component/Images3/pipeV.png", UriKind.RelativeOrAbsolute));
            // Tank n gets MterialTankPipe3.png when TankCount is greater than n, meaning a later
            // tank exists, and MterialTankPipe4.png when it is the last tank. With TankCount 4,
            // tanks 1 to 3 get Pipe3 and tank 4 gets Pipe4. No source is assigned here for tanks 6
            // and 12.
            ucMT.ImgMaterialTank1.Source = new BitmapImage(new Uri(ucMT.TankCount > 1 ?
                "/AutoWeighingSystem;component/Images3/MterialTankPipe3.png" : "/AutoWeighingSystem;component/Images3/MterialTankPipe4.png", UriKind.RelativeOrAbsolute));
            ucMT.ImgMaterialTank2.Source = new BitmapImage(new Uri(ucMT.TankCount > 2 ?
                "/AutoWeighingSystem;component/Images3/MterialTankPipe3.png" : "/AutoWeighingSystem;component/Images3/MterialTankPipe4.png", UriKind.RelativeOrAbsolute));
            ucMT.ImgMaterialTank3.Source = new BitmapImage(new Uri(ucMT.TankCount > 3 ?
                "/AutoWeighingSystem;component/Images3/MterialTankPipe3.png" : "/AutoWeighingSystem;component/Images3/MterialTankPipe4.png", UriKind.RelativeOrAbsolute));
            ucMT.ImgMaterialTank4.Source = new BitmapImage(new Uri(ucMT.TankCount > 4 ?
                "/AutoWeighingSystem;component/Images3/MterialTankPipe3.png" : "/AutoWeighingSystem;component/Images3/MterialTankPipe4.png", UriKind.RelativeOrAbsolute));
            ucMT.ImgMaterialTank5.Source = new BitmapImage(new Uri(ucMT.TankCount > 5 ?
                "/AutoWeighingSystem;component/Images3/MterialTankPipe3.png" : "/AutoWeighingSystem;component/Images3/MterialTankPipe4.png", UriKind.RelativeOrAbsolute));

            ucMT.ImgMaterialTank7.Source = new BitmapImage(new Uri(ucMT.TankCount > 7 ?
                "/AutoWeighingSystem;component/Images3/MterialTankPipe3.png" : "/AutoWeighingSystem;component/Images3/MterialTankPipe4.png", UriKind.RelativeOrAbsolute));
            ucMT.ImgMaterialTank8.Source = new BitmapImage(new Uri(ucMT.TankCount > 8 ?
                "/AutoWeighingSystem;component/Images3/MterialTankPipe3.png" : "/AutoWeighingSystem;component/Images3/MterialTankPipe4.png", UriKind.RelativeOrAbsolute));
            ucMT.ImgMaterialTank9.Source = new BitmapImage(new Uri(ucMT.TankCount > 9 ?
                "/AutoWeighingSystem;component/Images3/MterialTankPipe3.png" : "/AutoWeighingSystem;component/Images3/MterialTankPipe4.png", UriKind.RelativeOrAbsolute));
            ucMT.ImgMaterialTank10.Source = new BitmapImage(new Uri(ucMT.TankCount > 10 ?
                "/AutoWeighingSystem;component/Images3/MterialTankPipe3.png" : "/AutoWeighingSystem;component/Images3/MterialTankPipe4.png", UriKind.RelativeOrAbsolute));
            ucMT.ImgMaterialTank11.Source = new BitmapImage(new Uri(ucMT.TankCount > 11 ?
                "/AutoWeighingSystem;component/Images3/MterialTankPipe3.png" : "/AutoWeighingSystem;component/Images3/MterialTankPipe4.png", UriKind.RelativeOrAbsolute));

            // Both upper-left pipe segments appear once there is at least one tank; Hidden rather
            // than Collapsed keeps their layout space.
            ucMT.ImgLeftTopPipe1.Visibility = ucMT.ImgLeftTopPipe2.Visibility = ucMT.TankCount > 0 ?
                System.Windows.Visibility.Visible : System.Windows.Visibility.Hidden;

            // Tank n and its label are visible when TankCount is at least n (TankCount > n-1).
            // TankCount 4 shows tanks 1 to 4 and hides 5 to 12; values above 12 show all twelve,
            // and zero or negative hides all.
            ucMT.tbMaterialNo01.Visibility = ucMT.ImgMaterialTank1.Visibility = ucMT.TankCount > 0 ?
                System.Windows.Visibility.Visible : System.Windows.Visibility.Hidden;
            ucMT.tbMaterialNo02.Visibility = ucMT.ImgMaterialTank2.Visibility = ucMT.TankCount > 1 ?
                System.Windows.Visibility.Visible : System.Windows.Visibility.Hidden;
            ucMT.tbMaterialNo03.Visibility = ucMT.ImgMaterialTank3.Visibility = ucMT.TankCount > 2 ?
                System.Windows.Visibility.Visible : System.Windows.Visibility.Hidden;
            ucMT.tbMaterialNo04.Visibility = ucMT.ImgMaterialTank4.Visibility = ucMT.TankCount > 3 ?
                System.Windows.Visibility.Visible : System.Windows.Visibility.Hidden;
            ucMT.tbMaterialNo05.Visibility = ucMT.ImgMaterialTank5.Visibility = ucMT.TankCount > 4 ?
                System.Windows.Visibility.Visible : System.Windows.Visibility.Hidden;
            ucMT.tbMaterialNo06.Visibility = ucMT.ImgMaterialTank6.Visibility = ucMT.TankCount > 5 ?
                System.Windows.Visibility.Visible : System.Windows.Visibility.Hidden;
            ucMT.tbMaterialNo07.Visibility = ucMT.ImgMaterialTank7.Visibility = ucMT.TankCount > 6 ?
                System.Windows.Visibility.Visible : System.Windows.Visibility.Hidden;
            ucMT.tbMaterialNo08.Visibility = ucMT.ImgMaterialTank8.Visibility = ucMT.TankCount > 7 ?
                System.Windows.Visibility.Visible : System.Windows.Visibility.Hidden;
            ucMT.tbMaterialNo09.Visibility = ucMT.ImgMaterialTank9.Visibility = ucMT.TankCount > 8 ?
                System.Windows.Visibility.Visible : System.Windows.Visibility.Hidden;
            ucMT.tbMaterialNo10.Visibility = ucMT.ImgMaterialTank10.Visibility = ucMT.TankCount > 9 ?
                System.Windows.Visibility.Visible : System.Windows.Visibility.Hidden;
            ucMT.tbMaterialNo11.Visibility = ucMT.ImgMaterialTank11.Visibility = ucMT.TankCount > 10 ?
                System.Windows.Visibility.Visible : System.Windows.Visibility.Hidden;
            ucMT.tbMaterialNo12.Visibility = ucMT.ImgMaterialTank12.Visibility = ucMT.TankCount > 11 ?
                System.Windows.Visibility.Visible : System.Windows.Visibility.Hidden;
        }

        /// <summary>
        /// 进料罐数量
        /// </summary>
        public int TankCount
        {
            get { return (int)GetValue(TankCountProperty); }
            set { SetValue(TankCountProperty, value); }
        }
        /// <summary>
        /// The default of 12 does not run the callback, because WPF raises PropertyChangedCallback
        /// only when the value actually changes. Assigning the same value again does nothing
        /// either, so the markup layout stays until TankCount first differs.
        /// </summary>
        public static readonly DependencyProperty TankCountProperty =
           DependencyProperty.Register("TankCount", typeof(int), typeof(ucMaterialTanks),
               new PropertyMetadata(12, new PropertyChangedCallback(OnTankCountPropertyChanged)));

        /// <summary>
        /// 进料罐集合
        /// </summary>
        List<SuctionModel> MaterialTanksCollection = new List<SuctionModel>();

        /// <summary>
        /// A null list makes OrderBy throw ArgumentNullException. An empty list runs no iteration,
        /// so the labels and TankCount keep their previous values.
        /// </summary>
        public void InitializeControl(List<SuctionModel> MaterialTanks)
        {
            // OrderBy is a stable sort, so among entries sharing a BucketNo, the one that came
            // first in the caller's list is the one the duplicate check below keeps.
            MaterialTanksCollection = MaterialTanks.OrderBy(b => b.BucketNo).ToList();

            List<int> BucketNoCollection = new List<int>();
            int index = 0;
            foreach (var material in MaterialTanksCollection)
            {
                // Later entries with an already-seen BucketNo are skipped so each bucket fills
                // only one label; index therefore counts distinct buckets, not entries.
                if (BucketNoCollection.Contains(material.BucketNo))
                    continue;

                BucketNoCollection.Add(material.BucketNo);
                index++;
                // The n-th distinct bucket goes to label n. A 13th or later distinct bucket writes
                // no label but still raises TankCount.
                switch (index)
                {
                    // Label text is the bucket number padded to two digits, an underscore and
                    // MaterialNo; for example, BucketNo 3 with MaterialNo "A7" gives "03_A7".
                    case 1: tbMaterialNo01.Text = string.Format("{0:D2}", material.BucketNo) + "_" + material.MaterialNo; break;
                    case 2: tbMaterialNo02.Text = string.Format("{0:D2}", material.BucketNo) + "_" + material.MaterialNo; break;
                    case 3: tbMaterialNo03.Text = string.Format("{0:D2}", material.BucketNo) + "_" + material.MaterialNo; break;
                    case 4: tbMaterialNo04.Text = string.Format("{0:D2}", material.BucketNo) + "_" + material.MaterialNo; break;
                    case 5: tbMaterialNo05.Text = string.Format("{0:D2}", material.BucketNo) + "_" + material.MaterialNo; break;
                    case 6: tbMaterialNo06.Text = string.Format("{0:D2}", material.BucketNo) + "_" + material.MaterialNo; break;
                    case 7: tbMaterialNo07.Text = string.Format("{0:D2}", material.BucketNo) + "_" + material.MaterialNo; break;
                    case 8: tbMaterialNo08.Text = string.Format("{0:D2}", material.BucketNo) + "_" + material.MaterialNo; break;
                    case 9: tbMaterialNo09.Text = string.Format("{0:D2}", material.BucketNo) + "_" + material.MaterialNo; break;
                    case 10: tbMaterialNo10.Text = string.Format("{0:D2}", material.BucketNo) + "_" + material.MaterialNo; break;
                    case 11: tbMaterialNo11.Text = string.Format("{0:D2}", material.BucketNo) + "_" + material.MaterialNo; break;
                    case 12: tbMaterialNo12.Text = string.Format("{0:D2}", material.BucketNo) + "_" + material.MaterialNo; break;
                }

                // TankCount is set inside the loop, so the visibility callback runs once per new
                // bucket. Labels beyond the final count keep any older text but end up hidden.
                TankCount = BucketNoCollection.Count;
            }
        }
    }
}
