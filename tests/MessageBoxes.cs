using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Alvolix.Tests
{
    /// <summary>
    /// Answers the program's modal message boxes while a test runs: each box's text is kept in
    /// Said and the box closed with Answer.
    /// </summary>
    sealed class MessageBoxes : IDisposable
    {
        readonly Timer timer = new Timer { Interval = 50 };
        public readonly List<string> Said = new List<string>();
        public DialogResult Answer;

        public MessageBoxes(DialogResult answer)
        {
            Answer = answer;
            timer.Tick += (s, e) =>
            {
                foreach (Form box in Application.OpenForms.Cast<Form>().Where(b => b.Modal).ToList())
                {
                    Said.Add(Text(box));
                    box.DialogResult = Answer;
                }
            };
            timer.Start();
        }

        static string Text(Control c) { return c is Label ? c.Text : string.Concat(c.Controls.Cast<Control>().Select(Text)); }

        public void Dispose() { timer.Dispose(); }
    }
}
