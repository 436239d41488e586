/*
 * Each Log call adds one row holding the local time, a subsystem and the text. The one-argument
 * overload files the text under "Application".
 */
using System;
using SqliteORM;

namespace TimeMeasure
{
	[Table]
	class Logging : TableBase<Logging>
	{
		[PrimaryKey]
		public int Id;

		[Field]
		public DateTime Timestamp;

		[Field]
		public string Subsystem;

		[Field]
		public string Text;

		internal static void Log(string text)
		{
			Log("Application", text);
		}

		internal static void Log(string subsystem, string text)
		{
			new Logging
			{
				Timestamp = DateTime.Now,
				Subsystem = subsystem,
				Text = text
			}.Save();
		}
	}
}
