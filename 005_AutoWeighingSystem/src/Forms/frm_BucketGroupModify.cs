/*
 * Dialog that edits a bucket group number. It shows the current value, and on Save it hands the
 * trimmed text to the FinishModify handler, which does the storing, then closes with OK.
 */
using System;
using System.Windows.Forms;

namespace AutoWeighingSystem.Forms
{
    /// <summary>
    /// 输入料桶的新组号；保存由料桶窗体在 FinishModify 中完成
    /// </summary>
    public partial class frm_BucketGroupModify : frmTemplates.FrmTemp1
    {
        public delegate void PopEventArgs(string s);
        public event PopEventArgs FinishModify;

        string sid = string.Empty;
        string groupID = string.Empty;

        public frm_BucketGroupModify(string _sid, string _groupID)
        {
            sid = _sid;
            groupID = _groupID;
            InitializeComponent();
        }

        private void frm_BucketGroupModify_Load(object sender, EventArgs e)
        {
            txtBucketGroup.Text = groupID;
            // Selecting the whole text lets typing replace the old number at once.
            txtBucketGroup.SelectAll();
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            try
            {
                if (FinishModify != null)
                    FinishModify(txtBucketGroup.Text.Trim());
                // Reached only if the handler didn't throw; an exception keeps the dialog open and
                // shows its message.
                this.DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
