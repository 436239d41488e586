/*
 * Tests the project time rules: how times are formatted, how totals add up over child projects,
 * how running and stopped projects are summed, how links are refused or cancelled, and how the add
 * dialog rejects bad text. The class derives from MainForm, so the tests call its helpers directly
 * to drive the form and read back saved records.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using TimeMeasure;
using Xunit;

namespace TimeAsure.Tests
{
    public class RuleTests : MainForm
    {
        [Fact]
        public void TimeFormatFoldsDaysIntoHoursAndLeavesOutUnitsLargerThanTheTime()
        {
            // Each case saves a new project named after the span so that it gets its own record,
            // then adds the span and reads the formatted total.
            Func<TimeSpan, string> shown = time =>
            {
                var project = new Project { ProjectName = time.ToString() };
                project.Save();
                project.Modify(time);
                return project.TimeUI;
            };
            // 3725 s is 1 h, 2 m and 5 s; the minus sign leads a negative time, and units above
            // the largest one needed are left out.
            Assert.Equal("1h 2m 5s", shown(TimeSpan.FromSeconds(3725)));
            Assert.Equal("-1m 30s", shown(TimeSpan.FromSeconds(-90)));
            // 26 hours stay as hours, with no day unit.
            Assert.Equal("26h 0m 0s", shown(TimeSpan.FromHours(26)));
            Assert.Equal("59s", shown(TimeSpan.FromSeconds(59)));
        }

        [Fact]
        public void TotalsAddGrandchildrenAndAProjectWithoutIdHasNoChildren()
        {
            var top = new Project { ProjectName = "Top" };
            top.Save();
            var middle = new Project { ProjectName = "Middle", ParentId = top.Id };
            middle.Save();
            var bottom = new Project { ProjectName = "Bottom", ParentId = middle.Id };
            bottom.Save();
            // The total of top is its own 1 minute plus the 2 minutes of bottom, reached through
            // middle; middle shows only the 2 minutes of bottom.
            top.Modify(TimeSpan.FromMinutes(1));
            bottom.Modify(TimeSpan.FromMinutes(2));

            Assert.Equal("3m 0s", top.TimeUI);
            Assert.Equal("2m 0s", middle.TimeUI);
            Assert.Equal("0s", new Project().TimeUI);
            Assert.Equal("0s", top.TimeDayUI);
        }

        [Fact]
        public void RunningProjectsAreSummedAnewAndStoppedOnesFromTheCache()
        {
            var project = new Project { ProjectName = "Work" };
            project.Save();
            project.Active = true;
            Assert.Equal("0s", project.TimeUI);
            // Starting the project is expected to save exactly one time record, and moving its
            // start back one minute shows at once in the running total.
            var running = SavedTimes().Single();
            running.Start = running.Start.AddMinutes(-1);
            running.Save();
            Assert.Equal("1m 0s", project.TimeUI);

            project.Active = false;
            Assert.Equal("1m 0s", project.TimeUI);
            // Once the project is stopped its total comes from the cache, so changing the saved
            // end afterwards leaves the shown total at one minute.
            running.End = running.End.AddMinutes(1);
            running.Save();
            Assert.Equal("1m 0s", project.TimeUI);
        }

        [Fact]
        public void LinkingIntoALoopOrOntoItselfIsRefusedAndLinkCanBeCancelled()
        {
            Start();
            var a = Create("A");
            var b = Create("B");
            Select("B");
            Dialogs(() => { Click("buttonLink"); Select("A"); });
            Assert.Equal(a.Id, b.ParentId);

            Select("A");
            // B is already a child of A, so linking A under B would make a loop; the link is
            // refused and both parents keep their values.
            var said = Dialogs(() => { Click("buttonLink"); Select("B"); });
            Assert.Equal("Link NOT created. Exceeding depth. Tried to loop projects?", said.Last());
            Assert.Equal(0, Project.Read(a.Id).ParentId);
            Assert.Equal(a.Id, Project.Read(b.Id).ParentId);

            Select("A");
            // A second click on the link button cancels the link and restores the button text.
            said = Dialogs(() => { Click("buttonLink"); Click("buttonLink"); });
            Assert.Equal("Link creation cancelled.", said.Last());
            Assert.Equal("Link", Get<Button>("buttonLink").Text);
            Assert.Equal(0, Project.Read(a.Id).ParentId);
        }

        [Fact]
        public void TheAddDialogRefusesTextThatIsNoTimeAndWritesNothing()
        {
            Start();
            Create("Work");
            Select("Work");
            // Both "1h" and "-" are refused with their messages, and no time record is saved.
            Assert.Equal("Invalid input.", Dialogs(() => Click("buttonAdd"), Enter("1h", "buttonAdd")).Last());
            Assert.Equal("Invalid input. Numbers only.", Dialogs(() => Click("buttonAdd"), Enter("-", "buttonSub")).Last());
            Assert.Empty(SavedTimes());
        }
    }
}
