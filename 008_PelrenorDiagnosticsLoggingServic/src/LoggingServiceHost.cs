using System;
using System.Configuration;
using System.Data.SqlClient;
using System.IO;
using System.ServiceModel;
using Common.Logging;

namespace Pelrenor.Diagnostics.Logging.Services.WebHost
{
    /// <summary>
    /// A class that handles the host creation and configuration for the logging service
    /// </summary>
    public class LoggingServiceHost : ServiceHost
    {
        /// <summary>
        /// Constructor for the LoggingServiceHost
        /// </summary>
        public LoggingServiceHost(Type serviceType,
                           params Uri[] baseAddresses)
            : base(serviceType, baseAddresses)
        {
            if (iLog.IsTraceEnabled)
            {
                iLog.Trace("** LoggingServiceHost()");
            }
        }

        /// <summary>
        /// Static method that opens the file indictated by "file" and executes any SQL commands contained to update the database
        /// associated with the specified SqlConnection object.
        /// </summary>
        private static void RunSQLFile(string file, SqlConnection connection)
        {
            try
            {
                if (iLog.IsTraceEnabled)
                {
                    iLog.Trace(">> RunSQLFile()");
                }

                FileInfo info = new FileInfo(file);
                string command;
                using (StreamReader reader = info.OpenText()) command = reader.ReadToEnd();
                string[] separator = { "\r\nGO\r\n" };
                // Batches are split only where GO stands alone on a line between CRLF line
                // endings, for example "A\r\nGO\r\nB" gives "A" and "B". Empty batches between
                // adjacent separators are dropped.
                string[] commands = command.Split(separator, StringSplitOptions.RemoveEmptyEntries);
                foreach (string sql in commands)
                {
                    // Batches run in file order on the caller's already open connection. The first
                    // batch that fails stops the rest.
                    SqlCommand cmd = new SqlCommand(sql, connection);
                    cmd.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                iLog.Error(ex);
                // The exception is rethrown unchanged so the caller can still tell a SqlException
                // apart from other failures.
                throw;
            }
            finally
            {
                if (iLog.IsTraceEnabled)
                {
                    iLog.Trace("<< RunSQLFile()");
                }
            }
        }

        /// <summary>
        /// Progammatically read in the endpoints for the running service
        /// </summary>
        protected override void ApplyConfiguration()
        {
            SqlConnection sqlConnection = null;
            try
            {
                if (iLog.IsTraceEnabled)
                {
                    iLog.Trace(">> ApplyConfiguration()");
                }

                if (iLog.IsDebugEnabled)
                {
                    iLog.Debug("-- ApplyConfiguration() > Before calling base class ApplyConfiguration");
                }

                // The base call loads the endpoints from configuration first, so the database
                // setup below cannot stop the endpoints from being applied.
                base.ApplyConfiguration();

                // recycling moves to a new bin folder thus the 'soft' paths are broken
                string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "bin");
                // If there is no bin folder under the base directory, the scripts are looked for
                // in the base directory itself.
                if (!Directory.Exists(path))
                {
                    path = AppDomain.CurrentDomain.BaseDirectory;
                }

                // need to add the trailing slash to path
                if (!path.EndsWith("\\")) path += "\\";

                if (iLog.IsDebugEnabled)
                {
                    iLog.DebugFormat("-- ApplyConfiguration() > Looking for SQL files in [{0}]", path);
                }

                // read the connection string already configured for the web service to access the logging database
                // we will new use it to check existance, and if needed build out that database.
                string connectionString = ConfigurationManager.ConnectionStrings["LoggingDatabase"].ConnectionString;
                sqlConnection = new SqlConnection(connectionString);
                // One connection is shared by both scripts, so the table script runs on the same
                // session as the database script.
                sqlConnection.Open();

                // track whether or not the DB already exists
                bool createDatabase = false;

                try
                {
                    // This relies on the script failing when the database already exists. Only the
                    // SQL error number checked below is taken to mean "already exists"; any other
                    // error is rethrown.
                    RunSQLFile(path + @"CreateLoggingDatabase.sql", sqlConnection);
                    // if we get here, it did not already exist, so create the tables.
                    createDatabase = true;
                }
                catch (SqlException ex)
                {
                    // database already exists, ignore
                    if (ex.Number == 1801)
                    {
                        // When the database already exists, createDatabase stays false and the
                        // table script is skipped, so the table is assumed to exist too.
                        if (iLog.IsDebugEnabled)
                        {
                            iLog.Debug("-- ApplyConfiguration() > Logging database already exists");
                        }
                    }
                    else
                    {
                        throw;
                    }
                }
                catch
                {
                    throw;
                }

                if (createDatabase)
                {
                    RunSQLFile(path + @"CreateLogTable.sql", sqlConnection);
                }

                // close the connection
                sqlConnection.Close();
            }
            catch (Exception ex)
            {
                // Any failure in the setup is logged only as a warning and swallowed, so the host
                // still opens with its configured endpoints.
                iLog.Warn(ex);
            }
            finally
            {
                // The connection is released also when a script fails.
                if (sqlConnection != null) sqlConnection.Dispose();
                if (iLog.IsTraceEnabled)
                {
                    iLog.Trace("<< ApplyConfiguration()");
                }
            }
        }

        /// <summary>
        /// Class level Common.Logging reference
        /// </summary>
        static readonly ILog iLog = LogManager.GetCurrentClassLogger();
    }
}
