/*
 * A menu bar for the weighing application. Most items open a modal dialog. Other items raise
 * AfterMenuClick with a string code so the hosting window can react, and several handlers branch
 * on Common.Mtd.CommType ("0", "1" or "2"). The host calls MenuLoad, which first stores an access
 * level in the Tag of each top-level and second-level menu item, read from the menu-level table.
 * It then enables items by comparing those tags with Common.Mtd.UserLevel. Login and logout run
 * that rights check again. Language items merge a resource dictionary and raise ChangeLang, and
 * Exit either shuts the application down directly or hands the exit to the host through MenuExit.
 */
using AutoWeighingSystem.Forms;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace AutoWeighingSystem.UserControls
{
    /// <summary>
    /// ucMenu.xaml 的交互逻辑
    /// </summary>
    public partial class ucMenu : UserControl
    {
        #region 委托

        /// <summary>
        /// MenuCode names what happened, such as "UserLogin", "MaterialAndBucket",
        /// "WoBatchChanged", "StartPacking" or "SystemConfig". obj carries the payload a child form
        /// passed up, or null.
        /// </summary>
        public delegate void ParamEventArgs(string MenuCode, object obj);
        public event ParamEventArgs AfterMenuClick;

        /// <summary>
        /// Raised after a language switch, with the new language code as MenuCode and a null obj.
        /// </summary>
        public event ParamEventArgs ChangeLang;

        /// <summary>
        /// Lets the host supply the parameters for the working-parameter dialog. It is consulted
        /// only when CommType is "1".
        /// </summary>
        public delegate Model.WinLoadParamter WinLoadParamEventArgs(string MenuCode, object obj);
        public event WinLoadParamEventArgs WinLoadParam;

        /// <summary>
        /// Raised with null when Exit is chosen under CommType "1" or "2". In those modes this
        /// control never shuts the application down itself, so the subscriber must do it.
        /// </summary>
        public delegate void MenuExitEventArgs(object obj);
        public event MenuExitEventArgs MenuExit;

        #endregion

        public ucMenu()
        {
            InitializeComponent();
        }

        private void mMaterials_Click(object sender, RoutedEventArgs e)
        {
            frm_Materials frm = new frm_Materials();
            frm.ShowDialog();
        }

        private void mMaterialAndBucket_Click(object sender, RoutedEventArgs e)
        {
            frm_MaterialAndTanks frm = new frm_MaterialAndTanks();
            frm.ShowDialog();
        }

        private void mFormula_Click(object sender, RoutedEventArgs e)
        {
            frm_Formula frm = new frm_Formula();
            frm.ShowDialog();
        }

        private void mFormulaGroup_Click(object sender, RoutedEventArgs e)
        {
            frm_FormulaGroup frm = new frm_FormulaGroup();
            frm.ShowDialog();
        }

        private void mGroup_Click(object sender, RoutedEventArgs e)
        {
            frm_Groups frm = new frm_Groups();
            frm.ShowDialog();
        }

        private void mShift_Click(object sender, RoutedEventArgs e)
        {
            frm_Shifts frm = new frm_Shifts();
            frm.ShowDialog();
        }

        private void mLogin_Click(object sender, RoutedEventArgs e)
        {
            UserAuthority.FormsStyle2.frm_Login frm = new UserAuthority.FormsStyle2.frm_Login();
            // The login form is a Windows Forms dialog, so its result is compared with
            // DialogResult.OK. Rights are rebound and the host is notified only on a successful
            // login.
            if (frm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                bindUserRights();
                if (AfterMenuClick != null) AfterMenuClick("UserLogin", null);
            }
        }

        private void mLogout_Click(object sender, RoutedEventArgs e)
        {
            // Level 0 disables every item whose tag is above 0. Items with no row in the
            // menu-level table keep the default tag "0" and so stay enabled. The host gets the
            // same "UserLogin" code as after a login so it can refresh.
            Common.Mtd.UserLevel = 0;
            Common.Mtd.UserName = string.Empty;
            bindUserRights();
            if (AfterMenuClick != null) AfterMenuClick("UserLogin", null);
        }

        /// <summary>
        /// 关闭软件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mExit_Click(object sender, RoutedEventArgs e)
        {
            // Under "0", Exit is refused while runningState is anything other than IDLE or Error.
            // If it is allowed, the user must answer Yes to the confirmation before Shutdown runs.
            // For any CommType other than "0", "1" or "2", this handler does nothing.
            if (Common.Mtd.CommType == "0")
            {
                #region PLC程序代码
                if (AutoWeighingSystem.Business.Common.SystemClass.RealTimeValue.runningState != AutoWeighingSystem.Business.PropertyUI.RunningState.IDLE
                    && AutoWeighingSystem.Business.Common.SystemClass.RealTimeValue.runningState != AutoWeighingSystem.Business.PropertyUI.RunningState.Error)
                {
                    MessageBox.Show(Application.Current.FindResource("A602").ToString());
                    return;
                }
                MessageBoxResult result = MessageBox.Show(Application.Current.FindResource("A603").ToString() + "?"
                    , Application.Current.FindResource("A601").ToString(), MessageBoxButton.YesNo, MessageBoxImage.Question);
                if (result != MessageBoxResult.Yes)
                {
                    return;
                }
                Application.Current.Shutdown();
                #endregion
            }
            else if (Common.Mtd.CommType == "1")
            {
                #region ModbusTCP
                if (MenuExit != null)
                {
                    MenuExit(null);
                }
                #endregion
            }
            else if (Common.Mtd.CommType == "2")
            {
                #region 三菱PLC
                if (MenuExit != null)
                {
                    MenuExit(null);
                }
                #endregion
            }
        }

        private void mBarcode_Click(object sender, RoutedEventArgs e)
        {
            frm_MaterialBarcode frm = new frm_MaterialBarcode();
            frm.ShowDialog();
        }

        private void mBucketStock_Click(object sender, RoutedEventArgs e)
        {
            frm_BucketStockAdjust frm = new frm_BucketStockAdjust();
            // The handler is attached before ShowDialog, so stock changes made while the modal
            // form is open reach the host as "MaterialAndBucket". The same pattern is used for the
            // stock-add form below.
            frm.FinishStockAdjust += new frm_BucketStockAdjust.ParamEventArgs(() => {
                if (AfterMenuClick != null) AfterMenuClick("MaterialAndBucket", null);
            });
            frm.ShowDialog();
        }

        private void mBucketStockAdd_Click(object sender, RoutedEventArgs e)
        {
            frm_TankStorageAdd frm = new frm_TankStorageAdd();
            frm.FinishStockAdd += new frm_TankStorageAdd.ParamEventArgs(() => {
                if (AfterMenuClick != null) AfterMenuClick("MaterialAndBucket", null);
            });
            frm.ShowDialog();
        }

        private void mWorkOrder_Click(object sender, RoutedEventArgs e)
        {
            frm_WorkOrder frm = new frm_WorkOrder();
            // Both work-order events are forwarded with the work-order payload w, under different
            // codes, so the host can tell a batch-target change from a packing start.
            frm.ChangeTargetBatch += new frm_WorkOrder.PopEventArgs2((w) => {
                if (AfterMenuClick != null) AfterMenuClick("WoBatchChanged", w);
            });
            frm.StartPacking += new frm_WorkOrder.PopEventArgs2((w) => 
            {
                if (AfterMenuClick != null) AfterMenuClick("StartPacking", w);
            });
            frm.ShowDialog();
        }

        private void mFinishWorkOrder_Click(object sender, RoutedEventArgs e)
        {

        }

        private void mMultiTankChoice_Click(object sender, RoutedEventArgs e)
        {
            frm_MultiTankChoice frm = new frm_MultiTankChoice();
            frm.AfterModify += new frm_MultiTankChoice.ParamEventArgs(()=> {
                if (AfterMenuClick != null) AfterMenuClick("TankNoChanged", null);
            });
            frm.ShowDialog();
        }

        private void mWorkingParameterModify_Click(object sender, RoutedEventArgs e)
        {
            frm_WorkingParameterModify frm;
            // Only under CommType "1" is the host asked for parameters. If nobody subscribes to
            // WinLoadParam, or under any other comm type, the parameterless constructor is used.
            if (Common.Mtd.CommType == "1")
            {
                if (WinLoadParam != null)
                {
                    Model.WinLoadParamter p = WinLoadParam("WorkingParameterChanged", null);
                    frm = new frm_WorkingParameterModify(p);
                }
                else
                {
                    frm = new frm_WorkingParameterModify();
                }
            }
            else
            {
                frm = new frm_WorkingParameterModify();
            }
            // Whatever the dialog reports in s is passed to the host unchanged under
            // "WorkingParameterChanged".
            frm.AfterModify += new frm_WorkingParameterModify.ParamEventArgs((s) => {
                if (AfterMenuClick != null) AfterMenuClick("WorkingParameterChanged", s);
            });
            frm.ShowDialog();
        }

        private void printBarcode_Click(object sender, RoutedEventArgs e)
        {
            frm_PrintBarcode frm = new frm_PrintBarcode();
            frm.ShowDialog();
        }

        private void mRptBatch_Click(object sender, RoutedEventArgs e)
        {
            // A failure while building or showing this report shows ex.ToString(), which includes
            // the stack trace, whereas mFactoryParaConf2 shows only ex.Message.
            try
            {
                frm_Rpt_WorkOrderBatch frm = new frm_Rpt_WorkOrderBatch();
                frm.ShowDialog();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        private void mWeighingRecord_Click(object sender, RoutedEventArgs e)
        {
            frm_Rpt_WeighingRecord frm = new frm_Rpt_WeighingRecord();
            frm.ShowDialog();
        }

        private void mErrorRecord_Click(object sender, RoutedEventArgs e)
        {
            frm_Rpt_ErrorLog frm = new frm_Rpt_ErrorLog();
            frm.ShowDialog();
        }

        private void mMaterialConsumption_Click(object sender, RoutedEventArgs e)
        {
            frm_Rpt_MaterialConsumption frm = new frm_Rpt_MaterialConsumption();
            frm.ShowDialog();
        }

        private void mMaterialStoring_Click(object sender, RoutedEventArgs e)
        {
            frm_Rpt_MaterialStoring frm = new frm_Rpt_MaterialStoring();
            frm.ShowDialog();
        }

        private void mWeighingRecheckRecord_Click(object sender, RoutedEventArgs e)
        {
            frm_Rpt_WeighingRecheckRecord frm = new frm_Rpt_WeighingRecheckRecord();
            frm.ShowDialog();
        }

        private void mBatchCurveGraph_Click(object sender, RoutedEventArgs e)
        {
            frm_BatchCurveGraph frm = new frm_BatchCurveGraph();
            frm.ShowDialog();
        }

        private void mBatchCurveComparison_Click(object sender, RoutedEventArgs e)
        {

        }

        private void mFractionalWeighingRecord_Click(object sender, RoutedEventArgs e)
        {
            frm_Rpt_FractionalWeighingRecord frm = new frm_Rpt_FractionalWeighingRecord();
            frm.ShowDialog();
        }

        private void mBucketStockAdjustRecord_Click(object sender, RoutedEventArgs e)
        {

        }

        private void mWeighingBarcode_Click(object sender, RoutedEventArgs e)
        {

        }

        private void mInventory_Click(object sender, RoutedEventArgs e)
        {

        }
        private void mRptDataAlanyse_Click(object sender, RoutedEventArgs e)
        {
            frm_Rpt_DataAnalyse frm = new frm_Rpt_DataAnalyse();
            frm.ShowDialog();
        }

        private void mTRSDataRecord_Click(object sender, RoutedEventArgs e)
        {
            frm_Rpt_TRSDataRecord frm = new frm_Rpt_TRSDataRecord();
            frm.ShowDialog();
        }

        private void mWeighingParaConf_Click(object sender, RoutedEventArgs e)
        {
            // Under "0" the configuration form opens locally. Under "1" and "2" the host handles
            // it via "SystemConfig", and any other value does nothing.
            if (Common.Mtd.CommType == "0")
            {
                frm_SystemConfig frm = new frm_SystemConfig();
                frm.ShowDialog();
            }
            else if (Common.Mtd.CommType == "1")
            {
                if (AfterMenuClick != null) AfterMenuClick("SystemConfig", null);
            }
            else if (Common.Mtd.CommType == "2")
            {
                if (AfterMenuClick != null) AfterMenuClick("SystemConfig", null);
            }
        }

        private void mBlowdownParaConf_Click(object sender, RoutedEventArgs e)
        {
            // This follows the same split as the weighing-parameter item, using the
            // "SystemConfig2" code.
            if (Common.Mtd.CommType == "0")
            {
                frm_SystemConfig2 frm = new frm_SystemConfig2();
                frm.ShowDialog();
            }
            else if (Common.Mtd.CommType == "1")
            {
                if (AfterMenuClick != null) AfterMenuClick("SystemConfig2", null);
            }
            else if (Common.Mtd.CommType == "2")
            {
                if (AfterMenuClick != null) AfterMenuClick("SystemConfig2", null);
            }
        }

        private void mScaleCalibration_Click(object sender, RoutedEventArgs e)
        {
            // The two separate ifs cannot both fire, because CommType holds one value. Under "0"
            // nothing happens, and MenuLoad removes this item in that mode anyway.
            if (Common.Mtd.CommType == "1")
            {
                if (AfterMenuClick != null) AfterMenuClick("ScaleCalibration", null);
            }
            if (Common.Mtd.CommType == "2")
            {
                if (AfterMenuClick != null) AfterMenuClick("ScaleCalibration", null);
            }
        }

        private void mFactoryParaConf_Click(object sender, RoutedEventArgs e)
        {
            // This follows the same split as the weighing-parameter item, using the
            // "FactoryConfig" code. MenuLoad collapses this item regardless of mode.
            if (Common.Mtd.CommType == "0")
            {
                frm_FactoryConfig frm = new frm_FactoryConfig();
                frm.ShowDialog();
            }
            else if (Common.Mtd.CommType == "1")
            {
                if (AfterMenuClick != null) AfterMenuClick("FactoryConfig", null);
            }
            else if (Common.Mtd.CommType == "2")
            {
                if (AfterMenuClick != null) AfterMenuClick("FactoryConfig", null);
            }
        }

        private void mFactoryParaConf2_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                frm_FactoryConfig2 frm = new frm_FactoryConfig2();
                frm.ShowDialog();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void mPassword_Click(object sender, RoutedEventArgs e)
        {
            UserAuthority.FormsStyle2.frm_UserChangePassword frm = new UserAuthority.FormsStyle2.frm_UserChangePassword();
            frm.ShowDialog();
        }

        private void mLangCN_Click(object sender, RoutedEventArgs e)
        {
            // All language items share this handler. The culture name comes from the clicked
            // item's Tag, so every language item needs a Tag holding a valid culture name.
            Common.Mtd.Language = ((MenuItem)sender).Tag.ToString();
            foreach (MenuItem mi in mLanguage.Items)
            {
                mi.IsChecked = false;
                // Only the item whose Tag equals the new language ends up checked.
                mi.IsChecked = mi.Tag.ToString() == Common.Mtd.Language;
            }
            // A Tag of "en-US", for example, would load "Resources/Resources.en-US.xaml".
            var uri = string.Format("Resources/Resources.{0}.xaml", Common.Mtd.Language);
            // The dictionary is appended rather than swapped in. Resource lookup prefers later
            // merged dictionaries, so the newest language wins, and the collection grows with
            // every switch.
            Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary()
            {
                Source = new Uri(uri, UriKind.RelativeOrAbsolute)
            });
            // The CultureInfo constructor throws for an unknown culture name. Nothing here catches
            // it, so the exception propagates out of the click handler.
            System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(Common.Mtd.Language);
            if (ChangeLang != null) ChangeLang(Common.Mtd.Language, null);
        }

        private void mTanksAndChannel_Click(object sender, RoutedEventArgs e)
        {
            frm_TanksConfig frm = new frm_TanksConfig();
            frm.ShowDialog();
        }

        /// <summary>
        /// 备份还原
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mPCDataBackRestore_Click(object sender, RoutedEventArgs e)
        {
            // The backup/restore form is a Windows Forms form and receives the current language
            // code.
            System.Windows.Forms.Form frm = new DataBackupRestore.PCDataBackRestore(Common.Mtd.Language);
            frm.ShowDialog();
        }

        /// <summary>
        /// 数据清除
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mPCDataClear_Click(object sender, RoutedEventArgs e)
        {
            // The data-clear form is also a Windows Forms form and receives the current language
            // code.
            System.Windows.Forms.Form frm = new DBDataClear.DBDataClear(Common.Mtd.Language);
            frm.ShowDialog();
        }

        private void mReportColumnNameConfiguration_Click(object sender, RoutedEventArgs e)
        {
            frm_ReportView frm = new frm_ReportView();
            frm.ShowDialog();
        }

        private void mHelixFillRun_Click(object sender, RoutedEventArgs e)
        {
            // This item and the suction setting below are only forwarded to the host.
            // SetHelixVisible may remove both.
            if (AfterMenuClick != null) AfterMenuClick("HelixFillRun", null);
        }

        private void musSuctionSetting_Click(object sender, RoutedEventArgs e)
        {
            if (AfterMenuClick != null) AfterMenuClick("SuctionSetting", null);
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Checks the language item that matches the stored language when the control first
                // loads.
                foreach (MenuItem mi in mLanguage.Items)
                {
                    mi.IsChecked = mi.Tag.ToString() == Common.Mtd.Language;
                }

                Assembly asm = Assembly.GetExecutingAssembly();
                AssemblyCompanyAttribute companyAttribute = (AssemblyCompanyAttribute)Attribute.GetCustomAttribute(asm, typeof(AssemblyCompanyAttribute));

                // Builds "Ver. {version}[{last write date of the assembly file, as yyyyMMdd}]
                // {company}". The company is left blank when it is "Microsoft". If the assembly
                // has no company attribute, the null access throws, and the message is shown
                // instead of the version.
                AppVer.Text = string.Format("Ver. {0}[{1}] {2}",
                    asm.GetName().Version.ToString(),
                    System.IO.File.GetLastWriteTime(this.GetType().Assembly.Location).ToString("yyyyMMdd"),
                    companyAttribute.Company == "Microsoft" ? string.Empty : companyAttribute.Company);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        #region 自定义内部方法

        /// <summary>
        /// bindMenuLevel must run before bindUserRights, because the rights check parses the Tags
        /// that bindMenuLevel writes. The removals below take items out of the menu for the
        /// lifetime of this control, so re-login cannot bring them back.
        /// </summary>
        public void MenuLoad()
        {
            try
            {
                bindMenuLevel();
                bindUserRights();

                // The fractional weighing report is kept only for MachineType 3. The recheck
                // report is dropped for MachineType 0 or 1.
                if (Common.Mtd.MachineType != 3 && MRpt.Items.Contains(mFractionalWeighingRecord))
                {
                    MRpt.Items.Remove(mFractionalWeighingRecord);
                }

                if (Common.Mtd.MachineType <= 1 && MRpt.Items.Contains(mWeighingRecheckRecord))
                {
                    MRpt.Items.Remove(mWeighingRecheckRecord);
                }

                // Scale calibration has no handling under CommType "0", so the item is removed
                // there.
                if (Common.Mtd.CommType == "0")
                {
                    MSys.Items.Remove(mScaleCalibration);
                }

                // Exactly one of the barcode item and the stock-add item survives. Fool-proofing
                // keeps barcode entry and drops the stock-add item, and otherwise the reverse.
                if (Common.Mtd.FoolProofing)
                {
                    MMaterial.Items.Remove(mBucketStockAdd);
                }
                else
                {
                    MMaterial.Items.Remove(mBarcode);
                }

                // These two items are collapsed rather than removed. Their level tags are still
                // set, but the user never sees them.
                mTanksAndChannel.Visibility = Visibility.Collapsed;
                mFactoryParaConf.Visibility = Visibility.Collapsed;
                SetHelixVisible();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// 绑定用户权限
        /// </summary>
        private void bindUserRights()
        {
            try
            {
                // A top-level item with a null Tag ends the whole method, so later top-level items
                // keep their previous enabled state. Non-numeric tags make int.Parse throw, and
                // the exception is caught below after part of the menu has been updated.
                foreach (MenuItem mi in mRoot.Items)
                {
                    if (mi.Tag == null)
                        return;
                    // An item is enabled when its level is at most the user's. For example, tag
                    // "3" with UserLevel 2 disables the item, and with UserLevel 3 or higher
                    // enables it.
                    mi.IsEnabled = int.Parse(mi.Tag.ToString()) <= Common.Mtd.UserLevel;

                    foreach (object obj in mi.Items)
                    {
                        // Separators and other non-MenuItem children have no level tag and are
                        // skipped.
                        if (obj.GetType() != typeof(MenuItem))
                            continue;

                        MenuItem subMi = (MenuItem)obj;
                        subMi.IsEnabled = int.Parse(subMi.Tag.ToString()) <= Common.Mtd.UserLevel;
                        // A level-9 sub-item is hidden, not merely disabled, for every user below
                        // level 9.
                        if (int.Parse(subMi.Tag.ToString()) == 9)
                        {
                            subMi.Visibility = Common.Mtd.UserLevel == 9 ? Visibility.Visible : Visibility.Collapsed;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// 绑定菜单权限
        /// </summary>
        private void bindMenuLevel()
        {
            try
            {
                // The table is expected to have MenuName and LevelID columns, which GetMenuTag
                // filters and reads. Every item is tagged, and an unmatched name gets "0".
                AutoScale.BLL.AWS.B_MainForm b = new AutoScale.BLL.AWS.B_MainForm();
                System.Data.DataTable dt = b.GetMenuLevel();

                System.Data.DataView dv = new System.Data.DataView(dt);

                foreach (MenuItem mi in mRoot.Items)
                {
                    mi.Tag = GetMenuTag(dv, mi.Name);

                    foreach (object obj in mi.Items)
                    {
                        if (obj.GetType() != typeof(MenuItem))
                            continue;

                        MenuItem subMi = (MenuItem)obj;
                        subMi.Tag = GetMenuTag(dv, subMi.Name);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private string GetMenuTag(System.Data.DataView dv, string MenuName)
        {
            string strReturn = "0";
            try
            {
                // Single quotes are doubled to escape them in the DataView filter syntax, so a
                // name a'b becomes MenuName='a''b'. A null name matches an empty MenuName. The
                // same DataView is refiltered on every call, and only the first matching row's
                // LevelID is used.
                dv.RowFilter = "MenuName='" + (MenuName ?? string.Empty).Replace("'", "''") + "'";
                if (dv.Count > 0)
                    strReturn = dv[0]["LevelID"].ToString();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            return strReturn;
        }

        #endregion

        /// <summary>
        /// 打开开始菜单
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void AppVer_MouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Right-clicking the version text sends a left Windows key press followed by its
            // release, which opens the Start menu. Sending the release keeps the key from staying
            // logically held down.
            AutoWeighingSystem.Forms.Classes.Class1.KeyboardSend.KeyDown(System.Windows.Forms.Keys.LWin);
            AutoWeighingSystem.Forms.Classes.Class1.KeyboardSend.KeyUp(System.Windows.Forms.Keys.LWin);
        }

        /// <summary>
        /// 设置加料机是否频显
        /// </summary>
        private void SetHelixVisible()
        {
            try
            {
                // The items are kept only when the FanSupplySystem setting is exactly "Y",
                // case-sensitive. If the key is missing, the indexer returns null and ToString
                // throws. The message is shown and both items stay in the menu.
                bool isShow = System.Configuration.ConfigurationManager.AppSettings["FanSupplySystem"].ToString() == "Y";
                if (!isShow)
                {
                    MSys.Items.Remove(mHelixFillRun);
                    MSys.Items.Remove(musSuctionSetting);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
    }
}
