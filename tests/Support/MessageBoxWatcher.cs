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
    /// the same thread can see and close while the box's own message loop runs. A Yes/No question
    /// gets the answer the test gives (No by default); any other box is closed with OK. Other
    /// modal forms (dialogs a screen opens) are handed to OnForm once their modal loop runs, as a
    /// user's first click would come.
    /// </summary>
    internal sealed class MessageBoxWatcher : IDisposable
    {
        private readonly Timer timer = new Timer { Interval = 100 };
        private readonly Func<string, DialogResult> answer;
        private readonly HashSet<Form> seen = new HashSet<Form>();

        public List<string> Texts { get; } = new List<string>();

        public Action<Form> OnForm { get; set; }

        public MessageBoxWatcher(Func<string, DialogResult> answer = null)
        {
            this.answer = answer ?? (text => DialogResult.No);
            timer.Tick += (s, e) =>
            {
                foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                {
                    if (form.GetType().Name == "MessageBoxForm")
                    {
                        string text = Field(form, "msgbox_text");
                        Texts.Add(text);
                        form.DialogResult = Field(form, "msgbox_buttons").StartsWith("Yes") ? this.answer(text) : DialogResult.OK;
                        form.Close();
                    }
                    else if (OnForm != null && form.Modal && form.Visible && !seen.Add(form))
                    {
                        OnForm(form);
                    }
                }
            };
            timer.Start();
        }

        private static string Field(Form form, string name) =>
            Convert.ToString(form.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic)?.GetValue(form));

        public void Dispose()
        {
            timer.Dispose();
        }
    }
}
