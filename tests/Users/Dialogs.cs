using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace Tests.Users
{
    /// <summary>
    /// Answers the message boxes the screens and handlers show (errors included) and keeps their
    /// texts, so a test neither hangs on one nor misses it. Runs on the test's thread through a
    /// WinForms timer, which ticks inside the message box's own loop.
    /// </summary>
    internal sealed class Dialogs : IDisposable
    {
        private readonly Timer timer = new Timer { Interval = 50 };
        private readonly HashSet<Form> seen = new HashSet<Form>();

        public List<string> Messages { get; } = new List<string>();

        /// <summary>The answer to a Yes/No question (OK boxes are closed with OK).</summary>
        public DialogResult Answer { get; set; } = DialogResult.Yes;

        /// <summary>Called with every other modal form that opens (FColumnFilter, FUpdateDialog...).</summary>
        public Action<Form> OnForm { get; set; }

        public Dialogs()
        {
            timer.Tick += (s, e) =>
            {
                foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                {
                    if (form.GetType().FullName == "System.Windows.Forms.MessageBox+MessageBoxForm")
                    {
                        Messages.Add(Field(form, "msgbox_text"));
                        form.DialogResult = Field(form, "msgbox_buttons").StartsWith("Yes") ? Answer : DialogResult.OK;
                    }
                    else if (form.Modal && form.Visible && OnForm != null)
                    {
                        // A dialog is handed over on the tick after it is first seen, once its
                        // modal loop runs, as a user's first click would come.
                        if (seen.Contains(form))
                        {
                            OnForm(form);
                        }
                        else
                        {
                            seen.Add(form);
                        }
                    }
                }
            };
            timer.Start();
        }

        private static string Field(Form form, string name) =>
            Convert.ToString(form.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic)?.GetValue(form));

        public void Dispose() => timer.Dispose();
    }

    /// <summary>Reaches a screen's controls and handlers by name, as a user reaches them by sight.</summary>
    internal static class Screen
    {
        public static T Get<T>(object owner, string name)
        {
            for (Type type = owner.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo field = type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if (field != null)
                {
                    return (T)field.GetValue(owner);
                }
            }

            throw new ArgumentException(owner.GetType().Name + " has no field " + name);
        }

        public static object Call(object owner, string method, params object[] args)
        {
            for (Type type = owner.GetType(); type != null; type = type.BaseType)
            {
                MethodInfo info = type.GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Static);
                if (info != null)
                {
                    return info.Invoke(owner, args);
                }
            }

            throw new ArgumentException(owner.GetType().Name + " has no method " + method);
        }

        /// <summary>Presses a button or tool strip button of the screen.</summary>
        public static void Press(object owner, string name)
        {
            object control = Get<object>(owner, name);
            if (control is ToolStripItem item)
            {
                item.PerformClick();
            }
            else
            {
                ((Button)control).PerformClick();
            }

            Application.DoEvents();
        }
    }
}
