using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Xunit;

namespace Teldalia.Tests
{
    /// <summary>
    /// Answers the modal dialogs (forms and message boxes) that an action opens, in order, as a user would:
    /// each answer gets the next dialog shown and closes it (by setting DialogResult or calling its handler).
    /// </summary>
    public static class Modal
    {
        public static void Run(Action during, params Action<Form>[] answers)
        {
            var queue = new Queue<Action<Form>>(answers);
            var timer = new Timer { Interval = 30 };
            int wait = 0, idle = 0;
            Exception failure = null;
            timer.Tick += delegate
            {
                // One answer per dialog at a time: a few ticks pass so that the answered dialog can close.
                if (wait > 0) { wait--; return; }
                Form top = null;
                foreach (Form form in Application.OpenForms)
                    if (form.Visible && form.Modal) top = form;
                // A dialog left open with no answer for it would hold the test for good: it fails instead.
                if (top != null && queue.Count == 0 && ++idle == 100) { failure = new Exception(top.GetType().Name + " stayed open"); top.DialogResult = DialogResult.Cancel; }
                if (top == null || queue.Count == 0) return;
                wait = 3;
                try { queue.Dequeue()(top); }
                catch (Exception e) { failure = e; top.DialogResult = DialogResult.Cancel; }
            };
            timer.Start();
            try { during(); }
            finally { timer.Stop(); timer.Dispose(); }
            if (failure != null) throw new Exception("answering a dialog failed", failure);
            Assert.True(queue.Count == 0, queue.Count + " dialog(s) were not shown");
        }

        /// <summary>Closes the dialog with the given result.</summary>
        public static Action<Form> Close(DialogResult result)
        {
            return form => form.DialogResult = result;
        }

        /// <summary>Runs a handler of the dialog after this answer returns, as a tap on it does.</summary>
        public static Action<Form> Tap(string handler)
        {
            return form => form.BeginInvoke(new Action(() => FormsTests.Call(form, handler, form, EventArgs.Empty)));
        }

        /// <summary>Checks the dialog's type, then acts on it.</summary>
        public static Action<Form> On<T>(Action<T> act) where T : Form
        {
            return form => { Assert.IsType<T>(form); act((T)form); };
        }
    }
}
