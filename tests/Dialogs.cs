using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Elderen.Tests
{
    /// <summary>Answers the modal windows that an action shows, as a user would.</summary>
    public static class Dialogs
    {
        /// <summary>Runs the action; each modal form it shows is given to the handler once.</summary>
        public static List<string> Answer(Action action, Action<Form> handler)
        {
            List<string> texts = new List<string>();
            HashSet<Form> seen = new HashSet<Form>();
            Timer timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Modal && !seen.Contains(f)).ToList())
                {
                    seen.Add(form);
                    texts.Add(MessageText(form) ?? form.Text);
                    // Answered after the tick, so that a window the answer opens is answered too.
                    Form answered = form;
                    form.BeginInvoke(new Action(() => handler(answered)));
                }
            };
            timer.Start();
            try
            {
                action();
            }
            finally
            {
                timer.Stop();
            }
            return texts;
        }

        /// <summary>Closes each message box with its first button.</summary>
        public static List<string> Acknowledge(Action action)
        {
            return Answer(action, f => Click(f, f.Controls.OfType<Button>().First().Text));
        }

        public static void Click(Form form, string button)
        {
            form.Controls.Find(button, true).OfType<Button>().Concat(form.Controls.OfType<Button>().Where(b => b.Text == button)).First().PerformClick();
        }

        private static string MessageText(Form form)
        {
            System.Reflection.FieldInfo text = form.GetType().GetField("msgbox_text", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            return text == null ? null : (string)text.GetValue(form);
        }
    }
}
