/*
 * Sets up the scale diagram once its grid has loaded, using three settings from Common.Mtd.
 * MasterScaleType picks the liquid or rubber tank images. MachineType 0 or 1 hides extra elements.
 * A ScaleType without "L" collapses the lower grid rows. Any exception is shown in a message box
 * and not rethrown.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace AutoWeighingSystem.UserControls2
{
    public partial class ucMasterScale : UserControl
    {
        public ucMasterScale()
        {
            InitializeComponent();
        }

        private void Grid_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                string _ImageWeighingL = "../Images/WeighingTank_L.png";//液体称量桶
                string _ImageRelayL = "../Images/RelayTank_L.png";//液体中转桶
                string _ImageWeighingP = "../Images/WeighingTank_P.png";//胶料称量桶
                string _ImageRelayP = "../Images/RelayTank_P.png";//胶料中转桶

                // All four images are built before the branch, although each branch uses only the
                // pair that belongs to its scale type.
                BitmapImage WeighingImageL = new BitmapImage(new Uri(_ImageWeighingL, UriKind.Relative));
                BitmapImage RelayImageL = new BitmapImage(new Uri(_ImageRelayL, UriKind.Relative));
                BitmapImage WeighingImageP = new BitmapImage(new Uri(_ImageWeighingP, UriKind.Relative));
                BitmapImage RelayImageP = new BitmapImage(new Uri(_ImageRelayP, UriKind.Relative));
                // Only the exact string "L" selects the liquid images; any other value, null
                // included, falls to the rubber branch.
                if (Common.Mtd.MasterScaleType == "L")
                {
                    imgWeighingBucket.Source = WeighingImageL;
                    imgMiddlebucket.Source = RelayImageL;
                    imgArrowToMiddleBucket.Margin = new Thickness(0, 2, 0, 10);
                    imgArrowToMixer.Margin = new Thickness(0, 0, 0, 0);
                    //L称量电池
                    if (Common.Mtd.MachineType == 0 || Common.Mtd.MachineType == 1)
                    {
                        vbv1.Visibility = Visibility.Hidden;
                        bd1v1.Visibility = Visibility.Hidden;
                        bd2v1.Visibility = Visibility.Hidden;
                        vbv2.Visibility = Visibility.Hidden;
                    }
                }
                else
                {
                    imgWeighingBucket.Source = WeighingImageP;
                    imgMiddlebucket.Source = RelayImageP;
                    switch (Common.Mtd.ScaleType.ToString().Length)
                    {
                        case 2:
                            if (Common.Mtd.ScaleType.IndexOf("L") > 0)
                            {
                            }
                            break;
                        case 3:
                            break;
                    }

                    // These arrow margins match the liquid branch, so both scale types end up with
                    // the same arrow layout.
                    imgArrowToMiddleBucket.Margin = new Thickness(0, 2, 0, 10);
                    imgArrowToMixer.Margin = new Thickness(0, 0, 0, 0);
                    //L称量电池以外
                    if (Common.Mtd.MachineType == 0 || Common.Mtd.MachineType == 1)
                    {
                        imgMiddlebucket.Visibility = Visibility.Hidden;
                        imgArrowToMixer.Visibility = Visibility.Hidden;
                        vbv1.Visibility = Visibility.Hidden;
                        bd1v1.Visibility = Visibility.Hidden;
                        bd2v1.Visibility = Visibility.Hidden;
                        vbv2.Visibility = Visibility.Hidden;
                    }
                }

                //L称量电池
                if ((Common.Mtd.MachineType == 0 || Common.Mtd.MachineType == 1) && Common.Mtd.ScaleType.IndexOf("L") < 0)
                {
                    // Zero star heights collapse these rows. The grid must define at least eleven
                    // rows, or the indexer throws into the catch below.
                    this.MainGrid.RowDefinitions[7].Height = new GridLength(0, GridUnitType.Star);
                    this.MainGrid.RowDefinitions[8].Height = new GridLength(0, GridUnitType.Star);
                    this.MainGrid.RowDefinitions[9].Height = new GridLength(0, GridUnitType.Star);
                    this.MainGrid.RowDefinitions[10].Height = new GridLength(0, GridUnitType.Star);
                }
            }
            catch (Exception se)
            {
                MessageBox.Show(se.Message);
            }
        }
    }
}
