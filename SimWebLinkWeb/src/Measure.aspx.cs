/*
 * Shows the live data of one client as a chart and lets the user save it to the archive. On every
 * request Page_Load fetches the client's data from the WCF service by the uid query value and
 * plots it, one spline series per signal. If the service call fails, the chart and the button stay
 * hidden. Button1_Click stores the client's current data and configuration in the archive table
 * and then reloads the page. DataOperate turns the raw text into the point table that both this
 * page and Graph.aspx chart.
 */
using System;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.DataVisualization.Charting;
using System.Data;
using System.Data.SqlClient;

namespace SimWebLinkWeb
{
    public class Measure : System.Web.UI.Page
    {
        protected Chart Chart1;
        protected TextBox TextBox1;
        protected Button Button1;
        private string uid;
        private ServiceReference1.SimWebLinkCoreClient svc;
        DataTable myDataTable = new DataTable();
        string dbServerName;
        
        protected void Page_Load(object sender, EventArgs e)
        {
            uid = Request.QueryString["uid"];
            svc = new ServiceReference1.SimWebLinkCoreClient();
            Chart1.Visible = false;
            // Both stay hidden until plotting finishes, so a failed fetch shows neither.
            Button1.Visible = false;
            
            string data = "";
            try
            {
                data = svc.GetData(uid);
                svc.Close();
            }
            catch (Exception)
            {
                svc.Abort();
                return;
            }

            DataTable measureData = DataOperate.ConvertData(data);

            Chart1.Series.Clear();
            foreach (DataRow row in measureData.Rows)
            {
                // As in Graph.aspx, a signal number past the last series index appends a new
                // series, and the point is then added by position.
                if (!(Convert.ToInt16(row["id_signal"].ToString()) <= (Chart1.Series.Count - 1)))
                {
                    int numOfSeries = Chart1.Series.Count + 1;
                    Chart1.Series.Add(string.Format("Serie{0}", numOfSeries));
                    Chart1.Series[string.Format("Serie{0}", numOfSeries)].ChartType = SeriesChartType.Spline;
                }
                Chart1.Series[Convert.ToInt16(row["id_signal"].ToString())].Points.AddXY(row["X"], row["Y"]);
            }
            Chart1.Visible = true;
            Button1.Visible = true;
        }

        /// <summary>
        /// Runs after Page_Load on the postback. It creates a fresh client because Page_Load has
        /// already closed its own.
        /// </summary>
        protected void Button1_Click(object sender, EventArgs e)
        {
            svc = new ServiceReference1.SimWebLinkCoreClient();
            try
            {
                dbServerName = svc.GetServerName();
            }
            catch (Exception)
            {
                svc.Abort();
                this.Controls.Add(PageComponents.GetLabel("label1", "Chybné jméno SQL serveru (není dostupná WCF služba)", 800));
                return;
            }

            SqlConnection dbConection = new SqlConnection();
            SqlDataAdapter myDataAdapter = new SqlDataAdapter();

            dbConection.ConnectionString = string.Format("Persist Security Info=False;Integrated Security=SSPI;database=SimWebLink;Data Source={0}", dbServerName);
            // The insert is held in UpdateCommand and run directly with ExecuteNonQuery.
            myDataAdapter.UpdateCommand = new SqlCommand("Insert Into [dbo].[archive] ([identifier], [configuration], [data]) Values (@identifier, @configuration, @data)", dbConection);
            myDataAdapter.UpdateCommand.Parameters.AddWithValue("@identifier", uid ?? "");
            // Data and configuration are fetched from the service again here, so the archive gets
            // the values current at click time, which can differ from the chart on screen. Null
            // results are stored as empty strings.
            myDataAdapter.UpdateCommand.Parameters.AddWithValue("@data", svc.GetData(uid) ?? "");
            myDataAdapter.UpdateCommand.Parameters.AddWithValue("@configuration", svc.GetConfiguration(uid) ?? "");
            // The client is closed before the database work; an exception from the service calls
            // just above is not caught in this method.
            svc.Close();

            try
            {
                try
                {
                    dbConection.Open();
                    myDataAdapter.UpdateCommand.ExecuteNonQuery();
                }
                finally
                {
                    myDataAdapter.Dispose();
                    dbConection.Close();
                    dbConection = null;
                }
            }
            catch (Exception)
            {
                this.Controls.Add(PageComponents.GetLabel("label1", "Chyba připojení k SQL serveru (chybné jméno serveru, neexistující databáze)", 800));
                return;
            }
            // Reloading the same URL with a GET redraws the chart and keeps a browser refresh from
            // repeating the insert.
            Response.Redirect(Request.RawUrl);
        }
    }

    /// <summary>
    /// Parses measurement text into a table with graph id, signal id, X and Y columns.
    /// </summary>
    public class DataOperate
    {
        public static DataTable ConvertData(string inputData)
        {
            DataTable myDataTable = new DataTable("measureData");

            myDataTable.Columns.Add("id_graph", typeof(int));
            myDataTable.Columns.Add("id_signal", typeof(int));
            myDataTable.Columns.Add("X", typeof(double));
            myDataTable.Columns.Add("Y", typeof(double));

            // Start and stop markers are removed wherever they occur, before the text is split
            // into points.
            inputData = inputData.Replace("SimWebLink:START", "");
            inputData = inputData.Replace("SimWebLink:STOP", "");
            inputData = inputData.Trim();

            // Points are separated by ';' and their four fields by ':'. "SimWebLink:START
            // 0:1:5:2;SimWebLink:STOP" leaves "0:1:5:2;", which gives one row (0, 1, 5, 2); the
            // empty piece after the last ';' is skipped. The ids are parsed as 16-bit integers, so
            // values outside -32768 to 32767 throw.
            foreach(string point in inputData.Split(';'))
            {
                if (point.Trim() != "")
                {
                    string[] values = point.Trim().Split(':');
                    if (values.Count() > 0)
                        myDataTable.Rows.Add(Convert.ToInt16(values[0]), Convert.ToInt16(values[1]), Convert.ToDouble(values[2]), Convert.ToDouble(values[3]));
                }
            }
            // The sort applies only to DefaultView; Rows keeps the input order, and Rows is what
            // the chart pages iterate.
            myDataTable.DefaultView.Sort = "id_graph, id_signal ASC";
            return myDataTable;
        }
    }
}
