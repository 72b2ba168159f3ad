namespace ObraTra
{
    /// <summary>
    /// Pages under ObraTra find this class first when they write Global.AccessManager, so the
    /// log titles of Constant.Global are also named here.
    /// </summary>
    public partial class Global
    {
        public const string AccessManager = Constant.Global.AccessManager;
        public const string ControlPanel = Constant.Global.ControlPanel;
    }
}
