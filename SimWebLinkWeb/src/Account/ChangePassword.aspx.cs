/*
 * Code-behind for the change-password page; it exposes the ChangePassword control and adds no load
 * logic.
 */
using System;
using System.Web.UI;

namespace SimWebLinkWeb.Account
{
    public class ChangePassword : System.Web.UI.Page
    {
        protected global::System.Web.UI.WebControls.ChangePassword ChangeUserPassword;

        protected void Page_Load(object sender, EventArgs e)
        {
        }
    }
}
