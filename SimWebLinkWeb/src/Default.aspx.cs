/*
 * Home page that lists the clients registered with the WCF service. Page_Load only creates the
 * service client. GetClientCount and GetClients open it when needed, and Page_Unload aborts it at
 * the end of each request. Errors are swallowed, so a missing client or a failed call yields 0 or
 * an empty list.
 */
using System;
using System.Web;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace SimWebLinkWeb
{
    public class _Default : System.Web.UI.Page
    {
        ServiceReference1.SimWebLinkCoreClient svc;

        protected PlaceHolder ph1;

        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                svc = new ServiceReference1.SimWebLinkCoreClient();
            }
            catch (Exception)
            {
            };
        }

        protected void Page_Unload(object sender, EventArgs e)
        {
            if (svc != null)
                svc.Abort();
        }

        protected int GetClientCount()
        {
            try
            {
                // If the constructor in Page_Load failed, svc is null; the resulting exception is
                // caught below and the method returns 0.
                if (svc.State != System.ServiceModel.CommunicationState.Opened)
                    svc.Open();
                return svc.GetClientCount();
            }
            catch (Exception)
            {
                return 0;
            }
        }

        protected string GetClients()
        {
            try
            {
                if (svc.State != System.ServiceModel.CommunicationState.Opened)
                    svc.Open();
            }
            catch (Exception)
            {
                return "";
            }
            
            // Flipped after each client so the rows alternate between two background colours.
            bool backgroundColor = false;

            ph1.Controls.Clear();
		
            try
            {
                List<string> clientList = new List<string>(svc.GetClientList());
                foreach (string s in clientList)
                {
                    Panel p = new Panel();
                    p.BackColor = backgroundColor ? System.Drawing.Color.WhiteSmoke : System.Drawing.Color.NavajoWhite;
                    p.Height = 20;
                    ph1.Controls.Add(p);
                    backgroundColor = !backgroundColor;
                    
                    p.Controls.Add(PageComponents.GetLabel("label1", "", 10));
                    // Each row links to Parameters.aspx. The client UID is URL-encoded and then
                    // attribute-encoded, and the service's identifier for that UID is shown
                    // HTML-encoded.
                    p.Controls.Add(PageComponents.GetLabel("label2", string.Format("<a href='Parameters.aspx?uid={0}'>{1}</a>", HttpUtility.HtmlAttributeEncode(HttpUtility.UrlEncode(s)), HttpUtility.HtmlEncode(svc.GetIdentifier(s))), 900));
                    p.Controls.Add(new LiteralControl("<br>"));	
                }
            }
            catch (Exception)
            {
            }
            // The rows are added to ph1 as a side effect; the returned string is always empty.
            return "";
        }

        protected void but_Click(object sender, EventArgs e)
        {
            Button b = (Button)sender;

            // The button's ID is used as the client UID; passing true ends the response after the
            // redirect.
            Response.Redirect("~/Parameters.aspx?uid="+b.ID, true);
        }
    }
}
