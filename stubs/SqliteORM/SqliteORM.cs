/*
 * Stand-in for the SqliteORM library, which no registry serves. Written from the calls that the
 * program makes; the SQLite work itself is done by Mono's Mono.Data.Sqlite.
 * Each class marked [Table] gets a table named as the class, with a column for each field or
 * property marked [Field], [PrimaryKey] or [ForeignKey], named as the member. A foreign key is a
 * plain column. Every call opens a connection of its own and closes it again.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Mono.Data.Sqlite;

namespace SqliteORM
{
	[AttributeUsage(AttributeTargets.Class)]
	public class TableAttribute : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
	public class FieldAttribute : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
	public class PrimaryKeyAttribute : FieldAttribute
	{
		public readonly bool AutoIncrement;

		public PrimaryKeyAttribute(bool autoIncrement = false)
		{
			AutoIncrement = autoIncrement;
		}
	}

	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
	public class ForeignKeyAttribute : FieldAttribute
	{
		public ForeignKeyAttribute(Type table)
		{
		}
	}

	public static class DbConnection
	{
		internal static string ConnectionString;

		public static void Initialise(string connectionString)
		{
			ConnectionString = connectionString;
		}
	}

	public class TableAdapter<T> : IDisposable
	{
		// Sorts as text and keeps every tick, DateTime.MinValue included.
		const string DateFormat = "yyyy-MM-dd HH:mm:ss.fffffff";

		static readonly string Table = Quote(typeof(T).Name);
		static readonly MemberInfo[] Columns = typeof(T).GetMembers(BindingFlags.Public | BindingFlags.Instance)
			.Where(m => (m is FieldInfo || m is PropertyInfo) && m.IsDefined(typeof(FieldAttribute), true)).ToArray();
		static readonly MemberInfo Key = Columns.Single(m => m.IsDefined(typeof(PrimaryKeyAttribute), true));
		static readonly bool AutoIncrement = Key.GetCustomAttribute<PrimaryKeyAttribute>(true).AutoIncrement;

		/// <summary>
		/// Makes the table when it is missing.
		/// </summary>
		public static TableAdapter<T> Open()
		{
			Execute("CREATE TABLE IF NOT EXISTS " + Table + " (" + string.Join(", ", Columns.Select(Definition)) + ")");
			return new TableAdapter<T>();
		}

		/// <summary>
		/// All rows, read at once.
		/// </summary>
		public List<T> Select()
		{
			return Query("SELECT * FROM " + Table);
		}

		/// <summary>
		/// The row with this key, or default when there is none.
		/// </summary>
		public T Read(params object[] keys)
		{
			return Query("SELECT * FROM " + Table + " WHERE " + Quote(Key.Name) + " = @p0", keys[0]).FirstOrDefault();
		}

		/// <summary>
		/// A row whose auto-increment key is still 0 is inserted and gets its new key written back;
		/// any other row is inserted or replaced by its key.
		/// </summary>
		public void CreateUpdate(object item)
		{
			bool insert = AutoIncrement && Convert.ToInt64(GetValue(Key, item)) == 0;
			var columns = Columns.Where(m => !insert || m != Key).ToArray();
			string sql = (insert ? "INSERT" : "INSERT OR REPLACE") + " INTO " + Table
				+ " (" + string.Join(", ", columns.Select(m => Quote(m.Name))) + ")"
				+ " VALUES (" + string.Join(", ", columns.Select((m, i) => "@p" + i)) + ")";

			using (var connection = Connect())
			{
				Command(connection, sql, columns.Select(m => GetValue(m, item)).ToArray()).ExecuteNonQuery();
				if (insert)
				{
					object id = Command(connection, "SELECT last_insert_rowid()").ExecuteScalar();
					SetValue(Key, item, Convert.ChangeType(id, MemberType(Key), CultureInfo.InvariantCulture));
				}
			}
		}

		public void Delete(T item)
		{
			Delete(GetValue(Key, item));
		}

		public void Delete(params object[] keys)
		{
			Execute("DELETE FROM " + Table + " WHERE " + Quote(Key.Name) + " = @p0", keys[0]);
		}

		public void Dispose()
		{
		}

		static string Quote(string name)
		{
			return "\"" + name.Replace("\"", "\"\"") + "\"";
		}

		static string Definition(MemberInfo member)
		{
			Type type = MemberType(member);
			string definition = Quote(member.Name) + (type == typeof(string) || type == typeof(DateTime) ? " TEXT" : " INTEGER");

			if (member == Key)
				definition += AutoIncrement ? " PRIMARY KEY AUTOINCREMENT" : " PRIMARY KEY";
			return definition;
		}

		static SqliteConnection Connect()
		{
			var connection = new SqliteConnection(DbConnection.ConnectionString);
			connection.Open();
			return connection;
		}

		static SqliteCommand Command(SqliteConnection connection, string sql, params object[] values)
		{
			var command = new SqliteCommand(sql, connection);
			for (int i = 0; i < values.Length; i++)
				command.Parameters.AddWithValue("@p" + i, ToDb(values[i]));
			return command;
		}

		static void Execute(string sql, params object[] values)
		{
			using (var connection = Connect())
				Command(connection, sql, values).ExecuteNonQuery();
		}

		/// <summary>
		/// Each row is read into an object made by its parameterless constructor, so members that
		/// the table leaves empty keep their initial values.
		/// </summary>
		static List<T> Query(string sql, params object[] values)
		{
			var rows = new List<T>();

			using (var connection = Connect())
			using (var reader = Command(connection, sql, values).ExecuteReader())
			{
				while (reader.Read())
				{
					var item = (T)Activator.CreateInstance(typeof(T), true);
					foreach (var member in Columns)
					{
						object value = reader[member.Name];
						if (value != DBNull.Value)
							SetValue(member, item, FromDb(value, MemberType(member)));
					}
					rows.Add(item);
				}
			}
			return rows;
		}

		static object ToDb(object value)
		{
			if (value == null)
				return DBNull.Value;
			if (value is DateTime)
				return ((DateTime)value).ToString(DateFormat, CultureInfo.InvariantCulture);
			if (value is bool)
				return (bool)value ? 1L : 0L;
			return value;
		}

		static object FromDb(object value, Type type)
		{
			if (type == typeof(DateTime))
				return DateTime.ParseExact((string)value, DateFormat, CultureInfo.InvariantCulture);
			return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
		}

		static Type MemberType(MemberInfo member)
		{
			var field = member as FieldInfo;
			return field != null ? field.FieldType : ((PropertyInfo)member).PropertyType;
		}

		static object GetValue(MemberInfo member, object item)
		{
			var field = member as FieldInfo;
			return field != null ? field.GetValue(item) : ((PropertyInfo)member).GetValue(item);
		}

		static void SetValue(MemberInfo member, object item, object value)
		{
			var field = member as FieldInfo;
			if (field != null)
				field.SetValue(item, value);
			else
				((PropertyInfo)member).SetValue(item, value);
		}
	}
}
