/*
 * Edits a formula's constant-temperature mixing parameters: P, I, D and the rotating speed limits.
 * Load copies the model passed to the constructor into text boxes. Save parses them back, writes
 * them into that model only once all pass, raises EndModifyFormulaConstantTemperatureParam with it
 * and closes with OK.
 */
using System;
using System.Windows.Forms;
using AutoScale.Model.AWS;

namespace AutoWeighingSystem.Forms
{
    /// <summary>
    /// 配方的恒温混炼参数（P、I、D、转速上下限）；确定后交给配方窗体保存
    /// </summary>
    public partial class frm_FormulaConstantTemperatureParam : frmTemplates.FrmTemp1
    {
        public delegate void PopEventArgs(ConstantTemperatureParamModel ctp);
        public event PopEventArgs EndModifyFormulaConstantTemperatureParam;

        ConstantTemperatureParamModel ctpModel;

        public frm_FormulaConstantTemperatureParam(ConstantTemperatureParamModel _ctpModel)
        {
            ctpModel = _ctpModel;
            InitializeComponent();
        }

        private void frm_FormulaConstantTemperatureParam_Load(object sender, EventArgs e)
        {
            this.Text = this.Text + " - " + ctpModel.FormulaCode;
            txtP.Text = ctpModel.P.ToString();
            txtI.Text = ctpModel.I.ToString();
            txtD.Text = ctpModel.D.ToString();
            txtMinRotatingSpeed.Text = ctpModel.MinRotatingSpeed.ToString();
            txtMaxRotatingSpeed.Text = ctpModel.MaxRotatingSpeed.ToString();
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            decimal p, i, d, min, max;
            // All five must parse as decimals, and min must not exceed max; for example, min 30
            // with max 20 fails, while min 20 with max 20 passes.
            if (!decimal.TryParse(txtP.Text.Trim(), out p) || !decimal.TryParse(txtI.Text.Trim(), out i) || !decimal.TryParse(txtD.Text.Trim(), out d)
                || !decimal.TryParse(txtMinRotatingSpeed.Text.Trim(), out min) || !decimal.TryParse(txtMaxRotatingSpeed.Text.Trim(), out max) || min > max)
            {
                MessageBox.Show(lblMinRotatingSpeed.Text + " <= " + lblMaxRotatingSpeed.Text);
                return;
            }
            // The model is changed only after every check passes, so a rejected entry leaves it as
            // loaded.
            ctpModel.P = p;
            ctpModel.I = i;
            ctpModel.D = d;
            ctpModel.MinRotatingSpeed = min;
            ctpModel.MaxRotatingSpeed = max;
            if (EndModifyFormulaConstantTemperatureParam != null)
                EndModifyFormulaConstantTemperatureParam(ctpModel);
            this.DialogResult = DialogResult.OK;
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
