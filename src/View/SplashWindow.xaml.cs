/*
 * Shows a splash screen and lets only one copy of the process go on past the constructor. On load
 * it copies a font file and the bundled Content files into the data folders. A 10 ms timer started
 * in the constructor counts ticks. On the 130th tick, which comes no sooner than roughly 1.3
 * seconds, it hides the splash and opens MainWindow modally.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using System.Diagnostics;
using System.Reflection;
using BrabeTra.Ext_Class;

namespace BrabeTra.View
{
    /// <summary>
    /// Interaction logic for SplashWindow.xaml
    /// </summary>
    public partial class SplashWindow
    {
        /// <summary>
        /// Tick counter i and this timer together set how long the splash stays up: intervalTime
        /// times 130 ticks.
        /// </summary>
        DispatcherTimer Tm = new DispatcherTimer();
        const double intervalTime = 10;
        int i = 0;
        public SplashWindow()
        {
            var thisprocessname = Process.GetCurrentProcess().ProcessName;
            // A count above one means another process with this same name is already running.
            if (Process.GetProcesses().Count(p => p.ProcessName == thisprocessname) > 1)
            {
                if (File.Exists(Params.data_path + "/Brabetra/Content/setting.dll")) {
                    Access.EditNotyAccess(true);
                }
                // The second copy ends here, before its timer can open a main window.
                Application.Current.Shutdown();
                return;
            }
            InitializeComponent();

            // The timer starts here, before the window has loaded, so ticking runs alongside the
            // file copying in Window_Loaded.
            Tm.Interval = TimeSpan.FromMilliseconds(intervalTime);
            Tm.Tick += new EventHandler(timer_Tick);
            Tm.Start();
        }

        /// <summary>
        /// Start splash screen animation once the window has been loaded
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Any exception stops the remaining copy steps without notice; the splash and the
            // timer carry on.
            try
            {
                ((System.Windows.Media.Animation.Storyboard)FindResource("splash")).Begin();

                string path = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);
                string dir = "C:/ProgramData/Brabetra/";
                Directory.CreateDirectory(dir);
                // The existence check matters because File.Copy without overwrite throws when the
                // target already exists.
                if (!File.Exists(dir + "/IRANSansWeb.eot")) { File.Copy(path + "//IRANSansWeb.eot", dir + "/IRANSansWeb.eot"); }

                Directory.CreateDirectory(Params.data_path + "/Brabetra");
                if (!File.Exists(Params.data_path + "/Brabetra/IRANSansWeb.eot")) { File.Copy(path + "//IRANSansWeb.eot", Params.data_path + "/Brabetra/IRANSansWeb.eot"); }

                // Bundled Content is copied in full only when the target folder is missing or
                // empty. Otherwise only Web_Brabetra.dll is overwritten, on every start.
                if (!Directory.Exists(Params.data_path + "/Brabetra/Content"))
                {
                    Directory.CreateDirectory(Params.data_path + "/Brabetra/Content");

                    DirectoryInfo info = new DirectoryInfo(path + "//Content");
                    foreach (FileInfo f in info.GetFiles())
                    {
                        string newpath = Params.data_path + "/Brabetra/Content/" + f.Name;
                        f.CopyTo(newpath, true);
                    }
                }
                else
                {
                    DirectoryInfo info = new DirectoryInfo(Params.data_path + "/Brabetra/Content");
                    if (info.GetFiles().Count() == 0)
                    {
                        info = new DirectoryInfo(path + "//Content");
                        foreach (FileInfo f in info.GetFiles())
                        {
                            string newpath = Params.data_path + "/Brabetra/Content/" + f.Name;
                            f.CopyTo(newpath, true);
                        }
                    }
                    // این خط حتما بعد از بقیه نوشته شود
                    File.Copy(path + "//Content/Web_Brabetra.dll", Params.data_path + "/Brabetra/Content/Web_Brabetra.dll", true);
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// display the main application window once splash time is ended
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void timer_Tick(object sender, EventArgs e)
        {
            try { 
            i++;
            // This runs once, since the timer is disabled as soon as i reaches 130.
            if (i == 130)
            {
                Tm.IsEnabled = false;
                Hide();

                MainWindow ss = new MainWindow();
                // ShowDialog blocks here until MainWindow closes. After that the splash closes
                // only when Params.hide is false.
                ss.ShowDialog();
                if (Params.hide == false)
                    Close();
            }
            }
            catch (Exception) { }
        }
    }
}
