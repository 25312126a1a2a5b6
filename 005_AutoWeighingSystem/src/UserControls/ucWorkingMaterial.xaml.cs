/*
 * Shows a header row above the former and current tank, material and stock values plus a barcode,
 * all held in plain string dependency properties without callbacks. Column widths depend on the
 * header text in tb00. For that reason SetFormat runs on load, after BindTitle fills the headers
 * from application resources, and whenever the source of tb01's binding is updated.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace AutoWeighingSystem.UserControls
{
    /// <summary>
    /// ucWorkingMaterial.xaml 的交互逻辑
    /// </summary>
    public partial class ucWorkingMaterial : UserControl
    {
        public ucWorkingMaterial()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The Old and current properties are independent: nothing here copies one set into the
        /// other, and each starts as null.
        /// </summary>
        public static readonly DependencyProperty xOldTankNo =
        DependencyProperty.Register("OldTankNo", typeof(string), typeof(ucWorkingMaterial));
        public string OldTankNo
        {
            set
            {
                SetValue(xOldTankNo, value);
            }
            get { return (string)GetValue(xOldTankNo); }
        }

        public static readonly DependencyProperty xOldMaterialNo =
        DependencyProperty.Register("OldMaterialNo", typeof(string), typeof(ucWorkingMaterial));
        public string OldMaterialNo
        {
            set
            {
                SetValue(xOldMaterialNo, value);
            }
            get { return (string)GetValue(xOldMaterialNo); }
        }

        public static readonly DependencyProperty xOldStock =
        DependencyProperty.Register("OldStock", typeof(string), typeof(ucWorkingMaterial));
        public string OldStock
        {
            set
            {
                SetValue(xOldStock, value);
            }
            get { return (string)GetValue(xOldStock); }
        }

        public static readonly DependencyProperty xTankNo =
        DependencyProperty.Register("TankNo", typeof(string), typeof(ucWorkingMaterial));
        public string TankNo
        {
            set
            {
                SetValue(xTankNo, value);
            }
            get { return (string)GetValue(xTankNo); }
        }

        public static readonly DependencyProperty xMaterialNo =
        DependencyProperty.Register("MaterialNo", typeof(string), typeof(ucWorkingMaterial));
        public string MaterialNo
        {
            set
            {
                SetValue(xMaterialNo, value);
            }
            get { return (string)GetValue(xMaterialNo); }
        }

        public static readonly DependencyProperty xStock =
        DependencyProperty.Register("Stock", typeof(string), typeof(ucWorkingMaterial));
        public string Stock
        {
            set
            {
                SetValue(xStock, value);
            }
            get { return (string)GetValue(xStock); }
        }

        public static readonly DependencyProperty xBarcode =
        DependencyProperty.Register("Barcode", typeof(string), typeof(ucWorkingMaterial));
        public string Barcode
        {
            set
            {
                SetValue(xBarcode, value);
            }
            get { return (string)GetValue(xBarcode); }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            SetFormat();
        }

        /// <summary>
        /// A tb00 header longer than two characters widens all three columns. A three-character
        /// header gives widths 55, 138 and 80, while a two-character one gives 50, 120 and 70. Only
        /// the length of tb00 is checked; the text lengths of tb01 and tb02 do not matter.
        /// </summary>
        private void SetFormat()
        {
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
            // FindResource throws if a key is missing, which would leave the later headers unset
            // and skip SetFormat.
            tb00.Text = Application.Current.FindResource("TankNo").ToString();
            tb01.Text = Application.Current.FindResource("MaterialCode").ToString();
            tb02.Text = Application.Current.FindResource("Stock").ToString();
            // Rerun here because the new tb00 text may cross the two-character threshold.
            SetFormat();
        }

        /// <summary>
        /// Reapplies the widths when the source of tb01's binding is updated; the widths still
        /// depend only on tb00.
        /// </summary>
        private void tb01_SourceUpdated(object sender, DataTransferEventArgs e)
        {
            SetFormat();
        }
    }
}
