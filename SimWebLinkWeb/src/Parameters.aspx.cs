/*
 * Edits the parameters of one client's model and sends start or stop commands to it. Page_Load
 * reads the client's XML configuration from the WCF service and takes the first Simulink element.
 * It builds one row per child block, with a label for the block's name and a text box whose ID is
 * its variable. The rows are rebuilt on every request, postbacks included, so the text boxes exist
 * again when a button handler runs and hold the posted values. Button1 queues the edited values
 * with a START command and moves to Measure.aspx; Button2 queues a STOP command.
 */
using System;
using System.Xml;
using System.Web;
using System.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Collections.Generic;
using System.Drawing;

namespace SimWebLinkWeb
{
    public class Parameters : System.Web.UI.Page
    {
        private string uid;
        private ServiceReference1.SimWebLinkCoreClient svc;
        string configuration;
        string scheme_name;

        protected PlaceHolder ph1;
        protected Button Button1;
        protected Button Button2;
        protected Button Button3;
        protected Button Button4;

        protected void Page_Load(object sender, EventArgs e)
        {
            uid = Request.QueryString["uid"];
            svc = new ServiceReference1.SimWebLinkCoreClient();
            configuration = svc.GetConfiguration(uid);

            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.InnerXml = configuration;

            XmlNode simulinkNode = xmlDoc.GetElementsByTagName("Simulink")[0];
            XmlNodeList childNodes = simulinkNode.ChildNodes;
            // The Simulink element's id attribute is kept and echoed back in both kinds of command
            // message.
            scheme_name = simulinkNode.Attributes.GetNamedItem("id").InnerText;

            string par_name = "";
            string par_value = "";
            string par_variable = "";

            bool backgroundColor = false;

            ph1.Controls.Clear();
            // Both lists are refilled in step with the rows, so their indexes match the order of
            // the blocks.
            parNames.Clear();
            parVariables.Clear();

            int k = 1;

            // Each child should hold name, value and variable elements; a missing one keeps the
            // empty string set by the reset at the end of each pass.
            foreach (XmlNode node in childNodes)
            {
                foreach (XmlNode n in node)
                {
                    if (n.Name == "name") par_name = n.InnerText;
                    if (n.Name == "value") par_value = n.InnerText;
                    if (n.Name == "variable") par_variable = n.InnerText;
                }

                Panel p = new Panel();
                p.BackColor = backgroundColor ? Color.WhiteSmoke : Color.NavajoWhite;
                ph1.Controls.Add(p);
                backgroundColor = !backgroundColor;

                p.Controls.Add(PageComponents.GetLabel(string.Format("label{0}_1", k), "", 10));
                p.Controls.Add(PageComponents.GetLabel(string.Format("label{0}_2", k), HttpUtility.HtmlEncode(par_name), 800));

                // The variable name becomes the text box ID, which Button1_Click later writes back
                // as the variable.
                p.Controls.Add(PageComponents.GetTextBox(par_variable, par_value));
                k++;
                p.Controls.Add(new LiteralControl("<br>"));

                // The lists stay parallel: index i holds the variable and the name of the i-th
                // row.
                parVariables.Add(par_variable);
                parNames.Add(par_name);

                par_variable = par_value = par_name = "";
            }
        }


        protected void Page_Unload(object sender, EventArgs e)
        {
            if (svc != null)
                svc.Abort();
        }

        List<string> parNames = new List<string>();
        // názvy proměnných parametrů
        List<string> parVariables = new List<string>();

        /// <summary>
        /// Returns the name of the first row with that variable, or an empty string when none
        /// matches.
        /// </summary>
        private string FindNameFromVariable(string variable)
        {
            for (int i = 0; i < parVariables.Count; i++)
            {
                if (parVariables[i] == variable) return parNames[i];
            }
            return "";
        }

        protected void Button1_Click(object sender, EventArgs e)
        {
            string xml = "<?xml version=\"1.0\"?>\r\n<SimWeblinkWeb>\r\n<Simulink id=\"" + SecurityElement.Escape(scheme_name) + "\">\r\n";

            foreach (Control c1 in ph1.Controls)
            {
                foreach (Control c in c1.Controls)
                {
                    // Only controls whose type is exactly TextBox are collected, giving one block
                    // per box in row order.
                    if (c.GetType().ToString().Equals("System.Web.UI.WebControls.TextBox"))
                    {
                        TextBox tb = (TextBox)c;

                        // All three values are escaped for XML. A box with ID "K", text "2" and
                        // row name "Gain" adds a block containing Gain, K and 2 as name, variable
                        // and value.
                        xml += string.Format(
                        "<block>" +
                        "\r\n" + "<name>{0}</name>" +
                        "\r\n" + "<variable>{1}</variable>" +
                        "\r\n" + "<value>{2}</value>" +
                        "\r\n" + "</block>" + "\r\n",
                        SecurityElement.Escape(FindNameFromVariable(tb.ID)),
                        SecurityElement.Escape(tb.ID),
                        SecurityElement.Escape(tb.Text));
                    }
                }
            }

            xml += "</Simulink>\r\n<commands>\r\n<block><variable>SimulationCommand</variable><value>START</value></block>\r\n</commands>\r\n</SimWeblinkWeb>";

            // The uses the svc created in Page_Load, which is still open because Page_Unload runs
            // only after the handlers.
            svc.AddToQueue(uid, xml);

            try
            {
                Response.Redirect(string.Format("~/Measure.aspx?uid={0}", uid));
            }
            catch (Exception)
            {
            }
        }

        protected void Button2_Click(object sender, EventArgs e)
        {
            // The STOP message carries the same Simulink id but no parameter blocks.
            string xml = "<?xml version='1.0' encoding='UTF-8'?>\r\n<SimWeblinkWeb>\r\n" +
                "<Simulink id=\"" + SecurityElement.Escape(scheme_name) + "\">\r\n" +
                "</Simulink>\r\n<commands>\r\n<block><variable>SimulationCommand</variable><value>STOP</value></block>\r\n</commands>\r\n</SimWeblinkWeb>";

            svc.AddToQueue(uid, xml);
        }
    }
}
