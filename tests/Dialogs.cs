using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace Tests
{
    /// <summary>
    /// Answers the modal windows (message boxes, dialogs) that the code under test opens, so no test hangs:
    /// each is recorded by its caption (and a message box by its text) and handed to the answer, or closed.
    /// </summary>
    sealed class Dialogs : IDisposable
    {
        readonly Timer timer = new Timer { Interval = 100 };

        public readonly List<string> Captions = new List<string>();

        public readonly List<string> Messages = new List<string>();

        public Dialogs(Action<Form> answer = null)
        {
            timer.Tick += delegate
            {
                foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
                {
                    Captions.Add(form.Text);
                    // Mono's message box keeps its text in this field.
                    FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
                    if (text != null)
                        Messages.Add((string)text.GetValue(form));
                    if (answer != null && !form.GetType().Name.StartsWith("MessageBox"))
                        answer(form);
                    else
                        form.Close();
                }
            };
            timer.Start();
        }

        /// <summary>A control of a form by its designer name.</summary>
        public static T Find<T>(Form form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true)[0];
        }

        public void Dispose()
        {
            timer.Dispose();
        }
    }
}
