using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using TimeMeasure;
using Xunit;

namespace TimeAsure.Tests
{
    public class JobTests : MainForm
    {
        [Fact]
        public void StartMakesTheDatabaseListsProjectsAndCountsStartups()
        {
            new Project { ProjectName = "Saved" }.Save();
            var console = new StringWriter();
            Console.SetOut(console);
            Start();
            Console.SetOut(new StreamWriter(Console.OpenStandardOutput()) { AutoFlush = true });

            Assert.True(File.Exists("timeasure.db3"));
            Assert.Contains("Saved", console.ToString());
            Assert.Equal("Saved", Grid.Rows[0].Cells["ProjectName"].Value);
            Assert.Equal("1 startups", Get<Label>("labelStartups").Text);
            Restart();
            Assert.Equal("2 startups", Get<Label>("labelStartups").Text);
        }

        [Fact]
        public void TypedProjectsAreSavedWithTheirOwnIdAndCameBackAfterARestart()
        {
            Start();
            var alpha = Create("Alpha");
            var beta = Create("Beta");

            Assert.NotEqual(0, alpha.Id);
            Assert.NotEqual(alpha.Id, beta.Id);
            Assert.Equal(new[] { "Alpha", "Beta" }, Grid.Rows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow).Select(r => r.Cells["ProjectName"].Value));
            Restart();
            Assert.Equal(new[] { alpha.Id, beta.Id }, SavedProjects().Select(p => p.Id));
            Assert.Equal("Beta", Grid.Rows[1].Cells["ProjectName"].Value);
        }

        [Fact]
        public void RenamingSavesTheNewNameAndUnchangedTextWritesNothing()
        {
            Start();
            var project = Create("Old");
            Type(Row("Old"), "New");
            Assert.Equal("New", Project.Read(project.Id).ProjectName);

            Project.Delete(project.Id);
            Type(Row("New"), "New");
            Assert.Null(Project.Read(project.Id));
        }

        [Fact]
        public void ActiveCheckboxStartsAndStopsATimesRowAndTheTotalGrows()
        {
            Start();
            var project = Create("Work");
            Row("Work").Cells["Active"].Value = true;
            Call("dataGridView1_CellContentClick", new DataGridViewCellEventArgs(Grid.Columns["Active"].Index, 0));

            var started = SavedTimes().Single();
            Assert.Equal(project.Id, started.ProjectId);
            Assert.True(started.Active);
            Assert.InRange(DateTime.Now - started.Start, TimeSpan.Zero, TimeSpan.FromSeconds(5));
            System.Threading.Thread.Sleep(1100);
            Call("UpdateGridTimer_Tick");
            Assert.NotEqual("0s", Cell("Work", "TimeTotal"));

            Row("Work").Cells["Active"].Value = false;
            Assert.False(SavedTimes().Single().Active);
            Assert.False(project.Active);
        }

        [Fact]
        public void TotalsSumTheTimesInsideEachWindowAndAddTheChildren()
        {
            var parent = new Project { ProjectName = "Parent" };
            parent.Save();
            var child = new Project { ProjectName = "Child", ParentId = parent.Id };
            child.Save();
            Action<Project, double, double> worked = (p, daysAgo, minutes) =>
                new Times { ProjectId = p.Id, Start = DateTime.Now.AddDays(-daysAgo), End = DateTime.Now.AddDays(-daysAgo).AddMinutes(minutes) }.Save();
            worked(parent, 0.5, 60);
            worked(parent, 3, 120);
            worked(parent, 20, 180);
            worked(parent, 200, 240);
            worked(parent, 400, 300);
            worked(child, 0.1, 1.5);
            var aging = new Project { ProjectName = "Aging" };
            aging.Save();
            var agedOut = DateTime.Now.AddSeconds(4);
            new Times { ProjectId = aging.Id, Start = agedOut.AddDays(-1), End = agedOut.AddDays(-1).AddMinutes(1) }.Save();
            Start();
            foreach (var column in new[] { "Year", "Month", "Week" }) Check("checkBoxTime" + column, true);

            Assert.Equal("15h 1m 30s", Cell("Parent", "TimeTotal"));
            Assert.Equal("10h 1m 30s", Cell("Parent", "TimeYear"));
            Assert.Equal("6h 1m 30s", Cell("Parent", "TimeMonth"));
            Assert.Equal("3h 1m 30s", Cell("Parent", "TimeWeek"));
            Assert.Equal("1h 1m 30s", Cell("Parent", "TimeDay"));
            Assert.Equal("1m 30s", Cell("Child", "TimeDay"));
            Assert.Equal("1m 0s", Cell("Aging", "TimeDay"));
            while (DateTime.Now <= agedOut) System.Threading.Thread.Sleep(100);
            Assert.Equal("0s", Cell("Aging", "TimeDay"));
            Assert.Equal("1m 0s", Cell("Aging", "TimeTotal"));
        }

        [Fact]
        public void VisibleColumnsFollowTheirBoxesAndAreKeptAfterARestart()
        {
            Start();
            Check("checkBoxTimeYear", true);
            Check("checkBoxTimeTotal", false);
            Assert.True(Grid.Columns["TimeYear"].Visible);
            Assert.False(Grid.Columns["TimeTotal"].Visible);

            Restart();
            Assert.True(Get<CheckBox>("checkBoxTimeYear").Checked);
            Assert.True(Grid.Columns["TimeYear"].Visible);
            Assert.False(Get<CheckBox>("checkBoxTimeTotal").Checked);
            Assert.False(Grid.Columns["TimeTotal"].Visible);
        }

        [Fact]
        public void LinkAndUnlinkAParent()
        {
            Start();
            var parent = Create("Parent");
            var child = Create("Child");
            child.Modify(TimeSpan.FromMinutes(2));

            Select("Child");
            var said = Dialogs(() => { Click("buttonLink"); Select("Parent"); });
            Assert.Equal(new[] { "Please select a new parent to link this entry to.", "Link created." }, said);
            Assert.Equal(parent.Id, Project.Read(child.Id).ParentId);
            Assert.Equal("Parent", Cell("Child", "Parent"));
            Assert.Equal("2m 0s", Cell("Parent", "TimeTotal"));

            Select("Child");
            Assert.Equal("Unlink", Get<Button>("buttonLink").Text);
            Assert.Equal(new[] { "Link removed." }, Dialogs(() => Click("buttonLink")));
            Assert.Equal(0, Project.Read(child.Id).ParentId);
            Assert.Equal("0s", Cell("Parent", "TimeTotal"));
        }

        [Fact]
        public void AddAndSubtractWriteManualRowsAndChangeTheTotalOfAStoppedProject()
        {
            Start();
            var project = Create("Countdown");
            Assert.Equal("0s", Cell("Countdown", "TimeTotal"));

            Select("Countdown");
            Dialogs(() => Click("buttonAdd"), Enter("1:30", "buttonAdd"));
            Assert.Equal("1h 30m 0s", Cell("Countdown", "TimeTotal"));
            Dialogs(() => Click("buttonAdd"), Enter("0:45", "buttonSub"));
            Assert.Equal("45m 0s", Cell("Countdown", "TimeTotal"));

            var manual = SavedTimes();
            Assert.All(manual, t => Assert.True(t.ManuallyAdded && t.ProjectId == project.Id));
            Assert.Equal(new[] { 90.0, -45.0 }, manual.Select(t => t.Time.TotalMinutes));
        }

        [Fact]
        public void DeleteButtonRefusesActiveOrParentProjectsAndElseRemovesProjectAndTimes()
        {
            Start();
            var parent = Create("Parent");
            var child = Create("Child");
            child.Parent = parent;
            parent.Modify(TimeSpan.FromHours(1));
            child.Active = true;

            Select("Parent");
            Assert.Equal("Project has childs. Unlink them first.", Dialogs(() => Click("buttonDelete")).Last());
            Select("Child");
            Assert.Equal("Deactivate project before.", Dialogs(() => Click("buttonDelete")).Last());
            child.Active = false;
            Dialogs(() => Click("buttonDelete"), dialog => dialog.DialogResult = DialogResult.Cancel);
            Assert.Equal(2, SavedProjects().Count);

            Dialogs(() => Click("buttonDelete"));
            Assert.Null(Project.Read(child.Id));
            Assert.DoesNotContain(SavedTimes(), t => t.ProjectId == child.Id);
            Assert.DoesNotContain(child, Projects);
            Assert.Equal(new[] { "Parent", "*" }, Shown());
            Create("Next");
            Select("Parent");
            Create("Last");
            Assert.Equal(new[] { "Parent", "Next", "Last", "*" }, Shown());

            Select("Next");
            ClickRowHeader("Last");
            Assert.True(Row("Last").Selected);
            Dialogs(() => Click("buttonDelete"));
            Assert.Equal(new[] { "Parent", "Next", "*" }, Shown());
        }

        [Fact]
        public void DeleteKeyStopsAndRemovesTheProjectAndTheGridGoesOn()
        {
            foreach (var name in new[] { "Kept", "Next", "Gone" }) new Project { ProjectName = name }.Save();
            Start();
            var project = Projects.Single(p => p.ProjectName == "Gone");
            project.Active = true;
            Select("Gone");
            Grid.ClearSelection();
            Row("Gone").Selected = true;

            Press(Keys.Delete);
            Assert.Null(Project.Read(project.Id));
            Assert.Empty(SavedTimes());
            Assert.DoesNotContain(project, Projects);
            Assert.Equal(new[] { "Kept", "Next", "*" }, Shown());
            Row("Next").Selected = true;
            Press(Keys.Delete);
            Assert.Equal(new[] { "Kept", "*" }, Shown());
            Press(Keys.Right);
            Select("Kept");
            Assert.Equal(new[] { "Kept", "*" }, Shown());
        }

        [Fact]
        public void HelpShowsTheHelpWindow()
        {
            Start();
            var said = Dialogs(() => Click("buttonHelp"), dialog => dialog.Close());
            Assert.Contains("Countdown:", said.Single());
        }

        [Fact]
        public void TrayMenuBalloonAndOpenMainscreen()
        {
            Start();
            var listed = Create("Listed");
            Create("Unlisted");
            Row("Listed").Cells["ShowInContext"].Value = true;

            Form.WindowState = FormWindowState.Minimized;
            Until(() => !Form.Visible);
            var tray = Get<NotifyIcon>("notifyIcon1");
            Assert.False(Form.Visible);
            Assert.True(tray.Visible);
            Assert.StartsWith("Minimized to tray.", tray.BalloonTipText);

            var menu = tray.ContextMenu.MenuItems.Cast<MenuItem>().Select(m => m.Text).ToArray();
            Assert.Equal(new[] { "Open Mainscreen", "-", "Listed", "-", "Exit" }, menu);
            Call("notifyIcon1_Click", new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
            Assert.Equal("Nothing active.", tray.BalloonTipText);

            tray.ContextMenu.MenuItems[2].PerformClick();
            Assert.True(listed.Active);
            Assert.True(tray.ContextMenu.MenuItems[2].Checked);
            Assert.StartsWith("Listed 0s", tray.BalloonTipText);

            tray.ContextMenu.MenuItems[0].PerformClick();
            Until(() => Form.Visible);
            Assert.True(Form.Visible);
            Assert.False(tray.Visible);
        }

        [Fact]
        public void OptionsAreSavedAtOnceAndShownAgainAfterARestart()
        {
            Start();
            var options = new[] { "MinimizedStartup", "MinimizeBalloon", "WindowSize", "StopOnExit", "StopOnIdle", "AutoResume" };
            var settings = new[] { "StartMinimized", "ShowMinimizeBalloon", "SaveWindowSize", "StopOnExit", "StopOnIdle", "AutoResume" };
            var flipped = options.Select(o => !Get<CheckBox>("checkBox" + o).Checked).ToArray();
            for (int i = 0; i < options.Length; i++)
            {
                Check("checkBox" + options[i], flipped[i]);
                Assert.Equal(flipped[i], ConfigValue(settings[i]));
            }
            Form.Size = new System.Drawing.Size(900, 500);

            Restart();
            Assert.Equal(flipped, options.Select(o => Get<CheckBox>("checkBox" + o).Checked));
            Assert.False(Form.Visible);
            Assert.False(OnScreen());
            Assert.True(Get<NotifyIcon>("notifyIcon1").Visible);
            Get<NotifyIcon>("notifyIcon1").ContextMenu.MenuItems[0].PerformClick();
            Assert.True(OnScreen());
            Assert.True(Form.Visible);
            Assert.Equal(new System.Drawing.Size(900, 500), Form.Size);
        }

        [Fact]
        public void IdleStopsActiveProjectsAndInputResumesThem()
        {
            Start();
            var project = Create("Work");
            project.Active = true;
            Check("checkBoxStopOnIdle", true);
            Check("checkBoxAutoResume", true);

            Call("timerActivity_Tick");
            Assert.InRange((uint)Call("IdleTimeGet"), 0u, 300u);
            Assert.True(project.Active);

            Assert.True((bool)Call("ActivityAutoIdle"));
            Assert.False(project.Active);
            Assert.EndsWith("1 projects automatically idled.", Get<NotifyIcon>("notifyIcon1").BalloonTipText);
            Assert.True((bool)Call("ActivityAutoResume"));
            Assert.True(project.Active);
            Assert.Equal(2, SavedTimes().Count);

            Check("checkBoxAutoResume", false);
            Assert.True((bool)Call("ActivityAutoIdle"));
            Assert.False((bool)Call("ActivityAutoResume"));
            Assert.False(project.Active);
            project.Active = true;
            Assert.True((bool)Call("ActivityAutoIdle"));
            Assert.False(project.Active);
        }

        [Fact]
        public void ClosingStopsActiveProjectsAndSavesTheWindowSize()
        {
            Start();
            var project = Create("Work");
            project.Active = true;
            Check("checkBoxWindowSize", true);
            Form.Size = new System.Drawing.Size(850, 460);

            Form.Close();
            Assert.False(SavedTimes().Single().Active);
            Assert.Equal(850, ConfigValue("WindowSizeX"));
            Assert.Equal(460, ConfigValue("WindowSizeY"));
        }

        [Fact]
        public void ExitInTheTrayMenuStopsActiveProjectsAndTakesTheIconAway()
        {
            Start();
            var project = Create("Work");
            project.Active = true;
            Form.WindowState = FormWindowState.Minimized;
            Until(() => !Form.Visible);
            var tray = Get<NotifyIcon>("notifyIcon1");

            tray.ContextMenu.MenuItems.Cast<MenuItem>().Last().PerformClick();
            Assert.True(Form.IsDisposed);
            Assert.False(tray.Visible);
            Assert.False(SavedTimes().Single().Active);
        }

        [Fact]
        public void VendorPictureOpensItsWebAddressInTheBrowser()
        {
            var opened = Path.GetFullPath("opened");
            File.WriteAllText("browser", "echo \"$1\" > " + opened + "\n");
            Environment.SetEnvironmentVariable("BROWSER", "sh " + Path.GetFullPath("browser"));
            Start();

            Call("pictureBoxVendor_Click");
            Until(() => File.Exists(opened) && new FileInfo(opened).Length > 0);
            Assert.Equal("http://www.vendor.example\n", File.ReadAllText(opened));
            Assert.True(Form.Visible);
        }
    }
}
