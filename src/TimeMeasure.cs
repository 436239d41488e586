/*
 * Stores projects as rows linked into a tree through ParentId, with zero meaning top level.
 * Displayed totals sum the seconds of a project's Times rows whose Start lies inside a window,
 * then add each child's total recursively. UI-facing properties format those totals and write
 * edits back at once through Save. Settings live in one Config row, loaded on first use.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Timers;
using System.Windows.Forms;
using SqliteORM;

namespace TimeMeasure
{
	[Table]
	public class Project : TableBase<Project>
	{
		[PrimaryKey(true)]
		public long Id { get; set; }

		/// <summary>
		/// Zero means no parent. TimeSince finds children by matching this value against their own
		/// Id.
		/// </summary>
		[ForeignKey(typeof(Project))]
		public long ParentId;

		[Field]
		public string ProjectName { get; set; }

		public bool IsAutoStopped;

		[Field]
		public long Time { get; set; }

		[Field]
		public bool InBalloon { get; set; }

		/// <summary>
		/// Writes only when the name really changes, so a binding that pushes back the same text
		/// causes no database write.
		/// </summary>
		public string ProjectNameUI
		{
			get
			{
				return this.ProjectName;
			}
			set
			{
				if (value != this.ProjectName)
				{
					this.ProjectName = value;
					this.Save();
				}
			}
		}

		public string TimeUI { get { return this.TimeFormat(this.TimeTotal); } }
		public string TimeYearUI { get { return this.TimeFormat(this.TimeYear); } }
		public string TimeMonthUI { get { return this.TimeFormat(this.TimeMonth); } }
		public string TimeWeekUI { get { return this.TimeFormat(this.TimeWeek); } }
		public string TimeDayUI { get { return this.TimeFormat(this.TimeDay); } }
		
		public string ParentUI
		{
			get
			{
				var parent = this.Parent;

				if (parent == null) return "";

				return parent.ProjectName;
			}
		}

		public bool InBalloonUI
		{
			get
			{
				return this.InBalloon;
			}
			set
			{
				if (value != InBalloon)
				{
					InBalloon = value;
					Save();
				}
			}
		}

		/// <summary>
		/// Hours come from TotalHours, so whole days fold into the hour count. Minutes and seconds
		/// are the 0–59 components, and units larger than the duration are left out. For example,
		/// 3725 s gives "1h 2m 5s", -90 s gives "-1m 30s" and 26 h gives "26h 0m 0s".
		/// </summary>
		string TimeFormat(TimeSpan time)
		{
			string format = "";

			if (time.TotalSeconds < 0)
			{
				format += "-";
				time = time.Negate();
			}

			int hours = (int)(time.TotalHours);

			if (time >= TimeSpan.FromHours(1))
			{
				format += "{1:d}h ";
			}
			if (time >= TimeSpan.FromMinutes(1))
			{
				format += "{0:%m}m ";
			}

			format += "{0:%s}s";

			return string.Format(format, time, hours);
		}

		/// <summary>
		/// Returns null unless exactly one row has Id equal to ParentId, so a ParentId matching no
		/// row reads as no parent. The setter stores zero for null and saves at once.
		/// </summary>
		public Project Parent
		{
			get
			{
				var adapter = TableAdapter<Project>.Open();
				var parent = adapter.Select().Where(x => x.Id == ParentId);

				if (parent.Count() != 1) return null;

				return parent.Single();
			}
			set
			{
				if (value == null)
				{
					this.ParentId = 0;
				}
				else
				{
					this.ParentId = value.Id;
				}
				this.Save();
			}
		}

		/// <summary>
		/// A project without a name is never written, so ProjectName must be set before setters
		/// that call Save have any effect.
		/// </summary>
		public override void Save()
		{
			if (this.ProjectName == null) return;

			base.Save();
		}

		void AddNewTimespan()
		{
			Time += (long)DateTime.Now.Subtract(TimeStart).TotalSeconds;
			Save();
		}

		/// <summary>
		/// A project counts as running when at least one of its Times rows is flagged Active.
		/// </summary>
		public bool Active
		{
			get
			{
				var adapter = TableAdapter<Times>.Open();
				var times = adapter.Select().Where(x => x.ProjectId == this.Id && x.Active == true);

				if (times.Count() >= 1) return true;
				return false;
			}
			set
			{
				if (value)
				{
					var time = new Times();
					time.ProjectId = this.Id;
					time.Active = true;
				}
				else
				{
					var adapter = TableAdapter<Times>.Open();
					var times = adapter.Select().Where(x => x.ProjectId == this.Id && x.Active == true);

					foreach (var item in times)
					{
						item.Active = false;
					}
				}
			}
		}

		/// <summary>
		/// Loads every Times row and deletes, one at a time, those belonging to this project. Rows
		/// of child projects are untouched.
		/// </summary>
		public void RemoveTimes()
		{
			var adapter = TableAdapter<Times>.Open();
			var list = adapter.Select().AsEnumerable();
			list = list.Where(x => x.ProjectId == this.Id);

			foreach (var item in list)
			{
				adapter.Delete(item);
			}
			TimeSinceCacheStatic.Remove(this.Id);
		}

		public Times CurrentActivity;
		DateTime TimeStart;
		System.Timers.Timer timer;

		/// <summary>
		/// Saves the project each time Elapsed fires, which for System.Timers.Timer runs on a
		/// thread-pool thread unless a SynchronizingObject is set.
		/// </summary>
		void timer_Elapsed(object sender, ElapsedEventArgs e)
		{
			this.Save();
		}

		private Dictionary<TimeSpan, double> TimeSinceCache = new Dictionary<TimeSpan, double>();
		/// <summary>
		/// Summed seconds keyed first by project Id, then by the window passed to TimeSince, each with
		/// the time until which it holds. Being static, it is shared by every Project object loaded
		/// for the same row.
		/// </summary>
		private static Dictionary<long, Dictionary<TimeSpan, Tuple<double, DateTime>>> TimeSinceCacheStatic 
			= new Dictionary<long, Dictionary<TimeSpan, Tuple<double, DateTime>>>();

		/// <summary>
		/// While the project is not running, the sum is read from the static cache until it no longer
		/// holds, or summed and stored into it.
		/// While it is running, the sum is always re-queried and this project's cached entries are
		/// cleared. Child totals are then added, each child applying the same rule.
		/// </summary>
		private TimeSpan TimeSince(TimeSpan duration)
		{
			TimeSpan total;
			double sum;

			DateTime since;

			// TimeSpan.MaxValue stands for all time. Subtracting it from Now would throw, so the
			// cutoff becomes DateTime.MinValue, which every Start satisfies.
			if (duration == TimeSpan.MaxValue)
			{
				since = DateTime.MinValue;
			}
			else
			{
				since = DateTime.Now.Subtract(duration);
			}

			var adapterTimes = TableAdapter<Times>.Open();

			if (!Active)
			{
				if (TimeSinceCacheStatic.ContainsKey(Id) && (TimeSinceCacheStatic[Id].ContainsKey(duration))
					&& TimeSinceCacheStatic[Id][duration].Item2 > DateTime.Now)
				{
					sum = TimeSinceCacheStatic[Id][duration].Item1;
				}
				else
				{
					var times = adapterTimes.Select().Where(t => t.ProjectId == this.Id && t.Start >= since).ToList();
					sum = times.Sum(t => t.Time.TotalSeconds);

					if (!TimeSinceCacheStatic.ContainsKey(this.Id))
					{
						TimeSinceCacheStatic[this.Id] = new Dictionary<TimeSpan, Tuple<double, DateTime>>();
					}

					// The sum holds until the earliest Start it counts falls out of the window.
					DateTime holds = (duration == TimeSpan.MaxValue || times.Count == 0) ? DateTime.MaxValue : times.Min(t => t.Start).Add(duration);
					TimeSinceCacheStatic[this.Id][duration] = Tuple.Create(sum, holds);
				}
			}
			else
			{
				sum = adapterTimes.Select().Where(t => t.ProjectId == this.Id && t.Start >= since).Sum(t => t.Time.TotalSeconds);
				
				TimeSinceCache.Clear();
				if (TimeSinceCacheStatic.ContainsKey(this.Id))
				{
					TimeSinceCacheStatic[this.Id].Clear();
				}
			}

			// Fractions of a second are dropped, e.g. a sum of 90.7 becomes 90 seconds, before
			// child totals are added.
			total = new TimeSpan(0, 0, (int)sum);

			var adapterProjects = TableAdapter<Project>.Open();
			// The ParentId != 0 test keeps top-level projects out when this project's own Id is
			// still zero.
			var childs = adapterProjects.Select().Where(p => (p.ParentId != 0) && (p.ParentId == Id));
			foreach (var child in childs)
			{
				total = total.Add(child.TimeSince(duration));
			}

			return total;
		}

		public TimeSpan TimeTotal
		{
			get { return this.TimeSince(TimeSpan.MaxValue); }
		}
		/// <summary>
		/// These windows are fixed spans counted back from now, e.g. 30 days for the month, not
		/// calendar periods.
		/// </summary>
		public TimeSpan TimeYear
		{
			get { return this.TimeSince(TimeSpan.FromDays(365)); }
		}
		public TimeSpan TimeMonth
		{
			get { return this.TimeSince(TimeSpan.FromDays(30)); }
		}
		public TimeSpan TimeWeek
		{
			get { return this.TimeSince(TimeSpan.FromDays(7)); }
		}
		public TimeSpan TimeDay
		{
			get { return this.TimeSince(TimeSpan.FromDays(1)); }
		}

		/// <summary>
		/// Records a manual correction as a Times row whose Start and End differ by ts, both
		/// anchored one day after DateTime.MinValue. For -1:30, End is the anchor and Start lies
		/// 1.5 hours later. Since these dates are far in the past, corrections fall only inside the
		/// all-time window of TimeSince, never the year, month, week or day totals.
		/// </summary>
		public void Modify(TimeSpan ts)
		{
			Times t = new Times();
			t.ProjectId = this.Id;
			t.ManuallyAdded = true;

			if (ts.TotalSeconds < 0)
			{
				t.End   = DateTime.MinValue.AddDays(1);
				t.Start = t.End - ts;
			}
			else
			{
				t.Start = DateTime.MinValue.AddDays(1);
				t.End   = t.Start + ts;
			}

			t.Save();
			TimeSinceCacheStatic.Remove(this.Id);
		}
	}

	/// <summary>
	/// Every setting lives in a single row with _Id 1. The static properties read and write through
	/// the shared instance.
	/// </summary>
	[Table]
	class Config : TableBase<Config>
	{
		static Config instance;

		[PrimaryKey]
		public int _Id;

		[Field]
		public bool _ShowMinimizeBalloon;
		public static bool ShowMinimizeBalloon
		{
			get { init();  return instance._ShowMinimizeBalloon; }
			set { init(); instance._ShowMinimizeBalloon = value; instance.Save(); }
		}

		[Field]
		public bool _StartMinimized;
		public static bool StartMinimized
		{
			get { init(); return instance._StartMinimized; }
			set { init(); instance._StartMinimized = value; instance.Save(); }
		}

		[Field]
		public int _StartUpCount { get; set; }
		public static int StartUpCount
		{
			get { init(); return instance._StartUpCount; }
			set { init(); instance._StartUpCount = value; instance.Save(); }
		}

		[Field]
		public bool _TimeTotal = true;
		public static bool TimeTotal
		{
			get { init(); return instance._TimeTotal; }
			set { init(); instance._TimeTotal = value; instance.Save(); }
		}

		[Field]
		public bool _TimeYear = false;
		public static bool TimeYear
		{
			get { init(); return instance._TimeYear; }
			set { init(); instance._TimeYear = value; instance.Save(); }
		}

		[Field]
		public bool _TimeMonth = false;
		public static bool TimeMonth
		{
			get { init(); return instance._TimeMonth; }
			set { init(); instance._TimeMonth = value; instance.Save(); }
		}

		[Field]
		public bool _TimeWeek = false;
		public static bool TimeWeek
		{
			get { init(); return instance._TimeWeek; }
			set { init(); instance._TimeWeek = value; instance.Save(); }
		}

		[Field]
		public bool _TimeDay = true;
		public static bool TimeDay
		{
			get { init(); return instance._TimeDay; }
			set { init(); instance._TimeDay = value; instance.Save(); }
		}

		[Field]
		public bool _Parent = true;
		public static bool Parent
		{
			get { init(); return instance._Parent; }
			set { init(); instance._Parent = value; instance.Save(); }
		}

		[Field]
		public bool _StopOnExit = true;
		public static bool StopOnExit
		{
			get { init(); return instance._StopOnExit; }
			set { init(); instance._StopOnExit = value; instance.Save(); }
		}

		[Field]
		public bool _SaveWindowSize { get; set; }
		public static bool SaveWindowSize
		{
			get { init(); return instance._SaveWindowSize; }
			set { init(); instance._SaveWindowSize = value; instance.Save(); }
		}

		[Field]
		public bool _StopOnIdle { get; set; }
		public static bool StopOnIdle
		{
			get { init(); return instance._StopOnIdle; }
			set { init(); instance._StopOnIdle = value; instance.Save(); }
		}

		[Field]
		public bool _AutoResume { get; set; }
		public static bool AutoResume
		{
			get { init(); return instance._AutoResume; }
			set { init(); instance._AutoResume = value; instance.Save(); }
		}

		[Field]
		public int _WindowSizeX { get; set; }
		public static int WindowSizeX
		{
			get { init(); return instance._WindowSizeX; }
			set { init(); instance._WindowSizeX = value; instance.Save(); }
		}

		[Field]
		public int _WindowSizeY { get; set; }
		public static int WindowSizeY
		{
			get { init(); return instance._WindowSizeY; }
			set { init(); instance._WindowSizeY = value; instance.Save(); }
		}

		/// <summary>
		/// Loads row 1 once and then reuses it. When the table has no such row, it creates one with
		/// the balloon option on and the field initializer defaults, and saves it right away.
		/// </summary>
		static void init()
		{
			if (instance != null) return;

			var adapter = TableAdapter<Config>.Open();
			var configs = adapter.Select().Where(x => x._Id == 1);

			if (configs.Count() <= 0)
			{
				instance = new Config { _Id = 1, _ShowMinimizeBalloon = true };
				instance.Save();
			}
			else
			{
				instance = configs.First();
			}
		}
	}
}

namespace TimeMeasure.Properties
{	
	[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "10.0.0.0")]
	internal sealed class Settings : global::System.Configuration.ApplicationSettingsBase
	{
		/// <summary>
		/// Synchronized wraps the settings object so access from several threads is serialized.
		/// </summary>
		private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
		
		public static Settings Default {
			get {
				return defaultInstance;
			}
		}
	}
}
