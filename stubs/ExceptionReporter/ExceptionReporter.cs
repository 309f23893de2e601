// Stands in for the crash-report dialog library that Program uses, which no registry serves: a
// plain dialog that shows the exception, written from the program's calls.
namespace ExceptionReporting
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>The settings Program gives the report before showing it.</summary>
    public class ExceptionReportConfig
    {
        public string TitleText { get; set; } = "Error";

        /// <summary>Where the user is asked to send the report; shown below the details.</summary>
        public string EmailReportAddress { get; set; }

        /// <summary>Stored only: this dialog has no configuration tab.</summary>
        public bool ShowConfigTab { get; set; }
    }

    public class ExceptionReporter
    {
        private readonly ExceptionReportConfig mConfig = new ExceptionReportConfig();

        public ExceptionReportConfig Config => mConfig;

        /// <summary>Shows the exception's message and details in a modal dialog.</summary>
        public void Show(Exception exception)
        {
            using (var form = new Form())
            {
                var message = new Label
                {
                    Dock = DockStyle.Top,
                    Height = 40,
                    Padding = new Padding(6),
                    Text = exception.Message
                };
                var details = new TextBox
                {
                    Dock = DockStyle.Fill,
                    Multiline = true,
                    ReadOnly = true,
                    ScrollBars = ScrollBars.Both,
                    WordWrap = false,
                    Text = exception.ToString()
                };
                var address = new Label
                {
                    Dock = DockStyle.Bottom,
                    Height = 24,
                    Padding = new Padding(6, 4, 6, 0),
                    Text = string.IsNullOrEmpty(mConfig.EmailReportAddress)
                        ? "" : "Please send this report to " + mConfig.EmailReportAddress
                };
                var close = new Button { Text = "Close", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };

                form.Text = mConfig.TitleText;
                form.ClientSize = new Size(520, 320);
                form.StartPosition = FormStartPosition.CenterScreen;
                form.Controls.Add(details);
                form.Controls.Add(message);
                form.Controls.Add(address);
                form.Controls.Add(close);
                form.AcceptButton = close;
                form.CancelButton = close;
                form.ActiveControl = close;
                form.ShowDialog();
            }
        }
    }
}
