// Namespaces that first-commit files import with a using directive but take nothing from: the
// names those files use all stand elsewhere. Each is declared empty so that its using compiles.

// DorleVan/frmDefault.aspx.cs, RFID/SiteRFID.Master.cs
namespace ObraTra.DALs { }
namespace ObraTra.App_Code { }
// RFID/SiteRFID.Master.cs
namespace ObraTra.BLLs { }
// BelsaNixAccessManager/showcapturedImage.aspx.cs
namespace ObraTra.Common { }
namespace ObraTra.User { }
namespace ObraTra.Alert { }
// DorleVan/frmReport_AbsentPresent.aspx.cs
namespace ObraTra.UserAccessAdministration { }
namespace ObraTra.DailyTimeRecord.DorleVanServices { }
// BelsaNixAccessManager/frmTerminalCopyAccessRight.aspx.cs
namespace AccessManagerBiz { }
// BelsaNixAccessManager/Setting.aspx.cs
namespace AccessManager.BusinessLogic { }
namespace AccessManagerDBManager { }
// BelsaNixAccessManager/Utility.cs
namespace WSBelsaNixAM { }
// AccessManagerAPI/AccessManagerAPIDataClasses.cs (its InfoType is ObraTra.AccessManagerAPI.InfoType)
namespace BelsaNix_Access_Manager.AccessManagerAPI { }
