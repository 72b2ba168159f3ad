// Stand-in for the RFID web service (RFIDService.asmx, namespace http://tempuri.org/) that the main
// application's RFID pages call through their SOAP client proxy RFIDService, at the URL read from
// rfidWsUrl.txt. That server is not available; this one is written from the proxy's operations and from
// what the pages do with the answers. It keeps access points, zones and their terminals, tags and tag
// types, assets and their tags and users, alert types, alert rules and alerts in one SQLite file
// (appSettings "RFIDDatabase"), whose tables it makes on first use, with the alert types the pages know
// (TG temperature, BVL battery level, MA/OZ/IZ zone rules; no call adds them). frmAlertRuleMgmt compares the
// descriptions of TG and MA ("Temperature Greater", "Movement Alert"); the others are ours.
// Answers: a lookup that finds nothing returns null and no error; a call that fails returns null or
// false and sets error.HasError and error.Message.
// ProcessPayload is what a reader sends: its MAC and IP address and the tags it read, as
// "tagNumber,antenna;tagNumber,antenna;...". An unknown reader or tag is added as unregistered; a
// registered reader with a zone moves the assets of each tag it reads into its zone, or out of it
// when a directional reader reads the tag on its outside antenna. A user counts as logged in while
// one of the user's assets is in a zone.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Web.Services;
using Mono.Data.Sqlite;

namespace RFIDWebService {
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    public class RFIDService : System.Web.Services.WebService {
        private const string Schema = @"
CREATE TABLE IF NOT EXISTS Zone (ZoneID INTEGER PRIMARY KEY AUTOINCREMENT, Name TEXT, Description TEXT);
CREATE TABLE IF NOT EXISTS TerminalZone (TerminalZoneID INTEGER PRIMARY KEY AUTOINCREMENT, TerminalID TEXT, ZoneID INTEGER);
CREATE TABLE IF NOT EXISTS AccessPoint (MacAddress TEXT PRIMARY KEY, Name TEXT, IPAddress TEXT, ServerIP TEXT, SubnetMask TEXT,
  Gateway TEXT, HardwareVersion INTEGER, ProtocolVersion INTEGER, FirmwareVersion INTEGER, LastOnlineTime INTEGER,
  Registered INTEGER, Directional INTEGER, InAntenna INTEGER, OutAntenna INTEGER, ZoneID INTEGER);
CREATE TABLE IF NOT EXISTS TagType (TagTypeID INTEGER PRIMARY KEY AUTOINCREMENT, Description TEXT);
CREATE TABLE IF NOT EXISTS Tag (TagID INTEGER PRIMARY KEY AUTOINCREMENT, TagNumber INTEGER, Name TEXT, Description TEXT,
  TagTypeID INTEGER, Enabled INTEGER, Registered INTEGER, LastOnlineTime INTEGER);
CREATE TABLE IF NOT EXISTS Asset (AssetID INTEGER PRIMARY KEY AUTOINCREMENT, Name TEXT, Description TEXT, Active INTEGER,
  ZoneID INTEGER, LastOnlineTime INTEGER);
CREATE TABLE IF NOT EXISTS TagAsset (TagAssetID INTEGER PRIMARY KEY AUTOINCREMENT, TagID INTEGER, AssetID INTEGER);
CREATE TABLE IF NOT EXISTS UserAsset (UserAssetID INTEGER PRIMARY KEY AUTOINCREMENT, UserID TEXT, AssetID INTEGER);
CREATE TABLE IF NOT EXISTS AlertType (AlertTypeID TEXT PRIMARY KEY, Description TEXT, Numeric INTEGER, RequiredInfoType TEXT);
CREATE TABLE IF NOT EXISTS AlertRule (AlertRuleID INTEGER PRIMARY KEY AUTOINCREMENT, Name TEXT, AlertTypeID TEXT, TagID INTEGER,
  ConstraintValue TEXT, UnitOfMeasure TEXT, Enabled INTEGER);
CREATE TABLE IF NOT EXISTS Alert (AlertID INTEGER PRIMARY KEY AUTOINCREMENT, AlertRuleID INTEGER, ConstraintValue TEXT,
  ExceededValue TEXT, FirstTriggeredTime INTEGER, LastTriggeredTime INTEGER, Closed INTEGER);
INSERT OR IGNORE INTO AlertType VALUES ('TG', 'Temperature Greater', 1, 'Temperature:'), ('BVL', 'Battery level', 1, 'Battery level:'),
  ('MA', 'Movement Alert', 0, 'Zone:'), ('OZ', 'Out of zone', 0, 'Zone:'), ('IZ', 'In zone', 0, 'Zone:');";

        private const string AccessPointColumns = "Name,IPAddress,ServerIP,SubnetMask,Gateway,HardwareVersion,ProtocolVersion,FirmwareVersion,LastOnlineTime,Registered,Directional,InAntenna,OutAntenna,ZoneID";
        private const string TagColumns = "TagNumber,Name,Description,TagTypeID,Enabled,Registered,LastOnlineTime";
        private const string AssetColumns = "Name,Description,Active,ZoneID,LastOnlineTime";
        private const string AlertRuleColumns = "Name,AlertTypeID,TagID,ConstraintValue,UnitOfMeasure,Enabled";
        private const string AlertColumns = "AlertRuleID,ConstraintValue,ExceededValue,FirstTriggeredTime,LastTriggeredTime";

        private readonly string databasePath;

        public RFIDService() : this(ConfiguredDatabasePath()) {
        }

        public RFIDService(string databasePath) {
            this.databasePath = databasePath;
        }

        #region Readers, payloads, users

        [WebMethod]
        public bool ProcessPayload(string macAddress, string ipAddress, string payload, ref Error error) {
            return Call(ref error, c => {
                if (string.IsNullOrEmpty(macAddress)) {
                    throw new ArgumentException("No MAC address is given.");
                }
                DateTime now = DateTime.Now;
                if (Exec(c, "UPDATE AccessPoint SET IPAddress = @p1, LastOnlineTime = @p2 WHERE MacAddress = @p0", macAddress, ipAddress, now) == 0) {
                    Insert(c, "AccessPoint", "MacAddress,IPAddress,LastOnlineTime,Registered,Directional,InAntenna,OutAntenna",
                        macAddress, ipAddress, now, false, false, 1, 2);
                }
                AccessPoint reader = AccessPoints(c, "WHERE MacAddress = @p0", macAddress)[0];
                foreach (string reading in (payload ?? string.Empty).Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries)) {
                    string[] parts = reading.Split(',');
                    int tagNumber = int.Parse(parts[0].Trim(), CultureInfo.InvariantCulture);
                    int antenna = parts.Length > 1 ? int.Parse(parts[1].Trim(), CultureInfo.InvariantCulture) : 0;
                    if (Exec(c, "UPDATE Tag SET LastOnlineTime = @p1 WHERE TagNumber = @p0", tagNumber, now) == 0) {
                        Insert(c, "Tag", "TagNumber,Name,Enabled,Registered,LastOnlineTime", tagNumber, tagNumber.ToString(CultureInfo.InvariantCulture), false, false, now);
                    }
                    if (reader.Registered && reader.Zone != null) {
                        int? zoneID = reader.Directional && antenna == reader.OutAntenna ? (int?)null : reader.Zone.ZoneID;
                        Exec(c, "UPDATE Asset SET ZoneID = @p1, LastOnlineTime = @p2 WHERE AssetID IN (SELECT ta.AssetID FROM TagAsset ta JOIN Tag t ON t.TagID = ta.TagID WHERE t.TagNumber = @p0)",
                            tagNumber, zoneID, now);
                    }
                }
                return true;
            });
        }

        [WebMethod]
        public bool IsUserLoggedIn(string userID) {
            using (SqliteConnection c = Open()) {
                return Query(c, "SELECT 1 FROM UserAsset ua JOIN Asset a ON a.AssetID = ua.AssetID WHERE ua.UserID = @p0 AND a.ZoneID IS NOT NULL", userID).Count > 0;
            }
        }

        /// <summary>Closes the pooled connections to the SQLite file.</summary>
        [WebMethod]
        public void FlushDBConnection() {
            SqliteConnection.ClearAllPools();
        }

        #endregion

        #region Access points

        [WebMethod]
        public AccessPoint GetAccessPointByMacAddr(string macAddress, ref Error error) {
            return Call(ref error, c => AccessPoints(c, "WHERE MacAddress = @p0", macAddress).FirstOrDefault());
        }

        [WebMethod]
        public AccessPoint GetRegAccessPointByMacAddr(string macAddress, ref Error error) {
            return Call(ref error, c => AccessPoints(c, "WHERE MacAddress = @p0 AND Registered = 1", macAddress).FirstOrDefault());
        }

        [WebMethod]
        public AccessPoint GetUnregAccessPointByMacAddr(string macAddress, ref Error error) {
            return Call(ref error, c => AccessPoints(c, "WHERE MacAddress = @p0 AND Registered = 0", macAddress).FirstOrDefault());
        }

        [WebMethod]
        public AccessPoint GetAccessPointByIPAddr(string ipAddress, ref Error error) {
            return Call(ref error, c => AccessPoints(c, "WHERE IPAddress = @p0", ipAddress).FirstOrDefault());
        }

        [WebMethod]
        public AccessPoint GetAccessPointByName(string name, ref Error error) {
            return Call(ref error, c => AccessPoints(c, "WHERE Name = @p0", name).FirstOrDefault());
        }

        [WebMethod]
        public AccessPoint[] GetAllRegAccessPoints(ref Error error) {
            return Call(ref error, c => AccessPoints(c, "WHERE Registered = 1 ORDER BY Name"));
        }

        [WebMethod]
        public AccessPoint[] GetAllUnregAccessPoints(ref Error error) {
            return Call(ref error, c => AccessPoints(c, "WHERE Registered = 0 ORDER BY MacAddress"));
        }

        [WebMethod]
        public bool InsertAccessPoint(AccessPoint accessPoint, ref Error error) {
            return Call(ref error, c => {
                Require(accessPoint != null && !string.IsNullOrEmpty(accessPoint.MacAddress), "No access point MAC address is given.");
                Require(AccessPoints(c, "WHERE MacAddress = @p0", accessPoint.MacAddress).Length == 0,
                    string.Format("Access point (\"{0}\") already exists.", accessPoint.MacAddress));
                return Insert(c, "AccessPoint", "MacAddress," + AccessPointColumns, Values(accessPoint.MacAddress, AccessPointValues(accessPoint))) == 1;
            });
        }

        [WebMethod]
        public bool DeleteAccessPoint(AccessPoint accessPoint, ref Error error) {
            return Call(ref error, c => Changed(Exec(c, "DELETE FROM AccessPoint WHERE MacAddress = @p0", accessPoint.MacAddress), "Access point", accessPoint.MacAddress));
        }

        [WebMethod]
        public bool UpdateAccessPoint(AccessPoint accessPoint, ref Error error) {
            return Call(ref error, c => Changed(Update(c, "AccessPoint", "MacAddress", accessPoint.MacAddress, AccessPointColumns, AccessPointValues(accessPoint)),
                "Access point", accessPoint.MacAddress));
        }

        /// <summary>Registers a known access point under its new name and zone.</summary>
        [WebMethod]
        public bool RegisterAccessPoint(AccessPoint accessPoint, ref Error error) {
            return Call(ref error, c => {
                Require(!string.IsNullOrEmpty(accessPoint.Name), "No access point name is given.");
                return Changed(Exec(c, "UPDATE AccessPoint SET Name = @p1, ZoneID = @p2, Registered = 1 WHERE MacAddress = @p0",
                    accessPoint.MacAddress, accessPoint.Name, ZoneIDOf(accessPoint.Zone)), "Access point", accessPoint.MacAddress);
            });
        }

        #endregion

        #region Alerts

        [WebMethod]
        public Alert GetAlertByID(int alertID, ref Error error) {
            return Call(ref error, c => Alerts(c, "WHERE AlertID = @p0", alertID).FirstOrDefault());
        }

        [WebMethod]
        public Alert GetPendingAlert(int alertID, ref Error error) {
            return Call(ref error, c => Alerts(c, "WHERE AlertID = @p0 AND Closed = 0", alertID).FirstOrDefault());
        }

        [WebMethod]
        public Alert GetPendingAlertByAlertRuleID(int alertRuleID, ref Error error) {
            return Call(ref error, c => Alerts(c, "WHERE AlertRuleID = @p0 AND Closed = 0 ORDER BY AlertID", alertRuleID).FirstOrDefault());
        }

        [WebMethod]
        public Alert[] GetPendingAlerts(ref Error error) {
            return Call(ref error, c => Alerts(c, "WHERE Closed = 0 ORDER BY AlertID"));
        }

        [WebMethod]
        public bool InsertAlert(Alert alert, ref Error error) {
            return Call(ref error, c => Insert(c, "Alert", AlertColumns + ",Closed", Values(AlertValues(alert), false)) == 1);
        }

        [WebMethod]
        public bool DeleteAlert(Alert alert, ref Error error) {
            return Call(ref error, c => Changed(Exec(c, "DELETE FROM Alert WHERE AlertID = @p0", alert.AlertID), "Alert", alert.AlertID));
        }

        [WebMethod]
        public bool UpdateAlert(Alert alert, ref Error error) {
            return Call(ref error, c => Changed(Update(c, "Alert", "AlertID", alert.AlertID, AlertColumns, AlertValues(alert)), "Alert", alert.AlertID));
        }

        [WebMethod]
        public bool CloseAlert(Alert alert, ref Error error) {
            return Call(ref error, c => Changed(Exec(c, "UPDATE Alert SET Closed = 1 WHERE AlertID = @p0 AND Closed = 0", alert.AlertID), "Pending alert", alert.AlertID));
        }

        #endregion

        #region Alert rules

        [WebMethod]
        public AlertRule GetAlertRuleByID(int alertRuleID, ref Error error) {
            return Call(ref error, c => AlertRules(c, "WHERE AlertRuleID = @p0", alertRuleID).FirstOrDefault());
        }

        [WebMethod]
        public AlertRule GetAlertRuleByName(string name, ref Error error) {
            return Call(ref error, c => AlertRules(c, "WHERE Name = @p0", name).FirstOrDefault());
        }

        [WebMethod]
        public AlertRule GetAlertRuleByTagID(int tagID, ref Error error) {
            return Call(ref error, c => AlertRules(c, "WHERE TagID = @p0 ORDER BY AlertRuleID", tagID).FirstOrDefault());
        }

        [WebMethod]
        public AlertRule[] GetAlertRulesByTagID(int tagID, ref Error error) {
            return Call(ref error, c => AlertRules(c, "WHERE TagID = @p0 ORDER BY Name", tagID));
        }

        [WebMethod]
        public AlertRule[] GetAllAlertRules(ref Error error) {
            return Call(ref error, c => AlertRules(c, "ORDER BY Name"));
        }

        [WebMethod]
        public bool InsertAlertRule(AlertRule alertRule, ref Error error) {
            return Call(ref error, c => {
                Require(!string.IsNullOrEmpty(alertRule.Name), "No alert rule name is given.");
                Require(AlertRules(c, "WHERE Name = @p0", alertRule.Name).Length == 0, string.Format("Alert rule (\"{0}\") already exists.", alertRule.Name));
                return Insert(c, "AlertRule", AlertRuleColumns, AlertRuleValues(alertRule)) == 1;
            });
        }

        [WebMethod]
        public bool DeleteAlertRule(AlertRule alertRule, ref Error error) {
            return Call(ref error, c => {
                Exec(c, "DELETE FROM Alert WHERE AlertRuleID = @p0", alertRule.AlertRuleID);
                return Changed(Exec(c, "DELETE FROM AlertRule WHERE AlertRuleID = @p0", alertRule.AlertRuleID), "Alert rule", alertRule.AlertRuleID);
            });
        }

        [WebMethod]
        public bool UpdateAlertRule(AlertRule alertRule, ref Error error) {
            return Call(ref error, c => Changed(Update(c, "AlertRule", "AlertRuleID", alertRule.AlertRuleID, AlertRuleColumns, AlertRuleValues(alertRule)),
                "Alert rule", alertRule.AlertRuleID));
        }

        #endregion

        #region Alert types

        [WebMethod]
        public AlertType GetAlertTypeByID(string alertTypeID, ref Error error) {
            return Call(ref error, c => AlertTypes(c, "WHERE AlertTypeID = @p0", alertTypeID).FirstOrDefault());
        }

        [WebMethod]
        public AlertType GetAlertTypeByDesc(string description, ref Error error) {
            return Call(ref error, c => AlertTypes(c, "WHERE Description = @p0", description).FirstOrDefault());
        }

        [WebMethod]
        public AlertType[] GetAllAlertTypes(ref Error error) {
            return Call(ref error, c => AlertTypes(c, "ORDER BY AlertTypeID"));
        }

        [WebMethod]
        public bool InsertAlertType(AlertType alertType, ref Error error) {
            return Call(ref error, c => {
                Require(!string.IsNullOrEmpty(alertType.AlertTypeID), "No alert type ID is given.");
                Require(AlertTypes(c, "WHERE AlertTypeID = @p0", alertType.AlertTypeID).Length == 0, string.Format("Alert type (\"{0}\") already exists.", alertType.AlertTypeID));
                return Insert(c, "AlertType", "AlertTypeID,Description,Numeric,RequiredInfoType",
                    alertType.AlertTypeID, alertType.Description, alertType.Numeric, alertType.RequiredInfoType) == 1;
            });
        }

        [WebMethod]
        public bool DeleteAlertType(AlertType alertType, ref Error error) {
            return Call(ref error, c => Changed(Exec(c, "DELETE FROM AlertType WHERE AlertTypeID = @p0", alertType.AlertTypeID), "Alert type", alertType.AlertTypeID));
        }

        [WebMethod]
        public bool UpdateAlertType(AlertType alertType, ref Error error) {
            return Call(ref error, c => Changed(Update(c, "AlertType", "AlertTypeID", alertType.AlertTypeID, "Description,Numeric,RequiredInfoType",
                alertType.Description, alertType.Numeric, alertType.RequiredInfoType), "Alert type", alertType.AlertTypeID));
        }

        #endregion

        #region Assets

        [WebMethod]
        public Asset GetAssetByName(string name, ref Error error) {
            return Call(ref error, c => Assets(c, "WHERE Name = @p0", name).FirstOrDefault());
        }

        [WebMethod]
        public Asset GetAssetByID(int assetID, ref Error error) {
            return Call(ref error, c => Assets(c, "WHERE AssetID = @p0", assetID).FirstOrDefault());
        }

        [WebMethod]
        public Asset[] GetAllAssets(ref Error error) {
            return Call(ref error, c => Assets(c, "ORDER BY Name"));
        }

        [WebMethod]
        public Asset[] GetAllActiveAssets(ref Error error) {
            return Call(ref error, c => Assets(c, "WHERE Active = 1 ORDER BY Name"));
        }

        [WebMethod]
        public Asset[] GetAllAssetsOrderByID(ref Error error) {
            return Call(ref error, c => Assets(c, "ORDER BY AssetID"));
        }

        [WebMethod]
        public Asset[] GetAllActiveAssetsOrderByID(ref Error error) {
            return Call(ref error, c => Assets(c, "WHERE Active = 1 ORDER BY AssetID"));
        }

        /// <summary>Returns the stored asset of the same name, or null.</summary>
        [WebMethod]
        public Asset AssetExists(Asset asset, ref Error error) {
            return Call(ref error, c => Assets(c, "WHERE Name = @p0", asset.Name).FirstOrDefault());
        }

        [WebMethod]
        public bool InsertAsset(Asset asset, ref Error error) {
            return Call(ref error, c => {
                Require(!string.IsNullOrEmpty(asset.Name), "No asset name is given.");
                Require(Assets(c, "WHERE Name = @p0", asset.Name).Length == 0, string.Format("Asset (\"{0}\") already exists.", asset.Name));
                return Insert(c, "Asset", AssetColumns, AssetValues(asset)) == 1;
            });
        }

        [WebMethod]
        public bool DeleteAsset(Asset asset, ref Error error) {
            return Call(ref error, c => {
                Exec(c, "DELETE FROM TagAsset WHERE AssetID = @p0; DELETE FROM UserAsset WHERE AssetID = @p0", asset.AssetID);
                return Changed(Exec(c, "DELETE FROM Asset WHERE AssetID = @p0", asset.AssetID), "Asset", asset.AssetID);
            });
        }

        [WebMethod]
        public bool UpdateAsset(Asset asset, ref Error error) {
            return Call(ref error, c => Changed(Update(c, "Asset", "AssetID", asset.AssetID, AssetColumns, AssetValues(asset)), "Asset", asset.AssetID));
        }

        #endregion

        #region Tags of assets

        [WebMethod]
        public Tag[] GetTagsByAssetID(int assetID, ref Error error) {
            return Call(ref error, c => Tags(c, "WHERE t.TagID IN (SELECT TagID FROM TagAsset WHERE AssetID = @p0) ORDER BY t.Name", assetID));
        }

        [WebMethod]
        public Asset[] GetAssetsByTagID(int tagID, ref Error error) {
            return Call(ref error, c => Assets(c, "WHERE AssetID IN (SELECT AssetID FROM TagAsset WHERE TagID = @p0) ORDER BY Name", tagID));
        }

        /// <summary>Returns the stored link between the same tag and asset, or null.</summary>
        [WebMethod]
        public TagAsset TagAssetExists(TagAsset tagAsset, ref Error error) {
            return Call(ref error, c => TagAssets(c, "WHERE TagID = @p0 AND AssetID = @p1", tagAsset.TagID, tagAsset.AssetID).FirstOrDefault());
        }

        [WebMethod]
        public bool InsertTagAsset(TagAsset tagAsset, ref Error error) {
            return Call(ref error, c => {
                Require(TagAssets(c, "WHERE TagID = @p0 AND AssetID = @p1", tagAsset.TagID, tagAsset.AssetID).Length == 0, "The tag is already linked to the asset.");
                return Insert(c, "TagAsset", "TagID,AssetID", tagAsset.TagID, tagAsset.AssetID) == 1;
            });
        }

        [WebMethod]
        public bool DeleteTagAsset(TagAsset tagAsset, ref Error error) {
            return Call(ref error, c => Changed(Exec(c, "DELETE FROM TagAsset WHERE TagID = @p0 AND AssetID = @p1", tagAsset.TagID, tagAsset.AssetID),
                "Tag-asset link", tagAsset.TagID + "/" + tagAsset.AssetID));
        }

        [WebMethod]
        public bool UpdateTagAsset(TagAsset tagAsset, ref Error error) {
            return Call(ref error, c => Changed(Update(c, "TagAsset", "TagAssetID", tagAsset.TagAssetID, "TagID,AssetID", tagAsset.TagID, tagAsset.AssetID),
                "Tag-asset link", tagAsset.TagAssetID));
        }

        #endregion

        #region Tags

        [WebMethod]
        public Tag GetTagByID(int tagID, ref Error error) {
            return Call(ref error, c => Tags(c, "WHERE t.TagID = @p0", tagID).FirstOrDefault());
        }

        [WebMethod]
        public Tag GetTagByTagNumber(int tagNumber, ref Error error) {
            return Call(ref error, c => Tags(c, "WHERE t.TagNumber = @p0", tagNumber).FirstOrDefault());
        }

        [WebMethod]
        public Tag GetTagByName(string name, ref Error error) {
            return Call(ref error, c => Tags(c, "WHERE t.Name = @p0", name).FirstOrDefault());
        }

        /// <summary>A reader reports a tag by its source address, which is the tag's number.</summary>
        [WebMethod]
        public Tag GetTagBySrcAddress(int srcAddress, ref Error error) {
            return GetTagByTagNumber(srcAddress, ref error);
        }

        [WebMethod]
        public Tag[] GetAllTags(ref Error error) {
            return Call(ref error, c => Tags(c, "ORDER BY t.Name"));
        }

        [WebMethod]
        public Tag[] GetAllRegTags(ref Error error) {
            return Call(ref error, c => Tags(c, "WHERE t.Registered = 1 ORDER BY t.Name"));
        }

        [WebMethod]
        public Tag[] GetAllUnregTags(ref Error error) {
            return Call(ref error, c => Tags(c, "WHERE t.Registered = 0 ORDER BY t.TagNumber"));
        }

        /// <summary>A tag inserted here is registered; one first seen in a reader's payload is not.</summary>
        [WebMethod]
        public bool InsertTag(Tag tag, ref Error error) {
            return Call(ref error, c => {
                Require(Tags(c, "WHERE t.TagNumber = @p0", tag.TagNumber).Length == 0, string.Format("Tag number {0} already exists.", tag.TagNumber));
                tag.Registered = true;
                return Insert(c, "Tag", TagColumns, TagValues(tag)) == 1;
            });
        }

        [WebMethod]
        public bool DeleteTag(Tag tag, ref Error error) {
            return Call(ref error, c => {
                Exec(c, "DELETE FROM TagAsset WHERE TagID = @p0", tag.TagID);
                return Changed(Exec(c, "DELETE FROM Tag WHERE TagID = @p0", tag.TagID), "Tag", tag.TagID);
            });
        }

        [WebMethod]
        public bool UpdateTag(Tag tag, ref Error error) {
            return Call(ref error, c => Changed(Update(c, "Tag", "TagID", tag.TagID, TagColumns, TagValues(tag)), "Tag", tag.TagID));
        }

        #endregion

        #region Tag types

        [WebMethod]
        public TagType GetTagTypeByDesc(string description, ref Error error) {
            return Call(ref error, c => TagTypes(c, "WHERE Description = @p0", description).FirstOrDefault());
        }

        [WebMethod]
        public TagType GetTagTypeByID(int tagTypeID, ref Error error) {
            return Call(ref error, c => TagTypes(c, "WHERE TagTypeID = @p0", tagTypeID).FirstOrDefault());
        }

        [WebMethod]
        public TagType[] GetAllTagTypes(ref Error error) {
            return Call(ref error, c => TagTypes(c, "ORDER BY Description"));
        }

        [WebMethod]
        public bool InsertTagType(TagType tagType, ref Error error) {
            return Call(ref error, c => {
                Require(TagTypes(c, "WHERE Description = @p0", tagType.Description).Length == 0, string.Format("Tag type (\"{0}\") already exists.", tagType.Description));
                return Insert(c, "TagType", "Description", tagType.Description) == 1;
            });
        }

        [WebMethod]
        public bool DeleteTagType(TagType tagType, ref Error error) {
            return Call(ref error, c => Changed(Exec(c, "DELETE FROM TagType WHERE TagTypeID = @p0", tagType.TagTypeID), "Tag type", tagType.TagTypeID));
        }

        [WebMethod]
        public bool UpdateTagType(TagType tagType, ref Error error) {
            return Call(ref error, c => Changed(Update(c, "TagType", "TagTypeID", tagType.TagTypeID, "Description", tagType.Description), "Tag type", tagType.TagTypeID));
        }

        #endregion

        #region Users of assets

        [WebMethod]
        public string[] GetUserIDsByAssetID(int assetID, ref Error error) {
            return Call(ref error, c => Query(c, "SELECT UserID FROM UserAsset WHERE AssetID = @p0 ORDER BY UserID", assetID).Select(r => r.S("UserID")).ToArray());
        }

        [WebMethod]
        public Asset[] GetAssetsByUserID(string userID, ref Error error) {
            return Call(ref error, c => Assets(c, "WHERE AssetID IN (SELECT AssetID FROM UserAsset WHERE UserID = @p0) ORDER BY Name", userID));
        }

        /// <summary>Returns the stored link between the same user and asset, or null.</summary>
        [WebMethod]
        public UserAsset UserAssetExists(UserAsset userAsset, ref Error error) {
            return Call(ref error, c => UserAssets(c, "WHERE UserID = @p0 AND AssetID = @p1", userAsset.UserID, userAsset.AssetID).FirstOrDefault());
        }

        [WebMethod]
        public bool InsertUserAsset(UserAsset userAsset, ref Error error) {
            return Call(ref error, c => {
                Require(!string.IsNullOrEmpty(userAsset.UserID), "No user ID is given.");
                Require(UserAssets(c, "WHERE UserID = @p0 AND AssetID = @p1", userAsset.UserID, userAsset.AssetID).Length == 0, "The user is already linked to the asset.");
                return Insert(c, "UserAsset", "UserID,AssetID", userAsset.UserID, userAsset.AssetID) == 1;
            });
        }

        [WebMethod]
        public bool DeleteUserAsset(UserAsset userAsset, ref Error error) {
            return Call(ref error, c => Changed(Exec(c, "DELETE FROM UserAsset WHERE UserID = @p0 AND AssetID = @p1", userAsset.UserID, userAsset.AssetID),
                "User-asset link", userAsset.UserID + "/" + userAsset.AssetID));
        }

        [WebMethod]
        public bool UpdateUserAsset(UserAsset userAsset, ref Error error) {
            return Call(ref error, c => Changed(Update(c, "UserAsset", "UserAssetID", userAsset.UserAssetID, "UserID,AssetID", userAsset.UserID, userAsset.AssetID),
                "User-asset link", userAsset.UserAssetID));
        }

        #endregion

        #region Zones and their terminals

        [WebMethod]
        public Zone GetZoneByName(string name, ref Error error) {
            return Call(ref error, c => Zones(c, "WHERE Name = @p0", name).FirstOrDefault());
        }

        [WebMethod]
        public Zone GetZoneByID(int zoneID, ref Error error) {
            return Call(ref error, c => Zones(c, "WHERE ZoneID = @p0", zoneID).FirstOrDefault());
        }

        /// <summary>Returns the stored zone of the same name, or null.</summary>
        [WebMethod]
        public Zone ZoneExists(Zone zone, ref Error error) {
            return Call(ref error, c => Zones(c, "WHERE Name = @p0", zone.Name).FirstOrDefault());
        }

        [WebMethod]
        public Zone[] GetAllZones(ref Error error) {
            return Call(ref error, c => Zones(c, "ORDER BY Name"));
        }

        [WebMethod]
        public Zone[] GetAllZonesOrderByID(ref Error error) {
            return Call(ref error, c => Zones(c, "ORDER BY ZoneID"));
        }

        [WebMethod]
        public bool InsertZone(Zone zone, ref Error error) {
            return Call(ref error, c => {
                Require(!string.IsNullOrEmpty(zone.Name), "No zone name is given.");
                Require(Zones(c, "WHERE Name = @p0", zone.Name).Length == 0, string.Format("Zone (\"{0}\") already exists.", zone.Name));
                return Insert(c, "Zone", "Name,Description", zone.Name, zone.Description) == 1;
            });
        }

        /// <summary>Deletes the zone with its terminal links; its access points and assets are left without a zone.</summary>
        [WebMethod]
        public bool DeleteZone(Zone zone, ref Error error) {
            return Call(ref error, c => {
                Exec(c, "DELETE FROM TerminalZone WHERE ZoneID = @p0; UPDATE AccessPoint SET ZoneID = NULL WHERE ZoneID = @p0; UPDATE Asset SET ZoneID = NULL WHERE ZoneID = @p0", zone.ZoneID);
                return Changed(Exec(c, "DELETE FROM Zone WHERE ZoneID = @p0", zone.ZoneID), "Zone", zone.ZoneID);
            });
        }

        [WebMethod]
        public bool UpdateZone(Zone zone, ref Error error) {
            return Call(ref error, c => {
                Require(Zones(c, "WHERE Name = @p0 AND ZoneID <> @p1", zone.Name, zone.ZoneID).Length == 0, string.Format("Zone (\"{0}\") already exists.", zone.Name));
                return Changed(Update(c, "Zone", "ZoneID", zone.ZoneID, "Name,Description", zone.Name, zone.Description), "Zone", zone.ZoneID);
            });
        }

        [WebMethod]
        public string[] GetTerminalIDsByZoneID(int zoneID, ref Error error) {
            return Call(ref error, c => TerminalZones(c, "WHERE ZoneID = @p0 ORDER BY TerminalID", zoneID).Select(t => t.TerminalID).ToArray());
        }

        [WebMethod]
        public Zone[] GetZonesByTerminalID(string terminalID, ref Error error) {
            return Call(ref error, c => Zones(c, "WHERE ZoneID IN (SELECT ZoneID FROM TerminalZone WHERE TerminalID = @p0) ORDER BY Name", terminalID));
        }

        /// <summary>Returns the stored link between the same terminal and zone, or null.</summary>
        [WebMethod]
        public TerminalZone TerminalZoneExists(TerminalZone terminalZone, ref Error error) {
            return Call(ref error, c => TerminalZones(c, "WHERE TerminalID = @p0 AND ZoneID = @p1", terminalZone.TerminalID, terminalZone.ZoneID).FirstOrDefault());
        }

        [WebMethod]
        public bool InsertTerminalZone(TerminalZone terminalZone, ref Error error) {
            return Call(ref error, c => {
                Require(!string.IsNullOrEmpty(terminalZone.TerminalID), "No terminal ID is given.");
                Require(TerminalZones(c, "WHERE TerminalID = @p0 AND ZoneID = @p1", terminalZone.TerminalID, terminalZone.ZoneID).Length == 0,
                    "The terminal is already in the zone.");
                return Insert(c, "TerminalZone", "TerminalID,ZoneID", terminalZone.TerminalID, terminalZone.ZoneID) == 1;
            });
        }

        [WebMethod]
        public bool DeleteTerminalZone(TerminalZone terminalZone, ref Error error) {
            return Call(ref error, c => Changed(Exec(c, "DELETE FROM TerminalZone WHERE TerminalID = @p0 AND ZoneID = @p1", terminalZone.TerminalID, terminalZone.ZoneID),
                "Terminal-zone link", terminalZone.TerminalID + "/" + terminalZone.ZoneID));
        }

        [WebMethod]
        public bool UpdateTerminalZone(TerminalZone terminalZone, ref Error error) {
            return Call(ref error, c => Changed(Update(c, "TerminalZone", "TerminalZoneID", terminalZone.TerminalZoneID, "TerminalID,ZoneID", terminalZone.TerminalID, terminalZone.ZoneID),
                "Terminal-zone link", terminalZone.TerminalZoneID));
        }

        #endregion

        #region Rows of each type

        private static AccessPoint[] AccessPoints(SqliteConnection c, string where, params object[] args) {
            return Query(c, "SELECT * FROM AccessPoint " + where, args).Select(r => new AccessPoint {
                MacAddress = r.S("MacAddress"), Name = r.S("Name"), IPAddress = r.S("IPAddress"), ServerIP = r.S("ServerIP"),
                SubnetMask = r.S("SubnetMask"), Gateway = r.S("Gateway"), HardwareVersion = r.I("HardwareVersion"),
                ProtocolVersion = r.I("ProtocolVersion"), FirmwareVersion = r.I("FirmwareVersion"), LastOnlineTime = r.D("LastOnlineTime"),
                Registered = r.B("Registered"), Directional = r.B("Directional"), InAntenna = (byte)r.I("InAntenna"),
                OutAntenna = (byte)r.I("OutAntenna"), Zone = Zones(c, "WHERE ZoneID = @p0", r["ZoneID"]).FirstOrDefault()
            }).ToArray();
        }

        private static object[] AccessPointValues(AccessPoint a) {
            return new object[] { a.Name, a.IPAddress, a.ServerIP, a.SubnetMask, a.Gateway, a.HardwareVersion, a.ProtocolVersion,
                a.FirmwareVersion, a.LastOnlineTime, a.Registered, a.Directional, a.InAntenna, a.OutAntenna, ZoneIDOf(a.Zone) };
        }

        private static Zone[] Zones(SqliteConnection c, string where, params object[] args) {
            return Query(c, "SELECT * FROM Zone " + where, args)
                .Select(r => new Zone { ZoneID = r.I("ZoneID"), Name = r.S("Name"), Description = r.S("Description") }).ToArray();
        }

        private static object ZoneIDOf(Zone zone) {
            return zone == null ? null : (object)zone.ZoneID;
        }

        private static TerminalZone[] TerminalZones(SqliteConnection c, string where, params object[] args) {
            return Query(c, "SELECT * FROM TerminalZone " + where, args)
                .Select(r => new TerminalZone { TerminalZoneID = r.I("TerminalZoneID"), TerminalID = r.S("TerminalID"), ZoneID = r.I("ZoneID") }).ToArray();
        }

        private static TagType[] TagTypes(SqliteConnection c, string where, params object[] args) {
            return Query(c, "SELECT * FROM TagType " + where, args)
                .Select(r => new TagType { TagTypeID = r.I("TagTypeID"), Description = r.S("Description") }).ToArray();
        }

        // A tag is an asset tag while it is linked to an asset, and has a pending alert while one of its rules has an open alert.
        private static Tag[] Tags(SqliteConnection c, string where, params object[] args) {
            return Query(c, "SELECT t.*, EXISTS (SELECT 1 FROM TagAsset ta WHERE ta.TagID = t.TagID) AS AssetTag, "
                + "EXISTS (SELECT 1 FROM Alert a JOIN AlertRule ar ON ar.AlertRuleID = a.AlertRuleID WHERE ar.TagID = t.TagID AND a.Closed = 0) AS PendingAlert "
                + "FROM Tag t " + where, args).Select(r => new Tag {
                    TagID = r.I("TagID"), TagNumber = r.I("TagNumber"), Name = r.S("Name"), Description = r.S("Description"),
                    TagType = TagTypes(c, "WHERE TagTypeID = @p0", r["TagTypeID"]).FirstOrDefault(), Enabled = r.B("Enabled"),
                    Registered = r.B("Registered"), AssetTag = r.B("AssetTag"), PendingAlert = r.B("PendingAlert"), LastOnlineTime = r.D("LastOnlineTime")
                }).ToArray();
        }

        private static object[] TagValues(Tag t) {
            return new object[] { t.TagNumber, t.Name, t.Description, t.TagType == null ? null : (object)t.TagType.TagTypeID, t.Enabled, t.Registered, t.LastOnlineTime };
        }

        private static Asset[] Assets(SqliteConnection c, string where, params object[] args) {
            return Query(c, "SELECT * FROM Asset " + where, args).Select(r => new Asset {
                AssetID = r.I("AssetID"), Name = r.S("Name"), Description = r.S("Description"), Active = r.B("Active"),
                Zone = Zones(c, "WHERE ZoneID = @p0", r["ZoneID"]).FirstOrDefault(), LastOnlineTime = r.D("LastOnlineTime")
            }).ToArray();
        }

        private static object[] AssetValues(Asset a) {
            return new object[] { a.Name, a.Description, a.Active, ZoneIDOf(a.Zone), a.LastOnlineTime };
        }

        private static TagAsset[] TagAssets(SqliteConnection c, string where, params object[] args) {
            return Query(c, "SELECT * FROM TagAsset " + where, args)
                .Select(r => new TagAsset { TagAssetID = r.I("TagAssetID"), TagID = r.I("TagID"), AssetID = r.I("AssetID") }).ToArray();
        }

        private static UserAsset[] UserAssets(SqliteConnection c, string where, params object[] args) {
            return Query(c, "SELECT * FROM UserAsset " + where, args)
                .Select(r => new UserAsset { UserAssetID = r.I("UserAssetID"), UserID = r.S("UserID"), AssetID = r.I("AssetID") }).ToArray();
        }

        private static AlertType[] AlertTypes(SqliteConnection c, string where, params object[] args) {
            return Query(c, "SELECT * FROM AlertType " + where, args).Select(r => new AlertType {
                AlertTypeID = r.S("AlertTypeID"), Description = r.S("Description"), Numeric = r.B("Numeric"), RequiredInfoType = r.S("RequiredInfoType")
            }).ToArray();
        }

        private static AlertRule[] AlertRules(SqliteConnection c, string where, params object[] args) {
            return Query(c, "SELECT * FROM AlertRule " + where, args).Select(r => new AlertRule {
                AlertRuleID = r.I("AlertRuleID"), Name = r.S("Name"), AlertType = AlertTypes(c, "WHERE AlertTypeID = @p0", r["AlertTypeID"]).FirstOrDefault(),
                Tag = Tags(c, "WHERE t.TagID = @p0", r["TagID"]).FirstOrDefault(), ConstraintValue = r.S("ConstraintValue"),
                UnitOfMeasure = r.S("UnitOfMeasure"), Enabled = r.B("Enabled")
            }).ToArray();
        }

        private static object[] AlertRuleValues(AlertRule a) {
            return new object[] { a.Name, a.AlertType == null ? null : a.AlertType.AlertTypeID, a.Tag == null ? null : (object)a.Tag.TagID,
                a.ConstraintValue, a.UnitOfMeasure, a.Enabled };
        }

        private static Alert[] Alerts(SqliteConnection c, string where, params object[] args) {
            return Query(c, "SELECT * FROM Alert " + where, args).Select(r => new Alert {
                AlertID = r.I("AlertID"), AlertRule = AlertRules(c, "WHERE AlertRuleID = @p0", r["AlertRuleID"]).FirstOrDefault(),
                ConstraintValue = r.S("ConstraintValue"), ExceededValue = r.S("ExceededValue"),
                FirstTriggeredTime = r.D("FirstTriggeredTime"), LastTriggeredTime = r.D("LastTriggeredTime")
            }).ToArray();
        }

        private static object[] AlertValues(Alert a) {
            return new object[] { a.AlertRule == null ? null : (object)a.AlertRule.AlertRuleID, a.ConstraintValue, a.ExceededValue,
                a.FirstTriggeredTime, a.LastTriggeredTime };
        }

        #endregion

        #region SQLite

        private static string ConfiguredDatabasePath() {
            string path = ConfigurationManager.AppSettings["RFIDDatabase"];
            if (string.IsNullOrEmpty(path)) {
                throw new ConfigurationErrorsException("The appSettings entry RFIDDatabase (the SQLite file) is not set.");
            }
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, path);
        }

        private SqliteConnection Open() {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(databasePath)));
            SqliteConnection connection = new SqliteConnection("Data Source=" + databasePath);
            connection.Open();
            Exec(connection, Schema);
            return connection;
        }

        /// <summary>Runs one operation on an open connection; a failure becomes the Error the caller gets back.</summary>
        private T Call<T>(ref Error error, Func<SqliteConnection, T> work) {
            error = new Error();
            try {
                using (SqliteConnection connection = Open()) {
                    return work(connection);
                }
            }
            catch (Exception e) {
                error.HasError = true;
                error.Message = e.Message;
                return default(T);
            }
        }

        private static void Require(bool condition, string message) {
            if (!condition) {
                throw new InvalidOperationException(message);
            }
        }

        private static bool Changed(int rows, string what, object key) {
            Require(rows > 0, string.Format("{0} ({1}) is not found.", what, key));
            return true;
        }

        private static object[] Values(object first, params object[] rest) {
            object[] head = first as object[] ?? new[] { first };
            return head.Concat(rest).ToArray();
        }

        private static int Insert(SqliteConnection c, string table, string columns, params object[] values) {
            string parameters = string.Join(",", Enumerable.Range(0, values.Length).Select(i => "@p" + i));
            return Exec(c, "INSERT INTO " + table + " (" + columns + ") VALUES (" + parameters + ")", values);
        }

        private static int Update(SqliteConnection c, string table, string keyColumn, object key, string columns, params object[] values) {
            string assignments = string.Join(",", columns.Split(',').Select((column, i) => column + " = @p" + (i + 1)));
            return Exec(c, "UPDATE " + table + " SET " + assignments + " WHERE " + keyColumn + " = @p0", Values(key, values));
        }

        private static int Exec(SqliteConnection c, string sql, params object[] args) {
            using (SqliteCommand command = Command(c, sql, args)) {
                return command.ExecuteNonQuery();
            }
        }

        private static List<Row> Query(SqliteConnection c, string sql, params object[] args) {
            List<Row> rows = new List<Row>();
            using (SqliteCommand command = Command(c, sql, args))
            using (SqliteDataReader reader = command.ExecuteReader()) {
                while (reader.Read()) {
                    Row row = new Row();
                    for (int i = 0; i < reader.FieldCount; i++) {
                        row[reader.GetName(i)] = reader.GetValue(i);
                    }
                    rows.Add(row);
                }
            }
            return rows;
        }

        // Values go in as parameters @p0, @p1, ...; times are stored as ticks and flags as 0 or 1.
        private static SqliteCommand Command(SqliteConnection c, string sql, object[] args) {
            SqliteCommand command = new SqliteCommand(sql, c);
            for (int i = 0; i < args.Length; i++) {
                object value = args[i];
                if (value is DateTime) {
                    value = ((DateTime)value).Ticks;
                }
                else if (value is bool) {
                    value = (bool)value ? 1 : 0;
                }
                command.Parameters.AddWithValue("@p" + i, value ?? DBNull.Value);
            }
            return command;
        }

        private sealed class Row : Dictionary<string, object> {
            public string S(string column) {
                return this[column] is DBNull ? null : Convert.ToString(this[column], CultureInfo.InvariantCulture);
            }

            public int I(string column) {
                return this[column] is DBNull ? 0 : Convert.ToInt32(this[column], CultureInfo.InvariantCulture);
            }

            public bool B(string column) {
                return I(column) != 0;
            }

            public DateTime D(string column) {
                return this[column] is DBNull ? DateTime.MinValue : new DateTime(Convert.ToInt64(this[column], CultureInfo.InvariantCulture));
            }
        }

        #endregion
    }
}
