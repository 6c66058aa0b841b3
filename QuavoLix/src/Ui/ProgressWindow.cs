using System;
using System.Drawing;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using QuavoLix.Classes;

namespace QuavoLix
{
    /// <summary>
    /// A small window with a progress bar, shown while a command works on another thread.
    /// </summary>
    internal class ProgressWindow : Form
    {
        private readonly ProgressBar _Bar = new ProgressBar { Dock = DockStyle.Fill };

        private ProgressWindow(string title)
        {
            Text = title;
            ClientSize = new Size(360, 28);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            MaximizeBox = MinimizeBox = false;
            Controls.Add(_Bar);
        }

        /// <summary>
        /// Runs the work, handing it the percent setter, with the window shown until it ends; an
        /// exception of the work is thrown here.
        /// </summary>
        internal static void Run(string title, Action<Action<int>> work)
        {
            Exception error = null;
            using (ProgressWindow window = new ProgressWindow(title))
            {
                Action<int> progress = percent => window.BeginInvoke((MethodInvoker)delegate { window._Bar.Value = Math.Max(0, Math.Min(100, percent)); });
                window.Shown += delegate
                {
                    ThreadManager.Start(delegate
                    {
                        try
                        {
                            work(progress);
                        }
                        catch (Exception ex)
                        {
                            error = ex;
                        }
                        window.BeginInvoke((MethodInvoker)window.Close);
                    }, ApartmentState.STA, 0);
                };
                window.ShowDialog();
            }
            if (error != null)
                ExceptionDispatchInfo.Capture(error).Throw();
        }
    }
}
