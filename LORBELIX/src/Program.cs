using System;
using System.Threading;
using System.Windows.Forms;
using System.IO;
using System.Reflection;

namespace LORBELIX
{
    /// <summary>
    /// Implements MergingColorProcessing values
    /// </summary>
    public enum MergingColorProcessing
    {
        NONE,               //No colour/texture blending
        COLOUR_PER_VERTEX,  //Blended vertex colours
        TEXTURE             //Blended textures
    };

    /// <summary>
    /// Implements MergingType values
    /// </summary>
    public enum MergingType
    {
        LINEAR,         //Linear graphcut merging
        POISSON,        //Non-linear poisson merging
    };

    /// <summary>
    /// Implements AlignType values
    /// </summary>
    enum AlignType
    {
        NONE = 0,
        ICP = 1,            //Full field of view ICP
        MARKERS = 2,        //Alignment based on markers
        FINE_ICP = 3,       //Partial field of view ICP, potential premodelling stage
        SELECTED_ICP = 4,	//Selected objects ICP alignment, Advanced alignment enabled
        MARKERS_SCALE = 5,  //Markers based alignment with scaling enabled (Alignment to computed mesh)
        HANDHELD = 6,       //Done at capture, kept for legacy
    };

    /// <summary>
    /// Implements LORBELIX program entry for both command line and UI
    /// </summary>
    static class Program
    {
        // Accept only valid server certificates
        static System.Net.Security.RemoteCertificateValidationCallback verifyUri = (sender, certificate, chain, sslPolicyErrors) =>
        {
            // A server certificate is accepted only when there are no policy errors at all.
            return sslPolicyErrors == System.Net.Security.SslPolicyErrors.None;
        };

        /// <summary>
        /// Implements Main() entry
        /// </summary>
        /// <param name="args"></param>
        [STAThread]
        static int Main(string[] args)
        {
            // Any argument at all selects command-line mode, even if the UI is allowed.
            bool isGUI = args.Length == 0 && Config.AllowUI;
            // Only checked here; the error is reported after Engine.init.
            bool settingsBad = !Properties.ApplicationSettings.VerifySettings();

            // Usage Statistics
            Common.ApplicationTracker.Start(); 							 // Start time

            // Set default language based on user input/settings or environement
            SetDefaultCulture();

            // Wire uncaught UI Exceptions
            Application.ThreadException += new ThreadExceptionEventHandler(Application_ThreadException);
            // Both handlers are wired before scripts, licensing and the engine start, so failures
            // during startup are logged too.
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);

            // Load scripts
            ScriptManager.Init();

            // Certificate validation
	          System.Net.ServicePointManager.ServerCertificateValidationCallback = verifyUri;

            // This runs before the try block, so the cleanup in finally does not run if it throws.
            Melraria.UnifiedLicense.Init(Melraria.UnifiedLicense.Software.CynetecLightplane);

            // The finally block runs on every return below, including the -1 exits.
            try
            {
                // Report usage
                Engine.StartReporting(isGUI);

                // Check for command line request for installing license
                // (this will reset the license cache)
                if (args.Length >= 2 && args[0] == "createLicenseKey")
                {
                    // License activation exits before the working directory changes or any window
                    // exists. The result gives exit code -1 or 0.
                    if (!Common.Licensing.ActivateInstallationID(args[1]))
                    {
                        return -1;
                    }

                    return 0;
                }

                // Carry on starting LORBELIX
                Directory.SetCurrentDirectory(Common.Paths.ExecutablePath());

                // Enable UI tags
                Application.EnableVisualStyles();
                // Must run before any window is created, which is why it comes before the splash
                // and the main window.
                Application.SetCompatibleTextRenderingDefault(false);

                // Skin
                if (isGUI)
                {
                    // Try to apply a custom skin if exists
                    CommonUI.FS3DSkin.ApplySkin("fs3dskin.dll", "omni.ico", "splash.png");

                    // Apply fall back
                    if (CommonUI.FS3DSkin.AppIcon == null)
                    {
                        CommonUI.FS3DSkin.AppIcon = Properties.Resources.omni;
                    }

                    // Splash reads AppSplashScreen in InitializeComponent, so this fallback has to
                    // be in place before Splash.show.
                    if (CommonUI.FS3DSkin.AppSplashScreen == null)
                    {
                        CommonUI.FS3DSkin.AppSplashScreen = Properties.Resources.splash;
                    }
                }

                // Carry on request
                Common.EngineHandler.Init();
                Common.Utility.AppMonitor = new LORBELIXMonitor();

                // High DPI handling
                if (isGUI)
                {
                    CommonUI.UIUtility.HandleDPI();
                }

                if (isGUI && Properties.Settings.Default.Global_ShowSplashScreen)
                {
                    Splash.show(); // Show splash screen
                }

                // Create the window
                FS3DMainW w = null;
                // In command-line mode w stays null and Engine.init receives null.
                if (isGUI)
                {
                    // Create the window
                    w = new FS3DMainW();

                    if (IsDeveloperVersion())
                    {
                        w.Text += "    --- INTERNAL DEVELOPMENT BUILD ---";
                    }
                }

                // Engine specific initialisation
                if (!Engine.init(w))
                {
                    // The window that never ran goes as a closed one does, not on the finalizer
                    // thread (under Mono, with the message boxes it owns, it would lay itself out there).
                    if (w != null) w.Dispose();
                    return -1;
                }

                if (settingsBad)
                {
                    Common.Report.Error(Common.Resources.Errors.SettingsFailedToLoad);
                }

                // Carry on
                if (isGUI)
                {
                    // Append version to the title
                    if (Common.Licensing.IsLite)
                    {
                        // w is not null here because this branch needs isGUI.
                        w.Text += " - Lite";
                    }

                    // Run with UI
                    Application.Run(w);
                }
                else if (args.Length > 0 && !Common.Licensing.IsLite)
                {
                    // With a Lite license, command-line arguments are ignored and Main still
                    // returns 0.
                    CommandLineParser.Run(args);
                }

                return 0;
            }
            finally
            {
                // Clean up
                Engine.ShutDown();

                 // Clean up temporary files
                Common.JobBase.cleanup();

                // Stop usage reporting
                Engine.StopReporting();
                Common.ApplicationTracker.Finish(); 				// Stop time
            }
        }

        /// <summary>
        /// Detects if this build was labled as development version (main.exe i.e.)
        /// </summary>
        internal static bool IsDeveloperVersion()
        {
            // Retrieve information from assembly build description
            object[] Attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyTitleAttribute), (false));

            if (Attributes.Length > 0 && Attributes[0] is AssemblyTitleAttribute)
            {
                AssemblyTitleAttribute TitleAttribute = (AssemblyTitleAttribute)(Attributes[0]);
                // Case-insensitive match on "devbuild" anywhere in the assembly title.
                return TitleAttribute.Title.ToLower().Contains("devbuild");
            }

            return false;
        }

        // Application exception handler
        static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // Flushed at once because the process may end right after this handler.
            Common.ApplicationTracker.Log(e.ExceptionObject.ToString(), true);
            Common.ApplicationTracker.FlushLog();

            // Do not show crash dialog when old plugin system does not detect stuff during exports
            if (!Engine.uiExists())
            {
                return;
            }

            // Show a simple crash dialog

            // Special hint for install corruption
            string special = "";

            // A missing native DLL gets an extra hint pointing at a damaged installation.
            if (e.ExceptionObject is DllNotFoundException)
            {
                special = Environment.NewLine + Environment.NewLine + string.Format(Common.Resources.Errors.ApplicationBadInstall, Application.ProductName);
            }

            MessageBox.Show(null, Common.Resources.Errors.CriticalError + special, Common.Resources.Messages.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// Application exception handler
        /// </summary>
        static void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
        {
            // After this handler the application keeps running; the dialog only informs the user.
            Common.ApplicationTracker.Log(e.Exception.ToString(), true);
            Common.ApplicationTracker.FlushLog();

            // Do not show crash dialog when old plugin system does not detect stuff during exports
            if (!Engine.uiExists())
            {
                return;
            }

            // Show a simple crash dialog
            MessageBox.Show(null, Common.Resources.Errors.CriticalError, Common.Resources.Messages.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// Sets the default locale of this instance, including the launched UI (if any)
        /// </summary>
        static void SetDefaultCulture()
        {
            // Determine the language from the settings
            string culture = Common.Properties.Settings.Default._Global_Culture;

            // If not defined in the settings, use Language.txt when it exists
            if (string.IsNullOrWhiteSpace(culture))
            {
                // Order of lookup is the saved setting, then Language.txt, then the system
                // culture. This runs before Main sets the working directory, so the relative path
                // resolves against the launch directory.
                if (File.Exists(@"Language\Language.txt"))
                {
                    string cl = File.ReadAllText(@"Language\Language.txt");
                    // For example "de_DE" becomes "de-DE".
                    culture = cl.Replace('_', '-');         //LANGUAGE CULTURE NEED TO USE '-' AS COUNTRY CODE SEPARATOR NOT '_'
                }

                // fall back again to use current culture when the above is bad
                if (string.IsNullOrWhiteSpace(culture))
                {
                    culture = System.Globalization.CultureInfo.CurrentCulture.ToString();
                }

                // Saved even when it came from the system culture, so later starts skip the file
                // lookup.
                Common.Properties.Settings.Default._Global_Culture = culture;
                Common.Properties.Settings.Default.Save(); //So next time we don't need to check language.txt
            }

            // Try set new prefered culture
            try
            {
                // An unknown culture name makes GetCultureInfo throw, which lands in the catch
                // below.
                System.Globalization.CultureInfo currentLanguage = System.Globalization.CultureInfo.GetCultureInfo(culture);
                if (currentLanguage != null)
                {
                    Thread.CurrentThread.CurrentUICulture = currentLanguage;
                    // Also set as the default, so threads created later use the same UI language.
                    System.Globalization.CultureInfo.DefaultThreadCurrentUICulture = currentLanguage;
                }
            }
            catch (Exception)
            {
                // No default language support
                // Also fix up the bad culture setting to current system setting
                Common.Report.Error(string.Format(Common.Resources.Errors.CultureFail, culture));
                // The bad name is overwritten so the next start does not fail the same way.
                Common.Properties.Settings.Default._Global_Culture = System.Globalization.CultureInfo.CurrentCulture.ToString();
                Common.Properties.Settings.Default.Save();
            }
        }
    }
}
