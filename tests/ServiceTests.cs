/*
 * Drives the SimWebLinkCore service through its generated HTTP client, against the one instance
 * that ServiceFixture hosts for the "service" collection. Because that instance keeps its clients
 * between tests, each test registers fresh GUIDs, compares counts with the count at its start,
 * deletes what it added and puts the server name back to "localhost". The archive tests also need
 * a SQL server on localhost, reached with integrated authentication, that holds the SimWebLink
 * database with an archive table.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.ServiceModel;
using SimWebLinkWeb.ServiceReference1;
using Xunit;

namespace SimWebLink.Tests
{
    [Collection("service")]
    public class ServiceTests
    {
        private SimWebLinkCoreClient svc;

        /// <summary>
        /// xUnit builds a new instance of this class for each test, so every test gets its own
        /// client proxy.
        /// </summary>
        public ServiceTests(ServiceFixture fixture)
        {
            svc = fixture.NewClient();
        }

        private static string Uid()
        {
            return Guid.NewGuid().ToString();
        }

        /// <summary>
        /// StartMeasure matches on the Simulink element's id attribute, the only part of this XML
        /// that the argument changes.
        /// </summary>
        private static string Scheme(string id)
        {
            return "<?xml version=\"1.0\"?><SimWeblinkWeb><Simulink id=\"" + id + "\"><block><name>Zesílení</name><variable>K</variable><value>2</value></block></Simulink></SimWeblinkWeb>";
        }

        [Fact]
        public void Clients_RegisterListIdentifyDelete()
        {
            string a = Uid(), b = Uid();
            int count = svc.GetClientCount();
            Assert.True(svc.AddClient("10.0.0.5", 5000, a));
            Assert.True(svc.AddClient("10.0.0.6", 5001, b));
            Assert.Equal(count + 2, svc.GetClientCount());
            string[] list = svc.GetClientList();
            // Clients are listed in registration order, so the two just added are the last two
            // entries, whatever other clients exist.
            Assert.Equal(new[] { a, b }, new[] { list[list.Length - 2], list[list.Length - 1] });
            Assert.Equal("10.0.0.5:5000", svc.GetIdentifier(a));

            svc.DeleteClient(a);
            Assert.DoesNotContain(a, svc.GetClientList());
            Assert.Equal(count + 1, svc.GetClientCount());
            svc.DeleteClient(b);
        }

        [Fact]
        public void AddClient_SameUidTwice_KeepsTheFirst()
        {
            string a = Uid();
            Assert.True(svc.AddClient("10.0.0.5", 5000, a));
            Assert.False(svc.AddClient("10.0.0.7", 6000, a));
            Assert.Equal("10.0.0.5:5000", svc.GetIdentifier(a));
            svc.DeleteClient(a);
        }

        [Fact]
        public void UnknownUid_GetsEmptyAnswers()
        {
            string a = Uid();
            Assert.Equal("", svc.GetIdentifier(a));
            Assert.Equal("", svc.GetConfiguration(a));
            // For a UID that was never registered, SetData reports false and AddToQueue is dropped
            // silently, so there is nothing to fetch afterwards.
            Assert.False(svc.SetData(a, "SimWebLink:START 1:0:0:0; SimWebLink:STOP"));
            Assert.Equal("", svc.GetData(a));
            svc.AddToQueue(a, Scheme("s"));
            Assert.Equal("", svc.GetCommand(a));
        }

        [Fact]
        public void Configuration_SetAndGet()
        {
            string a = Uid();
            svc.AddClient("10.0.0.5", 5000, a);
            Assert.Equal("", svc.GetConfiguration(a));
            svc.SetConfiguration(a, Scheme("motor"));
            Assert.Equal(Scheme("motor"), svc.GetConfiguration(a));
            svc.DeleteClient(a);
        }

        [Fact]
        public void Data_SetAndGet()
        {
            string a = Uid();
            svc.AddClient("10.0.0.5", 5000, a);
            Assert.Equal("", svc.GetData(a));
            Assert.True(svc.SetData(a, "SimWebLink:START 1:0:0:0; 1:0:1:2.5; SimWebLink:STOP"));
            Assert.Equal("SimWebLink:START 1:0:0:0; 1:0:1:2.5; SimWebLink:STOP", svc.GetData(a));
            svc.DeleteClient(a);
        }

        [Fact]
        public void CommandQueue_OldestFirstThenEmpty()
        {
            string a = Uid();
            svc.AddClient("10.0.0.5", 5000, a);
            Assert.Equal("", svc.GetCommand(a));
            svc.AddToQueue(a, "<first/>");
            svc.AddToQueue(a, "<second/>");
            Assert.Equal("<first/>", svc.GetCommand(a));
            Assert.Equal("<second/>", svc.GetCommand(a));
            Assert.Equal("", svc.GetCommand(a));
            svc.DeleteClient(a);
        }

        [Fact]
        public void StartMeasure_QueuesForClientsOfTheSameScheme()
        {
            // A GUID as scheme id keeps clients left by other tests from matching.
            string a = Uid(), b = Uid(), c = Uid(), scheme = Uid();
            foreach (string s in new[] { a, b, c }) svc.AddClient("10.0.0.5", 5000, s);
            svc.SetConfiguration(a, Scheme(scheme));
            svc.SetConfiguration(b, Scheme(scheme));
            svc.SetConfiguration(c, Scheme("other"));

            Assert.True(svc.StartMeasure(Scheme(scheme)));
            Assert.Equal(Scheme(scheme), svc.GetCommand(a));
            Assert.Equal(Scheme(scheme), svc.GetCommand(b));
            Assert.Equal("", svc.GetCommand(c));

            // A scheme id that no client carries queues nothing and gives false.
            Assert.False(svc.StartMeasure(Scheme(Uid())));
            foreach (string s in new[] { a, b, c }) svc.DeleteClient(s);
        }

        [Fact]
        public void ServerName_StartsFromTheSettingAndChanges()
        {
            // Expects the ServerName setting in the test configuration to be "localhost".
            Assert.Equal("localhost", svc.GetServerName());
            svc.SetServerName("sqlhost");
            Assert.Equal("sqlhost", svc.GetServerName());
            // Put back because later tests share the same service instance.
            svc.SetServerName("localhost");
        }

        [Fact]
        public void Echo_ReturnsItsArgument()
        {
            Assert.Equal("ahoj", svc.Echo("ahoj"));
        }

        [Fact]
        public void ArchiveData_GivesTheRowsOfTheArchiveTable()
        {
            string identifier = Uid();
            // The row is written straight into the database, since the service only reads the
            // archive.
            using (SqlConnection dbConection = new SqlConnection("Persist Security Info=False;Integrated Security=SSPI;database=SimWebLink;Data Source=localhost"))
            {
                dbConection.Open();
                SqlCommand command = new SqlCommand("Insert Into [dbo].[archive] ([identifier], [configuration], [data]) Values (@identifier, @configuration, @data)", dbConection);
                command.Parameters.AddWithValue("@identifier", identifier);
                command.Parameters.AddWithValue("@configuration", Scheme("motor"));
                command.Parameters.AddWithValue("@data", "SimWebLink:START 1:0:0:0; 1:0:1:2.5; SimWebLink:STOP");
                command.ExecuteNonQuery();
            }

            // The archive can hold rows from earlier runs, so only the row with this run's GUID is
            // checked.
            DataRow[] rows = svc.GetArchiveData().Select("identifier = '" + identifier + "'");
            Assert.Single(rows);
            Assert.Equal(Scheme("motor"), rows[0]["configuration"]);
            Assert.Equal("SimWebLink:START 1:0:0:0; 1:0:1:2.5; SimWebLink:STOP", rows[0]["data"]);
        }

        [Fact]
        public void ArchiveData_ServerUnreachable_FaultCarriesTheError()
        {
            // Points the service at port 1 of localhost, written as host,port, where opening the
            // database is expected to fail.
            svc.SetServerName("localhost,1");
            try
            {
                FaultException e = Assert.ThrowsAny<FaultException>(() => svc.GetArchiveData());
                Assert.StartsWith("A error occurred while trying to connect to the server.", e.Message);
            }
            finally
            {
                // Restored in finally so a failed assertion cannot leave the shared instance
                // pointing at port 1. The next call checks that archive reads work again.
                svc.SetServerName("localhost");
            }
            Assert.NotNull(svc.GetArchiveData());
        }
    }
}
