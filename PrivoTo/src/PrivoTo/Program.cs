/*
 * Starts the desktop application as a single instance, prepares its data folders and the XSLT
 * file, fixes the thread culture and runs MainForm. A second launch brings an existing process's
 * window to the front and exits instead. The named mutex is held by a using block around
 * Application.Run, so it stays held while the first instance's message loop runs. The static
 * helpers let any thread show a message box or change a control's text, visibility or enabled
 * state by marshalling onto a given control's UI thread; others read title, product and
 * file-version attributes from the executing assembly.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using System.Globalization;
using System.Threading;
using System.IO;

using System.Xml.Serialization;
using System.Runtime.Serialization.Json;
using System.Reflection;

namespace PrivoTo
{
    #region OtherParameters
    public struct OtherParameters
    {
        public uint startIndex { get; set; }
        public uint endIndex { get; set; }
        public int sampleRate { get; set; }
    }

    /// <summary>
    /// Structs are copied on assignment, but the two array members are references, so copies of a
    /// PPOverlay still share the same arrays.
    /// </summary>
    public struct PPOverlay
    {
        public double coeff { get; set; }
        public double[] newLine { get; set; }
        public double[] oriLine { get; set; }
    }

    public struct OtherParamPPPT
    {
        public float Systolic { get; set; }
        public float Diastolic { get; set; }
        public int HeartRate { get; set; }
        public float CompensateZeroPressure { get; set; }
        public float CompensateAmplitude { get; set; }
        public float PulseVolume { get; set; }
        public int Type { get; set; }
        public float MAP { get; set; }
    }
    #endregion

    static class Program
    {
        static string appGuid = "PrivoTo-{58ee843c-6e20-4dc3-ae19-58ff73364c55}";

        /// <summary>
        /// 应用程序的主入口点。
        /// </summary>
        [STAThread]
        static void Main()
        {

            // The "Global\" prefix places the mutex in the machine-wide namespace, so launches in
            // other sessions also see it.
            using (Mutex mutex = new Mutex(false, "Global\\" + appGuid))
            {
                // A zero timeout makes WaitOne return at once; false means another process already
                // owns the mutex.
                if (!mutex.WaitOne(0, false))
                {
                    Process instance = Process.GetCurrentProcess();
                    Process[] processes = Process.GetProcessesByName(instance.ProcessName);

                    // Processes are matched by name. The loop skips the current process, activates
                    // only the first other match, and then the launch returns without creating a
                    // form.
                    foreach (Process process in processes)
                    {
                        if (process.Id != instance.Id)
                        {
                            Win32Ex.WindowAPI.SetForegroundWindow(process.MainWindowHandle);
                            break;
                        }
                    }
                    return;
                }

                //启动GC，释放之前所有资源
                System.GC.Collect();
                // Both calls must come before any window is created, which is why they precede
                // MainForm.
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);

                //设置数据的路径
                if (!Directory.Exists(Utils.MonitorByPressureHistoryDataFolder()))
                    Directory.CreateDirectory(Utils.MonitorByPressureHistoryDataFolder());
                if (!Directory.Exists(Utils.MonitorByTimeHistoryDataFolder()))
                    Directory.CreateDirectory(Utils.MonitorByTimeHistoryDataFolder());
                if (!Directory.Exists(Utils.AssistantDataFolder()))
                    Directory.CreateDirectory(Utils.AssistantDataFolder());

                //判断重要文件是否存在
                if (!File.Exists(UtilConfig.AssistantXsltFilePath))
                    File.Copy(@".\Assistant.xslt", UtilConfig.AssistantXsltFilePath);

                // The culture is set before MainForm is constructed, so formatting and parsing on
                // this UI thread use en-US conventions, such as "." as the decimal separator,
                // whatever the machine's regional settings are. Threads started later keep their
                // own default culture.
                Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
                Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo("en-US");

                Application.Run(new MainForm());
            }
        }
        #region 工具类
        private delegate DialogResult ShowMessageBoxCallback(Control syncCtrl, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon);
        /// <summary>
        /// A null syncCtrl falls back to MainForm.Instance. From a worker thread the method
        /// re-enters itself through Invoke, which blocks until the user closes the box and then
        /// returns its DialogResult. On the UI thread it shows the box directly, using a default
        /// caption when none is given.
        /// </summary>
        public static DialogResult ShowMessageBox(Control syncCtrl, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            if (syncCtrl == null)
                syncCtrl = MainForm.Instance;
            if (syncCtrl.InvokeRequired)
            {
                ShowMessageBoxCallback callback = new ShowMessageBoxCallback(ShowMessageBox);
                return (DialogResult)syncCtrl.Invoke(callback, new object[] { syncCtrl, text, caption, buttons, icon });
            }

            if (string.IsNullOrEmpty(caption))
                caption = "MivoZa BPA700";

            return MessageBox.Show(text, caption, buttons, icon);
        }

        private delegate void SetControlTextCallback(Control syncCtrl, Control ctrl, string text);
        /// <summary>
        /// Unlike ShowMessageBox, this uses BeginInvoke, so from a worker thread it returns before
        /// the text is set, and a null syncCtrl has no fallback. The queued call re-enters this
        /// method on the UI thread, where InvokeRequired is false, and assigns the text there.
        /// </summary>
        public static void SetControlText(Control syncCtrl, Control ctrl, string text)
        {
            if (syncCtrl.InvokeRequired)
            {
                SetControlTextCallback callback = new SetControlTextCallback(SetControlText);
                syncCtrl.BeginInvoke(callback, new object[] { syncCtrl, ctrl, text });
                return;
            }

            ctrl.Text = text;
        }

        private delegate void SetControlVisibleCallback(Control syncCtrl, Control ctrl, bool visible);
        /// <summary>
        /// Follows the same asynchronous re-entry pattern as SetControlText, with no null fallback
        /// for syncCtrl.
        /// </summary>
        public static void SetControlVisible(Control syncCtrl, Control ctrl, bool visible)
        {
            if (syncCtrl.InvokeRequired)
            {
                SetControlVisibleCallback callback = new SetControlVisibleCallback(SetControlVisible);
                syncCtrl.BeginInvoke(callback, new object[] { syncCtrl, ctrl, visible });
                return;
            }

            ctrl.Visible = visible;
        }

        private delegate void SetControlEnableCallback(Control syncCtrl, Control ctrl, bool enable);
        /// <summary>
        /// Follows the same asynchronous re-entry pattern as SetControlText; a caller cannot tell
        /// when the Enabled change has been applied.
        /// </summary>
        public static void SetControlEnable(Control syncCtrl, Control ctrl, bool enable)
        {
            if (syncCtrl.InvokeRequired)
            {
                SetControlEnableCallback callback = new SetControlEnableCallback(SetControlEnable);
                syncCtrl.BeginInvoke(callback, new object[] { syncCtrl, ctrl, enable });
                return;
            }

            ctrl.Enabled = enable;
        }

        #endregion

        #region Assembly Attribute Accessors

        /// <summary>
        /// Returns the first AssemblyTitleAttribute found on the executing assembly, or an empty
        /// string when none is declared; the product and file-version accessors below follow the
        /// same rule.
        /// </summary>
        public static string AssemblyTitleName
        {
            get
            {
                object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyTitleAttribute), false);
                if (attributes.Length == 0)
                {
                    return "";
                }
                return ((AssemblyTitleAttribute)attributes[0]).Title;
            }
        }

        public static string AssemblyProductName
        {
            get
            {
                object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyProductAttribute), false);
                if (attributes.Length == 0)
                {
                    return "";
                }
                return ((AssemblyProductAttribute)attributes[0]).Product;
            }
        }

        /// <summary>
        /// Returns the file version string as written in the attribute, which can differ from the
        /// assembly version.
        /// </summary>
        public static string AssemblyFileVersion
        {
            get
            {
                object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyFileVersionAttribute), false);
                if (attributes.Length == 0)
                {
                    return "";
                }
                return ((AssemblyFileVersionAttribute)attributes[0]).Version;
            }
        }
        
        #endregion
    }
}
