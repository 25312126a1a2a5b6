/*
 * Builds the main menu and user/version header through the UserAuthority library, then relays its
 * callbacks outward. GenerateMenu registers MenuClickDelegEvent3 and deleg1 with a B_Api instance
 * and builds the authority-filtered menu into mRoot, which Loaded and _changeLanguage then
 * re-label. Menu clicks go from the library through MenuClickDelegEvent3 to MenuClickDeleg, while
 * deleg1 rewrites LoginUser through CurrentUser. Every library call sits behind a design-mode
 * check.
 */
using AutoWeighingSystem.Forms;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Threading;

namespace AutoWeighingSystem.UserControls
{
    /// <summary>
    /// ucMenu3.xaml 的交互逻辑
    /// </summary>
    public partial class ucMenu3 : UserControl
    {
        public delegate void MenuClickDelegType(string MenuNo, List<UserAuthority.Model.AuthModel> ListAuth);
        public event MenuClickDelegType MenuClickDeleg;
        public delegate void ParamEventArgs(string MenuCode);
        public event ParamEventArgs AfterMenuClick;
        public event ParamEventArgs ChangeLang;

        public ucMenu3()
        {
            InitializeComponent();
        }


        public void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            GenerateMenu();//生成主菜单
            // In the designer the library is skipped so the control can still render.
            if (!DesignerProperties.GetIsInDesignMode(this))
            {
                UserAuthority.BLL.B_Api authority = new UserAuthority.BLL.B_Api();
                authority.MenuSetLanguage(ref mRoot);
            }
            AppVer.Text = string.Format("v:{0}[{1}]", Assembly.GetExecutingAssembly().GetName().Version.ToString(), File.GetLastWriteTime(this.GetType().Assembly.Location).ToString("yyyyMMdd"));
            // Falls back to a fixed default label when no UserName resource exists.
            string Nickname = Application.Current.TryFindResource("UserName") != null ? Application.Current.TryFindResource("UserName").ToString() : "当前用户";
            LoginUser.Text = Nickname;
        }



        /// <summary>
        /// wpf菜单再次加载   
        /// </summary>
        public void MenuLoad()
        {
            // The handler ignores sender and args, so nulls are fine; menu, labels and header are
            // all rebuilt.
            UserControl_Loaded(null, null);
        }

        #region  分离出权限事件  20190114


        /// <summary>
        /// 菜单点击绑定代理
        /// </summary>
        private void _deleg1(string[] p)
        {

        }


        /// <summary>
        /// 生成菜单
        /// </summary>
        public void GenerateMenu()
        {
            try
            {
                // Set before the B_Api calls below so they run with the app's current language.
                UserAuthority.Common.Mtd.Language = Common.Mtd.Language;//语言绑定
                if (!DesignerProperties.GetIsInDesignMode(this))
                {
                    UserAuthority.BLL.B_Api authority = new UserAuthority.BLL.B_Api();
                    authority.SetMenuClickDelegentEvent(MenuClickDelegEvent3);
                    authority.GenerateMenu(ref mRoot);//生成菜单
                    authority.SetAuthorityWPFMenu();//设置WPF菜单
                    // Both the form check and init callbacks route to deleg1, so either one
                    // refreshes the user label.
                    authority.SetFormAuthCheckDelegentEvent(deleg1);
                    authority.SetFormAuthInitDelegentEvent(deleg1);
                }
            }
            catch (Exception e)
            {
                // Errors are shown, not rethrown, so Loaded still goes on to set the header text.
                MessageBox.Show(e.ToString());
            }
        }



        /// <summary>
        /// 用户变化等事件调用   20190514
        /// </summary>
        /// <param name="p"></param>
        private void deleg1(string[] p)
        {
            string Nickname = Application.Current.TryFindResource("UserName") != null ? Application.Current.TryFindResource("UserName").ToString() : "当前用户";
            // With an empty UserNickName only the resource text shows; otherwise the two are
            // joined with no separator, e.g. "User:" and "Admin" give "User:Admin".
            CurrentUser = UserAuthority.Common.Mtd.UserNickName == "" ? Nickname : Nickname + UserAuthority.Common.Mtd.UserNickName;
        }
        #endregion

        /// <summary>
        /// 语言变更
        /// </summary>
        public void _changeLanguage(string pLan)
        {
            Common.Mtd.Language = pLan;
            // For pLan "en" this gives "Resources/Resources.en.xaml".
            string uriPath = string.Format("Resources/Resources.{0}.xaml", pLan);
            // WPF searches later merged dictionaries first, so the new one overrides keys of
            // earlier ones.
            Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary() { Source = new Uri(uriPath, UriKind.RelativeOrAbsolute) });
            if (ChangeLang != null)
                ChangeLang("");
            if (!DesignerProperties.GetIsInDesignMode(this))
            {

                UserAuthority.BLL.B_Api authority = new UserAuthority.BLL.B_Api();
                authority.MenuSetLanguage(ref mRoot);
                // The argument is unused; this re-reads UserName from the newly merged dictionary.
                deleg1(null);
            }
        }




        #region 权限相关代理事件
        private void MenuClickDelegEvent3(string pMenuNo, List<UserAuthority.Model.AuthModel> pListAuth)
        {
            // Null when nobody has subscribed.
            if (MenuClickDeleg != null)
            {
                MenuClickDeleg(pMenuNo, pListAuth);
            }
        }

        /// <summary>
        /// 设置用户名
        /// </summary>
        public string CurrentUser
        {
            // Write-only; assignments go straight to the LoginUser text.
            set { LoginUser.Text = value; }
        }
        #endregion
        /// <summary>
        /// 出现系统应用窗口。
        /// </summary>
        private void AppVer_MouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Right-click on the version text calls KeyDown then KeyUp with Keys.LWin, a
            // press-and-release pair.
            AutoWeighingSystem.Forms.Classes.Class1.KeyboardSend.KeyDown(System.Windows.Forms.Keys.LWin);
            AutoWeighingSystem.Forms.Classes.Class1.KeyboardSend.KeyUp(System.Windows.Forms.Keys.LWin);
        }
    }
}
