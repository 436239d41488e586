/*
 * Runs the main window of a project time tracker: it loads projects from a database through a
 * TableAdapter, shows them in a grid bound through a BindingList, and lets the user toggle, link,
 * extend and delete them. Option checkboxes mirror Config values and switch grid columns on and
 * off. Minimizing hides the form to the tray, where a freshly built context menu and balloons give
 * quick access to projects. Two timers drive the rest: one redraws the grid at an interval tuned
 * to how long a redraw takes, the other checks input idle time every 10 seconds to stop and resume
 * projects, which power suspend and resume also trigger. Handlers share projectList and the
 * isAutoStopped, ProjectToLink and oneTimeMinimizeBallon flags.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using SqliteORM;
using System.Diagnostics;
using System.Runtime.InteropServices;
using Microsoft.Win32;

namespace TimeMeasure
{
    public class TimeAsure : Form
    {
        #region Variables
        /// <summary>
        /// Holds the Project objects that every handler works on (tray menu, balloons, idle logic,
        /// deletion); the grid sees the same objects through projectBindingList, which wraps this
        /// list, so a removal through the binding list also removes from here.
        /// </summary>
        List<Project> projectList;
        /// <summary>
        /// Data source of the grid; changes made through it notify the grid, which a plain List
        /// would not.
        /// </summary>
        System.ComponentModel.BindingList<Project> projectBindingList;
        /// <summary>
        /// Opened once in the constructor after DbConnection.Initialise and used both for loading
        /// and for deleting projects.
        /// </summary>
        TableAdapter<Project> projectAdapter;
        /// <summary>
        /// Redraws the grid so running times stay current; its interval is recalculated on each
        /// tick.
        /// </summary>
        Timer UpdateGridTimer = null;
        #endregion

        /// <summary>
        /// Win32 call used by IdleTimeGet to learn when the last keyboard or mouse input happened.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "GetLastInputInfo")]
        private static extern bool GetLastInputInfo(ref LASTINPUTINFO lii);

        public TimeAsure()
        {
            // The connection must be initialised before TableAdapter<Project>.Open, and both
            // before any Select or Delete.
            DbConnection.Initialise("data source=timeasure.db3");
            projectAdapter = TableAdapter<Project>.Open();
            // Writes each stored project name to the console; the list for the grid is loaded
            // separately further below with a second Select.
            foreach (var project in projectAdapter.Select ())
            {
                Console.WriteLine (project.ProjectName +  Environment.NewLine);
            }

            // Controls exist only after InitializeComponent, so all checkbox, icon and grid setup
            // has to follow it.
            InitializeComponent();
            // Suspending the machine idles active projects the same way long input inactivity
            // does, and resuming runs the auto-resume path.
            Microsoft.Win32.SystemEvents.PowerModeChanged += new Microsoft.Win32.PowerModeChangedEventHandler (SystemEvents_PowerModeChanged);

            // Setting Checked raises each CheckedChanged handler, which writes the same value back
            // into Config; the window-size handler returns early on an equal value so the saved
            // size is not overwritten here.
            checkBoxMinimizeBalloon.Checked = Config.ShowMinimizeBalloon;
            checkBoxMinimizedStartup.Checked = Config.StartMinimized;
            checkBoxWindowSize.Checked = Config.SaveWindowSize;
            checkBoxStopOnExit.Checked = Config.StopOnExit;
            checkBoxAutoResume.Checked = Config.AutoResume;
            checkBoxStopOnIdle.Checked = Config.StopOnIdle;
            checkBoxParent.Checked = Config.Parent;
            checkBoxTimeTotal.Checked = Config.TimeTotal;
            checkBoxTimeYear.Checked = Config.TimeYear;
            checkBoxTimeMonth.Checked = Config.TimeMonth;
            checkBoxTimeWeek.Checked = Config.TimeWeek;
            checkBoxTimeDay.Checked = Config.TimeDay;
            // Increment, then display: a stored count of 19 becomes 20, is shown as "20 startups"
            // and triggers the donation prompt below.
            Config.StartUpCount++;
            labelStartups.Text = Config.StartUpCount + " startups";
            
            notifyIcon1.BalloonTipText = "No information to display yet.";
            notifyIcon1.BalloonTipTitle = "TimeAsure";
            notifyIcon1.Icon = Icon; //auto select form icon

            // Materialising into a List gives the BindingList a list it can add to and remove
            // from.
            projectList = projectAdapter.Select().ToList<Project>();
            projectBindingList = new System.ComponentModel.BindingList<Project>(projectList);

            // Columns come from InitializeComponent and are found by Name, so each string here
            // must match a column Name set there; their visibility follows the saved options.
            dataGridView1.AutoGenerateColumns = false;
            dataGridView1.DataSource = projectBindingList;
            dataGridView1.Columns["TimeTotal"].Visible = Config.TimeTotal;
            dataGridView1.Columns["TimeYear"].Visible = Config.TimeYear;
            dataGridView1.Columns["TimeMonth"].Visible = Config.TimeMonth;
            dataGridView1.Columns["TimeWeek"].Visible = Config.TimeWeek;
            dataGridView1.Columns["TimeDay"].Visible = Config.TimeDay;
            dataGridView1.Columns["Parent"].Visible = Config.Parent;

            UpdateGridTimer = new Timer();
            UpdateGridTimer.Interval = 2000; // initial value - dynamic one declared in tick
            UpdateGridTimer.Tick += UpdateGridTimer_Tick;
            UpdateGridTimer.Start();

            //Window size change fires event, so we need to load settings before
            if (Config.SaveWindowSize)
            {
                Size = new System.Drawing.Size(Config.WindowSizeX, Config.WindowSizeY);
            }
            //Minimized must be after window resize because we do not want it displayed
            if (Config.StartMinimized)
            {
                // Forces the minimize balloon once at startup even when ShowMinimizeBalloon is
                // off; TimeMeasure_Resize clears it after use.
                oneTimeMinimizeBallon = true;
                WindowState = FormWindowState.Minimized; //As we might have resized window, those values are lost in resize event
                // TimeMeasure_Resize sets ShowInTaskbar back to true whenever the window leaves
                // the minimized state.
                ShowInTaskbar = false;
            }

            // Only the 20th and 100th start show the prompt; every other count passes silently.
            if (Config.StartUpCount == 20 || Config.StartUpCount == 100)
            {
                if (MessageBox.Show("This is your " + Config.StartUpCount+
                    "th startup. If not done already, do you want to donate now?"+Environment.NewLine+
                    "Small amounts also accepted ;-)"+Environment.NewLine+Environment.NewLine+
                    "This is one of #3 donation messages and will not appear again.","Donate?",
                    MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    OpenWebAddress("http://www.vendor.example/donate/");
                }
            }
        }

        /// <summary>
        /// Only Resume and Suspend change project state; status changes such as switching to
        /// battery are ignored.
        /// </summary>
        void SystemEvents_PowerModeChanged(object sender, PowerModeChangedEventArgs e)
        {
            switch (e.Mode)
            {
                case PowerModes.Resume:
                    ActivityAutoResume();
                    break;
                case PowerModes.Suspend:
                    ActivityAutoIdle();
                    break;
                case PowerModes.StatusChange: //e.g. when running on battery
                default:
                    break;
            }
        }

        /// <summary>
        /// Times a full grid redraw to space the next one. If the redraw took 500 ms or less, the
        /// next comes after 2000 ms; if it took longer, the interval is four times the redraw time,
        /// e.g. 600 ms gives 2400 ms, so slow redraws take about a fifth of the time.
        /// </summary>
        void UpdateGridTimer_Tick(object sender, EventArgs e)
        {
            DateTime start = DateTime.Now;
            dataGridView1.Refresh();
            DateTime end = DateTime.Now;
            TimeSpan diff = end - start;

            int ms = (int)diff.TotalMilliseconds;
            if (ms > 500)
            {
                ms *= 4;
            }
            else
            {
                ms = 2000;
            }
            UpdateGridTimer.Interval = ms;
        }

        #region Tray and balloon
        #region Context menu
        /// <summary>
        /// Builds a new tray menu: an entry to reopen the window, then one checkable entry per
        /// project with InBalloon set, checked when that project is Active, then Exit. It is
        /// rebuilt on every minimize so it reflects the project list and states at that moment.
        /// </summary>
        ContextMenu PrepareNotifyMenu()
        {
            ContextMenu menu = new ContextMenu();
            MenuItem item = new MenuItem("Open Mainscreen");
            item.Click += new EventHandler(MenuMainScreen_Click);
            menu.MenuItems.Add(item);

            menu.MenuItems.Add("-");
            foreach (Project project in projectList.Where(x => x.InBalloon))
            {
                item = new MenuItem(project.ProjectName);
                item.Checked = project.Active;
                item.Click += new EventHandler(MenuProject_Click);
                menu.MenuItems.Add(item);
            }
            menu.MenuItems.Add("-");
            item = new MenuItem("Exit");
            item.Click += new EventHandler(MenuExit_Click);
            menu.MenuItems.Add(item);
            return menu;
        }
        void MenuExit_Click(object sender, EventArgs e)
        {
            notifyIcon1.Visible = false; //Mono fails at exit when it removes a still visible tray icon on finalizing it
            Close();
        }
        void MenuMainScreen_Click(object sender, EventArgs e)
        {
            notifyIcon1.Visible = false;
            // Mono raises Resize on Show while the window still reads as minimized, which would hide it again
            this.Resize -= TimeMeasure_Resize;
            this.Show();
            this.Resize += TimeMeasure_Resize;
            this.WindowState = FormWindowState.Normal;
        }
        /// <summary>
        /// Toggles the project whose name matches the clicked entry's text, mirrors the new state
        /// in the check mark, then shows the active-projects balloon.
        /// </summary>
        void MenuProject_Click(object sender, EventArgs e)
        {
            MenuItem item = sender as MenuItem;
            if (item == null)
            {
                MessageBox.Show("Internal MenuItem error. Action not executed.", "Error");
                return;
            }

            // Matching is by display text, so zero matches (the project was deleted since the menu
            // was built) and two or more matches (duplicate names) are both refused.
            var projectMenuItemEnumeration = projectList.Where(x => item.Text.Equals(x.ProjectName));
            if (projectMenuItemEnumeration.Count() != 1)
            {
                MessageBox.Show("The selected entry does not exist anymore. Action not executed", "Error");
                return;
            }
            Project project = projectMenuItemEnumeration.First();
            project.Active = !project.Active;
            item.Checked = project.Active;
            // A synthetic left click makes notifyIcon1_Click show the balloon; a right button
            // would make it return without showing anything.
            notifyIcon1_Click(null, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
        }
        #endregion

        /// <summary>
        /// Set by the constructor for a minimized startup so the first minimize shows the balloon
        /// once regardless of the option.
        /// </summary>
        bool oneTimeMinimizeBallon = false;
        /// <summary>
        /// Clicks on row headers arrive with a negative column index and are ignored.
        /// </summary>
        private void dataGridView1_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e == null || e.ColumnIndex < 0)
            {
                return;
            }
            // Without this the new value would stay in the cell's edit state until the user leaves
            // the cell, so toggling Active or the context flag would not reach the Project on the
            // click itself.
            if (dataGridView1.Columns[e.ColumnIndex].GetType() == typeof(DataGridViewCheckBoxColumn))
            {
                //So we commit the checkbox checked inside data table directly 
                dataGridView1.EndEdit();
            }
        }

        /// <summary>
        /// Runs when the user deletes a row with the grid's own delete. The project is deactivated
        /// first, its time entries removed, then its database row; the grid then removes the row
        /// from the binding list because the event is not cancelled.
        /// </summary>
        private void dataGridView1_UserDeletingRow(object sender, DataGridViewRowCancelEventArgs e)
        {
            Project project = e.Row.DataBoundItem as Project;
            if (project == null)
            {
                MessageBox.Show("Failure on DB removal of deleted project. Project will reappear after restart.", "Error");
                return;
            }
            project.Active = false;
            project.RemoveTimes(); //timestamps are not linked by foreign key constraint. So we need to delete manually
            projectAdapter.Delete (project);  // Ignoring row cancelling the binding list updates
        }

        /// <summary>
        /// Stops running projects when the option is set and records the window size. The size is
        /// taken only from a non-minimized window because a minimized form's Size is not its normal
        /// size; that case is already stored by TimeMeasure_Resize from RestoreBounds.
        /// </summary>
        private void TimeMeasure_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (checkBoxStopOnExit.Checked)
            {
                foreach (Project item in projectList.Where(x => x.Active))
                {
                    item.Active = false;
                }
            }

            if (checkBoxWindowSize.Checked && WindowState != FormWindowState.Minimized)
            {
                Config.WindowSizeX = this.Size.Width;
                Config.WindowSizeY = this.Size.Height;
            }
        }

        /// <summary>
        /// Used for all tray messages; the text replaces whatever the previous balloon showed.
        /// </summary>
        private void ShowBalloon(string text, int timeout)
        {
            notifyIcon1.BalloonTipText = text;
            notifyIcon1.ShowBalloonTip(timeout);
        }

        protected override void SetVisibleCore(bool value)
        {
            if (value && WindowState == FormWindowState.Minimized && !IsHandleCreated)
            { //Minimized startup: the handle alone raises the resize event that fills the tray; Mono would show the window after that event has hidden it
                CreateHandle();
                WindowState = FormWindowState.Normal; //not shown yet, so Open Mainscreen shows it normal
                return;
            }
            // Every other visibility change, including the later Show from the tray menu, takes
            // the normal path.
            base.SetVisibleCore(value);
        }

        protected override CreateParams CreateParams
        {
            get
            { //Mono shows a window that is made minimized as minimized, also when it is shown normal later
                CreateParams createParams = base.CreateParams;
                createParams.Style &= ~0x20000000; //WS_MINIMIZE
                return createParams;
            }
        }

        /// <summary>
        /// On minimizing, the form hides and the tray icon appears with a freshly built menu and,
        /// if configured, a balloon. RestoreBounds is used for the saved size because Size no
        /// longer holds the normal window size while minimized.
        /// </summary>
        private void TimeMeasure_Resize(object sender, EventArgs e)
        {
            if (WindowState == FormWindowState.Minimized)
            {
                if (this.checkBoxWindowSize.Checked)
                {
                    Config.WindowSizeX = this.RestoreBounds.Width;
                    Config.WindowSizeY = this.RestoreBounds.Height;
                }
                this.Hide();
                this.notifyIcon1.Visible = true;
                this.notifyIcon1.ContextMenu = PrepareNotifyMenu();
                    //must be added before trying to show it
                if (Config.ShowMinimizeBalloon || oneTimeMinimizeBallon)
                {
                    // Cleared before showing so the startup-only balloon appears at most once.
                    oneTimeMinimizeBallon = false;
                    ShowBalloon("Minimized to tray." + Environment.NewLine + "Right click for quick access menu.", 5);
                }
            }
            else
            {
                // Restores the taskbar entry that a minimized startup turned off.
                ShowInTaskbar = true;
            }
        }

        private void notifyIcon1_DoubleClick(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Shows one line per active project with its name and time, or "Nothing active." when none
        /// runs; right clicks return early so the context menu opens instead.
        /// </summary>
        private void notifyIcon1_Click(object sender, MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Right)
            {
                return;
            }
            var activeProjectList = projectList.Where(p => p.Active);

            string balloonText = string.Empty;
            foreach (Project item in activeProjectList)
            {
                balloonText += item.ProjectNameUI + " " + item.TimeUI + Environment.NewLine;
            }
            if (string.IsNullOrEmpty(balloonText))
            {
                balloonText = "Nothing active.";
            }
            ShowBalloon(balloonText, 5);
        }
        #endregion
        #region ButtonEvents
        /// <summary>
        /// Opens a web page in the default browser through the shell; a Win32Exception from that
        /// path triggers the xdg-open retry.
        /// </summary>
        private void OpenWebAddress(string address)
        {
            try
            {
                Process.Start(address);
            }
            catch (System.ComponentModel.Win32Exception)
            { //Mono's shell execute of a web address finds xdg-open but does not run it
                Process.Start("xdg-open", address);
            }
        }

        private void pictureBoxVendor_Click(object sender, EventArgs e)
        {
            OpenWebAddress("http://www.vendor.example");
        }

        private void labelDonate_Click(object sender, EventArgs e)
        {
            OpenWebAddress("http://www.vendor.example/donate/");
        }

        private void buttonHelp_Click(object sender, EventArgs e)
        {
            // Shown modally, so the main window waits until help is closed.
            Help helpWindow = new Help();
            helpWindow.ShowDialog();
        }

        /// <summary>
        /// Non-null while a link is pending: buttonLink_Click sets it, and the next grid selection
        /// change makes the selected row its parent.
        /// </summary>
        Project ProjectToLink = null;
        /// <summary>
        /// The button has three roles chosen by state: cancel a pending link, remove the parent of
        /// the selected project, or start a new link. Its caption ("Cancel", "Unlink", "Link")
        /// tracks which one the next click performs.
        /// </summary>
        private void buttonLink_Click(object sender, EventArgs e)
        {
            if (ProjectToLink != null)
            {
                MessageBox.Show("Link creation cancelled.");
                ProjectToLink = null;
                buttonLink.Text = "Link";
                return;
            }
            if (dataGridView1.SelectedCells.Count < 1)
            {
                MessageBox.Show("No project selected.", "Error");
                return;
            }
            Project project = dataGridView1.CurrentRow == null ? null : dataGridView1.CurrentRow.DataBoundItem as Project;
            if (project == null)
            {
                MessageBox.Show("No project selected.", "Error");
                return;
            }

            if (project.Parent != null)
            {
                project.Parent = null;
                buttonLink.Text = "Link";
                MessageBox.Show("Link removed.");
                return;
            }
            MessageBox.Show("Please select a new parent to link this entry to.");
            ProjectToLink = project;
            buttonLink.Text = "Cancel";
        }

        /// <summary>
        /// Normally only sets the button caption for the selected row. While a link is pending, the
        /// row the user selects becomes the parent of ProjectToLink.
        /// </summary>
        private void dataGridView1_SelectionChanged(object sender, EventArgs e)
        {
            Project project = dataGridView1.CurrentRow == null ? null : dataGridView1.CurrentRow.DataBoundItem as Project;
            if (ProjectToLink == null)
            {// Show proper text and return
                if (project != null && project.Parent != null)
                {
                    buttonLink.Text = "Unlink";
                }
                else
                {
                    buttonLink.Text = "Link";
                }
                return;
            }

            // A selection change with no current row, e.g. on an empty grid, cancels the pending
            // link.
            if (project == null && ProjectToLink != null)
            {
                MessageBox.Show("Error creating link");
                ProjectToLink = null;
                buttonLink.Text = "Link";
                return;
            }

            // The parent is set first and checked afterwards; if the check fails it is reset to
            // null.
            ProjectToLink.Parent = project;

            //Traverse to top in ProjectToLink to ensure this project does not have more than 5 parents (deeper view useless anyway)
            //only needed to ensure users are stopped from looping their configuration
            int loopCounter = 0;
            // Counts parents upward from ProjectToLink, stopping at 5. For a chain where A has
            // parent B and B has parent C the count is 2 and the link stays; selecting the project
            // itself or one of its descendants creates a cycle, so the walk never reaches null and
            // the count hits 5. A real chain of five or more ancestors is rejected the same way.
            for (Project actProject = ProjectToLink; (actProject.Parent != null) && loopCounter < 5; actProject = actProject.Parent)
            {
                loopCounter++;
            }

            if (loopCounter == 5)
            {
                ProjectToLink.Parent = null;
                ProjectToLink = null;
                buttonLink.Text = project.Parent != null ? "Unlink" : "Link";
                MessageBox.Show("Link NOT created. Exceeding depth. Tried to loop projects?");
                return;
            }

            ProjectToLink = null;
            buttonLink.Text = project.Parent != null ? "Unlink" : "Link"; //the selected row is the new parent
            MessageBox.Show("Link created.");
        }
        #endregion
        #region Options
        /// <summary>
        /// Each option handler copies its checkbox into Config; the column options also show or
        /// hide the grid column with the matching Name.
        /// </summary>
        private void checkBoxMinimizedStartup_CheckedChanged(object sender, EventArgs e)
        {
            Config.StartMinimized = checkBoxMinimizedStartup.Checked;
        }

        private void checkBoxMinimizeBalloon_CheckedChanged(object sender, EventArgs e)
        {
            Config.ShowMinimizeBalloon = checkBoxMinimizeBalloon.Checked;
        }
        private void checkBoxWindowSize_CheckedChanged(object sender, EventArgs e)
        {
            // Equal values occur when the constructor loads the saved option; returning here keeps
            // the saved size from being replaced by the form's initial size. Turning the option on
            // stores the current size as the starting value.
            if (checkBoxWindowSize.Checked == Config.SaveWindowSize)
            {
                return;
            }
            Config.SaveWindowSize = checkBoxWindowSize.Checked;
            if (checkBoxWindowSize.Checked)
            {
                Config.WindowSizeX = this.Size.Width;
                Config.WindowSizeY = this.Size.Height;
            }
        }
        private void checkBoxTimeTotal_CheckedChanged(object sender, EventArgs e)
        {
            Config.TimeTotal = checkBoxTimeTotal.Checked;
            dataGridView1.Columns["TimeTotal"].Visible = checkBoxTimeTotal.Checked;
        }
        private void checkBoxTimeYear_CheckedChanged(object sender, EventArgs e)
        {
            Config.TimeYear = checkBoxTimeYear.Checked;
            dataGridView1.Columns["TimeYear"].Visible = checkBoxTimeYear.Checked;
        }
        private void checkBoxTimeMonth_CheckedChanged(object sender, EventArgs e)
        {
            Config.TimeMonth = checkBoxTimeMonth.Checked;
            dataGridView1.Columns["TimeMonth"].Visible = checkBoxTimeMonth.Checked;
        }
        private void checkBoxTimeWeek_CheckedChanged(object sender, EventArgs e)
        {
            Config.TimeWeek = checkBoxTimeWeek.Checked;
            dataGridView1.Columns["TimeWeek"].Visible = checkBoxTimeWeek.Checked;
        }
        private void checkBoxTimeDay_CheckedChanged(object sender, EventArgs e)
        {
            Config.TimeDay = checkBoxTimeDay.Checked;
            dataGridView1.Columns["TimeDay"].Visible = checkBoxTimeDay.Checked;
        }
        private void checkBoxParent_CheckedChanged(object sender, EventArgs e)
        {
            Config.Parent = checkBoxParent.Checked;
            dataGridView1.Columns["Parent"].Visible = checkBoxParent.Checked;
        }
        /// <summary>
        /// TimeMeasure_FormClosing reads the checkbox itself, so the change applies to the next
        /// close.
        /// </summary>
        private void checkBoxStopOnExit_CheckedChanged(object sender, EventArgs e)
        {
            Config.StopOnExit = checkBoxStopOnExit.Checked;
        }
        /// <summary>
        /// ActivityAutoIdle reads the checkbox itself, so the change applies at the next activity
        /// tick.
        /// </summary>
        private void checkBoxStopOnIdle_CheckedChanged(object sender, EventArgs e)
        {
            Config.StopOnIdle = checkBoxStopOnIdle.Checked;
        }
        private void checkBoxAutoResume_CheckedChanged(object sender, EventArgs e)
        {
            Config.AutoResume = checkBoxAutoResume.Checked;
        }
        #endregion

        private void TimeMeasure_SizeChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Adds a user-entered duration to the selected project; TimeModify.Show returning
        /// TimeSpan.Zero is treated as nothing to add.
        /// </summary>
        private void buttonAdd_Click(object sender, EventArgs e)
        {
            Project project = dataGridView1.CurrentRow != null ? dataGridView1.CurrentRow.DataBoundItem as Project : null;
            if (project == null) 
            {
                MessageBox.Show("Select a project before.");
                return;
            }

            TimeSpan addedTime = TimeModify.Show();
            if (addedTime == TimeSpan.Zero)
            {
                return;
            }
            project.Modify (addedTime);
        }
        /// <summary>
        /// Layout passed to GetLastInputInfo: cbSize must hold the struct size before the call, and
        /// dwTime receives the millisecond tick count of the last input event.
        /// </summary>
        private struct LASTINPUTINFO
        {
            [MarshalAs(UnmanagedType.U4)]
            public UInt32 cbSize;
            [MarshalAs(UnmanagedType.U4)]
            public UInt32 dwTime;

            public static readonly Int32 SizeOf = Marshal.SizeOf(typeof(LASTINPUTINFO));
        }
        /// <summary>
        /// Returns whole seconds since the last input, or 0 when the call fails, which reads as
        /// recent activity.
        /// </summary>
        static uint IdleTimeGet()
        {
            uint idleSeconds = 0;
            LASTINPUTINFO lastInputInfo;
            lastInputInfo = new LASTINPUTINFO ();
            lastInputInfo.cbSize = (uint)Marshal.SizeOf(lastInputInfo);
            lastInputInfo.dwTime = 0;

            if (GetLastInputInfo(ref lastInputInfo))
            {
                // Both values are millisecond tick counts since system start. Example: a tick
                // count of 1,000,000 and dwTime 700,000 give 300,000 ms, which is 300 s after the
                // division below, just under the idle limit used in timerActivity_Tick.
                idleSeconds = ((uint)Environment.TickCount - lastInputInfo.dwTime);
            }
            return idleSeconds/1000;
        }
        
        /// <summary>
        /// True between an automatic stop and the next return to activity; it keeps the idle stop
        /// from repeating on every tick and tells ActivityAutoResume whether there is anything to
        /// undo.
        /// </summary>
        private bool isAutoStopped = false;
        /// <summary>
        /// Returns true only when this call did the stopping, even if no project was active.
        /// Running projects are deactivated and marked IsAutoStopped so ActivityAutoResume can
        /// restart exactly those.
        /// </summary>
        private bool ActivityAutoIdle()
        {
            int idleCounter = 0;

            if (checkBoxStopOnIdle.Checked && !isAutoStopped)
            { //set Inactive. Store the production to have a result once resuming (additional feature - auto resume)
                isAutoStopped = true; //on first detection
                foreach (Project item in projectList.Where(x => x.Active))
                {
                    item.Active = false;
                    item.IsAutoStopped = true;
                    idleCounter++;
                }
                if (idleCounter > 0)
                {
                    ShowBalloon(DateTime.Now.ToString("H:mm") + Environment.NewLine + idleCounter + " projects automatically idled.", 5);
                }
                return true;
            }
            return false;
        }
        /// <summary>
        /// Returns true only when this call resumed projects. With the option off, the marks and
        /// the flag are still cleared, so stopped projects stay stopped and a later idle period can
        /// stop newly started ones.
        /// </summary>
        private bool ActivityAutoResume()
        {
            int resumeCnt = 0;
            if (isAutoStopped && checkBoxAutoResume.Checked)
            {
                isAutoStopped = false;
                foreach (Project item in projectList.Where(x => x.IsAutoStopped))
                {
                    item.Active = true;
                    item.IsAutoStopped = false;
                    resumeCnt++;
                }
                if (resumeCnt > 0)
                {
                    ShowBalloon(DateTime.Now.ToString("H:mm") + Environment.NewLine + resumeCnt + " paused projects automatically resumed."
                        , 5);
                }
                return true;
            }
            if (isAutoStopped && !checkBoxAutoResume.Checked)
            { //back without resuming, so that the next idle time stops projects again
                isAutoStopped = false;
                foreach (Project item in projectList.Where(x => x.IsAutoStopped))
                {
                    item.IsAutoStopped = false;
                }
            }
            return false;
        }


        /// <summary>
        /// Runs every 10 s (designer interval). More than 300 s without input stops projects, less
        /// than 20 s resumes them, and anything in between changes nothing. E.g. after 301 s idle
        /// the projects stop, and the first tick within 20 s of new input resumes them.
        /// </summary>
        private void timerActivity_Tick(object sender, EventArgs e)
        {
            uint sec = IdleTimeGet(); //sec
            if (sec > 300) //5min
            { //Idle detected
                if (ActivityAutoIdle() == true)
                {
                    return; //do not check resuming directly after idling finished.
                }

            }
            if (sec < 20) //20 sec active
            { //Back to work
                ActivityAutoResume();
            }
        }

        /// <summary>
        /// Deletes the selected project after confirmation, refusing while it is active or while
        /// any project names it as parent.
        /// </summary>
        private void buttonDelete_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show("Warning. This will delete the entry permanently. Continue? ", "Continue?",
                MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == System.Windows.Forms.DialogResult.Cancel)
            {
                return;
            }

            Project project = dataGridView1.CurrentRow != null ? dataGridView1.CurrentRow.DataBoundItem as Project : null;
            if (project == null)
            {
                MessageBox.Show("Select a project before.");
                return;
            }
            // Resolves the grid item to the instance held in projectList by Id, so the Remove
            // below finds it.
            project = projectList.First(x => x.Id == project.Id);

            if (project.Active == true)
            {
                MessageBox.Show("Deactivate project before.");
                return;
            }
            // Children are found by ParentId, so linked projects must be unlinked with buttonLink
            // first.
            if (projectList.Where(child => child.ParentId == project.Id).Count() != 0)
            {
                MessageBox.Show("Project has childs. Unlink them first.");
                return;
            }

            // Removing through the binding list takes the row off the grid and out of projectList
            // before the database rows are deleted.
            projectBindingList.Remove(project);
            project.RemoveTimes(); //timestamps are not linked by foreign key constraint. So we need to delete manually
            projectAdapter.Delete(project);
        }

        #region Auto-generated winforms stuff
        /// <summary>
        /// Owns notifyIcon1 and timerActivity, which are created with it, so Dispose below releases
        /// them.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. Each grid column binds to a Project property through DataPropertyName,
        /// and its Name is the key used by the Columns lookups in the constructor and option
        /// handlers. timerActivity is enabled here with a 10000 ms interval, so idle checks start
        /// without other code.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TimeAsure));
            this.dataGridView1 = new BoundDataGridView();
            this.notifyIcon1 = new System.Windows.Forms.NotifyIcon(this.components);
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.checkBoxAutoResume = new System.Windows.Forms.CheckBox();
            this.checkBoxStopOnIdle = new System.Windows.Forms.CheckBox();
            this.checkBoxStopOnExit = new System.Windows.Forms.CheckBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.checkBoxParent = new System.Windows.Forms.CheckBox();
            this.checkBoxTimeDay = new System.Windows.Forms.CheckBox();
            this.checkBoxTimeWeek = new System.Windows.Forms.CheckBox();
            this.checkBoxTimeMonth = new System.Windows.Forms.CheckBox();
            this.checkBoxTimeYear = new System.Windows.Forms.CheckBox();
            this.checkBoxTimeTotal = new System.Windows.Forms.CheckBox();
            this.checkBoxWindowSize = new System.Windows.Forms.CheckBox();
            this.checkBoxMinimizeBalloon = new System.Windows.Forms.CheckBox();
            this.checkBoxMinimizedStartup = new System.Windows.Forms.CheckBox();
            this.pictureBoxVendor = new System.Windows.Forms.PictureBox();
            this.labelDonate = new System.Windows.Forms.Label();
            this.buttonHelp = new System.Windows.Forms.Button();
            this.labelStartups = new System.Windows.Forms.Label();
            this.buttonLink = new System.Windows.Forms.Button();
            this.buttonAdd = new System.Windows.Forms.Button();
            this.timerActivity = new System.Windows.Forms.Timer(this.components);
            this.buttonDelete = new System.Windows.Forms.Button();
            this.ProjectName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.TimeTotal = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.TimeYear = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.TimeMonth = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.TimeWeek = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.TimeDay = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ShowInContext = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.Active = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.Parent = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxVendor)).BeginInit();
            this.SuspendLayout();
            // 
            // dataGridView1
            // 
            this.dataGridView1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dataGridView1.CausesValidation = false;
            this.dataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView1.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ProjectName,
            this.TimeTotal,
            this.TimeYear,
            this.TimeMonth,
            this.TimeWeek,
            this.TimeDay,
            this.ShowInContext,
            this.Active,
            this.Parent});
            this.dataGridView1.Location = new System.Drawing.Point(12, 12);
            this.dataGridView1.MultiSelect = false;
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.ShowCellToolTips = false;
            this.dataGridView1.ShowEditingIcon = false;
            this.dataGridView1.Size = new System.Drawing.Size(607, 381);
            this.dataGridView1.TabIndex = 1;
            this.dataGridView1.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView1_CellContentClick);
            this.dataGridView1.SelectionChanged += new System.EventHandler(this.dataGridView1_SelectionChanged);
            this.dataGridView1.UserDeletingRow += new System.Windows.Forms.DataGridViewRowCancelEventHandler(this.dataGridView1_UserDeletingRow);
            // 
            // notifyIcon1
            // 
            this.notifyIcon1.BalloonTipTitle = "TimeAsure";
            this.notifyIcon1.Text = "TimeAsure";
            this.notifyIcon1.MouseClick += new System.Windows.Forms.MouseEventHandler(this.notifyIcon1_Click);
            this.notifyIcon1.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.notifyIcon1_DoubleClick);
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox1.Controls.Add(this.checkBoxAutoResume);
            this.groupBox1.Controls.Add(this.checkBoxStopOnIdle);
            this.groupBox1.Controls.Add(this.checkBoxStopOnExit);
            this.groupBox1.Controls.Add(this.groupBox2);
            this.groupBox1.Controls.Add(this.checkBoxWindowSize);
            this.groupBox1.Controls.Add(this.checkBoxMinimizeBalloon);
            this.groupBox1.Controls.Add(this.checkBoxMinimizedStartup);
            this.groupBox1.Location = new System.Drawing.Point(625, 12);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(172, 251);
            this.groupBox1.TabIndex = 2;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Options";
            // 
            // checkBoxAutoResume
            // 
            this.checkBoxAutoResume.AutoSize = true;
            this.checkBoxAutoResume.Location = new System.Drawing.Point(6, 134);
            this.checkBoxAutoResume.Name = "checkBoxAutoResume";
            this.checkBoxAutoResume.Size = new System.Drawing.Size(128, 17);
            this.checkBoxAutoResume.TabIndex = 6;
            this.checkBoxAutoResume.Text = "Auto resume after idle";
            this.checkBoxAutoResume.UseVisualStyleBackColor = true;
            this.checkBoxAutoResume.CheckedChanged += new System.EventHandler(this.checkBoxAutoResume_CheckedChanged);
            // 
            // checkBoxStopOnIdle
            // 
            this.checkBoxStopOnIdle.AutoSize = true;
            this.checkBoxStopOnIdle.Location = new System.Drawing.Point(6, 111);
            this.checkBoxStopOnIdle.Name = "checkBoxStopOnIdle";
            this.checkBoxStopOnIdle.Size = new System.Drawing.Size(82, 17);
            this.checkBoxStopOnIdle.TabIndex = 5;
            this.checkBoxStopOnIdle.Text = "Stop on idle";
            this.checkBoxStopOnIdle.UseVisualStyleBackColor = true;
            this.checkBoxStopOnIdle.CheckedChanged += new System.EventHandler(this.checkBoxStopOnIdle_CheckedChanged);
            // 
            // checkBoxStopOnExit
            // 
            this.checkBoxStopOnExit.AutoSize = true;
            this.checkBoxStopOnExit.Location = new System.Drawing.Point(6, 88);
            this.checkBoxStopOnExit.Name = "checkBoxStopOnExit";
            this.checkBoxStopOnExit.Size = new System.Drawing.Size(82, 17);
            this.checkBoxStopOnExit.TabIndex = 4;
            this.checkBoxStopOnExit.Text = "Stop on exit";
            this.checkBoxStopOnExit.UseVisualStyleBackColor = true;
            this.checkBoxStopOnExit.CheckedChanged += new System.EventHandler(this.checkBoxStopOnExit_CheckedChanged);
            // 
            // groupBox2
            // 
            this.groupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.groupBox2.Controls.Add(this.checkBoxParent);
            this.groupBox2.Controls.Add(this.checkBoxTimeDay);
            this.groupBox2.Controls.Add(this.checkBoxTimeWeek);
            this.groupBox2.Controls.Add(this.checkBoxTimeMonth);
            this.groupBox2.Controls.Add(this.checkBoxTimeYear);
            this.groupBox2.Controls.Add(this.checkBoxTimeTotal);
            this.groupBox2.Location = new System.Drawing.Point(6, 154);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(160, 91);
            this.groupBox2.TabIndex = 3;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Visible columns";
            // 
            // checkBoxParent
            // 
            this.checkBoxParent.AutoSize = true;
            this.checkBoxParent.Location = new System.Drawing.Point(82, 65);
            this.checkBoxParent.Name = "checkBoxParent";
            this.checkBoxParent.Size = new System.Drawing.Size(57, 17);
            this.checkBoxParent.TabIndex = 9;
            this.checkBoxParent.Text = "Parent";
            this.checkBoxParent.UseVisualStyleBackColor = true;
            this.checkBoxParent.CheckedChanged += new System.EventHandler(this.checkBoxParent_CheckedChanged);
            // 
            // checkBoxTimeDay
            // 
            this.checkBoxTimeDay.AutoSize = true;
            this.checkBoxTimeDay.Location = new System.Drawing.Point(82, 42);
            this.checkBoxTimeDay.Name = "checkBoxTimeDay";
            this.checkBoxTimeDay.Size = new System.Drawing.Size(45, 17);
            this.checkBoxTimeDay.TabIndex = 8;
            this.checkBoxTimeDay.Text = "Day";
            this.checkBoxTimeDay.UseVisualStyleBackColor = true;
            this.checkBoxTimeDay.CheckedChanged += new System.EventHandler(this.checkBoxTimeDay_CheckedChanged);
            // 
            // checkBoxTimeWeek
            // 
            this.checkBoxTimeWeek.AutoSize = true;
            this.checkBoxTimeWeek.Location = new System.Drawing.Point(82, 19);
            this.checkBoxTimeWeek.Name = "checkBoxTimeWeek";
            this.checkBoxTimeWeek.Size = new System.Drawing.Size(55, 17);
            this.checkBoxTimeWeek.TabIndex = 7;
            this.checkBoxTimeWeek.Text = "Week";
            this.checkBoxTimeWeek.UseVisualStyleBackColor = true;
            this.checkBoxTimeWeek.CheckedChanged += new System.EventHandler(this.checkBoxTimeWeek_CheckedChanged);
            // 
            // checkBoxTimeMonth
            // 
            this.checkBoxTimeMonth.AutoSize = true;
            this.checkBoxTimeMonth.Location = new System.Drawing.Point(6, 65);
            this.checkBoxTimeMonth.Name = "checkBoxTimeMonth";
            this.checkBoxTimeMonth.Size = new System.Drawing.Size(56, 17);
            this.checkBoxTimeMonth.TabIndex = 6;
            this.checkBoxTimeMonth.Text = "Month";
            this.checkBoxTimeMonth.UseVisualStyleBackColor = true;
            this.checkBoxTimeMonth.CheckedChanged += new System.EventHandler(this.checkBoxTimeMonth_CheckedChanged);
            // 
            // checkBoxTimeYear
            // 
            this.checkBoxTimeYear.AutoSize = true;
            this.checkBoxTimeYear.Location = new System.Drawing.Point(6, 42);
            this.checkBoxTimeYear.Name = "checkBoxTimeYear";
            this.checkBoxTimeYear.Size = new System.Drawing.Size(48, 17);
            this.checkBoxTimeYear.TabIndex = 5;
            this.checkBoxTimeYear.Text = "Year";
            this.checkBoxTimeYear.UseVisualStyleBackColor = true;
            this.checkBoxTimeYear.CheckedChanged += new System.EventHandler(this.checkBoxTimeYear_CheckedChanged);
            // 
            // checkBoxTimeTotal
            // 
            this.checkBoxTimeTotal.AutoSize = true;
            this.checkBoxTimeTotal.Location = new System.Drawing.Point(6, 19);
            this.checkBoxTimeTotal.Name = "checkBoxTimeTotal";
            this.checkBoxTimeTotal.Size = new System.Drawing.Size(50, 17);
            this.checkBoxTimeTotal.TabIndex = 4;
            this.checkBoxTimeTotal.Text = "Total";
            this.checkBoxTimeTotal.UseVisualStyleBackColor = true;
            this.checkBoxTimeTotal.CheckedChanged += new System.EventHandler(this.checkBoxTimeTotal_CheckedChanged);
            // 
            // checkBoxWindowSize
            // 
            this.checkBoxWindowSize.AutoSize = true;
            this.checkBoxWindowSize.Location = new System.Drawing.Point(6, 65);
            this.checkBoxWindowSize.Name = "checkBoxWindowSize";
            this.checkBoxWindowSize.Size = new System.Drawing.Size(111, 17);
            this.checkBoxWindowSize.TabIndex = 2;
            this.checkBoxWindowSize.Text = "Save window size";
            this.checkBoxWindowSize.UseVisualStyleBackColor = true;
            this.checkBoxWindowSize.CheckedChanged += new System.EventHandler(this.checkBoxWindowSize_CheckedChanged);
            // 
            // checkBoxMinimizeBalloon
            // 
            this.checkBoxMinimizeBalloon.AutoSize = true;
            this.checkBoxMinimizeBalloon.Location = new System.Drawing.Point(6, 42);
            this.checkBoxMinimizeBalloon.Name = "checkBoxMinimizeBalloon";
            this.checkBoxMinimizeBalloon.Size = new System.Drawing.Size(155, 17);
            this.checkBoxMinimizeBalloon.TabIndex = 1;
            this.checkBoxMinimizeBalloon.Text = "Show balloon on minimizing";
            this.checkBoxMinimizeBalloon.UseVisualStyleBackColor = true;
            this.checkBoxMinimizeBalloon.CheckedChanged += new System.EventHandler(this.checkBoxMinimizeBalloon_CheckedChanged);
            // 
            // checkBoxMinimizedStartup
            // 
            this.checkBoxMinimizedStartup.AutoSize = true;
            this.checkBoxMinimizedStartup.Location = new System.Drawing.Point(6, 19);
            this.checkBoxMinimizedStartup.Name = "checkBoxMinimizedStartup";
            this.checkBoxMinimizedStartup.Size = new System.Drawing.Size(107, 17);
            this.checkBoxMinimizedStartup.TabIndex = 0;
            this.checkBoxMinimizedStartup.Text = "Minimized startup";
            this.checkBoxMinimizedStartup.UseVisualStyleBackColor = true;
            this.checkBoxMinimizedStartup.CheckedChanged += new System.EventHandler(this.checkBoxMinimizedStartup_CheckedChanged);
            // 
            // pictureBoxVendor
            // 
            this.pictureBoxVendor.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.pictureBoxVendor.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxVendor.Image")));
            this.pictureBoxVendor.Location = new System.Drawing.Point(629, 330);
            this.pictureBoxVendor.Name = "pictureBoxVendor";
            this.pictureBoxVendor.Size = new System.Drawing.Size(164, 47);
            this.pictureBoxVendor.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBoxVendor.TabIndex = 3;
            this.pictureBoxVendor.TabStop = false;
            this.pictureBoxVendor.Click += new System.EventHandler(this.pictureBoxVendor_Click);
            // 
            // labelDonate
            // 
            this.labelDonate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.labelDonate.AutoSize = true;
            this.labelDonate.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelDonate.ForeColor = System.Drawing.SystemColors.HotTrack;
            this.labelDonate.Location = new System.Drawing.Point(751, 380);
            this.labelDonate.Name = "labelDonate";
            this.labelDonate.Size = new System.Drawing.Size(42, 13);
            this.labelDonate.TabIndex = 4;
            this.labelDonate.Text = "Donate";
            this.labelDonate.Click += new System.EventHandler(this.labelDonate_Click);
            // 
            // buttonHelp
            // 
            this.buttonHelp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonHelp.Location = new System.Drawing.Point(625, 298);
            this.buttonHelp.Name = "buttonHelp";
            this.buttonHelp.Size = new System.Drawing.Size(75, 23);
            this.buttonHelp.TabIndex = 5;
            this.buttonHelp.Text = "Help";
            this.buttonHelp.UseVisualStyleBackColor = true;
            this.buttonHelp.Click += new System.EventHandler(this.buttonHelp_Click);
            // 
            // labelStartups
            // 
            this.labelStartups.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.labelStartups.AutoSize = true;
            this.labelStartups.Location = new System.Drawing.Point(631, 379);
            this.labelStartups.Name = "labelStartups";
            this.labelStartups.Size = new System.Drawing.Size(46, 13);
            this.labelStartups.TabIndex = 6;
            this.labelStartups.Text = "Startups";
            // 
            // buttonLink
            // 
            this.buttonLink.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonLink.Location = new System.Drawing.Point(625, 269);
            this.buttonLink.Name = "buttonLink";
            this.buttonLink.Size = new System.Drawing.Size(75, 23);
            this.buttonLink.TabIndex = 7;
            this.buttonLink.Text = "Link";
            this.buttonLink.UseVisualStyleBackColor = true;
            this.buttonLink.Click += new System.EventHandler(this.buttonLink_Click);
            // 
            // buttonAdd
            // 
            this.buttonAdd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonAdd.Location = new System.Drawing.Point(706, 269);
            this.buttonAdd.Name = "buttonAdd";
            this.buttonAdd.Size = new System.Drawing.Size(75, 23);
            this.buttonAdd.TabIndex = 8;
            this.buttonAdd.Text = "Add";
            this.buttonAdd.UseVisualStyleBackColor = true;
            this.buttonAdd.Click += new System.EventHandler(this.buttonAdd_Click);
            // 
            // timerActivity
            // 
            this.timerActivity.Enabled = true;
            this.timerActivity.Interval = 10000;
            this.timerActivity.Tick += new System.EventHandler(this.timerActivity_Tick);
            // 
            // buttonDelete
            // 
            this.buttonDelete.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonDelete.Location = new System.Drawing.Point(706, 298);
            this.buttonDelete.Name = "buttonDelete";
            this.buttonDelete.Size = new System.Drawing.Size(75, 23);
            this.buttonDelete.TabIndex = 9;
            this.buttonDelete.Text = "Delete";
            this.buttonDelete.UseVisualStyleBackColor = true;
            this.buttonDelete.Click += new System.EventHandler(this.buttonDelete_Click);
            // 
            // ProjectName
            // 
            this.ProjectName.DataPropertyName = "ProjectNameUI";
            this.ProjectName.HeaderText = "Project";
            this.ProjectName.Name = "ProjectName";
            this.ProjectName.Width = 140;
            // 
            // TimeTotal
            // 
            this.TimeTotal.DataPropertyName = "TimeUI";
            this.TimeTotal.HeaderText = "Total time";
            this.TimeTotal.Name = "TimeTotal";
            // 
            // TimeYear
            // 
            this.TimeYear.DataPropertyName = "TimeYearUI";
            this.TimeYear.HeaderText = "Year time";
            this.TimeYear.Name = "TimeYear";
            this.TimeYear.Visible = false;
            // 
            // TimeMonth
            // 
            this.TimeMonth.DataPropertyName = "TimeMonthUI";
            this.TimeMonth.HeaderText = "Month time";
            this.TimeMonth.Name = "TimeMonth";
            this.TimeMonth.Visible = false;
            // 
            // TimeWeek
            // 
            this.TimeWeek.DataPropertyName = "TimeWeekUI";
            this.TimeWeek.HeaderText = "Week time";
            this.TimeWeek.Name = "TimeWeek";
            this.TimeWeek.Visible = false;
            // 
            // TimeDay
            // 
            this.TimeDay.DataPropertyName = "TimeDayUI";
            this.TimeDay.HeaderText = "Day time";
            this.TimeDay.Name = "TimeDay";
            // 
            // ShowInContext
            // 
            this.ShowInContext.DataPropertyName = "InBalloonUI";
            this.ShowInContext.HeaderText = "Context?";
            this.ShowInContext.Name = "ShowInContext";
            this.ShowInContext.Width = 60;
            // 
            // Active
            // 
            this.Active.DataPropertyName = "Active";
            this.Active.HeaderText = "Active?";
            this.Active.Name = "Active";
            this.Active.Width = 60;
            // 
            // Parent
            // 
            this.Parent.DataPropertyName = "ParentUI";
            this.Parent.HeaderText = "Parent";
            this.Parent.Name = "Parent";
            // 
            // TimeAsure
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(805, 405);
            this.Controls.Add(this.buttonDelete);
            this.Controls.Add(this.buttonAdd);
            this.Controls.Add(this.buttonLink);
            this.Controls.Add(this.labelStartups);
            this.Controls.Add(this.buttonHelp);
            this.Controls.Add(this.labelDonate);
            this.Controls.Add(this.pictureBoxVendor);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.dataGridView1);
            this.Name = "TimeAsure";
            this.Text = "TimeAsure";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.TimeMeasure_FormClosing);
            this.SizeChanged += new System.EventHandler(this.TimeMeasure_SizeChanged);
            this.Resize += new System.EventHandler(this.TimeMeasure_Resize);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxVendor)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        #region Winforms Designer Elements
        private BoundDataGridView dataGridView1;
        private System.Windows.Forms.NotifyIcon notifyIcon1;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.CheckBox checkBoxMinimizeBalloon;
        private System.Windows.Forms.CheckBox checkBoxMinimizedStartup;
        private System.Windows.Forms.PictureBox pictureBoxVendor;
        private System.Windows.Forms.Label labelDonate;
        private System.Windows.Forms.Button buttonHelp;
        private System.Windows.Forms.Label labelStartups;
        private System.Windows.Forms.Button buttonLink;
        private System.Windows.Forms.Button buttonAdd;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.CheckBox checkBoxParent;
        private System.Windows.Forms.CheckBox checkBoxTimeDay;
        private System.Windows.Forms.CheckBox checkBoxTimeWeek;
        private System.Windows.Forms.CheckBox checkBoxTimeMonth;
        private System.Windows.Forms.CheckBox checkBoxTimeYear;
        private System.Windows.Forms.CheckBox checkBoxTimeTotal;
        private System.Windows.Forms.CheckBox checkBoxWindowSize;
        private System.Windows.Forms.CheckBox checkBoxStopOnExit;
        private System.Windows.Forms.Timer timerActivity;
        private System.Windows.Forms.CheckBox checkBoxAutoResume;
        private System.Windows.Forms.CheckBox checkBoxStopOnIdle;
        private System.Windows.Forms.Button buttonDelete;
        private System.Windows.Forms.DataGridViewTextBoxColumn ProjectName;
        private System.Windows.Forms.DataGridViewTextBoxColumn TimeTotal;
        private System.Windows.Forms.DataGridViewTextBoxColumn TimeYear;
        private System.Windows.Forms.DataGridViewTextBoxColumn TimeMonth;
        private System.Windows.Forms.DataGridViewTextBoxColumn TimeWeek;
        private System.Windows.Forms.DataGridViewTextBoxColumn TimeDay;
        private System.Windows.Forms.DataGridViewCheckBoxColumn ShowInContext;
        /// <summary>
        /// Bound straight to Project.Active, so ticking the cell sets Active once
        /// dataGridView1_CellContentClick commits the edit.
        /// </summary>
        private System.Windows.Forms.DataGridViewCheckBoxColumn Active;
        private System.Windows.Forms.DataGridViewTextBoxColumn Parent;
        #endregion
    }
}
