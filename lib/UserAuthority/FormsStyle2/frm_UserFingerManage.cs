/*
 * Lists every user with a column marking those who have a stored fingerprint, and lets the
 * operator enrol or delete the fingerprint of the selected row. LoadData rebuilds the grid from
 * B_Api on load and again after each successful change, so the marks follow what SetFinger wrote.
 * Both buttons act on the hidden UserID cell of the current row and do nothing when no row is
 * selected.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using UserAuthority.BLL;

namespace UserAuthority.FormsStyle2
{
    /// <summary>
    /// 用户指纹管理:为所选用户录入或删除指纹
    /// </summary>
    public partial class frm_UserFingerManage : Form
    {
        public frm_UserFingerManage()
        {
            InitializeComponent();
        }

        private void frm_UserFingerManage_Load(object sender, EventArgs e)
        {
            LoadData();
        }

        private void LoadData()
        {
            try
            {
                B_Api bll = new B_Api();
                DataTable dt = bll.GetUsers();
                // The password column is removed before binding so it never reaches the grid;
                // Remove throws if GetUsers returns no such column, and the catch then shows that
                // message and leaves the grid unbound.
                dt.Columns.Remove("Password");
                dt.Columns.Add("Finger");
                // IDs of users with a stored fingerprint; each row's Finger cell gets the enrolled
                // mark when its UserID is in this list and stays blank otherwise.
                var fingers = bll.GetFingerUsers().Rows.Cast<DataRow>().Select(dr => Convert.ToInt32(dr["UserID"])).ToList();
                foreach (DataRow dr in dt.Rows)
                {
                    dr["Finger"] = fingers.Contains(Convert.ToInt32(dr["UserID"])) ? "已录入" : "";
                }
                dgv.DataSource = dt;
                dgv.Columns["UserID"].Visible = false;
                dgv.Columns["UserName"].HeaderText = "用户名";
                dgv.Columns["NickName"].HeaderText = "昵称";
                dgv.Columns["Finger"].HeaderText = "指纹";
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void btnEnroll_Click(object sender, EventArgs e)
        {
            try
            {
                if (dgv.CurrentRow == null) return;
                byte[] finger = new FingerPrintReader.FingerReader().Capture();
                // A null capture is treated as no finger on the reader: the operator is prompted
                // and nothing is saved.
                if (finger == null)
                {
                    MessageBox.Show("请放置手指!");
                    return;
                }
                new B_Api().SetFinger(Convert.ToInt32(dgv.CurrentRow.Cells["UserID"].Value), finger);
                LoadData();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            try
            {
                if (dgv.CurrentRow == null) return;
                // This form deletes a fingerprint by sending null as the fingerprint data for the
                // selected user.
                new B_Api().SetFinger(Convert.ToInt32(dgv.CurrentRow.Cells["UserID"].Value), null);
                LoadData();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
    }
}
