/*
 * Lets a new user register and then signs them in with a session-only forms cookie. It redirects
 * to the ReturnUrl only when IsLocalUrl accepts it, and otherwise to the site root. The ReturnUrl
 * is checked twice: once when the continue URL is set on load, and again before the redirect.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.Security;

namespace SimWebLinkWeb.Account
{
    public class Register : System.Web.UI.Page
    {
        protected CreateUserWizard RegisterUser;
        protected CreateUserWizardStep RegisterUserWizardStep;

        protected void Page_Load(object sender, EventArgs e)
        {
            string returnUrl = Request.QueryString["ReturnUrl"];
            RegisterUser.ContinueDestinationPageUrl = IsLocalUrl(returnUrl) ? returnUrl : null;
        }

        private static bool IsLocalUrl(string url)
        {
            if (String.IsNullOrEmpty(url)) return false;
            if (url.StartsWith("~/")) url = url.Substring(1);
            return url[0] == '/' && (url.Length == 1 || (url[1] != '/' && url[1] != '\\'));
        }

        protected void RegisterUser_CreatedUser(object sender, EventArgs e)
        {
            FormsAuthentication.SetAuthCookie(RegisterUser.UserName, false /* createPersistentCookie */);

            string continueUrl = RegisterUser.ContinueDestinationPageUrl;
            if (String.IsNullOrEmpty(continueUrl) || !IsLocalUrl(continueUrl))
            {
                continueUrl = "~/";
            }
            Response.Redirect(continueUrl);
        }
    }
}
