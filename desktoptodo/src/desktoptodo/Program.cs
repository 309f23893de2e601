using System;
using System.Windows.Forms;
using System.Threading;
using ExceptionReporting;
using DevExpress.Skins;
using DevExpress.UserSkins;
using System.ComponentModel;

namespace desktoptodo
{
    /// <summary>
    /// This class used just to put the LicenseProvider attribute
    /// </summary>
    [LicenseProvider(typeof(LicensingNative.MachineLicenseProvider))]
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            // We need to validate this class, because its type is used by the .NET framework
            // to validate the license of the controls used in MainForm.
            LicenseManager.Validate(typeof(Program));

            // Visual styles must be set before any window is created.
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // Configure Exception handling
            Application.ThreadException += new ThreadExceptionEventHandler(Application_ThreadException);

            // With the native border setting on, skins are applied to forms only where the system
            // is not Vista.
            if (desktoptodo.Properties.Settings.Default.UseNativeWindowsBorder)
                SkinManager.EnableFormSkinsIfNotVista();
            else
                SkinManager.EnableFormSkins();

            // The bonus skins must be registered before a skin name from that set is selected.
            BonusSkins.Register();
            DevExpress.LookAndFeel.UserLookAndFeel.Default.SetSkinStyle("Office 2010 Blue");

            String[] args = Environment.GetCommandLineArgs();
            // Startup goes through the controller so a second launch does not open another main
            // window.
            desktoptodo.SingleInstanceController controller = new desktoptodo.SingleInstanceController();
            controller.Run(args);

        }
        /// <summary>
        /// Shows the report dialog and then ends the application, so no UI-thread error is
        /// recovered from.
        /// </summary>
        static void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
        {
            ExceptionReporter reporter = new ExceptionReporter();
            reporter.Config.TitleText = "ShitToDo v1.x";
            reporter.Config.EmailReportAddress = "bugs@todo-support.example";
            reporter.Config.ShowConfigTab = false;
            reporter.Show(e.Exception);
            Application.Exit();
        }
    }
}
