// Stand-in for the maker's utility library (Calvirix.Util), written for this project:
// the message boxes that the program calls.
using System;
using System.Windows.Forms;

namespace Calvirix.Util
{
    /// <summary>
    /// Shows the program's messages. Show is the one place a message box opens, so a test can
    /// put its own answer there.
    /// </summary>
    public static class Prog
    {
        public static Func<string, MessageBoxButtons, MessageBoxIcon, DialogResult> Show =
            (text, buttons, icon) => MessageBox.Show(text, Application.ProductName, buttons, icon);

        public static void AppException(Exception ex)
        {
            Show(ex.Message + Environment.NewLine + Environment.NewLine + ex.StackTrace, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        public static void Info(string message)
        {
            Show(message, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        public static void Warning(string message)
        {
            Show(message, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
    }

    /// <summary>
    /// Asks the user a yes/no question.
    /// </summary>
    public static class WinUtil
    {
        public static bool Confirm(string question)
        {
            return Prog.Show(question, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
        }
    }
}
