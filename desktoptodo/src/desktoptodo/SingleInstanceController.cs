/*
 * Runs the app with IsSingleInstance set, so a later launch is handed to the running instance
 * rather than opening another DesktopTodoForm.
 */
using Microsoft.VisualBasic.ApplicationServices;
using System.Windows.Forms;

namespace desktoptodo
{
    public class SingleInstanceController : WindowsFormsApplicationBase
    {
        public SingleInstanceController()
        {
            this.IsSingleInstance = true;
        }

        protected override void OnCreateMainForm()
        {
            this.MainForm = new DesktopTodoForm();
        }
    }
}
