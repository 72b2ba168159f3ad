// Stand-in for the AJAX Control Toolkit's ToolkitScriptManager: the ScriptManager of System.Web.Extensions,
// with the toolkit's script-combining switch kept as a property (scripts are not combined here).
using System.Web.UI;

namespace AjaxControlToolkit
{
    public class ToolkitScriptManager : ScriptManager
    {
        public bool CombineScripts { get; set; }
    }
}
