/*
 * Starts the application. It refuses a second running copy unless explicitly allowed, loads
 * settings, points logging at the configured directory, and prepares WinForms and the browser
 * control. It then ensures the custom report template folders exist, refreshes the import template
 * and runs the main dialog until it closes. Fatal stages end the process with their own exit
 * codes, while browser and template-folder failures only log a warning. Settings are held in the
 * static AppSettings field that the rest of the program reads, and a shared camera manager is
 * created lazily and cached.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using NLog;
using NLog.Layouts;
using Garsania.Camera;
using Garsania.Pylon;
using LogLevel = NLog.LogLevel;
using Microsoft.Extensions.Logging;
using Garsania.Ui;

namespace Garsania
{
    public static class Program
    {
        /// <summary>
        /// Set by LoadSettings during startup and null before that, so code that reads it must run
        /// after Main has loaded settings.
        /// </summary>
        public static Settings.AppSettings AppSettings;

        /// <summary>
        /// Process exit codes. Each startup failure path exits with its own negative value.
        /// </summary>
        internal const int ExitCodeOk = 0;
        internal const int ExitCodeUnhandledException = -1;
        internal const int ExitCodeSettingsFailed = -2;
        internal const int ExitCodeLoggingFailed = -3;
        internal const int ExitCodeInstanceRunning = -4;

        private static readonly NLog.ILogger Logger = LogManager.GetLogger(nameof(Program));

        /// <summary>
        /// Collects timing marks for the startup steps and is written to the trace log when the
        /// program ends.
        /// </summary>
        internal static PerformanceTracer PerformanceTracer;

        [STAThread]
        private static void Main(string[] args)
        {
            PerformanceTracer = new PerformanceTracer();

            // Check running instances
            PerformanceTracer.Trace("Checking for running processes ...");
            // The running process counts itself, so two or more matches mean another copy exists.
            var isAnotherInstanceRunning = System.Diagnostics.Process.GetProcessesByName("garsania").Length >= 2;
            if (isAnotherInstanceRunning)
            {
                // Prevent multiple instances when not allowed explicitly
                if (args.All(x => !x.Equals("--allow-multiple-instances", StringComparison.OrdinalIgnoreCase)))
                {
                    MessageBox.Show("There is already an instance of Garsania running.");
                    Environment.Exit(ExitCodeInstanceRunning);
                }
            }

            // Load Settings
            PerformanceTracer.Trace("Loading settings ...");
            // Settings must load before logging, because logging reads the log directory from
            // them.
            LoadSettings(args);

            // Setup logging
            PerformanceTracer.Trace("Setting up logging ...");
            InitLogging();

            // Enable visual styles
            PerformanceTracer.Trace("Enabling visual styles ...");
            Application.EnableVisualStyles();
            PerformanceTracer.Trace("Setting text rendering ...");
            // WinForms accepts this only before its first window is created, so it must precede
            // Application.Run.
            Application.SetCompatibleTextRenderingDefault(true);

            // Run the browser control with the latest available browser version, so that sufficient CSS and HTML5 features are supported
            try
            {
                PerformanceTracer.Trace("Setting up browser control ...");
                BrowserControl.ForceLatestBrowserVersion();
            }
            catch (Exception x)
            {
                Logger.Warn("Unable to upgrade to latest browser control version: " + x.Message);
            }

            // Create report templates directory, if necessary
            PerformanceTracer.Trace("Creatung report templates directory, if necessary ...");

            try
            {
                // Creates the custom templates directory and its _shared subfolder. A failure is
                // only logged, and startup continues.
                var d = new DirectoryInfo(AppSettings.ReportTemplatesCustomDirectoryPath);
                if (!d.Exists)
                {
                    Logger.Trace("Creating custom templates directory at " + d.FullName + " ...");
                    d.Create();
                }

                var s = new DirectoryInfo(Path.Combine(d.FullName, "_shared"));
                if (!s.Exists)
                {
                    Logger.Trace("Creating custom templates directory at " + s.FullName + " ...");
                    s.Create();
                }
            }
            catch (Exception x)
            {
                Logger.Warn("Unable to create custom templates directory: " + x.Message);
            }

            try
            {
                // Copy & update import template
                PerformanceTracer.Trace("Copying import template ...");
                new CopyFilesToDirectoryService().CopyAndReplaceImportTemplate(AppSettings.ImportDirectoryPath);

                PerformanceTracer.Trace("Running main dialog ...");

                // Blocks until the main dialog closes. The exit that follows returns code 0.
                Application.Run(new MainDialog());

                Logger.Trace(PerformanceTracer);
                Environment.Exit(ExitCodeOk);
            }
            catch (Exception x)
            {
                PerformanceTracer.Trace("Handling fatal error ...");
                Logger.Fatal("Unable to start: " + x.Message);
                // The generator defers building the full exception text until trace output asks
                // for it.
                Logger.Trace(new LogMessageGenerator(x.ToString));
                MessageBox.Show(x.Message);
                Logger.Trace(PerformanceTracer);
                Environment.Exit(ExitCodeUnhandledException);
            }
        }

        private static void LoadSettings(string[] args)
        {
            try
            {
                // Default path, replaced by the value after a --settings argument. That flag is
                // matched case-sensitively and is ignored when it is the last argument.
                var settingsPath = @"c:\Garsania\settings.json";

                for (var i = 0; i < args.Length; i++)
                {
                    if (args[i].Equals("--settings") && args.Length > i + 1)
                    {
                        settingsPath = args[i + 1];
                        break;
                    }
                }

                var appSettingsStorage = new Settings.AppSettingsService(settingsPath);
                AppSettings = appSettingsStorage.LoadSettings();
            }
            catch (Exception x)
            {
                // Logging is not set up yet, so failures go to the console and a message box
                // before the process exits.
                Console.WriteLine($"Unable to load settings: {x}");
                MessageBox.Show("Unable to load settings.");
                Environment.Exit(ExitCodeSettingsFailed);
            }
        }

        private static void InitLogging()
        {
            try
            {
                if (!string.IsNullOrWhiteSpace(AppSettings.LogDirectoryPath))
                {
                    if (!Directory.Exists(AppSettings.LogDirectoryPath))
                        Directory.CreateDirectory(AppSettings.LogDirectoryPath).Attributes = FileAttributes.Directory | FileAttributes.Hidden;

                    // Change the log file destination
                    LogManager.Configuration.Variables["loggingDir"] = new SimpleLayout(AppSettings.LogDirectoryPath);
                }
            }
            catch (Exception x)
            {
                Console.WriteLine($"Unable to initialize logging: {x}");
                MessageBox.Show("Unable to initialize logging.");
                Environment.Exit(ExitCodeLoggingFailed);
            }
        }

        /// <summary>
        /// Null means no wait. Any other value sleeps the calling thread for that many
        /// milliseconds.
        /// </summary>
        public static void Sleep(int? ms)
        {
            if (ms != null)
            {
                Logger.Trace($"Waiting for {ms:N0}ms ...");
                Thread.Sleep(ms.GetValueOrDefault());
            }
        }

        #region Camera manager

        private static ICameraManager _cachedCameraManager;
        private static bool _alreadyDisplayedCameraManagerWarning;

        /// <summary>
        /// Returns the cached manager unless forceNew is set or none exists yet. Otherwise it
        /// disposes the old manager and builds a new one, so settings read here take effect only
        /// when a manager is built.
        /// </summary>
        public static ICameraManager GetCameraManager(bool forceNew = false)
        {
            if (!forceNew && _cachedCameraManager != null)
                return _cachedCameraManager;

            _cachedCameraManager?.Dispose();

            if (AppSettings.UseHardcodedCameraManager)
            {
                if (!_alreadyDisplayedCameraManagerWarning)
                    Logger.Warn("Using hardcoded camera manager (NOT ImageXplorer) ...");

                // The flag is shared by both branches, so only the first manager created logs
                // which kind it is.
                _alreadyDisplayedCameraManagerWarning = true;
                _cachedCameraManager = new InMemoryCameraManager();
            }
            else
            {
                if (!_alreadyDisplayedCameraManagerWarning)
                    Logger.Trace("Using Pylon camera manager ...");

                _alreadyDisplayedCameraManagerWarning = true;
                _cachedCameraManager = new PylonCameraManager(new PylonCameraDefaultSettings
                                                              {
                                                                  WaitBeforeAndAfterIlluminationMs = AppSettings.ImageXplorerIlluminationMs,
                                                                  StoreRawImages = AppSettings.StoreRawImageData,
                                                                  StoreRawImagesPath = AppSettings.LogDirectoryPath,
                                                                  EnableThroughputLimitMode = AppSettings.ImageXplorerEnableThroughputLimitMode,
                                                                  ThroughputLimit = AppSettings.ImageXplorerThroughputLimit
                                                              }, new Logger<PylonCameraManager>());
            }

            // An unavailable camera is only logged. The manager is still cached and returned.
            if (_cachedCameraManager.IsCameraAvailable() != CameraAvailableResult.Available)
                Logger.Warn("Camera is not available.");

            return _cachedCameraManager;
        }

        #endregion

        private static void WriteTrace(string text)
        {
        }
    }
}
