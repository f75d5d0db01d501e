/*
 * Starts the program's main window on first use, on a dedicated STA thread, and gives tests ways
 * to run code on that thread and wait there. The first read of Form calls Start under a lock.
 * Start points the working directory at the test assembly's folder, runs the window with en-US
 * cultures, and blocks until the window is shown. Ui and WaitFor marshal work through Form.Invoke.
 * Menu, Find, Item and Descendants search the menu and control trees depth-first.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using PrivoTo;
using Xunit;

namespace PrivoTo.Tests
{
    /// <summary>
    /// Runs the program's main window once for all tests, on its own UI thread, with the device
    /// stand-in beside the test assembly. Tests act on it through Ui(...).
    /// </summary>
    public static class App
    {
        static MainForm form;
        static readonly object gate = new object();

        public static MainForm Form
        {
            get
            {
                // The lock means concurrent first reads start only one window.
                lock (gate)
                {
                    if (form == null)
                    {
                        Start();
                    }
                }
                return form;
            }
        }

        static void Start()
        {
            // Relative paths the program opens then resolve against the test assembly's folder.
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            var shown = new ManualResetEventSlim();
            var thread = new Thread(() =>
            {
                // A fixed culture keeps resource texts and number formats equal to the English
                // strings the tests compare.
                Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
                Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-US");
                var f = new MainForm();
                f.Shown += (s, e) => shown.Set();
                form = f;
                Application.Run(f);
            });
            // WinForms needs an STA thread, and a background thread lets the test process end
            // while the window still runs.
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();
            // Start returns only after Shown fires, so every caller of Form gets a window already
            // on screen.
            if (!shown.Wait(60000))
            {
                throw new TimeoutException("The main window did not open.");
            }
        }

        public static T Ui<T>(Func<T> f)
        {
            // Invoke blocks until the delegate finishes on the UI thread and returns its result as
            // object, hence the cast.
            return (T)Form.Invoke(f);
        }

        public static void Ui(Action a)
        {
            Form.Invoke(a);
        }

        /// <summary>Polls a condition on the UI thread until it holds or the time is up.</summary>
        public static bool WaitFor(Func<bool> condition, int milliseconds = 30000)
        {
            var watch = Stopwatch.StartNew();
            // The elapsed time is checked before each poll, so a positive timeout always tries the
            // condition at least once.
            while (watch.ElapsedMilliseconds < milliseconds)
            {
                if (Ui(condition))
                {
                    return true;
                }
                Thread.Sleep(50);
            }
            return false;
        }

        public static ToolStripMenuItem Menu(string name)
        {
            // This reads the menu directly, so it belongs inside Ui; First throws when no item has
            // the name.
            return MenuItems(Form.MainMenuStrip.Items).First(m => m.Name == name);
        }

        static System.Collections.Generic.IEnumerable<ToolStripMenuItem> MenuItems(ToolStripItemCollection items)
        {
            // Each item is yielded before its drop-down items. OfType skips separators and
            // anything beneath them.
            foreach (ToolStripMenuItem m in items.OfType<ToolStripMenuItem>())
            {
                yield return m;
                foreach (ToolStripMenuItem d in MenuItems(m.DropDownItems))
                {
                    yield return d;
                }
            }
        }

        public static T Find<T>(Control root, string name) where T : Control
        {
            return (T)root.Controls.Find(name, true).First();
        }

        /// <summary>The stand-alone test item of a type, as the main window shows it.</summary>
        public static T Item<T>() where T : Control
        {
            // MyContorls holds the controls the window keeps for itself, so this picks the one
            // shown on its own.
            return Ui(() => Descendants(Form).OfType<T>().First(c => !Form.MyContorls.Contains(c as ITestItem)));
        }

        /// <summary>The item shown as the user picks it from the Test menu, once connected.</summary>
        public static T Open<T>(string menu) where T : Control, ITestItem
        {
            Assert.True(WaitFor(() => Form.Connected));
            Ui(() => Menu(menu).PerformClick());
            return Item<T>();
        }

        public static System.Collections.Generic.IEnumerable<Control> Descendants(Control root)
        {
            foreach (Control c in root.Controls)
            {
                yield return c;
                foreach (Control d in Descendants(c))
                {
                    yield return d;
                }
            }
        }
    }
}
