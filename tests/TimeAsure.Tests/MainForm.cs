using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using SqliteORM;
using TimeMeasure;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TimeAsure.Tests
{
    /// <summary>
    /// Each test starts the main form as Program does, on a new database in a fresh working folder,
    /// and drives it through its controls and handlers.
    /// </summary>
    public abstract class MainForm : IDisposable
    {
        const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

        protected TimeMeasure.TimeAsure Form;

        protected MainForm()
        {
            Environment.CurrentDirectory = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
            DbConnection.Initialise("data source=timeasure.db3");
            ForgetLoadedState();
        }

        public void Dispose()
        {
            if (Form != null && !Form.IsDisposed)
            {
                Form.Close();
                Form.Dispose();
            }
        }

        /// <summary>
        /// Drops what the program keeps in static fields, as a new process would start without it.
        /// </summary>
        static void ForgetLoadedState()
        {
            ((FieldInfo)Config("instance")).SetValue(null, null);
            ((System.Collections.IDictionary)typeof(Project).GetField("TimeSinceCacheStatic", Any).GetValue(null)).Clear();
        }

        static MemberInfo Config(string name)
        {
            return typeof(Project).Assembly.GetType("TimeMeasure.Config").GetMember(name, Any)[0];
        }

        protected static object ConfigValue(string name)
        {
            return ((PropertyInfo)Config(name)).GetValue(null);
        }

        protected void Start()
        {
            Form = new TimeMeasure.TimeAsure();
            Form.Show();
            Form.Activate(); // as Application.Run shows its main form
            Application.DoEvents();
        }

        protected void Restart()
        {
            Form.Close();
            Form.Dispose();
            ForgetLoadedState();
            Start();
        }

        /// <summary>
        /// Lets the window manager answer, for two seconds at most.
        /// </summary>
        protected static void Until(Func<bool> done)
        {
            for (int wait = 0; wait < 100 && !done(); wait++)
            {
                System.Threading.Thread.Sleep(20);
                Application.DoEvents();
            }
        }

        /// <summary>
        /// Whether the X server shows the main window (its frame, named TimeAsure), once the window manager has had a second.
        /// </summary>
        protected bool OnScreen()
        {
            for (int wait = 0; wait < 50; wait++)
            {
                System.Threading.Thread.Sleep(20);
                Application.DoEvents();
            }
            var info = new System.Diagnostics.ProcessStartInfo("xwininfo", "-name TimeAsure") { UseShellExecute = false, RedirectStandardOutput = true };
            using (var xwininfo = System.Diagnostics.Process.Start(info))
                return xwininfo.StandardOutput.ReadToEnd().Contains("Map State: IsViewable");
        }

        protected T Get<T>(string field)
        {
            return (T)typeof(TimeMeasure.TimeAsure).GetField(field, Any).GetValue(Form);
        }

        protected object Call(string method, params object[] args)
        {
            var info = typeof(TimeMeasure.TimeAsure).GetMethod(method, Any);
            return info.Invoke(info.IsStatic ? null : Form, info.GetParameters().Length == 2 ? new[] { null, args.FirstOrDefault() ?? EventArgs.Empty } : args);
        }

        protected void Click(string button)
        {
            Get<Button>(button).PerformClick();
        }

        protected void Check(string checkBox, bool value)
        {
            Get<CheckBox>(checkBox).Checked = value;
        }

        protected DataGridView Grid { get { return Get<DataGridView>("dataGridView1"); } }

        protected List<Project> Projects { get { return Get<List<Project>>("projectList"); } }

        protected static List<Project> SavedProjects()
        {
            using (var adapter = TableAdapter<Project>.Open())
                return adapter.Select();
        }

        protected static List<Times> SavedTimes()
        {
            using (var adapter = TableAdapter<Times>.Open())
                return adapter.Select();
        }

        protected string Cell(string project, string column)
        {
            Grid.Refresh();
            return (string)Row(project).Cells[column].FormattedValue;
        }

        protected DataGridViewRow Row(string project)
        {
            return Grid.Rows.Cast<DataGridViewRow>().Single(r => r.DataBoundItem is Project && ((Project)r.DataBoundItem).ProjectName == project);
        }

        /// <summary>
        /// The grid's rows as the user sees them: the project names, and "*" for the new row.
        /// </summary>
        protected string[] Shown()
        {
            Grid.Refresh();
            return Grid.Rows.Cast<DataGridViewRow>().Select(r => r.IsNewRow ? "*" : (string)r.Cells["ProjectName"].FormattedValue).ToArray();
        }

        protected void Press(Keys key)
        {
            typeof(DataGridView).GetMethod("OnKeyDown", Any).Invoke(Grid, new object[] { new KeyEventArgs(key) });
        }

        /// <summary>
        /// Presses and lets go the mouse on a row's header, through the grid's own mouse handling.
        /// </summary>
        protected void ClickRowHeader(string project)
        {
            var header = Grid.GetRowDisplayRectangle(Row(project).Index, false);
            var mouse = new MouseEventArgs(MouseButtons.Left, 1, Grid.RowHeadersWidth / 2, header.Y + header.Height / 2, 0);
            foreach (var handler in new[] { "OnMouseDown", "OnMouseUp" })
                typeof(DataGridView).GetMethod(handler, Any).Invoke(Grid, new object[] { mouse });
        }

        protected void Select(string project)
        {
            Grid.CurrentCell = Row(project).Cells["ProjectName"];
        }

        /// <summary>
        /// Types a text into a cell of the grid, as a user does: into the cell, type, Enter.
        /// </summary>
        protected void Type(DataGridViewRow row, string text)
        {
            Grid.Focus();
            Grid.CurrentCell = row.Cells["ProjectName"];
            Grid.BeginEdit(true);
            Grid.EditingControl.Text = text;
            Grid.EndEdit();
            Application.DoEvents();
        }

        protected Project Create(string name)
        {
            Type(Grid.Rows[Grid.NewRowIndex], name);
            return Projects.Single(p => p.ProjectName == name);
        }

        /// <summary>
        /// Runs an action while answering each modal dialog that it opens; returns the dialogs' texts.
        /// A message box is answered OK unless answer says otherwise.
        /// </summary>
        protected static List<string> Dialogs(Action action, Action<Form> answer = null)
        {
            var texts = new List<string>();
            var answered = new HashSet<Form>();
            var timer = new Timer { Interval = 20 };
            timer.Tick += (sender, e) =>
            {
                foreach (var dialog in Application.OpenForms.Cast<Form>().Where(f => f.Modal && f.Visible).ToList())
                {
                    if (!answered.Add(dialog)) continue;
                    var message = dialog.GetType().GetField("msgbox_text", Any);
                    texts.Add(message != null ? (string)message.GetValue(dialog) : string.Join("\n", dialog.Controls.Cast<Control>().Select(c => c.Text)));
                    if (answer != null) answer(dialog);
                    else dialog.DialogResult = DialogResult.OK;
                }
            };
            timer.Start();
            try { action(); }
            finally { timer.Dispose(); }
            Application.DoEvents();
            return texts;
        }

        /// <summary>
        /// Answers the Add dialog with a text and one of its buttons; any other dialog is answered OK.
        /// </summary>
        protected static Action<Form> Enter(string text, string button)
        {
            return dialog =>
            {
                if (dialog is TimeModify)
                {
                    dialog.Controls["textBoxValue"].Text = text;
                    // Clicked after this tick, so that the tick can answer a message box that the click opens.
                    dialog.BeginInvoke((Action)(() =>
                    {
                        ((Button)dialog.Controls[button]).PerformClick();
                        if (dialog.Visible) dialog.Close();
                    }));
                }
                else dialog.DialogResult = DialogResult.OK;
            };
        }
    }
}
