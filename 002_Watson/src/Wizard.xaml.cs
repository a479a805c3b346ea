/*
 * Runs a two-step WPF wizard that gathers diagnostic files into a temporary folder and zips them
 * onto the desktop. Clicking next moves from the welcome state to diagnostics and starts Collect
 * on a worker task. Each collection step writes into the temp folder, logs exceptions through
 * NLog, sets the shared error flag and queues a small UI callback that ticks or unticks its
 * checkbox. Collect ends by calling Next itself, so the diagnostics branch then writes the log
 * into the folder, zips and deletes it, reports the result in a task dialog and closes the window.
 * A repeating timer meanwhile animates the window height to fit its panels. NLogInit must run
 * before the help links or GetLog are used, since they read the log path it sets.
 */
using Ookii.Dialogs.Wpf;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Shell;
using System.Windows.Threading;

namespace Watson
{
    public partial class Wizard : Window
    {
        internal static string SettingsFolder;

        /// <summary>
        /// Temp folder that collects the report; it ends with a separator, so Logfiles can append a
        /// bare file name, while the other steps add their own backslash.
        /// </summary>
        private static string path;

        /// <summary>
        /// Data root chosen in Collect: the common application data folder when its subfolder
        /// exists, else the per-user local application data one.
        /// </summary>
        private static string DataPath;

        internal static string CommonData = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);

        /// <summary>
        /// Accumulates every chunk of the agent installer's output read by ReadToContentControl, so
        /// the full text so far can be split to find its last line.
        /// </summary>
        private static System.Text.StringBuilder con = new System.Text.StringBuilder();

        /// <summary>
        /// Copied from the checkbox when diagnostics start; when false, the agent install and the
        /// event log export are skipped.
        /// </summary>
        private bool moreinfo;

        /// <summary>
        /// Set by any collection step that catches an exception, from the worker thread; DoNext
        /// reads it afterwards to pick the dialog title, icon and text.
        /// </summary>
        private bool error;

        /// <summary>
        /// Zip name built by CreateReport and shown in the final dialog.
        /// </summary>
        private string filename;

        private WizardState currentState;

        /// <summary>
        /// Height the next resize animation starts from; DoWindows_Animation stores each target
        /// here so consecutive animations chain without a jump.
        /// </summary>
        private double lastHeight = 456.0;

        private System.Timers.Timer timer;

        internal static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Full path of the NLog file, set by NLogInit and used by the help links and GetLog.
        /// </summary>
        private static string NLOGFILE;

        public Wizard()
        {
            InitializeComponent();
            Loaded += Wizard_Loaded;
        }

        /// <summary>
        /// Wiring happens on Loaded rather than in the constructor; AnimationWindowResize runs
        /// first, so the timer the Closed handler disposes already exists, and NLogInit runs before
        /// either link that opens the log file can be clicked.
        /// </summary>
        private void Wizard_Loaded(object sender, RoutedEventArgs e)
        {
            AnimationWindowResize();
            Closed += delegate
            {
                timer.Dispose();
            };
            NLogInit();
            actionpanel.Visibility = Visibility.Visible;
            errorpanel.Visibility = Visibility.Collapsed;
            btnWatsonOptionalHelp.Click += delegate
            {
                Close();
            };
            btnNext.Click += delegate
            {
                Next();
            };
            // BtnOptionalHelp_Click takes RoutedEventArgs, which still fits the mouse-button event
            // because its args type derives from RoutedEventArgs.
            span.MouseLeftButtonUp += BtnOptionalHelp_Click;
            runWatsonOptionalHelp.MouseLeftButtonUp += delegate
            {
                // Starting a file path this way opens it with the program associated with .log
                // files.
                Process.Start(NLOGFILE);
            };
        }

        /// <summary>
        /// Shows a modal help dialog whose expanded section lists what the report gathers, with a
        /// footer hyperlink naming the log file path.
        /// </summary>
        private void BtnOptionalHelp_Click(object sender, RoutedEventArgs e)
        {
            TaskDialog taskDialog = new TaskDialog();
            taskDialog.WindowTitle = "Get Help";
            taskDialog.MainInstruction = "Get help using Watson";
            taskDialog.MainIcon = TaskDialogIcon.Warning;
            taskDialog.Content = "Watson is an application for processing and analyzing collected information from PC's. Watson also have an option for reporting information to Daltedor IT's department. This reports is only the files that is collected on your PC. To learn how to create custom reports please visit DaltedorGit.\n\nLocation of our information:\n\n";
            taskDialog.ExpandedInformation = "- C:\\ProgramData\\Daltedor\\Watson\n\n- All Logfiles from past 4 days.\n\n- PC Serial Numbers\n\n- Firewall rules created by Watson\n\n- All Eventlogs from System and Application Event Viewers from past 4 days.\n\n- Netversion";
            taskDialog.ExpandFooterArea = false;
            taskDialog.AllowDialogCancellation = true;
            taskDialog.EnableHyperlinks = true;
            taskDialog.Footer = "<a href='" + NLOGFILE + "'>Watson log file</a>";
            taskDialog.Buttons.Add(new TaskDialogButton(ButtonType.Ok));
            taskDialog.ShowDialog(this);
        }

        /// <summary>
        /// Queued on the dispatcher so it can be called from the Collect worker thread as well as
        /// from the button handler.
        /// </summary>
        public void Next()
        {
            Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(DoNext));
        }

        /// <summary>
        /// Acts as a two-state machine on currentState: the welcome branch starts collection, the
        /// diagnostics branch builds the report and closes. The resize timer is restarted at the
        /// end so the height follows the new panel layout.
        /// </summary>
        private async void DoNext()
        {
            if (currentState == WizardState.Welcome)
            {
                actionpanel.Visibility = Visibility.Collapsed;
                errorpanel.Visibility = Visibility.Visible;
                currentState = WizardState.Diagnostics;
                btnWatsonOptionalHelp.IsEnabled = true;
                // Read here on the UI thread because Collect, running on a worker, cannot touch
                // the checkbox.
                moreinfo = checkBox1.IsChecked == true;
                wtbpTaskBarItemInfo_Wizard.ProgressState = TaskbarItemProgressState.Indeterminate;
                Mouse.OverrideCursor = Cursors.Wait;
                // Collect runs off the UI thread and queues its own UI updates; its closing call
                // to Next queues the diagnostics branch, so no second click is needed.
                await Task.Factory.StartNew(() => Collect());
                wtbpTaskBarItemInfo_Wizard.ProgressState = TaskbarItemProgressState.None;
                Mouse.OverrideCursor = null;
            }
            else if (currentState == WizardState.Diagnostics)
            {
                // Must run before the dialog, since the dialog shows the filename CreateReport
                // sets.
                CreateReport();
                TaskDialog taskDialog = new TaskDialog();
                taskDialog.Content = error ? "Watson ran into an error while trying to process and/or analyze the data. Click on the link below to view the log file and for more information about the error.\n\n\nThere will soon be a more intuitive solution in upcoming updates of Watson to resolve this issue.\n\n" : "";
                taskDialog.MainInstruction = "The report " + filename + " has been saved to your desktop.";
                taskDialog.WindowTitle = error ? "Finished with errors" : "Finished without errors";
                taskDialog.Buttons.Add(new TaskDialogButton(ButtonType.Ok));
                taskDialog.MainIcon = error ? TaskDialogIcon.Warning : TaskDialogIcon.Information;
                taskDialog.Footer = "";
                taskDialog.ShowDialog(this);
                currentState = WizardState.Finish;
                Close();
            }
            AnimationWindowResize();
        }

        private void AnimationWindowResize()
        {
            // Elapsed fires on a thread-pool thread, so the resize is marshalled to the
            // dispatcher. With AutoReset the height is recomputed every 1228 ms. Each call replaces
            // the timer of the call before, and the window disposes the last one when it closes.
            timer?.Dispose();
            timer = new System.Timers.Timer(1228.0);
            timer.AutoReset = true;
            timer.Elapsed += delegate
            {
                Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(DoWindows_Animation));
            };
            timer.Start();
        }

        /// <summary>
        /// Target height is the two panels plus the caption plus a 52-pixel margin, scaled by 2.5
        /// while diagnostics are shown. For example panels of 250 and 50 with a 23-pixel caption
        /// give 375, or 937.5 in the diagnostics state, animated from lastHeight over 500 ms and
        /// slowing for the last 90 percent.
        /// </summary>
        private void DoWindows_Animation()
        {
            double height = mainpanel.ActualHeight + dpWatsonMainDockPanel.ActualHeight + SystemParameters.WindowCaptionHeight + 52.0;
            if (currentState == WizardState.Diagnostics)
            {
                height *= 2.5;
            }
            DoubleAnimation animation = new DoubleAnimation(this.lastHeight, height, new System.Windows.Duration(new TimeSpan(0, 0, 0, 0, 500)));
            animation.DecelerationRatio = 0.9;
            this.lastHeight = height;
            base.BeginAnimation(HeightProperty, animation);
        }

        /// <summary>
        /// Appends the final status line to the log, copies the whole log into the report folder,
        /// zips the folder to the desktop under a name holding the current date and time to the
        /// second, then deletes the folder with everything in it.
        /// </summary>
        private void CreateReport()
        {
            log.Info(error ? "Finished with errors" : "Finished without errors");
            File.WriteAllText(path + "\\WatsonLOG.log", GetLog());
            filename = "Watson_" + DateTime.Now.ToString("yyyyMMdd_HHmmss") + ".zip";
            ZipFile.CreateFromDirectory(path, Environment.GetFolderPath(Environment.SpecialFolder.Desktop) + "\\" + filename);
            Directory.Delete(path, true);
        }

        /// <summary>
        /// Runs on a worker thread. Processes are stopped first, the steps then run in a fixed
        /// order, and each step catches its own exceptions, so one failure only sets the error flag
        /// and the rest still run.
        /// </summary>
        private void Collect()
        {
            DataPath = Directory.Exists(CommonData + "\\Daltedor\\Watson") ? CommonData + "\\Daltedor\\Watson" : Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "\\Daltedor\\Watson";
            path = Path.GetTempPath() + "WatsonReport" + "\\";
            Directory.CreateDirectory(path);
            ServicesX();
            if (!moreinfo)
            {
                // Unticks the agent and event log checkboxes, since those two steps are not run.
                Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(SKIPPED));
            }
            if (moreinfo)
            {
                Agent();
            }
            SysnfoX();
            if (moreinfo)
            {
                EventlogX();
            }
            Logfiles();
            AppLogs();
            FwRulesX();
            AgentLogs();
            // All callbacks are queued at the same Normal priority, so the dispatcher runs them in
            // order and every step's UI update lands before the progress reset and the final Next.
            Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(PROGRESSINIT));
            Random random = new Random();
            // A paced progress fill from 0 to 99 with random 10 to 50 ms pauses, about one to five
            // seconds in all, before the report step starts.
            for (int i = 0; i < 100; i++)
            {
                // Copied per pass so each queued lambda sets its own value rather than the loop
                // variable's final one.
                int step = i;
                Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() => pbStatus.Value = step));
                System.Threading.Thread.Sleep(random.Next(10, 50));
            }
            Next();
        }

        /// <summary>
        /// Copies the agent log tree from the data root into the report; a missing source folder
        /// makes CopyApps throw, which only sets the error flag, and no checkbox is updated.
        /// </summary>
        private void AgentLogs()
        {
            try
            {
                CopyApps(DataPath + "\\AgentLogs", path + "\\AgentLogs", true);
            }
            catch (Exception ex)
            {
                log.Error(ex);
                error = true;
            }
        }

        /// <summary>
        /// Writes the machine name to an ini file in the agent folder, then runs the installer
        /// silently into its temp subfolder, streaming its output into the agent checkbox label
        /// while blocking this worker until the installer exits.
        /// </summary>
        private void Agent()
        {
            try
            {
                Directory.CreateDirectory(Updater.agentpath + "\\temp");
                Directory.CreateDirectory(Updater.agentpath + "\\AgentLogs");
                File.WriteAllText(Updater.agentpath + "\\mswsar.ini", Environment.MachineName);
                ProcessStartInfo processStartInfo = new ProcessStartInfo(Wizard.CommonData + "\\mswsar.exe");
                processStartInfo.Arguments = "/VERYSILENT /SUPPRESSMSGBOXES /DIR=\"" + Updater.agentpath + "\\temp\"";
                processStartInfo.UseShellExecute = false;
                processStartInfo.CreateNoWindow = false;
                processStartInfo.RedirectStandardOutput = true;
                Process process = new Process();
                process.StartInfo = processStartInfo;
                process.Start();
                // Reading happens on its own thread, so the redirected output is drained while
                // WaitForExit blocks here.
                ReadToContentControl(process.StandardOutput, errorCheck2);
                process.WaitForExit();
                // Queued before Collect's final Next, so the install log is copied into the report
                // folder before CreateReport zips it.
                Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(AGENTDONE));
            }
            catch (Exception ex)
            {
                Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(AGENTError));
                log.Error(ex);
                error = true;
            }
        }

        /// <summary>
        /// Starts a thread that reads the stream 32 characters at a time until it ends and, for
        /// each chunk, posts to the control's dispatcher a step that appends it to con and shows
        /// the last non-empty line when it is longer than one character.
        /// </summary>
        private static void ReadToContentControl(TextReader textReaderStream, ContentControl targetContentControl)
        {
            System.Threading.Thread thread = new System.Threading.Thread((ParameterizedThreadStart)delegate
            {
                char[] buffer = new char[32];
                int count;
                while ((count = textReaderStream.Read(buffer, 0, buffer.Length)) > 0)
                {
                    // Copied before queuing, as the next Read overwrites the buffer.
                    string chunk = new string(buffer, 0, count);
                    targetContentControl.Dispatcher.InvokeAsync(delegate
                    {
                        con.Append(chunk);
                        string output = con.ToString();
                        string[] separator = new string[1] { Environment.NewLine };
                        string lastLine = output.Split(separator, StringSplitOptions.RemoveEmptyEntries).Last();
                        if (!string.IsNullOrWhiteSpace(lastLine) && lastLine.Length > 1)
                        {
                            targetContentControl.Content = lastLine;
                        }
                    });
                }
            });
            thread.Start();
        }

        /// <summary>
        /// Stops any process whose lowercase name contains either of two substrings before anything
        /// is collected; a process matching both is listed twice. Kill failures, such as a process
        /// that already exited, are ignored one by one.
        /// </summary>
        private void ServicesX()
        {
            try
            {
                Action action = delegate
                {
                    List<Process> processes = new List<Process>();
                    Process[] running = Process.GetProcesses();
                    processes.AddRange(running.Where(process => process.ProcessName.ToLower().Contains("mswsar")).ToList());
                    processes.AddRange(Process.GetProcesses().Where(process => process.ProcessName.ToLower().Contains("watsonagent")).ToList());
                    if (processes.Count > 0)
                    {
                        foreach (Process process in processes)
                        {
                            try
                            {
                                process.Kill();
                            }
                            catch (Exception)
                            {
                            }
                        }
                    }
                };
                // Waiting keeps the step synchronous on the Collect worker, and an exception from
                // the task surfaces here wrapped in an AggregateException and is caught below.
                Task.Factory.StartNew(action).Wait();
                Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(SERVICESDONE));
            }
            catch (Exception ex)
            {
                Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(SERVICESError));
                log.Error(ex);
                error = true;
            }
        }

        /// <summary>
        /// Copies the per-user log tree into an AppLogs subfolder; the folder is created first, so
        /// it exists in the zip even if the copy fails.
        /// </summary>
        private void AppLogs()
        {
            try
            {
                Directory.CreateDirectory(path + "\\AppLogs");
                CopyApps(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "\\Watson\\Logs", path + "\\AppLogs", true);
                Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(APPLOGSDONE));
            }
            catch (Exception ex)
            {
                Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(APPLOGSError));
                log.Error(ex);
                error = true;
            }
        }

        /// <summary>
        /// Writes the hardware info text to SysInfo.txt. Whatever happens, the finally block queues
        /// a reset of the progress bar to zero in determinate mode.
        /// </summary>
        private void SysnfoX()
        {
            try
            {
                File.WriteAllText(path + "\\SysInfo.txt", Watson.Hardware.HardwareInfo.GetSN(true));
                if (!File.Exists(path + "\\SysInfo.txt"))
                {
                    Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(SYSINFOERROR));
                }
                Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(SYSINFODONE));
            }
            catch (Exception ex)
            {
                Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(SYSINFOX));
                log.Error(ex);
                error = true;
            }
            finally
            {
                Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(SYSINFONOTE));
            }
        }

        /// <summary>
        /// Exports System log entries of type Error, from fewer than four full days back, whose
        /// message contains Error or Critical, each as time, source and message on one line. The
        /// progress bar maximum is set to the entry count and updated every 100 entries.
        /// </summary>
        private void EventlogX()
        {
            try
            {
                EventLog[] eventLogs = EventLog.GetEventLogs();
                // First throws when no log has that display name, which the catch below turns into
                // the error flag.
                EventLogEntryCollection entries = eventLogs.First(eventLog => eventLog.LogDisplayName == "System").Entries;
                int index = 0;
                int count = entries.Count;
                System.Text.StringBuilder s = new System.Text.StringBuilder();
                DateTime now = DateTime.Now;
                Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() => pbStatus.Maximum = count));
                foreach (EventLogEntry item in entries)
                {
                    TimeSpan timeSpan = now - item.TimeGenerated;
                    if (timeSpan.Days < 4)
                    {
                        if (item.Message.Contains("Error") || item.Message.Contains("Critical"))
                        {
                            if (item.EntryType == EventLogEntryType.Error)
                            {
                                s.Append(string.Format("{0:HH:mm:ss} {2}: {1}", item.TimeGenerated, item.Message, item.Source));
                                s.Append("\n");
                            }
                        }
                    }
                    index++;
                    // True at 100, 200, 300 and so on, since index is incremented before this
                    // check.
                    if (index.ToString().EndsWith("00"))
                    {
                        int step = index;
                        Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() => pbStatus.Value = step));
                    }
                }
                File.WriteAllText(path + "\\SysEventlog.txt", s.ToString());
                Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(SysEventlogDONE));
            }
            catch (Exception ex)
            {
                Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(SysEventlogERROR));
                log.Error(ex);
                error = true;
            }
        }

        /// <summary>
        /// Copies top-level files from the data root's Logs folder whose last access is recent.
        /// Copies do not overwrite, and an exception on one file skips the remaining ones.
        /// </summary>
        private void Logfiles()
        {
            Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(LogfilesX));
            try
            {
                string[] files = Directory.GetFiles(DataPath + "\\Logs");
                for (int i = 0; i < files.Length; i++)
                {
                    string file = files[i];
                    DateTime dateTime = new FileInfo(file).LastAccessTime;
                    DateTime now = DateTime.Now;
                    // The 24 in the hours field carries over, so this window is four days, three
                    // minutes and 46 seconds back from now.
                    if (dateTime > now.Subtract(new TimeSpan(3, 24, 3, 46)))
                    {
                        File.Copy(file, path + Path.GetFileName(file));
                    }
                }
                Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(LOGSDONE));
            }
            catch (Exception ex)
            {
                Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(LOGSError));
                log.Error(ex);
                error = true;
            }
        }

        /// <summary>
        /// Searches the data root and all subfolders for files matching the pattern and writes
        /// their full paths, one per line, to FWrules.txt.
        /// </summary>
        private void FwRulesX()
        {
            try
            {
                string searchPattern = "Watson";
                string folder = DataPath;
                if (folder == null)
                {
                    folder = "";
                }
                string[] files = Directory.GetFiles(folder, searchPattern, SearchOption.AllDirectories);
                File.WriteAllLines(path + "\\FWrules.txt", files);
                Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(FWRULESDONE));
            }
            catch (Exception ex)
            {
                Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(FWRULESError));
                log.Error(ex);
                error = true;
            }
        }

        /// <summary>
        /// Copies every file of the source into the target, overwriting existing ones, then
        /// recurses into each subfolder when asked; the target is created when missing, and a
        /// missing source throws DirectoryNotFoundException.
        /// </summary>
        private static void CopyApps(string sourceDirectory, string targetDirectory, bool recursive)
        {
            DirectoryInfo directoryInfo = new DirectoryInfo(sourceDirectory);
            if (!directoryInfo.Exists)
            {
                throw new DirectoryNotFoundException("Source directory not found: " + sourceDirectory);
            }
            DirectoryInfo[] directories = directoryInfo.GetDirectories();
            if (!Directory.Exists(targetDirectory))
            {
                Directory.CreateDirectory(targetDirectory);
            }
            FileInfo[] files = directoryInfo.GetFiles();
            for (int i = 0; i < files.Length; i++)
            {
                FileInfo fileInfo = files[i];
                string targetFile = Path.Combine(targetDirectory, fileInfo.Name);
                fileInfo.CopyTo(targetFile, true);
            }
            if (recursive)
            {
                foreach (DirectoryInfo subdirectory in directories)
                {
                    string targetSubdirectory = Path.Combine(targetDirectory, subdirectory.Name);
                    CopyApps(subdirectory.FullName, targetSubdirectory, true);
                }
            }
        }

        /// <summary>
        /// Replaces the whole NLog configuration with one file target in the binary folder, taking
        /// Info through Fatal from every logger, one line per message with timestamp and uppercase
        /// level.
        /// </summary>
        internal static void NLogInit()
        {
            NLOGFILE = Path.Combine(Updater.currentbinpath, "WatsonLOG.log");
            NLog.Config.LoggingConfiguration loggingConfiguration = new NLog.Config.LoggingConfiguration();
            NLog.Targets.FileTarget fileTarget = new NLog.Targets.FileTarget("File");
            fileTarget.FileName = NLOGFILE;
            fileTarget.Layout = "${longdate} ${level:uppercase=true} ${message}";
            loggingConfiguration.AddRule(NLog.LogLevel.Info, NLog.LogLevel.Fatal, fileTarget, "*");
            NLog.LogManager.Configuration = loggingConfiguration;
        }

        /// <summary>
        /// Reads the whole log file as text; CreateReport stores this copy in the report folder.
        /// </summary>
        internal static string GetLog()
        {
            return File.ReadAllText(NLOGFILE);
        }

        internal static string GetLogx()
        {
            return GetLog();
        }

        /// <summary>
        /// UI callbacks from here on run on the dispatcher. errorCheck1 to errorCheck7 follow
        /// services, agent, system info, event log, log files, app logs and firewall rules; a
        /// success callback ticks its box, and an error callback unticks it and sets the tooltip.
        /// </summary>
        private void SKIPPED()
        {
            errorCheck2.IsChecked = false;
            errorCheck2.ToolTip = "Done";
            errorCheck4.IsChecked = false;
            errorCheck4.ToolTip = "Done";
        }

        /// <summary>
        /// Leaves the indeterminate mode set by LogfilesX and rescales the bar for the 0 to 99 fill
        /// in Collect.
        /// </summary>
        private void PROGRESSINIT()
        {
            pbStatus.Maximum = 100.0;
            pbStatus.IsIndeterminate = false;
        }

        /// <summary>
        /// Copies the installer log into the report folder when it exists; File.Copy does not
        /// overwrite, and this runs on the UI thread, outside the try and catch of Agent.
        /// </summary>
        private void AGENTDONE()
        {
            string agentLog = Updater.agentpath + "\\AgentLogs\\install.log";
            if (File.Exists(agentLog))
            {
                File.Copy(agentLog, path + "\\" + Path.GetFileName(agentLog));
            }
            else
            {
                errorCheck2.ToolTip = "Done";
            }
            errorCheck2.Content = "Agent installed";
            errorCheck2.IsChecked = true;
        }

        private void AGENTError()
        {
            errorCheck2.IsChecked = false;
            errorCheck2.ToolTip = "Done";
        }

        private void SERVICESDONE()
        {
            errorCheck1.IsChecked = true;
        }

        private void SERVICESError()
        {
            errorCheck1.IsChecked = false;
            errorCheck1.ToolTip = "Done";
        }

        private void APPLOGSDONE()
        {
            errorCheck6.IsChecked = true;
        }

        private void APPLOGSError()
        {
            errorCheck6.IsChecked = false;
            errorCheck6.ToolTip = "Done";
        }

        /// <summary>
        /// Only sets the tooltip; SYSINFODONE is queued right after and still ticks the box.
        /// </summary>
        private void SYSINFOERROR()
        {
            errorCheck3.ToolTip = "Done";
        }

        private void SYSINFODONE()
        {
            errorCheck3.IsChecked = true;
        }

        private void SYSINFOX()
        {
            errorCheck3.IsChecked = false;
            errorCheck3.ToolTip = "Done";
        }

        /// <summary>
        /// Queued from the finally block of SysnfoX, so it runs whether or not that step failed.
        /// </summary>
        private void SYSINFONOTE()
        {
            pbStatus.IsIndeterminate = false;
            pbStatus.Value = 0.0;
        }

        private void SysEventlogDONE()
        {
            errorCheck4.IsChecked = true;
        }

        private void SysEventlogERROR()
        {
            errorCheck4.IsChecked = false;
            errorCheck4.ToolTip = "Done";
        }

        /// <summary>
        /// Queued before the log file copy starts, so the bar shows activity while files are
        /// copied.
        /// </summary>
        private void LogfilesX()
        {
            pbStatus.IsIndeterminate = true;
        }

        private void LOGSDONE()
        {
            errorCheck5.IsChecked = true;
        }

        private void LOGSError()
        {
            errorCheck5.IsChecked = false;
            errorCheck5.ToolTip = "Done";
        }

        private void FWRULESDONE()
        {
            errorCheck7.IsChecked = true;
        }

        private void FWRULESError()
        {
            errorCheck7.IsChecked = false;
            errorCheck7.ToolTip = "Done";
        }
    }
}
