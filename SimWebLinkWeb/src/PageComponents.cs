/*
 * Factory helpers that create Web Forms controls with the ID and text already set. Labels also get
 * a width, and text boxes get a width of 100 with right-aligned text. Label text is rendered as
 * given, so callers encode any untrusted parts first.
 */
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace SimWebLinkWeb
{
    public static class PageComponents
    {
        public static Button GetButton(string id, string name)
        {
            Button button = new Button();
            button.Text = name;
            button.ID = id;
            return button;
        }

        public static Label GetLabel(string id, string name, int width)
        {
            Label label = new Label();
            label.Width = width;
            label.Text = name;
            label.ID = id;
            return label;
        }

        public static TextBox GetTextBox(string id, string text)
        {
            TextBox txtBox = new TextBox();
            txtBox.Width = 100;
            txtBox.Text = text;
            txtBox.ID = id;
            txtBox.Style["TEXT-ALIGN"] = "Right";
            return txtBox;
        }
    }
}
