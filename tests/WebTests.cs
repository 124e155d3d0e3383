/*
 * Exercises the web site over HTTP through WebSession, while a service client from the shared
 * ServiceFixture sets up and reads back service state: clients, data, configuration, queued
 * commands and the archive. xUnit builds a new instance for each test, so every test gets its own
 * uid, session and client, and tests that add clients delete them at the end. The archive tests
 * first run ArchiveThroughMeasure to put a row in the archive, then use ArchiveRow to find that
 * row's grid index and id.
 */
using System;
using System.Net;
using System.Text.RegularExpressions;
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
        /// <summary>
        /// A fresh GUID per test keeps this test's clients and archive rows apart from those of
        /// other tests sharing the service.
        /// </summary>
        private string uid = Guid.NewGuid().ToString();

        /// <summary>
        /// Sample measurement framed by START and STOP markers; the tests expect it to be archived
        /// unchanged.
        /// </summary>
        private const string Data = "SimWebLink:START 1:0:0:0; 1:0:1:2.5; 1:1:0:1; 1:1:1:3; SimWebLink:STOP";
        /// <summary>
        /// Markup the tests expect for the second series, built from the points 0;1 and 1;3 that
        /// appear in Data as 1:1:0:1 and 1:1:1:3.
        /// </summary>
        private const string SecondSeries = "<b>Serie2</b> <span>0;1</span> <span>1;3</span>";

        public WebTests(ServiceFixture fixture)
        {
            svc = fixture.NewClient();
        }

        // archives the client's data as a user does, through Measure.aspx and its button
        private string ArchiveThroughMeasure()
        {
            svc.AddClient("10.1.2.3", 4000, uid);
            svc.SetData(uid, Data);
            string page = "Measure.aspx?uid=" + uid;
            // The page fetched by Get is handed to Post as the form to submit, and Button1 is the
            // control it clicks; the resulting page is returned so callers can inspect it.
            return web.Post(page, web.Get(page), "Button1");
        }

        // the archive grid and the position of the client's row in it
        private Match ArchiveRow(out string html)
        {
            html = web.Get("Archive.aspx");
            // Group 1 is the row index used in the grid's Select$ postback link, where &#39; is
            // the encoded quote, and group 2 is the id cell printed just before the uid.
            return Regex.Match(html, "Select\\$(\\d+)&#39;\\)\">Select</a></td><td>(\\d+)</td><td>" + uid + "</td>");
        }

        [Fact]
        public void Default_ListsClientsLinkedToParameters()
        {
            svc.AddClient("10.1.2.3", 4000, uid);
            // A host containing & and a uid containing & check that the link text is HTML-encoded
            // (R&amp;D) and the query value is URL-encoded (%262).
            svc.AddClient("R&D", 4001, uid + "&2");
            string html = web.Get("");
            Assert.Contains(string.Format("<a href='Parameters.aspx?uid={0}'>10.1.2.3:4000</a>", uid), html);
            Assert.Contains(string.Format("<a href='Parameters.aspx?uid={0}%262'>R&amp;D:4001</a>", uid), html);
            Assert.Contains("Počet připojených klientů: " + svc.GetClientCount(), html);
            svc.DeleteClient(uid);
            svc.DeleteClient(uid + "&2");
        }

        [Fact]
        public void Parameters_StartQueuesEditedValues_StopQueuesStop()
        {
            svc.AddClient("10.1.2.3", 4000, uid);
            // Czech names and an escaped & check that text survives the trip through the parameter
            // form into the command.
            svc.SetConfiguration(uid, "<?xml version=\"1.0\"?><SimWeblinkWeb><Simulink id=\"motor\">" +
                "<block><name>Zesílení</name><variable>K</variable><value>2.5</value></block>" +
                "<block><name>Zátěž &amp; odpor</name><variable>M</variable><value>1</value></block></Simulink></SimWeblinkWeb>");
            string page = "Parameters.aspx?uid=" + uid;
            string html = web.Get(page);
            Assert.Contains("Zesílení", WebUtility.HtmlDecode(html));
            Assert.Contains("&amp; odpor", html);
            // Either attribute order is accepted, since only the value bound to K matters.
            Assert.Matches("name=\"[^\"]*\\$K\"[^>]*value=\"2.5\"|value=\"2.5\" name=\"[^\"]*\\$K\"", html);
            Assert.Contains("$M\"", html);

            // Posting "1<2" for M checks that the queued command XML escapes it as 1&lt;2.
            web.Post(page, html, "Button1", "K", "7", "M", "1<2");
            Assert.Equal("/Measure.aspx?uid=" + uid, web.Location);
            string command = svc.GetCommand(uid);
            Assert.Matches("<variable>K</variable>\\s*<value>7</value>", command);
            Assert.Contains("<variable>SimulationCommand</variable><value>START</value>", command);
            Assert.Contains("<name>Zátěž &amp; odpor</name>", command);
            Assert.Contains("<value>1&lt;2</value>", command);

            // The page from the first Get is posted again, so Button2 acts on the same form and
            // replaces the queued command with STOP.
            web.Post(page, html, "Button2");
            Assert.Contains("<variable>SimulationCommand</variable><value>STOP</value>", svc.GetCommand(uid));
            svc.DeleteClient(uid);
        }

        [Fact]
        public void Account_RegisterLoginChangePassword()
        {
            // Building the user name from the uid avoids clashing with accounts left by earlier
            // runs.
            string user = "u" + uid.Substring(0, 8);
            string html = web.Get("Account/Register.aspx");
            web.Post("Account/Register.aspx", html, "StepNextButtonButton",
                "UserName", user, "Password", "heslo1", "ConfirmPassword", "heslo1", "Email", user + "@example.com");
            Assert.Equal("/", web.Location);
            Assert.Contains(user, web.Get(""));

            WebSession other = new WebSession();
            html = other.Get("Account/Login.aspx");
            // A wrong password must leave the user on the login page with a failure message and no
            // redirect.
            Assert.Contains("Nezdařilo", other.Post("Account/Login.aspx", html, "LoginButton", "UserName", user, "Password", "spatne"), StringComparison.OrdinalIgnoreCase);
            Assert.Null(other.Location);
            other.Post("Account/Login.aspx", html, "LoginButton", "UserName", user, "Password", "heslo1");
            Assert.Equal("/Default.aspx", other.Location);

            html = web.Get("Account/ChangePassword.aspx");
            html = web.Post("Account/ChangePassword.aspx", html, "ChangePasswordPushButton",
                "CurrentPassword", "heslo1", "NewPassword", "heslo22", "ConfirmNewPassword", "heslo22");
            web.Post("Account/ChangePassword.aspx", html, "ContinuePushButton");
            Assert.EndsWith("ChangePasswordSuccess.aspx", web.Location);
            // Logging in with the new password confirms that the change took effect.
            html = new WebSession().Get("Account/Login.aspx");
            other.Post("Account/Login.aspx", html, "LoginButton", "UserName", user, "Password", "heslo22");
            Assert.Equal("/Default.aspx", other.Location);
        }

        [Fact]
        public void Measure_ChartsTheDataAndArchivesIt()
        {
            ArchiveThroughMeasure();
            Assert.Equal("/Measure.aspx?uid=" + uid, web.Location);
            // Substring(1) drops the leading slash so the path matches the relative form Get is
            // given everywhere else.
            Assert.Contains(SecondSeries, web.Get(web.Location.Substring(1)));
            Assert.Equal(Data, svc.GetArchiveData().Select("identifier = '" + uid + "'")[0]["data"]);
            svc.DeleteClient(uid);
        }

        [Fact]
        public void Archive_SelectOpensTheGraphOfThatRow()
        {
            ArchiveThroughMeasure();
            string html;
            Match row = ArchiveRow(out html);
            // A GridView command is simulated by setting __EVENTTARGET and __EVENTARGUMENT
            // directly instead of naming a button.
            web.Post("Archive.aspx", html, null, "__EVENTTARGET", "ctl00$MainContent$GridView1", "__EVENTARGUMENT", "Select$" + row.Groups[1].Value);
            Assert.Equal("/Graph.aspx?uid=" + row.Groups[2].Value, web.Location);
            Assert.Contains(SecondSeries, web.Get(web.Location.Substring(1)));
            svc.DeleteClient(uid);
        }

        [Fact]
        public void Archive_DeleteRemovesThatRow()
        {
            ArchiveThroughMeasure();
            string html;
            Match row = ArchiveRow(out html);
            web.Post("Archive.aspx", html, null, "__EVENTTARGET", "ctl00$MainContent$GridView1", "__EVENTARGUMENT", "Delete$" + row.Groups[1].Value);
            Assert.Equal("/Archive.aspx", web.Location);
            Assert.Empty(svc.GetArchiveData().Select("identifier = '" + uid + "'"));
            // The grid on the reloaded page must no longer show a row for this uid.
            Assert.False(ArchiveRow(out html).Success);
            svc.DeleteClient(uid);
        }

        [Fact]
        public void ArchivePages_SqlServerUnreachable_ShowTheErrorLabel()
        {
            // "localhost,1" points the SQL connection at port 1, where no server is expected to
            // answer; the finally block restores "localhost" so later tests in the collection can
            // reach the database.
            svc.SetServerName("localhost,1");
            try
            {
                Assert.Contains("Chyba připojení k SQL serveru", web.Get("Archive.aspx"));
                Assert.Contains("Chyba připojení k SQL serveru", ArchiveThroughMeasure());
            }
            finally
            {
                svc.SetServerName("localhost");
                svc.DeleteClient(uid);
            }
        }
    }
}
