/*
 * Shows one message at a time in a styled box. The four Show* shortcuts all call Show, which sets
 * the text, picks the box's CSS class from the enum name and makes the control visible. When
 * ShowCloseButton is set before Page_Load runs, the close link gets a client-side onclick that
 * hides the box without a postback.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace ObraTra.Account
{
    public partial class MessageController : System.Web.UI.UserControl
    {
        public enum MessageType
        {
            Error = 1,
            Info = 2,
            Success = 3,
            Warning = 4
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            if (ShowCloseButton)
            {
                // use javascript to hide the control when the close button is pushed
                CloseButton.Attributes.Add("onclick", "document.getElementById('" + MessageBox.ClientID + "').style.display = 'none'");
            }
        }

        private bool _showCloseButton;

        public bool ShowCloseButton
        {
            get { return _showCloseButton; }
            set { _showCloseButton = value; }
        }

        public void ShowError(string message)
        {
            Show(MessageType.Error, message);
        }
        public void ShowInfo(string message)
        {
            Show(MessageType.Info, message);
        }
        public void ShowSuccess(string message)
        {
            Show(MessageType.Success, message);
        }
        public void ShowWarning(string message)
        {
            Show(MessageType.Warning, message);
        }

        public void Show(MessageType messageType, string message)
        {
            CloseButton.Visible = ShowCloseButton;

            litMessage.Text = message;

            // The CSS class is the lowercased enum name, so Warning gives "warning". Renaming an
            // enum member therefore changes the class the stylesheet must match.
            MessageBox.CssClass = messageType.ToString().ToLower();

            this.Visible = true;
        }
    }
}
