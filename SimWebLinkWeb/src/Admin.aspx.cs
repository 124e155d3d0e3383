/*
 * Code-behind for the admin page; its load handler is empty.
 */
using System;
using System.Web.UI.WebControls;

namespace SimWebLinkWeb
{
    public class Admin : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {

        }
    }
}
