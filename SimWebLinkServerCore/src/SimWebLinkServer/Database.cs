/*
 * Wraps one static SQL Server connection that every caller in the process shares. OpenData must
 * succeed before the query methods are used. It reports failure through its return value and
 * ErrorMessage and does not throw. GetParameter and WriteToDbLog pass their inputs as SQL
 * parameters, while GetDataTableSql runs whatever statement text it receives. CloseData closes and
 * disposes the shared connection and clears IsOpen.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace SimWebLinkServer
{
    class Database
    {
        /// <summary>
        /// One connection object is reused by all the static methods, so its open or closed state
        /// is shared between callers.
        /// </summary>
        private static SqlConnection SQLConnection = new SqlConnection();
        /// <summary>
        /// Set only when OpenData fails; it holds a fixed prefix, a blank line and then the
        /// exception message.
        /// </summary>
        public static string ErrorMessage;
        public static bool IsOpen = false;

        //--------------------------------------------------------------------------------
        public static bool OpenData(string DataSource, string InitCatalog)
        {
            // Reset first so that a failed attempt leaves IsOpen false, even after an earlier
            // successful open.
            IsOpen = false;
            string connectionString;
            // Uses Windows integrated authentication, so the process identity needs access to the
            // named database.
            connectionString = "database=" + InitCatalog + ";Data Source=" + DataSource + ";Integrated Security=SSPI;Persist Security Info=False;";
            try
            {
                SQLConnection.ConnectionString = connectionString;
                SQLConnection.Open();
                IsOpen = true;
            }
            catch (Exception ex)
            {
                // On failure the connection is disposed and the error text is built; the exception
                // is not rethrown, so callers must check the return value.
                if (SQLConnection != null) SQLConnection.Dispose();
                ErrorMessage = "A error occurred while trying to connect to the server.";
                ErrorMessage += Environment.NewLine;
                ErrorMessage += Environment.NewLine;
                ErrorMessage += ex.Message;
            }

            return IsOpen;
        }

        //--------------------------------------------------------------------------------
        public static void CloseData()
        {
            SQLConnection.Close();
            SQLConnection.Dispose();
            IsOpen = false;
        }

        //--------------------------------------------------------------------------------
        public static void WriteToDbLog(string LogType, string Description)
        {
            string query = "Insert Into [dbo].[log] (type, description) Values (@type, @description)";
            SqlDataAdapter adapter = new SqlDataAdapter(query, SQLConnection);
            adapter.SelectCommand.Parameters.AddWithValue("@type", LogType ?? "");
            adapter.SelectCommand.Parameters.AddWithValue("@description", Description ?? "");
            DataSet dSet = new DataSet();
            // Fill executes the adapter's select command whatever statement it holds, so this call
            // is what runs the insert; null arguments are stored as empty strings.
            adapter.Fill(dSet);
            SqlCommand command = new SqlCommand(query, SQLConnection);
            adapter.InsertCommand = command;
        }

        //--------------------------------------------------------------------------------
        public static string GetParameter(string Identifier)
        {
            string query = "Select Top 1 value From parameter Where identifier = @identifier";
            SqlDataAdapter myDataAdapter = new SqlDataAdapter(query, SQLConnection);
            myDataAdapter.SelectCommand.Parameters.AddWithValue("@identifier", Identifier ?? "");
            DataTable myDataTable = new DataTable();
            // If the shared connection is closed, Fill opens it for this query and closes it again
            // afterwards.
            myDataAdapter.Fill(myDataTable);

            // A null identifier is searched as an empty string; no match returns an empty string,
            // and Top 1 limits the read to one row.
            if (myDataTable.Rows.Count > 0)
                return myDataTable.Rows[0]["value"].ToString();
            else return "";
        }

        //--------------------------------------------------------------------------------
        public static DataTable GetDataTableSql(string query)
        {
            // The query text is executed exactly as given, with no parameters.
            SqlDataAdapter myDataAdapter = new SqlDataAdapter(query, SQLConnection);
            DataTable myDataTable = new DataTable();
            myDataAdapter.Fill(myDataTable);
            return myDataTable;
        }
    }
}
