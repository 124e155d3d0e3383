using System;
using SimWebLinkWeb.ServiceReference1;
using Xunit;

namespace SimWebLink.Tests
{
    // The site as ./run.sh starts it, talking to the service hosted as TestWCF hosts it.
    [Collection("service")]
    public class WebTests
    {
        private SimWebLinkCoreClient svc;
        private WebSession web = new WebSession();
        private string uid = Guid.NewGuid().ToString();

        public WebTests(ServiceFixture fixture)
        {
            svc = fixture.NewClient();
        }

        [Fact]
        public void Default_ListsClientsLinkedToParameters()
        {
            svc.AddClient("10.1.2.3", 4000, uid);
            string html = web.Get("");
            Assert.Contains(string.Format("<a href='Parameters.aspx?uid={0}'>10.1.2.3:4000</a>", uid), html);
            Assert.Contains("Počet připojených klientů: " + svc.GetClientCount(), html);
            svc.DeleteClient(uid);
        }

        [Fact]
        public void Parameters_StartQueuesEditedValues_StopQueuesStop()
        {
            svc.AddClient("10.1.2.3", 4000, uid);
            svc.SetConfiguration(uid, "<?xml version=\"1.0\"?><SimWeblinkWeb><Simulink id=\"motor\">" +
                "<block><name>Zesílení</name><variable>K</variable><value>2.5</value></block>" +
                "<block><name>Zátěž</name><variable>M</variable><value>1</value></block></Simulink></SimWeblinkWeb>");
            string page = "Parameters.aspx?uid=" + uid;
            string html = web.Get(page);
            Assert.Contains("Zesílení", html);
            Assert.Matches("name=\"[^\"]*\\$K\"[^>]*value=\"2.5\"|value=\"2.5\" name=\"[^\"]*\\$K\"", html);
            Assert.Contains("$M\"", html);

            web.Post(page, html, "Button1", "K", "7");
            Assert.Equal("/Measure.aspx?uid=" + uid, web.Location);
            string command = svc.GetCommand(uid);
            Assert.Matches("<variable>K</variable>\\s*<value>7</value>", command);
            Assert.Contains("<variable>SimulationCommand</variable><value>START</value>", command);

            web.Post(page, html, "Button2");
            Assert.Contains("<variable>SimulationCommand</variable><value>STOP</value>", svc.GetCommand(uid));
            svc.DeleteClient(uid);
        }

        [Fact]
        public void Account_RegisterLoginChangePassword()
        {
            string user = "u" + uid.Substring(0, 8);
            string html = web.Get("Account/Register.aspx");
            web.Post("Account/Register.aspx", html, "StepNextButtonButton",
                "UserName", user, "Password", "heslo1", "ConfirmPassword", "heslo1", "Email", user + "@example.com");
            Assert.Equal("/", web.Location);
            Assert.Contains(user, web.Get(""));

            WebSession other = new WebSession();
            html = other.Get("Account/Login.aspx");
            Assert.Contains("Nezdařilo", other.Post("Account/Login.aspx", html, "LoginButton", "UserName", user, "Password", "spatne"), StringComparison.OrdinalIgnoreCase);
            Assert.Null(other.Location);
            other.Post("Account/Login.aspx", html, "LoginButton", "UserName", user, "Password", "heslo1");
            Assert.Equal("/Default.aspx", other.Location);

            html = web.Get("Account/ChangePassword.aspx");
            html = web.Post("Account/ChangePassword.aspx", html, "ChangePasswordPushButton",
                "CurrentPassword", "heslo1", "NewPassword", "heslo22", "ConfirmNewPassword", "heslo22");
            web.Post("Account/ChangePassword.aspx", html, "ContinuePushButton");
            Assert.EndsWith("ChangePasswordSuccess.aspx", web.Location);
            html = new WebSession().Get("Account/Login.aspx");
            other.Post("Account/Login.aspx", html, "LoginButton", "UserName", user, "Password", "heslo22");
            Assert.Equal("/Default.aspx", other.Location);
        }
    }
}
