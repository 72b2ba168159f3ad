/*
 * Gives callers one typed method per remote operation of the RFID web service, covering payload
 * processing, login checks, and lookups, lists, inserts, deletes and updates for access points,
 * alerts, alert rules, alert types, assets, tags, tag types, user-asset links, zones and
 * terminal-zone links. Each method boxes its arguments into an object array in parameter order,
 * calls Invoke with the operation name, and unpacks the answer array: index 0 holds the return
 * value and index 1 the Error the service reported. The SoapDocumentMethod attribute on each
 * method supplies the SOAP action and the request and response namespaces, all built from the
 * shared Ns constant. Methods that report an Error follow one of two conventions: most take it by
 * ref and also send it in the request, while the zone and terminal-zone methods take it as out and
 * send only their inputs. Apart from the constant, the methods keep no state of their own between
 * calls.
 */
using System.Web.Services.Protocols;

namespace ObraTra.RFIDService {
    // The operations of the RFID web service's client proxy: each sends one SOAP call (document/literal,
    // wrapped) and hands back the answer and the service's Error report.
    public partial class RFIDService {
        /// <summary>
        /// Namespace shared by every operation attribute below: the SOAP action of each call is
        /// this value followed by the operation name, and the request and response elements are
        /// qualified with it. Changing it changes every action and element namespace at once, so it
        /// has to match what the service declares or no call will be matched on the other side.
        /// </summary>
        private const string Ns = "http://tempuri.org/";

        // A service on this machine on a port above 1023 is one run from the file system by the developer's web server.
        private bool IsLocalFileSystemWebService(string url) {
            // Null or empty URLs answer false here, before the Uri constructor, which would throw
            // on either of them.
            if (string.IsNullOrEmpty(url)) {
                return false;
            }
            // A relative or malformed URL still throws UriFormatException at this point; only null
            // and empty strings are screened out above.
            System.Uri wsUri = new System.Uri(url);
            return wsUri.Port >= 1024 && string.Compare(wsUri.Host, "localHost", System.StringComparison.OrdinalIgnoreCase) == 0;
        }

        /// <summary>
        /// Sends the MAC address, IP address and payload text followed by the caller's current
        /// Error; Invoke maps the array by position, so this order must match the parameter order.
        /// The bool answer is read from index 0 and the service's Error replaces the caller's
        /// through index 1.
        /// </summary>
        [SoapDocumentMethod(Ns + "ProcessPayload", RequestNamespace = Ns, ResponseNamespace = Ns)]
        public bool ProcessPayload(string macAddress, string ipAddress, string payload, ref Error error) {
            object[] results = this.Invoke("ProcessPayload", new object[] { macAddress, ipAddress, payload, error });
            // Overwrites the caller's Error on every call that returns, so whatever the caller
            // held before is gone afterwards, whether or not the service reported a problem.
            error = (Error)results[1];
            // A direct unboxing cast: results[0] must hold a boxed bool, otherwise it throws,
            // NullReferenceException for null and InvalidCastException for any other type.
            return (bool)results[0];
        }

        /// <summary>
        /// Takes no Error and sends only the user ID, so the answer has just the return value, read
        /// at index 0 in one expression.
        /// </summary>
        [SoapDocumentMethod(Ns + "IsUserLoggedIn", RequestNamespace = Ns, ResponseNamespace = Ns)]
        public bool IsUserLoggedIn(string userID) {
            return (bool)this.Invoke("IsUserLoggedIn", new object[] { userID })[0];
        }

        /// <summary>
        /// Sends an empty argument array because the operation takes no inputs, and discards what
        /// Invoke returns; the method has no result, so a caller learns of a failure only if Invoke
        /// throws.
        /// </summary>
        [SoapDocumentMethod(Ns + "FlushDBConnection", RequestNamespace = Ns, ResponseNamespace = Ns)]
        public void FlushDBConnection() {
            this.Invoke("FlushDBConnection", new object[0]);
        }

        /// <summary>
        /// Pattern shared by every ref-Error lookup below: the key and the caller's Error go out in
        /// that order, results[1] becomes the new Error and results[0] is cast to the record type.
        /// A cast to a reference type lets null through unchanged, so a caller cannot assume a
        /// non-null AccessPoint.
        /// </summary>
        [SoapDocumentMethod(Ns + "GetAccessPointByMacAddr", RequestNamespace = Ns, ResponseNamespace = Ns)]
        public AccessPoint GetAccessPointByMacAddr(string macAddress, ref Error error) {
            object[] results = this.Invoke("GetAccessPointByMacAddr", new object[] { macAddress, error });
            error = (Error)results[1];
            return (AccessPoint)results[0];
        }

        /// <summary>
        /// The Reg and Unreg variants take the same MAC address key as the lookup above and differ
        /// from it and from each other only in the operation name sent, so any difference in what
        /// comes back is decided by the service.
        /// </summary>
        [SoapDocumentMethod(Ns + "GetRegAccessPointByMacAddr", RequestNamespace = Ns, ResponseNamespace = Ns)]
        public AccessPoint GetRegAccessPointByMacAddr(string macAddress, ref Error error) {
            object[] results = this.Invoke("GetRegAccessPointByMacAddr", new object[] { macAddress, error });
            error = (Error)results[1];
            return (AccessPoint)results[0];
        }

        [SoapDocumentMethod(Ns + "GetUnregAccessPointByMacAddr", RequestNamespace = Ns, ResponseNamespace = Ns)]
        public AccessPoint GetUnregAccessPointByMacAddr(string macAddress, ref Error error) {
            object[] results = this.Invoke("GetUnregAccessPointByMacAddr", new object[] { macAddress, error });
            error = (Error)results[1];
            return (AccessPoint)results[0];
        }

        /// <summary>
        /// Keyed by the IP address string; the proxy does no checking or normalising of its format,
        /// so the text is sent exactly as given.
        /// </summary>
        [SoapDocumentMethod(Ns + "GetAccessPointByIPAddr", RequestNamespace = Ns, ResponseNamespace = Ns)]
        public AccessPoint GetAccessPointByIPAddr(string ipAddress, ref Error error) {
            object[] results = this.Invoke("GetAccessPointByIPAddr", new object[] { ipAddress, error });
            error = (Error)results[1];
            return (AccessPoint)results[0];
        }

        /// <summary>
        /// Keyed by name; the proxy does not trim or alter the string before sending it.
        /// </summary>
        [SoapDocumentMethod(Ns + "GetAccessPointByName", RequestNamespace = Ns, ResponseNamespace = Ns)]
        public AccessPoint GetAccessPointByName(string name, ref Error error) {
            object[] results = this.Invoke("GetAccessPointByName", new object[] { name, error });
            error = (Error)results[1];
            return (AccessPoint)results[0];
        }

        /// <summary>
        /// List operations send only the Error; the array cast accepts null as well as a real
        /// array, so code reading the result should handle null as well as a zero-length array.
        /// </summary>
        [SoapDocumentMethod(Ns + "GetAllRegAccessPoints", RequestNamespace = Ns, ResponseNamespace = Ns)]
        public AccessPoint[] GetAllRegAccessPoints(ref Error error) {
            object[] results = this.Invoke("GetAllRegAccessPoints", new object[] { error });
            error = (Error)results[1];
            return (AccessPoint[])results[0];
        }

        [SoapDocumentMethod(Ns + "GetAllUnregAccessPoints", RequestNamespace = Ns, ResponseNamespace = Ns)]
        public AccessPoint[] GetAllUnregAccessPoints(ref Error error) {
            object[] results = this.Invoke("GetAllUnregAccessPoints", new object[] { error });
            error = (Error)results[1];
            return (AccessPoint[])results[0];
        }

        /// <summary>
        /// Write operations send the whole AccessPoint, serialized into the request. The parameter
        /// is not ref, so only the bool and the Error come back; the caller's object is not
        /// refreshed from the answer.
        /// </summary>
        [SoapDocumentMethod(Ns + "InsertAccessPoint", RequestNamespace = Ns, ResponseNamespace = Ns)]
        public bool InsertAccessPoint(AccessPoint accessPoint, ref Error error) {
            object[] results = this.Invoke("InsertAccessPoint", new object[] { accessPoint, error });
            error = (Error)results[1];
            return (bool)results[0];
        }

        [SoapDocumentMethod(Ns + "DeleteAccessPoint", RequestNamespace = Ns, ResponseNamespace = Ns)]
        public bool DeleteAccessPoint(AccessPoint accessPoint, ref Error error) {
            object[] results = this.Invoke("DeleteAccessPoint", new object[] { accessPoint, error });
            error = (Error)results[1];
            return (bool)results[0];
        }

        [SoapDocumentMethod(Ns + "UpdateAccessPoint", RequestNamespace = Ns, ResponseNamespace = Ns)]
        public bool UpdateAccessPoint(AccessPoint accessPoint, ref Error error) {
            object[] results = this.Invoke("UpdateAccessPoint", new object[] { accessPoint, error });
            error = (Error)results[1];
            return (bool)results[0];
        }

        /// <summary>
        /// Same request shape as Insert, Delete and Update, with only the operation name differing;
        /// the caller's AccessPoint is again left as it was sent.
        /// </summary>
        [SoapDocumentMethod(Ns + "RegisterAccessPoint", RequestNamespace = Ns, ResponseNamespace = Ns)]
        public bool RegisterAccessPoint(AccessPoint accessPoint, ref Error error) {
            object[] results = this.Invoke("RegisterAccessPoint", new object[] { accessPoint, error });
            error = (Error)results[1];
            return (bool)results[0];
        }

        /// <summary>
        /// Integer keys are boxed into the argument array; the int type in the signature sets the
        /// type written into the request.
        /// </summary>
        [SoapDocumentMethod(Ns + "GetAlertByID", RequestNamespace = Ns, ResponseNamespace = Ns)]
        public Alert GetAlertByID(int alertID, ref Error error) {
            object[] results = this.Invoke("GetAlertByID", new object[] { alertID, error });
            error = (Error)results[1];
            return (Alert)results[0];
        }

        /// <summary>
        /// Takes an alert ID like GetAlertByID and differs from it only in the operation name sent.
        /// </summary>
        [SoapDocumentMethod(Ns + "GetPendingAlert", RequestNamespace = Ns, ResponseNamespace = Ns)]
        public Alert GetPendingAlert(int alertID, ref Error error) {
            object[] results = this.Invoke("GetPendingAlert", new object[] { alertID, error });
            error = (Error)results[1];
            return (Alert)results[0];
        }

        /// <summary>
        /// Keyed by an alert rule ID rather than an alert ID; both are ints, so the compiler does
        /// not catch one passed in place of the other.
        /// </summary>
        [SoapDocumentMethod(Ns + "GetPendingAlertByAlertRuleID", RequestNamespace = Ns, ResponseNamespace = Ns)]
        public Alert GetPendingAlertByAlertRuleID(int alertRuleID, ref Error error) {
            object[] results = this.Invoke("GetPendingAlertByAlertRuleID", new object[] { alertRuleID, error });
            error = (Error)results[1];
            return (Alert)results[0];
        }

        /// <summary>
        /// Sends only the Error, like the other list operations, and casts results[0] to an Alert
        /// array.
        /// </summary>
        [SoapDocumentMethod(Ns + "GetPendingAlerts", RequestNamespace = Ns, ResponseNamespace = Ns)]
        public Alert[] GetPendingAlerts(ref Error error) {
            object[] results = this.Invoke("GetPendingAlerts", new object[] { error });
            error = (Error)results[1];
            return (Alert[])results[0];
        }

        /// <summary>
        /// Insert, Delete, Update and Close for alerts all send the full Alert and return only a
        /// bool and the Error.
        /// </summary>
        [SoapDocumentMethod(Ns + "InsertAlert", RequestNamespace = Ns, ResponseNamespace = Ns)]
        public bool InsertAlert(Alert alert, ref Error error) {
            object[] results = this.Invoke("InsertAlert", new object[] { alert, error });
            error = (Error)results[1];
            return (bool)results[0];
        }

        [SoapDocumentMethod(Ns + "DeleteAlert", RequestNamespace = Ns, ResponseNamespace = Ns)]
        public bool DeleteAlert(Alert alert, ref Error error) {
            object[] results = this.Invoke("DeleteAlert", new object[] { alert, error });
            error = (Error)results[1];
            return (bool)results[0];
        }

        [SoapDocumentMethod(Ns + "UpdateAlert", RequestNamespace = Ns, ResponseNamespace = Ns)]
        public bool UpdateAlert(Alert alert, ref Error error) {
            object[] results = this.Invoke("UpdateAlert", new object[] { alert, error });
            error = (Error)results[1];
            return (bool)results[0];
        }

        /// <summary>
        /// As with the other writes, the caller's Alert is not refreshed from the answer; any
        /// change the service makes is visible only by fetching the alert again through a lookup.
        /// </summary>
        [SoapDocumentMethod(Ns + "CloseAlert", RequestNamespace = Ns, ResponseNamespace = Ns)]
        public bool CloseAlert(Alert alert, ref Error error) {
            object[] results = this.Invoke("CloseAlert", new object[] { alert, error });
            error = (Error)results[1];
            return (bool)results[0];
        }

        /// <summary>
        /// Same ref-Error lookup shape as the access point lookups, with an int key and an
        /// AlertRule result.
        /// </summary>
        [SoapDocumentMethod(Ns + "GetAlertRuleByID", RequestNamespace = Ns, ResponseNamespace = Ns)]
        public AlertRule GetAlertRuleByID(int alertRuleID, ref Error error) {
            object[] results = this.Invoke("GetAlertRuleByID", new object[] { alertRuleID, error });
            error = (Error)results[1];
            return (AlertRule)results[0];
        }

        [SoapDocumentMethod(Ns + "GetAlertRuleByName", RequestNamespace = Ns, ResponseNamespace = Ns)]
        public AlertRule GetAlertRuleByName(string name, ref Error error) {
            object[] results = this.Invoke("GetAlertRuleByName", new object[] { name, error });
            error = (Error)results[1];
            return (AlertRule)results[0];
        }

        /// <summary>
        /// Returns one AlertRule for a tag ID, while GetAlertRulesByTagID below takes the same key
        /// and returns an array; which single rule comes back when several match is up to the
        /// service.
        /// </summary>
        [SoapDocumentMethod(Ns + "GetAlertRuleByTagID", RequestNamespace = Ns, ResponseNamespace = Ns)]
        public AlertRule GetAlertRuleByTagID(int tagID, ref Error error) {
            object[] results = this.Invoke("GetAlertRuleByTagID", new object[] { tagID, error });
            error = (Error)results[1];
            return (AlertRule)results[0];
        }

        [SoapDocumentMethod(Ns + "GetAlertRulesByTagID", RequestNamespace = Ns, ResponseNamespace = Ns)]
        public AlertRule[] GetAlertRulesByTagID(int tagID, ref Error error) {
            object[] results = this.Invoke("GetAlertRulesByTagID", new object[] { tagID, error });
            error = (Error)results[1];
            return (AlertRule[])results[0];
        }

        /// <summary>
        /// Sends only the Error and returns every alert rule the service lists, with no filtering
        /// on this side.
        /// </summary>
        [SoapDocumentMethod(Ns + "GetAllAlertRules", RequestNamespace = Ns, ResponseNamespace = Ns)]
        public AlertRule[] GetAllAlertRules(ref Error error) {
            object[] results = this.Invoke("GetAllAlertRules", new object[] { error });
            error = (Error)results[1];
            return (AlertRule[])results[0];
        }

        [SoapDocumentMethod(Ns + "InsertAlertRule", RequestNamespace = Ns, ResponseNamespace = Ns)]
        public bool InsertAlertRule(AlertRule alertRule, ref Error error) {
            object[] results = this.Invoke("InsertAlertRule", new object[] { alertRule, error });
            error = (Error)results[1];
            return (bool)results[0];
        }

        [SoapDocumentMethod(Ns + "DeleteAlertRule", RequestNamespace = Ns, ResponseNamespace = Ns)]
        public bool DeleteAlertRule(AlertRule alertRule, ref Error error) {
            object[] results = this.Invoke("DeleteAlertRule", new object[] { alertRule, error });
            error = (Error)results[1];
            return (bool)results[0];
        }

        [SoapDocumentMethod(Ns + "UpdateAlertRule", RequestNamespace = Ns, ResponseNamespace = Ns)]
        public bool UpdateAlertRule(AlertRule alertRule, ref Error error) {
            object[] results = this.Invoke("UpdateAlertRule", new object[] { alertRule, error });
            error = (Error)results[1];
            return (bool)results[0];
        }

        /// <summary>
        /// Unlike the other ByID lookups, this ID is a string and goes into the request as text; an
        /// int ID has to be converted before it can be passed.
        /// </summary>
        [SoapDocumentMethod(Ns + "GetAlertTypeByID", RequestNamespace = Ns, ResponseNamespace = Ns)]
        public AlertType GetAlertTypeByID(string alertTypeID, ref Error error) {
            object[] results = this.Invoke("GetAlertTypeByID", new object[] { alertTypeID, error });
            error = (Error)results[1];
            return (AlertType)results[0];
        }

        [SoapDocumentMethod(Ns + "GetAlertTypeByDesc", RequestNamespace = Ns, ResponseNamespace = Ns)]
        public AlertType GetAlertTypeByDesc(string description, ref Error error) {
            object[] results = this.Invoke("GetAlertTypeByDesc", new object[] { description, error });
            error = (Error)results[1];
            return (AlertType)results[0];
        }

        /// <summary>
        /// Sends only the Error; the AlertType array may be null as well as empty, as with every
        /// array cast here.
        /// </summary>
        [SoapDocumentMethod(Ns + "GetAllAlertTypes", RequestNamespace = Ns, ResponseNamespace = Ns)]
        public AlertType[] GetAllAlertTypes(ref Error error) {
            object[] results = this.Invoke("GetAllAlertTypes", new object[] { error });
            error = (Error)results[1];
            return (AlertType[])results[0];
        }

        /// <summary>
        /// Insert, Delete and Update for alert types send the full AlertType and return only a bool
        /// and the Error.
        /// </summary>
        [SoapDocumentMethod(Ns + "InsertAlertType", RequestNamespace = Ns, ResponseNamespace = Ns)]
        public bool InsertAlertType(AlertType alertType, ref Error error) {
            object[] results = this.Invoke("InsertAlertType", new object[] { alertType, error });
            error = (Error)results[1];
            return (bool)results[0];
        }

        [SoapDocumentMethod(Ns + "DeleteAlertType", RequestNamespace = Ns, ResponseNamespace = Ns)]
        public bool DeleteAlertType(AlertType alertType, ref Error error) {
            object[] results = this.Invoke("DeleteAlertType", new object[] { alertType, error });
            error = (Error)results[1];
            return (bool)results[0];
        }

        [SoapDocumentMethod(Ns + "UpdateAlertType", RequestNamespace = Ns, ResponseNamespace = Ns)]
        public bool UpdateAlertType(AlertType alertType, ref Error error) {
            object[] results = this.Invoke("UpdateAlertType", new object[] { alertType, error });
            error = (Error)results[1];
            return (bool)results[0];
        }

        /// <summary>
        /// Lookups by name and by int ID for assets follow the same ref-Error shape as the other
        /// record lookups.
        /// </summary>
        [SoapDocumentMethod(Ns + "GetAssetByName", RequestNamespace = Ns, ResponseNamespace = Ns)]
        public Asset GetAssetByName(string name, ref Error error) {
            object[] results = this.Invoke("GetAssetByName", new object[] { name, error });
            error = (Error)results[1];
            return (Asset)results[0];
        }

        [SoapDocumentMethod(Ns + "GetAssetByID", RequestNamespace = Ns, ResponseNamespace = Ns)]
        public Asset GetAssetByID(int assetID, ref Error error) {
            object[] results = this.Invoke("GetAssetByID", new object[] { assetID, error });
            error = (Error)results[1];
            return (Asset)results[0];
        }

        [SoapDocumentMethod(Ns + "GetAllAssets", RequestNamespace = Ns, ResponseNamespace = Ns)]
        public Asset[] GetAllAssets(ref Error error) {
            object[] results = this.Invoke("GetAllAssets", new object[] { error });
            error = (Error)results[1];
            return (Asset[])results[0];
        }

        /// <summary>
        /// The Active and OrderByID lists differ from GetAllAssets only in the operation name sent;
        /// the proxy neither filters nor sorts, so the order is the one the service returns.
        /// </summary>
        [SoapDocumentMethod(Ns + "GetAllActiveAssets", RequestNamespace = Ns, ResponseNamespace = Ns)]
        public Asset[] GetAllActiveAssets(ref Error error) {
            object[] results = this.Invoke("GetAllActiveAssets", new object[] { error });
            error = (Error)results[1];
            return (Asset[])results[0];
        }

        [SoapDocumentMethod(Ns + "GetAllAssetsOrderByID", RequestNamespace = Ns, ResponseNamespace = Ns)]
        public Asset[] GetAllAssetsOrderByID(ref Error error) {
            object[] results = this.Invoke("GetAllAssetsOrderByID", new object[] { error });
            error = (Error)results[1];
            return (Asset[])results[0];
        }

        [SoapDocumentMethod(Ns + "GetAllActiveAssetsOrderByID", RequestNamespace = Ns, ResponseNamespace = Ns)]
        public Asset[] GetAllActiveAssetsOrderByID(ref Error error) {
            object[] results = this.Invoke("GetAllActiveAssetsOrderByID", new object[] { error });
            error = (Error)results[1];
            return (Asset[])results[0];
        }

        /// <summary>
        /// Returns an Asset, not a bool: the answer is whatever record the service sends back for
        /// the given Asset, and a null passes through the cast unchanged.
        /// </summary>
        [SoapDocumentMethod(Ns + "AssetExists", RequestNamespace = Ns, ResponseNamespace = Ns)]
        public Asset AssetExists(Asset asset, ref Error error) {
            object[] results = this.Invoke("AssetExists", new object[] { asset, error });
            error = (Error)results[1];
            return (Asset)results[0];
        }

        /// <summary>
        /// Asset writes send the full Asset; only the bool and the Error come back.
        /// </summary>
        [SoapDocumentMethod(Ns + "InsertAsset", RequestNamespace = Ns, ResponseNamespace = Ns)]
        public bool InsertAsset(Asset asset, ref Error error) {
            object[] results = this.Invoke("InsertAsset", new object[] { asset, error });
            error = (Error)results[1];
            return (bool)results[0];
        }

        [SoapDocumentMethod(Ns + "DeleteAsset", RequestNamespace = Ns, ResponseNamespace = Ns)]
        public bool DeleteAsset(Asset asset, ref Error error) {
            object[] results = this.Invoke("DeleteAsset", new object[] { asset, error });
            error = (Error)results[1];
            return (bool)results[0];
        }

        [SoapDocumentMethod(Ns + "UpdateAsset", RequestNamespace = Ns, ResponseNamespace = Ns)]
        public bool UpdateAsset(Asset asset, ref Error error) {
            object[] results = this.Invoke("UpdateAsset", new object[] { asset, error });
            error = (Error)results[1];
            return (bool)results[0];
        }

        /// <summary>
        /// This and GetAssetsByTagID below walk the tag-asset link in opposite directions, from an
        /// asset ID to tags here and from a tag ID to assets below.
        /// </summary>
        [SoapDocumentMethod(Ns + "GetTagsByAssetID", RequestNamespace = Ns, ResponseNamespace = Ns)]
        public Tag[] GetTagsByAssetID(int assetID, ref Error error) {
            object[] results = this.Invoke("GetTagsByAssetID", new object[] { assetID, error });
            error = (Error)results[1];
            return (Tag[])results[0];
        }

        [SoapDocumentMethod(Ns + "GetAssetsByTagID", RequestNamespace = Ns, ResponseNamespace = Ns)]
        public Asset[] GetAssetsByTagID(int tagID, ref Error error) {
            object[] results = this.Invoke("GetAssetsByTagID", new object[] { tagID, error });
            error = (Error)results[1];
            return (Asset[])results[0];
        }

        /// <summary>
        /// Like AssetExists, the answer is a TagAsset record rather than a flag.
        /// </summary>
        [SoapDocumentMethod(Ns + "TagAssetExists", RequestNamespace = Ns, ResponseNamespace = Ns)]
        public TagAsset TagAssetExists(TagAsset tagAsset, ref Error error) {
            object[] results = this.Invoke("TagAssetExists", new object[] { tagAsset, error });
            error = (Error)results[1];
            return (TagAsset)results[0];
        }

        /// <summary>
        /// Insert, Delete and Update for tag-asset links send the full TagAsset and return only a
        /// bool and the Error.
        /// </summary>
        [SoapDocumentMethod(Ns + "InsertTagAsset", RequestNamespace = Ns, ResponseNamespace = Ns)]
        public bool InsertTagAsset(TagAsset tagAsset, ref Error error) {
            object[] results = this.Invoke("InsertTagAsset", new object[] { tagAsset, error });
            error = (Error)results[1];
            return (bool)results[0];
        }

        [SoapDocumentMethod(Ns + "DeleteTagAsset", RequestNamespace = Ns, ResponseNamespace = Ns)]
        public bool DeleteTagAsset(TagAsset tagAsset, ref Error error) {
            object[] results = this.Invoke("DeleteTagAsset", new object[] { tagAsset, error });
            error = (Error)results[1];
            return (bool)results[0];
        }

        [SoapDocumentMethod(Ns + "UpdateTagAsset", RequestNamespace = Ns, ResponseNamespace = Ns)]
        public bool UpdateTagAsset(TagAsset tagAsset, ref Error error) {
            object[] results = this.Invoke("UpdateTagAsset", new object[] { tagAsset, error });
            error = (Error)results[1];
            return (bool)results[0];
        }

        /// <summary>
        /// Lookup by int ID, the first of four single-tag lookups below.
        /// </summary>
        [SoapDocumentMethod(Ns + "GetTagByID", RequestNamespace = Ns, ResponseNamespace = Ns)]
        public Tag GetTagByID(int tagID, ref Error error) {
            object[] results = this.Invoke("GetTagByID", new object[] { tagID, error });
            error = (Error)results[1];
            return (Tag)results[0];
        }

        /// <summary>
        /// The ID, tag number and source address are all ints and select a tag through separate
        /// operations, so the operation name is the only thing telling the service which kind of
        /// key was passed.
        /// </summary>
        [SoapDocumentMethod(Ns + "GetTagByTagNumber", RequestNamespace = Ns, ResponseNamespace = Ns)]
        public Tag GetTagByTagNumber(int tagNumber, ref Error error) {
            object[] results = this.Invoke("GetTagByTagNumber", new object[] { tagNumber, error });
            error = (Error)results[1];
            return (Tag)results[0];
        }

        /// <summary>
        /// Name lookup for tags; the string is sent unchanged.
        /// </summary>
        [SoapDocumentMethod(Ns + "GetTagByName", RequestNamespace = Ns, ResponseNamespace = Ns)]
        public Tag GetTagByName(string name, ref Error error) {
            object[] results = this.Invoke("GetTagByName", new object[] { name, error });
            error = (Error)results[1];
            return (Tag)results[0];
        }

        [SoapDocumentMethod(Ns + "GetTagBySrcAddress", RequestNamespace = Ns, ResponseNamespace = Ns)]
        public Tag GetTagBySrcAddress(int srcAddress, ref Error error) {
            object[] results = this.Invoke("GetTagBySrcAddress", new object[] { srcAddress, error });
            error = (Error)results[1];
            return (Tag)results[0];
        }

        /// <summary>
        /// GetAllTags, GetAllRegTags and GetAllUnregTags differ only in the operation name sent.
        /// </summary>
        [SoapDocumentMethod(Ns + "GetAllTags", RequestNamespace = Ns, ResponseNamespace = Ns)]
        public Tag[] GetAllTags(ref Error error) {
            object[] results = this.Invoke("GetAllTags", new object[] { error });
            error = (Error)results[1];
            return (Tag[])results[0];
        }

        [SoapDocumentMethod(Ns + "GetAllRegTags", RequestNamespace = Ns, ResponseNamespace = Ns)]
        public Tag[] GetAllRegTags(ref Error error) {
            object[] results = this.Invoke("GetAllRegTags", new object[] { error });
            error = (Error)results[1];
            return (Tag[])results[0];
        }

        [SoapDocumentMethod(Ns + "GetAllUnregTags", RequestNamespace = Ns, ResponseNamespace = Ns)]
        public Tag[] GetAllUnregTags(ref Error error) {
            object[] results = this.Invoke("GetAllUnregTags", new object[] { error });
            error = (Error)results[1];
            return (Tag[])results[0];
        }

        /// <summary>
        /// Tag writes send the full Tag; only the bool and the Error come back.
        /// </summary>
        [SoapDocumentMethod(Ns + "InsertTag", RequestNamespace = Ns, ResponseNamespace = Ns)]
        public bool InsertTag(Tag tag, ref Error error) {
            object[] results = this.Invoke("InsertTag", new object[] { tag, error });
            error = (Error)results[1];
            return (bool)results[0];
        }

        [SoapDocumentMethod(Ns + "DeleteTag", RequestNamespace = Ns, ResponseNamespace = Ns)]
        public bool DeleteTag(Tag tag, ref Error error) {
            object[] results = this.Invoke("DeleteTag", new object[] { tag, error });
            error = (Error)results[1];
            return (bool)results[0];
        }

        [SoapDocumentMethod(Ns + "UpdateTag", RequestNamespace = Ns, ResponseNamespace = Ns)]
        public bool UpdateTag(Tag tag, ref Error error) {
            object[] results = this.Invoke("UpdateTag", new object[] { tag, error });
            error = (Error)results[1];
            return (bool)results[0];
        }

        /// <summary>
        /// Lookup by description string for tag types.
        /// </summary>
        [SoapDocumentMethod(Ns + "GetTagTypeByDesc", RequestNamespace = Ns, ResponseNamespace = Ns)]
        public TagType GetTagTypeByDesc(string description, ref Error error) {
            object[] results = this.Invoke("GetTagTypeByDesc", new object[] { description, error });
            error = (Error)results[1];
            return (TagType)results[0];
        }

        /// <summary>
        /// Here the type ID is an int, unlike GetAlertTypeByID, which takes a string.
        /// </summary>
        [SoapDocumentMethod(Ns + "GetTagTypeByID", RequestNamespace = Ns, ResponseNamespace = Ns)]
        public TagType GetTagTypeByID(int tagTypeID, ref Error error) {
            object[] results = this.Invoke("GetTagTypeByID", new object[] { tagTypeID, error });
            error = (Error)results[1];
            return (TagType)results[0];
        }

        /// <summary>
        /// Sends only the Error and casts the answer to a TagType array.
        /// </summary>
        [SoapDocumentMethod(Ns + "GetAllTagTypes", RequestNamespace = Ns, ResponseNamespace = Ns)]
        public TagType[] GetAllTagTypes(ref Error error) {
            object[] results = this.Invoke("GetAllTagTypes", new object[] { error });
            error = (Error)results[1];
            return (TagType[])results[0];
        }

        /// <summary>
        /// Tag type writes send the full TagType and return only a bool and the Error.
        /// </summary>
        [SoapDocumentMethod(Ns + "InsertTagType", RequestNamespace = Ns, ResponseNamespace = Ns)]
        public bool InsertTagType(TagType tagType, ref Error error) {
            object[] results = this.Invoke("InsertTagType", new object[] { tagType, error });
            error = (Error)results[1];
            return (bool)results[0];
        }

        [SoapDocumentMethod(Ns + "DeleteTagType", RequestNamespace = Ns, ResponseNamespace = Ns)]
        public bool DeleteTagType(TagType tagType, ref Error error) {
            object[] results = this.Invoke("DeleteTagType", new object[] { tagType, error });
            error = (Error)results[1];
            return (bool)results[0];
        }

        [SoapDocumentMethod(Ns + "UpdateTagType", RequestNamespace = Ns, ResponseNamespace = Ns)]
        public bool UpdateTagType(TagType tagType, ref Error error) {
            object[] results = this.Invoke("UpdateTagType", new object[] { tagType, error });
            error = (Error)results[1];
            return (bool)results[0];
        }

        /// <summary>
        /// User IDs come back as plain strings, the same kind of value that IsUserLoggedIn and
        /// GetAssetsByUserID take.
        /// </summary>
        [SoapDocumentMethod(Ns + "GetUserIDsByAssetID", RequestNamespace = Ns, ResponseNamespace = Ns)]
        public string[] GetUserIDsByAssetID(int assetID, ref Error error) {
            object[] results = this.Invoke("GetUserIDsByAssetID", new object[] { assetID, error });
            error = (Error)results[1];
            return (string[])results[0];
        }

        /// <summary>
        /// Keyed by a user ID string; returns the assets the service links to that user.
        /// </summary>
        [SoapDocumentMethod(Ns + "GetAssetsByUserID", RequestNamespace = Ns, ResponseNamespace = Ns)]
        public Asset[] GetAssetsByUserID(string userID, ref Error error) {
            object[] results = this.Invoke("GetAssetsByUserID", new object[] { userID, error });
            error = (Error)results[1];
            return (Asset[])results[0];
        }

        /// <summary>
        /// Like the other Exists operations, the answer is a UserAsset record rather than a flag.
        /// </summary>
        [SoapDocumentMethod(Ns + "UserAssetExists", RequestNamespace = Ns, ResponseNamespace = Ns)]
        public UserAsset UserAssetExists(UserAsset userAsset, ref Error error) {
            object[] results = this.Invoke("UserAssetExists", new object[] { userAsset, error });
            error = (Error)results[1];
            return (UserAsset)results[0];
        }

        /// <summary>
        /// User-asset writes send the full UserAsset and return only a bool and the Error.
        /// </summary>
        [SoapDocumentMethod(Ns + "InsertUserAsset", RequestNamespace = Ns, ResponseNamespace = Ns)]
        public bool InsertUserAsset(UserAsset userAsset, ref Error error) {
            object[] results = this.Invoke("InsertUserAsset", new object[] { userAsset, error });
            error = (Error)results[1];
            return (bool)results[0];
        }

        [SoapDocumentMethod(Ns + "DeleteUserAsset", RequestNamespace = Ns, ResponseNamespace = Ns)]
        public bool DeleteUserAsset(UserAsset userAsset, ref Error error) {
            object[] results = this.Invoke("DeleteUserAsset", new object[] { userAsset, error });
            error = (Error)results[1];
            return (bool)results[0];
        }

        [SoapDocumentMethod(Ns + "UpdateUserAsset", RequestNamespace = Ns, ResponseNamespace = Ns)]
        public bool UpdateUserAsset(UserAsset userAsset, ref Error error) {
            object[] results = this.Invoke("UpdateUserAsset", new object[] { userAsset, error });
            error = (Error)results[1];
            return (bool)results[0];
        }

        /// <summary>
        /// From here to the end the Error is an out parameter: it is not sent, so the argument
        /// array holds only the name, yet results[1] still carries the Error from the response. A
        /// caller need not create an Error first, and whatever it held is not passed to the
        /// service.
        /// </summary>
        [SoapDocumentMethod(Ns + "GetZoneByName", RequestNamespace = Ns, ResponseNamespace = Ns)]
        public Zone GetZoneByName(string name, out Error error) {
            // The array holds only the inputs, one element fewer than in the ref-Error methods
            // above, while the answer is still read from two positions.
            object[] results = this.Invoke("GetZoneByName", new object[] { name });
            // Assigning here meets the C# rule that an out parameter is set before the method
            // returns normally.
            error = (Error)results[1];
            return (Zone)results[0];
        }

        [SoapDocumentMethod(Ns + "GetZoneByID", RequestNamespace = Ns, ResponseNamespace = Ns)]
        public Zone GetZoneByID(int zoneID, out Error error) {
            object[] results = this.Invoke("GetZoneByID", new object[] { zoneID });
            error = (Error)results[1];
            return (Zone)results[0];
        }

        /// <summary>
        /// Like the other Exists operations, the answer is a Zone record rather than a flag, and
        /// only the Zone goes into the request.
        /// </summary>
        [SoapDocumentMethod(Ns + "ZoneExists", RequestNamespace = Ns, ResponseNamespace = Ns)]
        public Zone ZoneExists(Zone zone, out Error error) {
            object[] results = this.Invoke("ZoneExists", new object[] { zone });
            error = (Error)results[1];
            return (Zone)results[0];
        }

        [SoapDocumentMethod(Ns + "GetAllZones", RequestNamespace = Ns, ResponseNamespace = Ns)]
        public Zone[] GetAllZones(out Error error) {
            // An empty argument array, as in FlushDBConnection, so nothing at all is sent, yet the
            // Error is still read from results[1].
            object[] results = this.Invoke("GetAllZones", new object[0]);
            error = (Error)results[1];
            return (Zone[])results[0];
        }

        /// <summary>
        /// Differs from GetAllZones only in the operation name; the proxy does not sort.
        /// </summary>
        [SoapDocumentMethod(Ns + "GetAllZonesOrderByID", RequestNamespace = Ns, ResponseNamespace = Ns)]
        public Zone[] GetAllZonesOrderByID(out Error error) {
            object[] results = this.Invoke("GetAllZonesOrderByID", new object[0]);
            error = (Error)results[1];
            return (Zone[])results[0];
        }

        /// <summary>
        /// Zone writes send only the Zone, without any Error, and return a bool with the Error from
        /// the answer.
        /// </summary>
        [SoapDocumentMethod(Ns + "InsertZone", RequestNamespace = Ns, ResponseNamespace = Ns)]
        public bool InsertZone(Zone zone, out Error error) {
            object[] results = this.Invoke("InsertZone", new object[] { zone });
            error = (Error)results[1];
            return (bool)results[0];
        }

        [SoapDocumentMethod(Ns + "DeleteZone", RequestNamespace = Ns, ResponseNamespace = Ns)]
        public bool DeleteZone(Zone zone, out Error error) {
            object[] results = this.Invoke("DeleteZone", new object[] { zone });
            error = (Error)results[1];
            return (bool)results[0];
        }

        [SoapDocumentMethod(Ns + "UpdateZone", RequestNamespace = Ns, ResponseNamespace = Ns)]
        public bool UpdateZone(Zone zone, out Error error) {
            object[] results = this.Invoke("UpdateZone", new object[] { zone });
            error = (Error)results[1];
            return (bool)results[0];
        }

        /// <summary>
        /// This and GetZonesByTerminalID below walk the terminal-zone link in opposite directions:
        /// a zone ID gives terminal ID strings here, a terminal ID string gives zones below.
        /// </summary>
        [SoapDocumentMethod(Ns + "GetTerminalIDsByZoneID", RequestNamespace = Ns, ResponseNamespace = Ns)]
        public string[] GetTerminalIDsByZoneID(int zoneID, out Error error) {
            object[] results = this.Invoke("GetTerminalIDsByZoneID", new object[] { zoneID });
            error = (Error)results[1];
            return (string[])results[0];
        }

        [SoapDocumentMethod(Ns + "GetZonesByTerminalID", RequestNamespace = Ns, ResponseNamespace = Ns)]
        public Zone[] GetZonesByTerminalID(string terminalID, out Error error) {
            object[] results = this.Invoke("GetZonesByTerminalID", new object[] { terminalID });
            error = (Error)results[1];
            return (Zone[])results[0];
        }

        /// <summary>
        /// Returns a TerminalZone record rather than a flag, sending only the TerminalZone.
        /// </summary>
        [SoapDocumentMethod(Ns + "TerminalZoneExists", RequestNamespace = Ns, ResponseNamespace = Ns)]
        public TerminalZone TerminalZoneExists(TerminalZone terminalZone, out Error error) {
            object[] results = this.Invoke("TerminalZoneExists", new object[] { terminalZone });
            error = (Error)results[1];
            return (TerminalZone)results[0];
        }

        /// <summary>
        /// Insert, Delete and Update for terminal-zone links send only the TerminalZone and return
        /// a bool, with the Error taken from results[1] as in the other out-Error methods.
        /// </summary>
        [SoapDocumentMethod(Ns + "InsertTerminalZone", RequestNamespace = Ns, ResponseNamespace = Ns)]
        public bool InsertTerminalZone(TerminalZone terminalZone, out Error error) {
            object[] results = this.Invoke("InsertTerminalZone", new object[] { terminalZone });
            error = (Error)results[1];
            return (bool)results[0];
        }

        [SoapDocumentMethod(Ns + "DeleteTerminalZone", RequestNamespace = Ns, ResponseNamespace = Ns)]
        public bool DeleteTerminalZone(TerminalZone terminalZone, out Error error) {
            object[] results = this.Invoke("DeleteTerminalZone", new object[] { terminalZone });
            error = (Error)results[1];
            return (bool)results[0];
        }

        [SoapDocumentMethod(Ns + "UpdateTerminalZone", RequestNamespace = Ns, ResponseNamespace = Ns)]
        public bool UpdateTerminalZone(TerminalZone terminalZone, out Error error) {
            object[] results = this.Invoke("UpdateTerminalZone", new object[] { terminalZone });
            error = (Error)results[1];
            return (bool)results[0];
        }
    }
}
