using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TorvoVel.Tests
{
    /// <summary>
    /// Drives the program's modal forms as a user would, so that no test waits on one.
    /// </summary>
    internal static class Ui
    {
        internal static T Find<T>(Form form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true).Single();
        }

        /// <summary>
        /// Runs show, which shows modal forms. Each Base Configuration dialog that opens is handed
        /// to use, which fills it in and clicks a button; a dialog still open after that is closed
        /// with Abort. Each message box is closed; the captions of those are returned.
        /// </summary>
        internal static List<string> Run(Action show, Action<ConfigureDialog> use)
        {
            List<string> captions = new List<string>();
            HashSet<Form> used = new HashSet<Form>();
            // Two timers, since a timer does not tick again while its own handler waits on a box.
            using (Timer user = new Timer { Interval = 100 })
            using (Timer closer = new Timer { Interval = 100 })
            {
                user.Tick += (sender, e) =>
                {
                    ConfigureDialog dialog = Application.OpenForms.OfType<ConfigureDialog>().FirstOrDefault(used.Add);
                    if (dialog == null)
                        return;
                    use(dialog);
                    if (dialog.DialogResult == DialogResult.None)
                        dialog.DialogResult = DialogResult.Abort;
                };
                closer.Tick += (sender, e) =>
                {
                    foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => !(f is ConfigureDialog)).ToList())
                    {
                        captions.Add(box.Text);
                        box.Close();
                    }
                };
                user.Start();
                closer.Start();
                show();
            }
            return captions;
        }

        internal static void Click(Form form, string button)
        {
            Find<Button>(form, button).PerformClick();
        }
    }
}
