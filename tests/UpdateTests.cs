/*
 * Integration tests that reset each ODBC data source to an old single-table schema, run the form's
 * Update through FormDriver and then inspect the database directly. The helpers share one pattern:
 * each opens its own connection with the same credentials the driver types, so the checks see what
 * the form committed. Successful runs are checked for added columns, created and filled tables and
 * exactly one schema version row; refused runs must leave the schema as Reset left it.
 */
using System;
using System.Collections.Generic;
using System.Data.Odbc;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace DatabaseUpdaterTests
{
	/// <summary>
	/// Updates over the DSNs of stubs/setup.sh, each from a database that holds only the old
	/// systemevents (ID, Message).
	/// </summary>
	public class UpdateTests
	{
		/// <summary>
		/// UserPrefs comes first because it holds the schema version rather than filled data, so
		/// the fill check skips it.
		/// </summary>
		static readonly string[] Tables = { "UserPrefs", "WebSearch", "Users", "InfoUnits", "HelperTZ", "KBCategories" };
		static readonly string[] AddedColumns = { "CustomerID", "ReceivedAt", "DeviceReportedTime", "Facility", "Priority",
			"FromHost", "Message", "NTSeverity", "Importance", "EventSource", "EventUser", "EventCategory", "EventID",
			"EventBinaryData", "MaxAvailable", "CurrUsage", "MinUsage", "MaxUsage", "InfoUnitID", "SysLogTag",
			"EventLogType", "GenericFileName", "SystemID", "Checksum" };
		/// <summary>
		/// Prefix of the message expected when the data source is none of the three supported
		/// kinds.
		/// </summary>
		const string Unsupported = "Only MYSQL, SQL Server and Microsoft Access are supported";

		static OdbcConnection Open(string dsn)
		{
			var connection = new OdbcConnection("dsn=" + dsn + ";uid=events;pwd=events");
			connection.Open();
			return connection;
		}

		/// <summary>
		/// Drops every table the update can create, then recreates the old two-column systemevents
		/// unless told not to, leaving an empty database.
		/// </summary>
		static void Reset(string dsn, bool withSystemEvents = true)
		{
			using (OdbcConnection connection = Open(dsn))
			{
				foreach (string table in Tables.Concat(new[] { "systemevents" }))
					new OdbcCommand("DROP TABLE IF EXISTS " + table, connection).ExecuteNonQuery();
				if (withSystemEvents)
					new OdbcCommand("CREATE TABLE systemevents (ID int PRIMARY KEY, Message text)", connection).ExecuteNonQuery();
			}
		}

		/// <summary>The table's column names, or null when it doesn't exist.</summary>
		static List<string> Columns(string dsn, string table)
		{
			using (OdbcConnection connection = Open(dsn))
				try
				{
					// The false condition returns no rows, but the reader still reports the
					// columns; a missing table raises OdbcException, which maps to null.
					using (OdbcDataReader reader = new OdbcCommand("select * from " + table + " where 1 = 0", connection).ExecuteReader())
						return Enumerable.Range(0, reader.FieldCount).Select(reader.GetName).ToList();
				}
				catch (OdbcException)
				{
					return null;
				}
		}

		static List<string> Read(string dsn, string sql, params string[] values)
		{
			using (OdbcConnection connection = Open(dsn))
			{
				var cmd = new OdbcCommand(sql, connection);
				// ODBC binds parameters by position to each ? marker, so the shared name is never
				// used.
				foreach (string value in values)
					cmd.Parameters.AddWithValue("p", value);
				var rows = new List<string>();
				using (OdbcDataReader reader = cmd.ExecuteReader())
					while (reader.Read())
						rows.Add(reader.GetValue(0).ToString());
				return rows;
			}
		}

		static List<string> SchemaVersions(string dsn)
		{
			return Read(dsn, "select PropValue from UserPrefs where Name = ?", "DBSchemaVersion");
		}

		/// <summary>
		/// Passes only if systemevents still has just ID and Message and none of the other tables
		/// exists.
		/// </summary>
		static void Unchanged(string dsn)
		{
			Assert.Equal(new[] { "ID", "Message" }, Columns(dsn, "systemevents"));
			Assert.All(Tables, table => Assert.Null(Columns(dsn, table)));
		}

		[Theory]
		[InlineData("EventsMySQL")]
		[InlineData("EventsAccess")]
		[InlineData("EventsSQLServer")]
		public void UpdateAddsColumnsCreatesAndFillsTablesAndRecordsTheSchemaVersion(string dsn)
		{
			Reset(dsn);
			using (var driver = new FormDriver())
			{
				List<string> seen = driver.Press("cmdEnter", dsn);
				// The first box is the update question, answered Yes; the second reports the
				// result.
				Assert.Equal(2, seen.Count);
				Assert.StartsWith("Database has been updated", seen[1]);
				// Nothing written to Debug.log means no step of the update failed.
				Assert.Equal("", driver.Log().Trim());
			}
			Assert.Empty(AddedColumns.Except(Columns(dsn, "systemevents")));
			foreach (string table in Tables.Skip(1))
				Assert.True(int.Parse(Read(dsn, "select count(*) from " + table).Single()) >= 2, table);
			Assert.Equal(new[] { "1" }, SchemaVersions(dsn));
			// The data files are closed again: none is still held open by the fill.
			foreach (string data in Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory, "*Data.txt", SearchOption.AllDirectories))
				new FileStream(data, FileMode.Open, FileAccess.Read, FileShare.None).Close();
		}

		[Fact]
		public void UpdateGoesOnPastAScriptThatCannotBeOpened()
		{
			Reset("EventsAccess");
			using (var driver = new FormDriver())
			using (new FileStream("JET/Users.txt", FileMode.Open, FileAccess.ReadWrite, FileShare.None))
				Assert.StartsWith("Database has been updated", driver.Press("cmdEnter", "EventsAccess").Last());
			Assert.Equal(new[] { "1" }, SchemaVersions("EventsAccess"));
		}

		[Fact]
		public void SecondUpdateKeepsOneSchemaVersionRow()
		{
			Reset("EventsMySQL");
			using (var driver = new FormDriver())
			{
				driver.Press("cmdEnter", "EventsMySQL");
				// A repeat run still asks and succeeds, and leaves one version row rather than
				// two.
				Assert.StartsWith("Database has been updated", driver.Press("cmdEnter", "EventsMySQL")[1]);
			}
			Assert.Equal(new[] { "1" }, SchemaVersions("EventsMySQL"));
		}

		[Fact]
		public void RefusalsChangeNothing()
		{
			// Without systemevents the database is refused after a single box, and nothing is
			// created.
			Reset("EventsSQLServer", false);
			Reset("EventsMySQL");
			Reset("EventsAccess");
			using (var driver = new FormDriver())
			{
				Assert.StartsWith("Either you are connecting to a database that is not", driver.Press("cmdEnter", "EventsSQLServer").Single());
				Assert.All(Tables.Concat(new[] { "systemevents" }), table => Assert.Null(Columns("EventsSQLServer", table)));

				Assert.StartsWith(Unsupported, driver.Press("cmdEnter", "EventsMariaDB")[1]);
				Assert.Contains(Unsupported, driver.Log());
				Unchanged("EventsMySQL");

				// Cancel on the question leaves the form open; No closes it; neither changes the
				// schema.
				Assert.Single(driver.Press("cmdEnter", "EventsAccess", DialogResult.Cancel));
				Assert.True(driver.Form.Visible);
				Unchanged("EventsAccess");

				Assert.Single(driver.Press("cmdEnter", "EventsAccess", DialogResult.No));
				Assert.False(driver.Form.Visible);
				Unchanged("EventsAccess");
			}
		}
	}
}
