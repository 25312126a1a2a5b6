/*
 * Sets up the assistant scale picture once its element finishes loading, based on the shared
 * settings in Mtd. AssistantScaleType picks the L or P bucket images and valve margins.
 * MachineType 0 or 1 hides the valve and indicator elements. When ScaleType also has no "L", the
 * lower grid rows are shrunk to nothing. The method reads the settings only once, so later changes
 * to Mtd do not redraw the control.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Common;

namespace AutoWeighingSystem.UserControls2
{
    /// <summary>
    ///ucAssistantScale.xaml 的交互逻辑
    /// </summary>
    public partial class ucAssistantScale : UserControl
    {
        public ucAssistantScale()
        {
            InitializeComponent();
        }

        private void brSetValueP0_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // All four images are built before the branch, so both pairs are created even
                // though only one pair is shown.
                BitmapImage big1 = new BitmapImage(new Uri(@"../Images/WeighingTank_L.png", UriKind.Relative));
                BitmapImage big2 = new BitmapImage(new Uri(@"../Images/RelayTank_L.png", UriKind.Relative));
                BitmapImage big3 = new BitmapImage(new Uri(@"../Images/WeighingTank_P.png", UriKind.Relative));
                BitmapImage big4 = new BitmapImage(new Uri(@"../Images/RelayTank_P.png", UriKind.Relative));
                // Only the exact string "L" selects the L layout; any other value, including null,
                // falls through to the P layout.
                if (Mtd.AssistantScaleType == "L")
                {
                    imgWeighingBucket.Source = (ImageSource)big1;
                    imgMiddlebucket.Source = (ImageSource)big2;
                    imgArrowToMiddleBucket.Margin = new System.Windows.Thickness(0, 2, 0, 10);
                    imgArrowToMixer.Margin = new System.Windows.Thickness(0, 0, 0, 0);
                    if (Mtd.MachineType == 0 || Mtd.MachineType == 1)
                    {
                        // Hidden keeps each element's layout space, so the grid still reserves
                        // room for it unless the rows are shrunk further down.
                        imgLeftValve.Visibility = System.Windows.Visibility.Hidden;
                        imgRightValve.Visibility = System.Windows.Visibility.Hidden;
                        vbv1.Visibility = System.Windows.Visibility.Hidden;
                        bd1v1.Visibility = System.Windows.Visibility.Hidden;
                        bd2v1.Visibility = System.Windows.Visibility.Hidden;
                        vbv2.Visibility = System.Windows.Visibility.Hidden;
                    }
                }
                else
                {
                    imgWeighingBucket.Source = (ImageSource)big3;
                    imgMiddlebucket.Source = (ImageSource)big4;
                    // The negative outer margins pull the two valve images toward the centre so
                    // they overlap the P weighing bucket.
                    imgLeftValve.Margin = new System.Windows.Thickness(10, 16, -15, 15);
                    imgRightValve.Margin = new System.Windows.Thickness(-15, 16, 10, 15);
                    imgArrowToMiddleBucket.Margin = new System.Windows.Thickness(0, 2, 0, 10);
                    imgArrowToMixer.Margin = new System.Windows.Thickness(0, 0, 0, 0);
                    if (Mtd.MachineType == 0 || Mtd.MachineType == 1)
                    {
                        // In the P layout on these machine types, the middle bucket and its arrow
                        // to the mixer are hidden rather than the valves.
                        imgMiddlebucket.Visibility = System.Windows.Visibility.Hidden;
                        imgArrowToMixer.Visibility = System.Windows.Visibility.Hidden;
                        vbv1.Visibility = System.Windows.Visibility.Hidden;
                        bd1v1.Visibility = System.Windows.Visibility.Hidden;
                        bd2v1.Visibility = System.Windows.Visibility.Hidden;
                        vbv2.Visibility = System.Windows.Visibility.Hidden;
                    }
                }
                // For example, MachineType 1 with ScaleType "P" collapses the rows, while
                // ScaleType "LP" contains "L" and keeps them.
                if ((Mtd.MachineType == 0 || Mtd.MachineType == 1) && Mtd.ScaleType.IndexOf("L") < 0)
                {
                    // A zero star height takes away all of the row's share of space, so whatever
                    // sits in rows 7 to 10 takes up no room. The grid needs at least eleven row
                    // definitions.
                    MainGrid.RowDefinitions[7].Height = new GridLength(0, GridUnitType.Star);
                    MainGrid.RowDefinitions[8].Height = new GridLength(0, GridUnitType.Star);
                    MainGrid.RowDefinitions[9].Height = new GridLength(0, GridUnitType.Star);
                    MainGrid.RowDefinitions[10].Height = new GridLength(0, GridUnitType.Star);
                }
            }
            catch (Exception ex)
            {
                // Any error, such as a missing row index, is shown in a message box instead of
                // stopping the control from loading.
                MessageBox.Show(ex.Message);
            }

        }
    }
}
