using System.Web;
using System.Web.Security;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace ObraTra
{
    public partial class ImageUpload : System.Web.UI.Page
    {

    }
}
