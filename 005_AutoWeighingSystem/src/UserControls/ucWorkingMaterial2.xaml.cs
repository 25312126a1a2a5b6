/*
 * Exposes seven string dependency properties for bindings and sizes three header texts to fit
 * their content. SetFormat picks a wide or a narrow set of widths from the length of tb00's text.
 * It runs on load, after BindTitle fills the headers from application resources, and when tb01's
 * SourceUpdated event fires.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace AutoWeighingSystem.UserControls
{
    /// <summary>
    /// ucWorkingMaterial2.xaml 的交互逻辑
    /// </summary>
    public partial class ucWorkingMaterial2 : UserControl
    {
        public ucWorkingMaterial2()
        {
            InitializeComponent();
        }

        public string OldTankNo
        {
            get { return (string)GetValue(xOldTankNo); }
            set { SetValue(xOldTankNo, value); }
        }
        /// <summary>
        /// Registered without metadata, so the default is null and there is no change callback; the
        /// registered name matches the CLR property so XAML bindings can resolve it.
        /// </summary>
        public static readonly DependencyProperty xOldTankNo = DependencyProperty.Register("OldTankNo", typeof(string), typeof(ucWorkingMaterial2));

        public string OldMaterialNo
        {
            get { return (string)GetValue(xOldMaterialNo); }
            set { SetValue(xOldMaterialNo, value); }
        }
        public static readonly DependencyProperty xOldMaterialNo = DependencyProperty.Register("OldMaterialNo", typeof(string), typeof(ucWorkingMaterial2));

        public string OldStock
        {
            get { return (string)GetValue(xOldStock); }
            set { SetValue(xOldStock, value); }
        }
        public static readonly DependencyProperty xOldStock = DependencyProperty.Register("OldStock", typeof(string), typeof(ucWorkingMaterial2));

        public string TankNo
        {
            get { return (string)GetValue(xTankNo); }
            set { SetValue(xTankNo, value); }
        }
        public static readonly DependencyProperty xTankNo = DependencyProperty.Register("TankNo", typeof(string), typeof(ucWorkingMaterial2));

        public string MaterialNo
        {
            get { return (string)GetValue(xMaterialNo); }
            set { SetValue(xMaterialNo, value); }
        }
        public static readonly DependencyProperty xMaterialNo = DependencyProperty.Register("MaterialNo", typeof(string), typeof(ucWorkingMaterial2));

        public string Stock
        {
            get { return (string)GetValue(xStock); }
            set { SetValue(xStock, value); }
        }
        public static readonly DependencyProperty xStock = DependencyProperty.Register("Stock", typeof(string), typeof(ucWorkingMaterial2));

        public string Barcode
        {
            get { return (string)GetValue(xBarcode); }
            set { SetValue(xBarcode, value); }
        }
        public static readonly DependencyProperty xBarcode = DependencyProperty.Register("Barcode", typeof(string), typeof(ucWorkingMaterial2));

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            SetFormat();
        }
        private void SetFormat()
        {
            // Example: a tb00 text of 3 or more characters widens the columns to 55, 138 and 80;
            // one of 2 or fewer characters keeps 50, 120 and 70.
            if (tb00.Text.Length > 2)
            {
                tb00.Width = 55;
                tb01.Width = 138;
                tb02.Width = 80;
            }
            else
            {
                tb00.Width = 50;
                tb01.Width = 120;
                tb02.Width = 70;
            }
        }
        public void BindTitle()
        {
            // FindResource throws if a key is missing; each found value becomes a header text
            // through ToString.
            tb00.Text = Application.Current.FindResource("TankNo").ToString();
            tb01.Text = Application.Current.FindResource("MaterialCode").ToString();
            tb02.Text = Application.Current.FindResource("Stock").ToString();
            // Sizing is redone because the widths depend on the new tb00 text.
            SetFormat();
        }

        /// <summary>
        /// Raised only for bindings with NotifyOnSourceUpdated set, when a value is pushed from the
        /// element back to its source; sizing is then redone from tb00's current text.
        /// </summary>
        private void tb01_SourceUpdated(object sender, DataTransferEventArgs e)
        {
            SetFormat();
        }
    }
}
