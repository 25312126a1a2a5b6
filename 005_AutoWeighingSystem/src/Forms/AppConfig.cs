/*
 * Lists the appSettings entries of the program's own config file in a grid with a read-only key
 * column, and writes edited values back on 存档. BindConfig fills dt and accepts its changes, so the
 * save handler can pick out edited rows by their Modified state, write them, and log old and new
 * values through the base form before reloading.
 */
using System;
using System.Configuration;
using System.Data;
using System.Windows.Forms;

namespace Common
{
    /// <summary>
    /// 系统程序参数配置：编辑程序配置文件（App.config）的 appSettings，重新启动程序后生效
    /// </summary>
    public partial class AppConfig : AutoWeighingSystem.Forms.frmTemplates.FrmTemp1
    {
        DataTable dt = new DataTable();

        public AppConfig()
        {
            InitializeComponent();
        }

        private void AppConfig_Load(object sender, EventArgs e)
        {
            BindConfig();
        }

        private void BindConfig()
        {
            try
            {
                Configuration config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
                dt = new DataTable();
                dt.Columns.Add("ConfigKey");
                dt.Columns.Add("ConfigValue");
                foreach (KeyValueConfigurationElement kv in config.AppSettings.Settings)
                {
                    dt.Rows.Add(kv.Key, kv.Value);
                }
                // All rows become Unchanged, so at save time only edited rows are Modified, and
                // their Original version still holds the loaded value.
                dt.AcceptChanges();
                dgvConfig.AutoGenerateColumns = false;
                dgvConfig.DataSource = dt;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void tsmiSave_Click(object sender, EventArgs e)
        {
            try
            {
                // These three calls commit a cell still being edited into dt; otherwise the last
                // typed value would be skipped.
                this.Validate();
                dgvConfig.EndEdit();
                this.BindingContext[dt].EndCurrentEdit();
                Configuration config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
                foreach (DataRow dr in dt.Rows)
                {
                    if (dr.RowState != DataRowState.Modified) continue;
                    // Keys cannot be edited or added, so each key names an entry that existed when
                    // the table was loaded.
                    config.AppSettings.Settings[dr["ConfigKey"].ToString()].Value = dr["ConfigValue"].ToString();
                    AutoScale.Model.OperationLog log = new AutoScale.Model.OperationLog();
                    log.Field = dr["ConfigKey"].ToString();
                    log.OldValve = dr["ConfigValue", DataRowVersion.Original].ToString();
                    log.NewValue = dr["ConfigValue"].ToString();
                    listOper.Add(log);
                }
                // Modified mode writes only changed settings; RefreshSection makes later
                // AppSettings reads see the new values.
                config.Save(ConfigurationSaveMode.Modified);
                ConfigurationManager.RefreshSection("appSettings");
                if (listOper.Count > 0)
                    AddOperationLogs(this.Text, "W1230", this.Text, listOper);
                // Reloading resets every row to Unchanged, so saved edits are not written or
                // logged again.
                BindConfig();
                DataRow[] rows = dtLang.Select("ControlName='W0140'");
                MessageBox.Show(rows.Length > 0 ? rows[0]["ControlText"].ToString() : "执行成功");
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
    }
}
