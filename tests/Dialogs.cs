using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace Tests
{
    /// <summary>
    /// 開いたモーダルダイアログを記録して（メッセージボックスは本文、他はフォームの型名）、
    /// answer の答え（既定は OK）で閉じる。
    /// </summary>
    sealed class Dialogs : IDisposable
    {
        public readonly List<string> Seen = new List<string>();
        readonly Timer timer = new Timer { Interval = 50 };
        readonly Func<Form, DialogResult> answer;

        public Dialogs(Func<Form, DialogResult> answer = null)
        {
            this.answer = answer ?? (form => DialogResult.OK);
            timer.Tick += (sender, e) =>
            {
                foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Modal && f.Visible).ToList())
                {
                    FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                    Seen.Add(text != null ? (string)text.GetValue(form) : form.GetType().Name);
                    form.DialogResult = this.answer(form);
                }
            };
            timer.Start();
        }

        public void Dispose()
        {
            timer.Dispose();
        }
    }
}
