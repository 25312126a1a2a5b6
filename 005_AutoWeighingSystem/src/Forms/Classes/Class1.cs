using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace AutoWeighingSystem.Forms.Classes
{
    public partial class Class1
    {
        /// <summary>
        /// 模拟键盘按键（ucMenu3/ucMenu 用来按下并放开 Windows 键，叫出系统开始菜单）
        /// </summary>
        public static class KeyboardSend
        {
            [DllImport("user32.dll")]
            private static extern void keybd_event(byte bVk, byte bScan, int dwFlags, int dwExtraInfo);

            private const int KEYEVENTF_EXTENDEDKEY = 0x0001;
            private const int KEYEVENTF_KEYUP = 0x0002;

            public static void KeyDown(Keys vKey)
            {
                keybd_event((byte)vKey, 0, KEYEVENTF_EXTENDEDKEY, 0);
            }

            public static void KeyUp(Keys vKey)
            {
                keybd_event((byte)vKey, 0, KEYEVENTF_EXTENDEDKEY | KEYEVENTF_KEYUP, 0);
            }
        }
    }
}
