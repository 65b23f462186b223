using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace GarvaVan.Tests
{
    /// <summary>
    /// Runs an action while a WinForms timer answers each window it opens: message boxes are recorded and closed
    /// with the button of <see cref="Answer"/> (or their first), other forms are handed once to <see cref="OnForm"/>,
    /// which runs from the form's message loop.
    /// </summary>
    internal class Dialogs
    {
        public readonly List<string> Messages = new List<string>();
        public DialogResult Answer = DialogResult.OK;
        public Action<Form> OnForm;
        private readonly HashSet<Form> seen = new HashSet<Form>();

        public void Run(Action action)
        {
            var timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) => Answer_Open();
            timer.Start();
            try { action(); }
            finally { timer.Stop(); timer.Dispose(); }
        }

        /// <summary>
        /// A form's private field (its controls and components), as the designer named it.
        /// </summary>
        public static T Field<T>(object form, string name) =>
            (T)form.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static).GetValue(form);

        /// <summary>Types each text into the form's box of that name.</summary>
        public static void Type(Form form, params (string box, string text)[] fields)
        {
            foreach (var (box, text) in fields)
                Field<Control>(form, box).Text = text;
        }

        /// <summary>Clicks the form's button of that name.</summary>
        public static void Click(Form form, string button) => Field<Button>(form, button).PerformClick();

        private void Answer_Open()
        {
            foreach (var form in Application.OpenForms.Cast<Form>().ToList())
            {
                if (!form.Visible || !seen.Add(form))
                    continue;
                if (form.GetType().Name == "MessageBoxForm")
                {
                    var flags = BindingFlags.NonPublic | BindingFlags.Instance;
                    Messages.Add((string)form.GetType().GetField("msgbox_text", flags).GetValue(form));
                    var buttons = (Button[])form.GetType().GetField("buttons", flags).GetValue(form);
                    (buttons.FirstOrDefault(b => b != null && b.DialogResult == Answer) ?? buttons.First(b => b != null)).PerformClick();
                }
                else if (OnForm != null)
                    form.BeginInvoke(OnForm, form);
            }
        }
    }
}
