using System.Windows.Forms;

namespace TRS
{
    /// <summary>
    /// メッセージ表示
    /// </summary>
    static class Util
    {
        public static void ShowErrorMessage(string caption, string text)
        {
            MessageBox.Show(text, caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        public static DialogResult ShowQuestionMessage(string caption, string text)
        {
            return MessageBox.Show(text, caption, MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
        }
    }
}
