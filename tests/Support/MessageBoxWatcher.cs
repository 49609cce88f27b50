using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace Tests
{
    /// <summary>
    /// Answers the program's message boxes while a test drives a screen, and keeps their texts.
    /// Mono shows MessageBox.Show as a form (MessageBoxForm, text in msgbox_text) that a timer on
    /// the same thread can see and close while the box's own message loop runs.
    /// </summary>
    internal sealed class MessageBoxWatcher : IDisposable
    {
        private readonly Timer timer = new Timer { Interval = 200 };
        private readonly Func<string, DialogResult> answer;

        public List<string> Texts { get; } = new List<string>();

        public MessageBoxWatcher(Func<string, DialogResult> answer = null)
        {
            this.answer = answer ?? (text => DialogResult.OK);
            timer.Tick += (s, e) =>
            {
                foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
                {
                    string text = (string)box.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(box);
                    Texts.Add(text);
                    box.DialogResult = this.answer(text);
                    box.Close();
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
