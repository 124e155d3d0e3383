/*
 * Lists the stored measurements from the archive table in a grid and lets the user open one in
 * Graph.aspx or delete it. Each request first asks the WCF service for the SQL server name. It
 * then connects to the SimWebLink database on that server with Windows authentication. Page_Load
 * refills myDataTable on every request, postbacks included, so the row handlers can map grid row
 * indexes onto its rows. Failures are shown as a label in ph1 and are not thrown.
 */
using System;
using System.Web.UI.WebControls;
using System.Data;
using System.Data.SqlClient;

namespace SimWebLinkWeb
{
    public class Archive : System.Web.UI.Page
    {
        private ServiceReference1.SimWebLinkCoreClient svc;
        /// <summary>
        /// Rebuilt on each request by Page_Load; the row event handlers read it after the load step
        /// has run.
        /// </summary>
        DataTable myDataTable = new DataTable();
        string dbServerName;

        protected PlaceHolder ph1;
        protected GridView GridView1;
        
        protected void Page_Load(object sender, EventArgs e)
        {
            svc = new ServiceReference1.SimWebLinkCoreClient();
            try
            {
                dbServerName = svc.GetServerName();
                // The client is closed right after its one call. On failure it is aborted instead,
                // because a faulted channel cannot be closed normally.
                svc.Close();
            }
            catch (Exception)
            {
                svc.Abort();
                ph1.Controls.Add(PageComponents.GetLabel("label1", "Chybné jméno SQL serveru (není dostupná WCF služba)", 800));
                return;
            }

            SqlConnection dbConection = new SqlConnection();
            SqlDataAdapter myDataAdapter = new SqlDataAdapter();

            dbConection.ConnectionString = string.Format("Persist Security Info=False;Integrated Security=SSPI;database=SimWebLink;Data Source={0}", dbServerName);
            myDataAdapter.SelectCommand = new SqlCommand("Select * From [dbo].[archive]", dbConection);

            try
            {
                // The inner finally releases the adapter and the connection whether or not Fill
                // succeeds. The outer catch turns any failure into an error label and skips
                // binding the grid.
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
                ph1.Controls.Add(PageComponents.GetLabel("label1", "Chyba připojení k SQL serveru (chybné jméno serveru, neexistující databáze)", 800));
                return;
            }
            GridView1.DataSource = myDataTable;
            GridView1.DataBind();
        }
        protected void GridView1_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            string name = e.CommandName;
            // For the Select command the argument is the clicked row's index, which is used
            // directly against myDataTable, the same table the grid was bound to.
            int index = Int32.Parse(e.CommandArgument.ToString());

            if (name == "Select")
            {
                try
                {
                    // The row's archive id is passed to Graph.aspx as uid; an exception from the
                    // row lookup is caught and ignored.
                    Response.Redirect(string.Format("~/Graph.aspx?uid={0}", myDataTable.Rows[index]["id_archive"].ToString()));
                }
                catch (Exception)
                {
                }
            }
        }
        protected void GridView1_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            svc = new ServiceReference1.SimWebLinkCoreClient();
            try
            {
                dbServerName = svc.GetServerName();
                svc.Close();
            }
            catch (Exception)
            {
                svc.Abort();
                ph1.Controls.Add(PageComponents.GetLabel("label1", "Chybné jméno SQL serveru (není dostupná WCF služba)", 800));
                return;
            }

            SqlConnection dbConection = new SqlConnection();
            SqlDataAdapter myDataAdapter = new SqlDataAdapter();

            dbConection.ConnectionString = string.Format("Persist Security Info=False;Integrated Security=SSPI;database=SimWebLink;Data Source={0}", dbServerName);
            // The delete statement is held in UpdateCommand and run directly with ExecuteNonQuery,
            // not through the adapter's Update.
            myDataAdapter.UpdateCommand = new SqlCommand("Delete From [dbo].[archive] Where [id_archive] = @id_archive", dbConection);
            // e.RowIndex indexes myDataTable, which Page_Load filled earlier in this same request.
            myDataAdapter.UpdateCommand.Parameters.AddWithValue("@id_archive", myDataTable.Rows[e.RowIndex]["id_archive"].ToString());
            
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
                ph1.Controls.Add(PageComponents.GetLabel("label1", "Chyba připojení k SQL serveru (chybné jméno serveru, neexistující databáze)", 800));
                return;
            }

            // Redirecting to the same URL reloads the page with a plain GET, so the list shows the
            // deletion.
            Response.Redirect(Request.RawUrl);
        }
    }
}
