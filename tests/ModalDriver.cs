using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace Lanvoza.Assistant.Tests
{
    /// <summary>
    /// Drives modal windows in GUI tests. While it lives, a WinForms timer on the test's thread
    /// answers each message box that opens with the given result (recording its text in Messages)
    /// and hands every other modal form, once, to onDialog (posted to the form's own loop).
    /// </summary>
    public sealed class ModalDriver : IDisposable
    {
        public readonly List<string> Messages = new List<string>();

        private readonly System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
        private readonly HashSet<Form> seen = new HashSet<Form>();
        private readonly DialogResult answer;
        private readonly Action<Form> onDialog;

        public ModalDriver(DialogResult answer, Action<Form> onDialog = null)
        {
            this.answer = answer;
            this.onDialog = onDialog;
            this.timer.Interval = 50;
            this.timer.Tick += this.Tick;
            this.timer.Start();
        }

        private void Tick(object sender, EventArgs e)
        {
            List<Form> forms = new List<Form>();
            foreach (Form form in Application.OpenForms)
            {
                forms.Add(form);
            }
            foreach (Form form in forms)
            {
                if (!form.Visible || !form.Modal || !this.seen.Add(form))
                {
                    continue;
                }
                if (form.GetType().Name == "MessageBoxForm")
                {
                    FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
                    this.Messages.Add(text == null ? form.Text : (string)text.GetValue(form));
                    form.DialogResult = this.answer;
                }
                else if (this.onDialog != null)
                {
                    Form dialog = form;
                    dialog.BeginInvoke(new Action(() => this.onDialog(dialog)));
                }
            }
        }

        /// <summary>Runs the message loop until the condition holds or the time is up.</summary>
        public static bool WaitUntil(Func<bool> condition, int timeoutMs = 10000)
        {
            DateTime end = DateTime.Now.AddMilliseconds(timeoutMs);
            while (!condition())
            {
                if (DateTime.Now > end)
                {
                    return false;
                }
                Application.DoEvents();
                Thread.Sleep(10);
            }
            return true;
        }

        public void Dispose()
        {
            this.timer.Stop();
            this.timer.Dispose();
        }
    }
}
