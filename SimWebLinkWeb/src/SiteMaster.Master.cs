/*
 * Master page code-behind that exposes the header and main content placeholders, the login view
 * and the navigation menu; its load handler adds no logic.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace SimWebLinkWeb
{
    public class SiteMaster : MasterPage
    {
        protected ContentPlaceHolder HeadContent;
        protected LoginView HeadLoginView;
        protected Menu NavigationMenu;
        protected ContentPlaceHolder MainContent;

        protected void Page_Load(object sender, EventArgs e)
        {
        }
    }

}
