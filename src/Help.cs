/*
 * Shows a fixed help text in a read-only, multiline, vertically scrolling text box that fills the
 * form. The constructor builds the controls first, then turns off the minimize button and fills in
 * the text. Dispose releases the components container before the base form cleanup.
 */
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace TimeMeasure
{
    public class Help : Form
    {
        private IContainer components;
        private TextBox textBoxHelp;

        public Help()
        {
            // Must run first because it creates textBoxHelp, so HelpText would hit a null field if
            // the calls were swapped.
            InitializeComponent();
            // Set after the designer setup, so only the minimize button is turned off.
            MinimizeBox = false;
            HelpText();
        }

        void HelpText()
        {
            // Verbatim string: doubled quotes become one literal quote, and the text begins with a
            // line break.
            textBoxHelp.Text = @"
TimeAsure
=========

TimeAsure helps you to track and measure (work) time and assure that you will not face time looses.
The application does not need internet connection and no personal information is shared. All your data is safed locally.


Requirements
--------

 - .NET Framework 4


Front End
---------

 - Explain all buttons -
 - Explain concept of tray -


Tricks
--------

Countdown:
It's possible to let the time run as a countdown. Just create a new project and subtract the desired amount of time with the ""Add"" button. There is no alert yet.


Back End
--------

The backend is based on a SQLite database. It is possible to view, edit or convert this database with third party tools. The names of the tables and fields should be quite self-explanatory.

Feel free to import, export, analyze or visualize your data. If you do something amazing send me a screenshot. If you create an addon/tool please let me know, so I can link to it.

The Add/Sub functionality will put a new record to the Times table. Depending on the type of operation it will start or end the record 1 day after the DateTime big bang. This is done to make sure that it will not confuse the day/week/month/year output.


License
--------

At the moment this application is donation ware. The source code will not be published. You can freely redistribute the application as long as you give it away unmodified including all required parts. Selling is prohibited - I don't mind if you charge a fair, small amount for the distribution. Reversing is allowed for personal/learning purposes. Reversing for any commercial kind of operation or reusage of code is strictly prohibited!

I reserve the rights to change the license in the future.

It is recommended to donate if you find this application helpful. Even a small amount of $1 - $5 is fine if you can not afford more. Just for the mutual satisfaction :)


Future features
--------

Future features depends on my needs and on your donations.
The following list are some thoughts which have a quite high chance to get into a next release. But it's no promise ;)

 - Listing of activity times (so far it's possible to check it through the database)
 - Graphs
 - More automatication (might be kept secret till release)
 - Requests by donators
 - Redmine integration
 - Countdown alarm
 - Caching/access minimizing

";
            // Puts the caret at position 0 with an empty selection.
            textBoxHelp.Select(0, 0);
        }

        protected override void Dispose(bool disposing)
        {
            // Disposes the container only on an explicit Dispose call (disposing true), not from
            // the finalizer; base.Dispose then releases the form and its controls.
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Layout is suspended while properties are set and resumed at the end. Anchoring on all
        /// four sides keeps 12 pixel margins as the form resizes: 12 + 575 + 12 = 599 wide and 12 +
        /// 419 + 12 = 443 high.
        /// </summary>
        private void InitializeComponent()
        {
            textBoxHelp = new TextBox();
            SuspendLayout();
            // 
            // textBoxHelp
            // 
            textBoxHelp.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            textBoxHelp.Location = new Point(12, 12);
            textBoxHelp.Multiline = true;
            textBoxHelp.Name = "textBoxHelp";
            textBoxHelp.ReadOnly = true;
            textBoxHelp.ScrollBars = ScrollBars.Vertical;
            textBoxHelp.Size = new Size(575, 419);
            textBoxHelp.TabIndex = 0;
            // 
            // Help
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(599, 443);
            Controls.Add(textBoxHelp);
            Name = "Help";
            Text = "Help";
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
