/*
 * Plain data holder for showing an asset: its id, name, description, active flag, tag and a users
 * string, all as settable properties with no logic.
 */
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using AccessManagerCore;
using ObraTra.Account;

using nHibernate = NHibernate;

namespace ObraTra.RFID
{
    public class AssetView

    {
        public int AssetID { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public bool Active { get; set; }
        public string Tag { get; set; }
        public string Users { get; set; }


    }
}
