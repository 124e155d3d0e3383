/*
 * Shows one archived measurement as a chart. The uid query value selects a row from the archive
 * table, on a SQL server whose name comes from the WCF service. DataOperate.ConvertData parses
 * that row's data column into points, and each signal number becomes one spline series. Errors, or
 * a missing row, are shown as a label added to the page, and the chart stays hidden.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.DataVisualization.Charting;
using System.Data;
using System.Data.SqlClient;

namespace SimWebLinkWeb
{
    public class Graph : System.Web.UI.Page
    {
        protected Chart Chart1;
        private string uid;
        private ServiceReference1.SimWebLinkCoreClient svc;
        DataTable myDataTable = new DataTable();
        string dbServerName;
        
        protected void Page_Load(object sender, EventArgs e)
        {
            uid = Request.QueryString["uid"];
            svc = new ServiceReference1.SimWebLinkCoreClient();
            // Hidden until the chart is fully built, so every early return leaves it invisible.
            Chart1.Visible = false;
            try
            {
                dbServerName = svc.GetServerName();
                svc.Close();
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
            myDataAdapter.SelectCommand = new SqlCommand("Select * From [dbo].[archive] Where [id_archive]=@id_archive", dbConection);
            // A missing uid is sent as an empty string, which matches no row.
            myDataAdapter.SelectCommand.Parameters.AddWithValue("@id_archive", uid ?? "");

            try
            {
                try
                {
                    dbConection.Open();
                    myDataAdapter.Fill(myDataTable);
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

            if (myDataTable.Rows.Count == 0)
            {
                this.Controls.Add(PageComponents.GetLabel("label1", "Měření v archivu nebylo nalezeno", 800));
                return;
            }

            DataTable measureData = DataOperate.ConvertData(myDataTable.Rows[0]["data"].ToString());

            Chart1.Series.Clear();
            foreach (DataRow row in measureData.Rows)
            {
                // A new series is appended when the row's signal number is past the last series
                // index. For signals 0, 0, 1, the first row adds Serie1 at index 0, the second
                // reuses it, and the third adds Serie2 at index 1.
                if (!(Convert.ToInt16(row["id_signal"].ToString()) <= (Chart1.Series.Count - 1)))
                {
                    int numOfSeries = Chart1.Series.Count + 1;
                    Chart1.Series.Add(string.Format("Serie{0}", numOfSeries));
                    Chart1.Series[string.Format("Serie{0}", numOfSeries)].ChartType = SeriesChartType.Spline;
                }
                // The point goes to the series at the position equal to its signal number,
                // addressed by index and not by name.
                Chart1.Series[Convert.ToInt16(row["id_signal"].ToString())].Points.AddXY(row["X"], row["Y"]);
            }
            Chart1.Visible = true;
        }
    }
}
