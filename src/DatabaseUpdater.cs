/*
 * Upgrades an existing ODBC database that holds a systemevents table, driven entirely by the enter
 * button's click handler. The handler builds a connection string from the DSN, user and password
 * boxes, probes systemevents, asks for confirmation, then maps the ODBC driver name to a provider
 * tag that steers every later SQL choice. It reads the current systemevents columns, adds missing
 * ones with ALTER TABLE, runs each table script in the provider's folder under the current
 * directory plus its one-statement-per-line data file, and finally writes a schema version row to
 * UserPrefs. The steps share the connectionString, provider and presentFields fields, so their
 * order matters, and non-fatal SQL errors go to Debug.log through one shared writer.
 */
using System;
using System.Windows.Forms;
using IO = System.IO;

namespace Telvizo.MonitorWare.Console
{
	/// <summary>
	/// Form that updates the MonitorWare database schema.
	/// </summary>
	public partial class DatabaseUpdater : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button cmdEnter;
		private System.Windows.Forms.Label lblUID;
		private System.Windows.Forms.PictureBox picMW;
		private System.Windows.Forms.Label lblUpperBand;
		private System.Windows.Forms.Panel pnlLowerBand;
		private System.Windows.Forms.Button cmdCancel;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox txtUserName;
		private System.Windows.Forms.TextBox txtDSN;
		private System.Windows.Forms.TextBox txtPass;		
		private System.Windows.Forms.ProgressBar progressBar1;
		private System.Windows.Forms.Label lblmessage;
 
		/// <summary>
		/// Log file opened once in the constructor and written by every method that records errors;
		/// fileStream is the underlying stream of fileWriter.
		/// </summary>
		IO.FileStream fileStream=null;
		IO.StreamWriter fileWriter =null;

		/// <summary>
		/// Lowercased column names of systemevents, filled by findExistingFields and read by
		/// addAdditionalFields; it stays null until a successful read.
		/// </summary>
		System.Collections.SortedList presentFields=null;
	     
		/// <summary>
		/// Set by buildConnectionString before any database call; every method opens its own
		/// connection from this string.
		/// </summary>
		string connectionString="";
		/// <summary>
		/// Holds "JET", "MSSQL", "MYSQL" or "UnSupported" after getDatabaseProvider runs; the
		/// column types, query syntax and script folder all depend on it.
		/// </summary>
		string provider="";
		
		private System.ComponentModel.Container components = null;
	

		public DatabaseUpdater()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// FileMode.Create truncates any Debug.log from an earlier run, so the log only ever
			// holds errors from the current session.
			fileStream= new IO.FileStream(System.Environment.CurrentDirectory + @"\Debug.log",IO.FileMode.Create,IO.FileAccess.Write);
			fileWriter = new IO.StreamWriter(fileStream);
			// Flushing after each write keeps logged errors on disk even when the run ends through
			// Application.Exit.
			fileWriter.AutoFlush=true;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Designer-created components are only released on an explicit dispose, not from the
			// finalizer path.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void buildConnectionString()
		{
			// Builds an ODBC DSN-style string, e.g. DSN "mw", user "sa" and an empty password give
			// "dsn=mw;uid=sa;pwd=".
			connectionString = @"dsn=" + txtDSN.Text + ";uid=" + txtUserName.Text +  ";pwd=" + txtPass.Text;
		}

		/// <summary>
		/// Opens a connection only to read its driver file name and classify it by substring; any
		/// connection failure is rethrown to the caller.
		/// </summary>
		public void getDatabaseProvider()
		{
			try
			{
				System.Data.Odbc.OdbcConnection cnn= new System.Data.Odbc.OdbcConnection(connectionString);
                cnn.Open();
                provider=cnn.Driver;
				// The name is lowercased before matching, so a driver reported as "SQLSRV32.DLL"
				// contains "sqlsrv32" and becomes MSSQL; the checks run in order and the first
				// match wins.
				if(provider.ToLower().IndexOf("odbcjt32")>=0)
					provider="JET";
				else if(provider.ToLower().IndexOf("sqlsrv32")>=0)
					provider="MSSQL";
                else if(provider.ToLower().IndexOf("myodbc")>=0)
                    provider="MYSQL";
                else
                    provider="UnSupported";
				cnn.Close();
			}
			catch(Exception ee)
			{
				throw(ee);
			}
		}

		/// <summary>
		/// Returns the whole file as one string, which is later run as a single command; on a read
		/// failure it shows and logs the error and returns the empty string.
		/// </summary>
		private string getSQLString(string fileName)
		{
			IO.FileStream fileStream=null;
			IO.StreamReader streamReader=null;
			string sql="";	
			try
			{
				fileStream=new IO.FileStream(fileName,IO.FileMode.Open,IO.FileAccess.Read);
				streamReader = new IO.StreamReader(fileStream);	
				// The label is not refreshed here, so it only repaints when the caller refreshes
				// it.
				lblmessage.Text = "Reading script information from " + fileName;
				sql=streamReader.ReadToEnd();					
			}
			catch(Exception ee)
			{
				MessageBox.Show(ee.ToString());
				fileWriter.WriteLine("Error running the following command\n" + sql + "\nIt gave the following Exception\n" + ee.ToString());
				fileWriter.WriteLine("****************************");
			}
			finally
			{
				if(streamReader!=null)
					streamReader.Close();
				streamReader=null;
				if(fileStream!=null)
					fileStream.Close();
				fileStream=null;
			}
			return sql;
		}

		/// <summary>
		/// Runs the table script as one statement, then, for the names listed below, runs a
		/// companion data file line by line.
		/// </summary>
		private void createAndFillTables(string sql, string fileName)
		{		
			bool hasDataFile=false;	
			System.Data.Odbc.OdbcConnection connection= new System.Data.Odbc.OdbcConnection(connectionString);
            System.Data.Odbc.OdbcCommand cmd = new System.Data.Odbc.OdbcCommand();
			cmd.CommandType=System.Data.CommandType.Text;
			// A timeout of zero lets long scripts run without the command being cancelled.
			cmd.CommandTimeout=0;
			cmd.Connection=connection;						
			cmd.CommandText=sql;
			// Opened outside the try, so a failure to connect propagates to the click handler
			// instead of going to the log.
			connection.Open();
			IO.FileStream fileStream=null;
			IO.StreamReader streamReader=null;
			try
			{
				//creates the tables
				cmd.ExecuteNonQuery();		
				// Closed straight after the script because each data line below reopens and closes
				// the same connection around its own statement.
				connection.Close();		

				//Fills the tables with data
				string fileToBeRead="";        
				// Only JET and MYSQL script names get a data file here; for MSSQL hasDataFile stays
				// false, so only the script itself runs and nothing is filled. A script name
				// outside these five also gets no data file.
				if(provider=="JET"  && fileName.Equals("WebSearch.txt"))
				{
					hasDataFile=true;
					fileToBeRead=System.Environment.CurrentDirectory + @"\JET\WebSearchData.txt";
				}
				else if(provider=="JET"  && fileName.Equals("Users.txt"))
				{
					hasDataFile=true;
					fileToBeRead=System.Environment.CurrentDirectory + @"\JET\UsersData.txt";
				}
                else if(provider=="JET" && fileName.Equals("InfoUnits.txt"))
				{
					hasDataFile=true;
					fileToBeRead=System.Environment.CurrentDirectory + @"\JET\InfoUnitsData.txt";
				}											
				else if(provider=="JET" && fileName.Equals("HelperTZ.txt"))
				{
					hasDataFile=true;
					fileToBeRead=System.Environment.CurrentDirectory + @"\JET\HelperTZData.txt";
				}
				else if(provider=="JET" && fileName.Equals("KBCategories.txt"))
				{
					hasDataFile=true;
					fileToBeRead=System.Environment.CurrentDirectory + @"\JET\KBCategoriesData.txt";
				}
 
				else if(provider=="MYSQL" && fileName.Equals("WebSearch.txt"))
				{
					hasDataFile=true;
					fileToBeRead=System.Environment.CurrentDirectory + @"\MYSQL\WebSearchData.txt";
				}
				else if(provider=="MYSQL" && fileName.Equals("Users.txt"))
				{
					hasDataFile=true;
					fileToBeRead=System.Environment.CurrentDirectory + @"\MYSQL\UsersData.txt";
				}
				else if(provider=="MYSQL" && fileName.Equals("InfoUnits.txt"))
				{
					hasDataFile=true;
					fileToBeRead=System.Environment.CurrentDirectory + @"\MYSQL\InfoUnitsData.txt";
				}											
				else if(provider=="MYSQL" && fileName.Equals("HelperTZ.txt"))
				{
					hasDataFile=true;
					fileToBeRead=System.Environment.CurrentDirectory + @"\MYSQL\HelperTZData.txt";
				}
				else if(provider=="MYSQL" && fileName.Equals("KBCategories.txt"))
				{
					hasDataFile=true;
					fileToBeRead=System.Environment.CurrentDirectory + @"\MYSQL\KBCategoriesData.txt";
				}
				if(hasDataFile)
				{
					// Each non-null line of the data file is executed as one complete SQL
					// statement; a blank line would still be sent as an empty command.
					fileStream=new IO.FileStream(fileToBeRead, IO.FileMode.Open, IO.FileAccess.Read);
					streamReader = new IO.StreamReader(fileStream);							
					sql=streamReader.ReadLine();
					// The catch sits outside this loop, so the first failing line is logged with
					// its text and the remaining lines of that file are skipped.
					while(sql != null)
					{
						cmd.CommandText=sql;
						connection.Open();
						cmd.ExecuteNonQuery();	
						connection.Close();
						sql=streamReader.ReadLine();
					}
				}								
			}
			catch(Exception ee)
			{
				fileWriter.WriteLine("Error running the following command\n" + sql + "\nIt gave the following Exception\n" + ee.ToString());
				fileWriter.WriteLine("****************************");
			}
			finally
			{
				// Closes the connection if a failure left it open, so the next script starts from
				// a fresh connection.
				if(connection.State==System.Data.ConnectionState.Open)
					connection.Close();		
				if(streamReader!=null)
					streamReader.Close();
			}
		}

		/// <summary>
		/// Reads the schema of a one-row select on systemevents; returns false if the query fails,
		/// in which case the column update step is skipped.
		/// </summary>
		private bool findExistingFields()
		{
			lblmessage.Text="Checking for Existing SystemEvents Table...";
			lblmessage.Refresh();
			bool returnVal=true;
			System.Data.DataTable resultDt=null;
            System.Data.Odbc.OdbcConnection connection= new System.Data.Odbc.OdbcConnection(connectionString);
            System.Data.Odbc.OdbcCommand cmd = new System.Data.Odbc.OdbcCommand();
			cmd.CommandType=System.Data.CommandType.Text;
			cmd.CommandTimeout=0;
			cmd.Connection=connection;
			string fieldAlterSelectSQL="";
			// The row-limiting syntax differs by provider, which is why the provider must be known
			// before this method runs.
			if(provider.Equals("MYSQL"))
				fieldAlterSelectSQL ="select * from systemevents LIMIT 1";
			else
				fieldAlterSelectSQL ="select top 1 * from systemevents";
			cmd.CommandText=fieldAlterSelectSQL;
			try
			{
				connection.Open();
                System.Data.Odbc.OdbcDataReader aReader = cmd.ExecuteReader();
			    // GetSchemaTable gives one row per result column, with its name in the ColumnName
			    // field, even when the select returns no data rows.
			    resultDt = aReader.GetSchemaTable();
			}
			catch(Exception)
			{
				returnVal=false;
			}
			finally
			{
				if(connection.State==System.Data.ConnectionState.Open)
					connection.Close();		
				connection.Dispose();
				connection=null;
				cmd.Dispose();
				cmd=null;
			}
			if(returnVal==true)
			{					
				// A fresh list replaces any earlier one, and keys are lowercased so the lookups in
				// addAdditionalFields match regardless of the column's case.
				presentFields=new System.Collections.SortedList();
				for(int i=0;i<resultDt.Rows.Count;i++)
				{
					string attribName=resultDt.Rows[i]["ColumnName"].ToString().ToLower();
					presentFields.Add(attribName,attribName);
				}
				return true;
			}
			else
				return false;			
		}

		/// <summary>
		/// Adds one nullable column, e.g. ("CustomerID", "bigint") sends "ALTER TABLE systemevents
		/// ADD CustomerID bigint NULL".
		/// </summary>
		private void executeQuery(string fieldName, string dataType)
		{
			string sql = "";
			sql = "ALTER TABLE systemevents ADD " + fieldName + " " + dataType + " NULL";

            System.Data.Odbc.OdbcConnection connection = new System.Data.Odbc.OdbcConnection(connectionString);
            System.Data.Odbc.OdbcCommand cmd = new System.Data.Odbc.OdbcCommand();
			cmd.CommandType=System.Data.CommandType.Text;
			cmd.CommandTimeout=0;
			cmd.Connection=connection;						
			cmd.CommandText=sql;	
			
			connection.Open();
			try
			{
				// A failed ALTER is logged and swallowed, so the caller goes on with the next
				// column.
				cmd.ExecuteNonQuery();						
	
			}
			catch(Exception ee)
			{
				fileWriter.WriteLine(ee.ToString());
				fileWriter.WriteLine("***********************************");
			}
			finally
			{
				if(connection.State==System.Data.ConnectionState.Open)
					connection.Close();	
				cmd.Dispose();
				cmd=null;
				connection.Dispose();
				connection=null;
			}
		}


		/// <summary>
		/// Runs a query only to see whether it succeeds; the result rows are discarded and any
		/// exception is rethrown after the connection is closed.
		/// </summary>
		public void executeReader(string sql)
		{
            System.Data.Odbc.OdbcConnection connection = new System.Data.Odbc.OdbcConnection(connectionString);
            System.Data.Odbc.OdbcCommand cmd = new System.Data.Odbc.OdbcCommand();
			cmd.CommandType=System.Data.CommandType.Text;
			cmd.CommandTimeout=0;
			cmd.Connection=connection;		
			cmd.CommandText=sql;
			connection.Open();
			try
			{
				cmd.ExecuteReader();						
			}
			catch(Exception ee)
			{
				throw(ee);
			}
			finally
			{
				if(connection.State==System.Data.ConnectionState.Open)
					connection.Close();			
				cmd.Dispose();
				cmd=null;
				connection.Dispose();
				connection=null;
			}			
		}
		
		
		
		
		/// <summary>
		/// For each expected column whose lowercased name is absent from presentFields, adds it
		/// with a type chosen by provider; the SortedList indexer returns null for a missing key.
		/// </summary>
		private void addAdditionalFields()
		{
			lblmessage.Text="Updating SystemEvents Table...";
			lblmessage.Refresh();
			if(presentFields["customerid"]==null)
			{
				// CustomerID, Message and EventBinaryData have a branch for each of the three
				// known providers only, so an UnSupported provider adds none of them.
				if(provider.Equals("JET"))
					executeQuery("CustomerID","LONG");
				else if(provider.Equals("MSSQL"))
					executeQuery("CustomerID","bigint");
				else if(provider.Equals("MYSQL"))
					executeQuery("CustomerID","bigint");
			}

			if(presentFields["receivedat"]==null)
			{
					executeQuery("ReceivedAt","datetime");
			}

			if(presentFields["devicereportedtime"]==null)
			{
				executeQuery("DeviceReportedTime","datetime");
			}


			if(presentFields["facility"]==null)
			{
					executeQuery("Facility","smallint");
			}


			if(presentFields["priority"]==null)			
			{
					executeQuery("Priority","smallint");
			}

			if(presentFields["fromhost"]==null)			
			{
				// Text columns use VARCHAR for JET and MYSQL; any other provider value falls
				// through to the nvarchar form.
				if(provider.Equals("JET") || provider.Equals("MYSQL"))
					executeQuery("FromHost","VARCHAR(60)");
				else
					executeQuery("FromHost","nvarchar(60)");			
			}


			if(presentFields["message"]==null)			
			{
				if(provider.Equals("JET"))
					executeQuery("Message","MEMO");
				else if(provider.Equals("MSSQL"))
					executeQuery("Message","ntext");				
				else if(provider.Equals("MYSQL"))
					executeQuery("Message","text");					
			}


			if(presentFields["ntseverity"]==null)			
			{
					executeQuery("NTSeverity","int");
			}


			if(presentFields["importance"]==null)			
			{
					executeQuery("Importance","int");
			}

			if(presentFields["eventsource"]==null)
			{
				if(provider.Equals("JET") || provider.Equals("MYSQL"))
					executeQuery("EventSource","VARCHAR(60)");				
				else
					executeQuery("EventSource","nvarchar(60)");						
			}


			if(presentFields["eventuser"]==null)
			{
				if(provider.Equals("JET") || provider.Equals("MYSQL"))
					executeQuery("EventUser","VARCHAR(60)");				
				else
					executeQuery("EventUser","nvarchar(60)");
			}


			if(presentFields["eventcategory"]==null)
			{
					executeQuery("EventCategory","int");
			}

			if(presentFields["eventid"]==null)		
			{
					executeQuery("EventID","int");
			}

			if(presentFields["eventbinarydata"]==null)			
			{
				if(provider.Equals("JET"))
					executeQuery("EventBinaryData","MEMO");
				else if(provider.Equals("MSSQL"))
					executeQuery("EventBinaryData","ntext");				
				else if(provider.Equals("MYSQL"))
					executeQuery("EventBinaryData","text");					
			}

			if(presentFields["maxavailable"]==null)
			{
				executeQuery("MaxAvailable","int");
			}

			if(presentFields["currusage"]==null)
			{
				executeQuery("CurrUsage","int");
			}
			if(presentFields["minusage"]==null)
			{
				executeQuery("MinUsage","int");
			}
			if(presentFields["maxusage"]==null)
			{
				executeQuery("MaxUsage","int");
			}

			if(presentFields["infounitid"]==null)
			{
				executeQuery("InfoUnitID","int");
			}
			if(presentFields["syslogtag"]==null)
			{
				if(provider.Equals("JET")  || provider.Equals("MYSQL"))
					executeQuery("SysLogTag","VARCHAR(60)");				
				else
					executeQuery("SysLogTag","nvarchar(60)");				

			}
			if(presentFields["eventlogtype"]==null)
			{
				if(provider.Equals("JET") || provider.Equals("MYSQL"))
					executeQuery("EventLogType","VARCHAR(60)");				
				else
					executeQuery("EventLogType","varchar(60)");				
			}
			if(presentFields["genericfilename"]==null)
			{
				if(provider.Equals("JET") || provider.Equals("MYSQL"))
					executeQuery("GenericFileName","VARCHAR(60)");
				else
					executeQuery("GenericFileName","nvarchar(60)");				
			}
			if(presentFields["systemid"]==null)
			{
				executeQuery("SystemID","int");
			}
			if(presentFields["checksum"]==null)
			{
				executeQuery("Checksum","int");
			}
			// Advances the progress bar once for the whole column pass, not once per column.
			progressBar1.PerformStep();
		}

		/// <summary>
		/// Writes DBSchemaVersion = '1' to UserPrefs, updating the row if one exists and inserting
		/// it otherwise; errors are rethrown to the click handler.
		/// </summary>
		private void addSchemaVersionToDatabase()
		{
            System.Data.Odbc.OdbcConnection connection= new System.Data.Odbc.OdbcConnection(connectionString);
            System.Data.Odbc.OdbcCommand cmd = new System.Data.Odbc.OdbcCommand();
			cmd.CommandType=System.Data.CommandType.Text;
			cmd.CommandTimeout=0;
			cmd.Connection=connection;
			string sql = "select * from UserPrefs where name = 'DBSchemaVersion' ";
			cmd.CommandText=sql;
			connection.Open();
			try
			{
                System.Data.Odbc.OdbcDataReader aReader = cmd.ExecuteReader();
				if(aReader.Read())
				{
					// Closing the connection also closes the open reader, so the same command can
					// then run the update or insert on a reopened connection.
					connection.Close();
					sql = "Update UserPrefs set PropValue = '1' where name = 'DBSchemaVersion'";
				}
				else
				{
					connection.Close();
					sql = "Insert into UserPrefs (Name,PropValue) values('DBSchemaVersion','1')";
				}
				cmd.CommandText=sql;
				connection.Open();
				cmd.ExecuteNonQuery();
			}
			catch(Exception ee)
			{
				throw(ee);
			}
			finally
			{
				if(connection.State==System.Data.ConnectionState.Open)
					connection.Close();
				cmd.Dispose();
				cmd=null;
				connection.Dispose();
				connection=null;
			}
		}

		/// <summary>
		/// Runs the whole upgrade in order: connection string, probe, confirmation, provider,
		/// column update, table scripts, then schema version.
		/// </summary>
		private void cmdEnter_Click(object sender, System.EventArgs e)
		{
			try
			{
				fileWriter.WriteLine("");
				progressBar1.Visible=true;				
				// Set before the DSN check; the finally block restores the cursor and hides the
				// progress bar even on early returns.
				Cursor=Cursors.WaitCursor;
				//Check for proper DSN
				if(txtDSN.Text.Trim().Length==0)
				{
					MessageBox.Show("Enter some DSN");
					return;	
				}
				lblmessage.Text="Building Connection String...";
				lblmessage.Refresh();
				//Build the connection string
				buildConnectionString();
				progressBar1.PerformStep();
				//Test whether we are connecting to proper Monitorware Database
				try
				{
					// The id -1 condition matches no rows, so this only fails when systemevents or
					// its id column is missing or access is denied.
					executeReader("select id from systemevents where id = -1");	
				}
				catch(Exception)
				{
					MessageBox.Show("Either you are connecting to a database that is not MonitorWare Database or you dont have sufficient permissions. If the database is correct, then consult your administrator for permissions","MonitorWare Database Update Utility",MessageBoxButtons.OK,MessageBoxIcon.Error);
					return;
				}				
				
				string promptMessage=@" To the best of our knowledge, this is a non-destructive operation. As a general security precaution, we highly suggest that you backup your database first, before running the upgrade. Pess Yes to proceed or No to terminate the application.";

				// No ends the application, Cancel leaves the form open for another attempt, and
				// Yes continues.
				DialogResult answer=MessageBox.Show(promptMessage,"Database Update Required",MessageBoxButtons.YesNoCancel,MessageBoxIcon.Warning);									
				if(answer==DialogResult.No)
				{	
					Application.Exit();
					return;
				}
				if(answer==DialogResult.Cancel)
				{
					return;	
				}

				//Determines the database provider
				lblmessage.Text="Getting information about database";
				lblmessage.Refresh();
				// Must run before findExistingFields, whose query syntax and the later column
				// types depend on the provider value.
				getDatabaseProvider();
				progressBar1.PerformStep();		
				// The column update only runs when the systemevents schema could be read; table
				// creation below runs either way.
				if(findExistingFields())
				{			
					
					addAdditionalFields();
					progressBar1.PerformStep();
				}

				if(provider=="JET")
				{
					// Only .txt files in the provider folder are considered, in the order GetFiles
					// returns them.
					IO.DirectoryInfo directoryInfo=new IO.DirectoryInfo(System.Environment.CurrentDirectory + @"\JET");
					IO.FileInfo[] files=directoryInfo.GetFiles("*.txt");

					string fileName="";
					string sql="";
					lblmessage.Text="Creating Tables for Microsoft Access database...";
					lblmessage.Refresh();
					foreach(IO.FileInfo f in files)
					{
						fileName=f.Name;
						int dotIndex=fileName.IndexOf(".");
						// Everything before the first dot is the table name, e.g. "WebSearch.txt"
						// gives "WebSearch"; it is only shown in the label.
						string tableName=fileName.Substring(0,dotIndex);
						// Files whose names contain "Data" are data files run by
						// createAndFillTables, so only the remaining files are treated as table
						// scripts.
						if(fileName.IndexOf("Data")==-1)
						{
							lblmessage.Text="Creating and filling table " + tableName;
							lblmessage.Refresh();
							sql=getSQLString(System.Environment.CurrentDirectory + @"\JET\" + fileName);
							createAndFillTables(sql,fileName);
							progressBar1.PerformStep();
						}

					}
				}
				else if(provider=="MSSQL")
				{
					IO.DirectoryInfo directoryInfo=new IO.DirectoryInfo(System.Environment.CurrentDirectory + @"\MSSQL");
					IO.FileInfo[] files=directoryInfo.GetFiles("*.txt");

					string fileName="";
					string sql="";
					lblmessage.Text="Creating Tables for SQL Server database...";
					lblmessage.Refresh();
					foreach(IO.FileInfo f in files)
					{
						fileName=f.Name;
						int dotIndex=fileName.IndexOf(".");
						string tableName=fileName.Substring(0,dotIndex);
						if(fileName.IndexOf("Data")==-1)
						{
							lblmessage.Text="Creating and filling table " + tableName;
							lblmessage.Refresh();
							sql=getSQLString(System.Environment.CurrentDirectory + @"\MSSQL\" + fileName);
							createAndFillTables(sql,fileName);
							progressBar1.PerformStep();
						}

					}
				}
				else if(provider=="MYSQL")
				{
					IO.DirectoryInfo directoryInfo=new IO.DirectoryInfo(System.Environment.CurrentDirectory + @"\MYSQL");
					IO.FileInfo[] files=directoryInfo.GetFiles("*.txt");

					string fileName="";
					string sql="";
					lblmessage.Text="Creating Tables for MYSQL database...";
					lblmessage.Refresh();
					foreach(IO.FileInfo f in files)
					{
						fileName=f.Name;
						int dotIndex=fileName.IndexOf(".");
						string tableName=fileName.Substring(0,dotIndex);
						if(fileName.IndexOf("Data")==-1)
						{
							lblmessage.Text="Creating and filling table " + tableName;
							lblmessage.Refresh();
							sql=getSQLString(System.Environment.CurrentDirectory + @"\MYSQL\" + fileName);
							createAndFillTables(sql,fileName);
							progressBar1.PerformStep();
						}

					}
				}

				else
				{
					// Reached when the driver was not recognised; the schema version is not
					// written in this case.
					MessageBox.Show("Only MYSQL, SQL Server and Microsoft Access are supported by Telvizo. Updation fails","MonitorWare Database Update Utility",MessageBoxButtons.OK,MessageBoxIcon.Error);
					fileWriter.WriteLine("Only MYSQL, SQL Server and Microsoft Access are supported by Telvizo. Updation fails");
					return;					
				}
				progressBar1.Visible=false;	
				
				//as we are done with updating the database add this so that next version we can use this information
				// to determine whether the db needs updating or not.
				addSchemaVersionToDatabase();
				MessageBox.Show("Database has been updated. See the Debug.log file for errors (if any)","MonitorWare Database Update Utility",MessageBoxButtons.OK,MessageBoxIcon.Information); 
			}
			catch(Exception ee)
			{
				// Catches anything rethrown by the helper methods, such as connection or provider
				// errors, and reports it both on screen and in the log.
				MessageBox.Show("Database updation failed..." + ee.ToString(),"MonitorWare Database Update Utility",MessageBoxButtons.OK,MessageBoxIcon.Error);
				fileWriter.WriteLine("Error running the command\nIt gave the following Exception\n" + ee.ToString());
				fileWriter.WriteLine("****************************");
			}
			finally
			{
				// Resets the progress bar, label and cursor after every outcome, including the
				// early returns above.
				progressBar1.Visible=false;	
				lblmessage.Text="";
				Cursor=Cursors.Default;
				progressBar1.Value=0;
			}
		}

		/// <summary>
		/// Shared by the text boxes so that entering one selects its text and typing replaces it.
		/// </summary>
		private void TextBox_Enter(object sender, System.EventArgs e)
		{
			((TextBox) sender).SelectAll();
		}

		/// <summary>
		/// Puts the cursor in the DSN box whenever the form becomes active.
		/// </summary>
		private void frmLogin_Activated(object sender, System.EventArgs e)
		{
			txtDSN.Focus();
		}

		private void cmdCancel_Click(object sender, System.EventArgs e)
		{
			Application.Exit();		
		}



		/// <summary>
		/// Windows Forms needs a single-threaded apartment on the UI thread for dialogs and other
		/// COM-based controls.
		/// </summary>
		[STAThread]
		static void Main() 
		{
			Application.Run(new DatabaseUpdater());						
		}


	}
}
