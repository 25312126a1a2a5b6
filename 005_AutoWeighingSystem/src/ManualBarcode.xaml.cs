/*
 * Small window for typing a barcode by hand. Text is kept trimmed and upper-case while typing.
 * Enter sends non-empty text to manualBarcodeComplete, and F8 closes the window.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace AutoWeighingSystem
{
    public partial class ManualBarcode
    {
        /// <summary>
        /// Optional callback set by the opener; when it is null, Enter only selects the text.
        /// </summary>
        public ManualBarcodeComplete manualBarcodeComplete;
        public delegate void ManualBarcodeComplete(string s);

        public ManualBarcode()
        {
            InitializeComponent();

            // Focus goes to the box at once so typing or a scan lands there without a click.
            txtBarcode.Focus();
        }

        private void txtBarcode_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Trimming on every change removes spaces as they are typed, so "ab 1" cannot keep a
            // trailing space.
            this.txtBarcode.Text = this.txtBarcode.Text.Trim().ToUpper();

            // Assigning Text moves the caret, so it is put back at the end so typing can continue.
            this.txtBarcode.SelectionStart = this.txtBarcode.Text.Length;
        }

        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                switch (e.Key)
                {
                    case Key.Return:
                        {
                            if (!string.IsNullOrEmpty(txtBarcode.Text.Trim()))
                            {
                                if (manualBarcodeComplete != null)
                                {
                                    // Trim and ToUpper run again here, so the callback gets the
                                    // normalized value whatever the box holds.
                                    manualBarcodeComplete(txtBarcode.Text.Trim().ToUpper());
                                }

                                // Selecting all lets the next entry overwrite the sent barcode
                                // without clearing the box first.
                                txtBarcode.SelectAll();
                            }
                            break;
                        }
                    case Key.F8:
                        {
                            this.Close();
                            break;
                        }
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }

        }

    }
}
