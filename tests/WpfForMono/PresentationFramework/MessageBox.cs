// Test-only stand-in for WPF's System.Windows.MessageBox under Mono: writes the text to the console and answers OK.
using System;

namespace System.Windows
{
    public enum MessageBoxResult { None = 0, OK = 1, Cancel = 2, Yes = 6, No = 7 }

    public enum MessageBoxButton { OK = 0, OKCancel = 1, YesNoCancel = 3, YesNo = 4 }

    public enum MessageBoxImage
    {
        /// <summary>
        /// Several names share a value, so Hand, Stop and Error are the same member (16), as are
        /// Exclamation and Warning, and Asterisk and Information.
        /// </summary>
        None = 0, Hand = 16, Stop = 16, Error = 16, Question = 32,
        Exclamation = 48, Warning = 48, Asterisk = 64, Information = 64
    }

    public static class MessageBox
    {
        public static MessageBoxResult Show(string messageBoxText)
        {
            Console.WriteLine(messageBoxText);
            return MessageBoxResult.OK;
        }

        /// <summary>
        /// The caption is written before the text. OK comes back for every button set, so a YesNo
        /// caller gets neither Yes nor No.
        /// </summary>
        public static MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button, MessageBoxImage icon)
        {
            Console.WriteLine(caption + ": " + messageBoxText);
            return MessageBoxResult.OK;
        }
    }
}
