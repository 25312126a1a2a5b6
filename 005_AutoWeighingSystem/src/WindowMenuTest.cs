/*
 * Test window built on BaseWindow that hosts Menu1 and buttons opening the user-authority forms.
 * Once rendered, it registers deleg1 as both the form-auth check and init delegate, loads the menu
 * and then calls Login. Menu clicks go through the base handler, and any exception is shown in a
 * message box. Language changes are forwarded to Menu1, and after-click codes are matched but left
 * without action.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace AutoWeighingSystem
{
    /// <summary>
    /// WindowMenuTest.xaml 的交互逻辑
    /// </summary>
    public partial class WindowMenuTest : BaseWindow
    {
        public WindowMenuTest()
        {
            InitializeComponent();
            
        }

        private void Menu1_ChangeLang(string MenuCode)
        {

        }

        /// <summary>
        /// Wraps the base handler so that a failure shows only the exception message instead of
        /// propagating out of the click.
        /// </summary>
        protected override void OnMenuClickEvent(string pMenuNo, System.Collections.Generic.List<UserAuthority.Model.AuthModel> pListAuth)
        {
            try
            {
                base.OnMenuClickEvent(pMenuNo, pListAuth);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        protected override void OnChangeLanguage(string LanguageCode)
        {
            Menu1._changeLanguage(LanguageCode);
        }

        /// <summary>
        /// Every listed code just breaks, and unlisted codes fall through the switch, so no menu
        /// code does anything here.
        /// </summary>
        protected override void OnMenuAfterMenuClick(string MenuCode, object obj)
        {
            switch (MenuCode)
            {
                case "MaterialAndBucket":
                    break;
                case "WoBatchChanged":
                    break;
                case "StartPacking":
                    break;
                case "TankNoChanged":
                    break;
                case "WorkingParameterChanged":
                    break;
                case "SystemConfig":
                    break;
                case "FactoryConfig":
                    break;

                case "HelixFillRun":
                    break;
                case "SuctionSetting":
                    break;
                case "SystemConfig2":
                    break;
                case "ScaleCalibration":
                    break;
            }
        }

        private void WindowRendered(object sender, EventArgs e)
        {
            // Returns early in the XAML designer, so the auth setup and login run only at runtime.
            if (DesignerProperties.GetIsInDesignMode(this)) return;
            try
            {
                UserAuthority.BLL.B_Api userAuth = new UserAuthority.BLL.B_Api();
                userAuth.SetFormAuthCheckDelegentEvent(new UserAuthority.DAL.D_Api.DelegEvent(deleg1));
                // The same deleg1 handler serves both the check and init events.
                userAuth.SetFormAuthInitDelegentEvent(new UserAuthority.DAL.D_Api.DelegEvent(deleg1));

                // The menu is loaded before Login is called on the same B_Api instance.
                Menu1.MenuLoad();
                userAuth.Login();
            }
            catch (Exception ex)
            {
                // Shows ex.ToString(), including the stack trace, unlike the menu handler, which
                // shows only Message.
                MessageBox.Show(ex.ToString());
            }
          
        }

        /// <summary>
        /// Receives the string array from the auth events and does nothing with it.
        /// </summary>
        private void deleg1(string[] p)
        {
            try
            {
            }
            catch
            {
                throw;
            }
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // ShowDialog is modal, so this window waits until the form closes.
            UserAuthority.FormsStyle2.frm_Init init = new UserAuthority.FormsStyle2.frm_Init();
            init.ShowDialog();
        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {

            UserAuthority.FormsStyle2.frm_User user = new UserAuthority.FormsStyle2.frm_User();
            user.ShowDialog();
        }

        private void Button_Click_2(object sender, RoutedEventArgs e)
        {
            UserAuthority.FormsStyle2.frm_GroupAuthUserWinform user = new UserAuthority.FormsStyle2.frm_GroupAuthUserWinform();
            user.ShowDialog();
        }

        private void Menu1_AfterMenuClick(string MenuCode)
        {
            
        }

        private void Button_Click_3(object sender, RoutedEventArgs e)
        {
            // A fresh B_Api with no delegates registered, unlike the instance set up in
            // WindowRendered.
            UserAuthority.BLL.B_Api userAuth = new UserAuthority.BLL.B_Api();
            userAuth.Login();
        }

        private void ccPLScale_ScaleClick(int ScaleNo)
        {
            // Echoes the clicked scale number.
            MessageBox.Show(ScaleNo.ToString());
        }
    }
}
