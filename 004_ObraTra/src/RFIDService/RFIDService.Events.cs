/*
 * Defines the handler types and event data that report the outcome of the RFID service's
 * asynchronous calls to their subscribers. ResultCompletedEventArgs<T> keeps the raw array of
 * returned values and gives its first slot as a typed Result. CompletedEventArgs<T> adds the
 * second slot as the service's Error object. Most operations below pair a delegate with a subclass
 * that only fixes T, so all reading logic lives in the two generic bases. Both typed accessors
 * first let AsyncCompletedEventArgs throw when the call failed or was cancelled, so handlers must
 * check e.Error and e.Cancelled before reading Result or error.
 */
using System;
using System.ComponentModel;

namespace ObraTra.RFIDService {
    // Completion events of the RFID web service's client proxy: for each event, its handler type and the
    // event data that gives the call's result and the service's Error report.

    public class ResultCompletedEventArgs<T> : AsyncCompletedEventArgs {
        /// <summary>
        /// The values the call returned, in a fixed order: index 0 is read as the typed result, and
        /// CompletedEventArgs&lt;T&gt; reads index 1 as the service Error. Only the reference is
        /// stored, not a copy, so an array changed after construction changes what the accessors
        /// return on their next read.
        /// </summary>
        private readonly object[] results;

        /// <summary>
        /// Internal, so only code in this assembly can build the event data. The exception,
        /// cancelled and userState arguments go unchanged to AsyncCompletedEventArgs, which exposes
        /// them as Error, Cancelled and UserState.
        /// </summary>
        internal ResultCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState) {
            // No null or length check happens here: a null or empty array is accepted, and it only
            // fails later, when Result or error indexes into it.
            this.results = results;
        }

        /// <summary>
        /// Typed view of the first returned value, computed again on every read rather than cached.
        /// Example: with results {true, someError}, no exception and no cancellation, Result on a
        /// CompletedEventArgs&lt;bool&gt; gives true.
        /// </summary>
        public T Result {
            get {
                // Runs before any cast. A non-null exception comes back wrapped in a
                // TargetInvocationException, and a cancelled call raises
                // InvalidOperationException. A handler that reads Result without first testing
                // e.Error and e.Cancelled throws from inside the handler.
                this.RaiseExceptionIfNecessary();
                // Casts or unboxes slot 0 to T. A slot of another type throws
                // InvalidCastException. A null slot yields null when T is a reference type such as
                // AccessPoint or Tag[]. When T is bool it throws NullReferenceException instead,
                // because null cannot be unboxed to a value type.
                return (T)this.results[0];
            }
        }

        /// <summary>
        /// Protected so subclasses can read slots past the first, as CompletedEventArgs&lt;T&gt;
        /// does for index 1, without holding a second copy of the array. Unlike Result and error,
        /// it runs no exception or cancellation check.
        /// </summary>
        protected object[] Results {
            get { return this.results; }
        }
    }

    /// <summary>
    /// Adds the service's own Error report, sent as a second return value, next to the typed
    /// result. It is separate from the inherited Error property, which holds only the exception
    /// thrown by the call itself. The code lets a call finish with no exception while slot 1 still
    /// holds an Error object, so handlers check both.
    /// </summary>
    public class CompletedEventArgs<T> : ResultCompletedEventArgs<T> {
        /// <summary>
        /// Adds no state; all four arguments pass straight to ResultCompletedEventArgs&lt;T&gt;.
        /// </summary>
        internal CompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState)
            : base(results, exception, cancelled, userState) {
        }

        /// <summary>
        /// The lower-case name keeps it apart from the inherited Error exception property, which
        /// differs from it only by case. Renaming it to Error would hide that inherited property
        /// from handlers using this type.
        /// </summary>
        public Error error {
            get {
                // Same guard as Result: after a failed or cancelled call this throws, so the
                // service Error cannot be read once the exception path was taken.
                this.RaiseExceptionIfNecessary();
                // Needs an array of at least two entries. With a one-element array this throws
                // IndexOutOfRangeException even though Result on the same object still works.
                return (Error)this.Results[1];
            }
        }
    }

    /// <summary>
    /// Every handler type in this file takes (object sender, event data), the shape used by
    /// standard .NET events. The payload call reports a bool and the service Error. Because Result
    /// unboxes slot 0, a null there throws rather than reading as false.
    /// </summary>
    public delegate void ProcessPayloadCompletedEventHandler(object sender, ProcessPayloadCompletedEventArgs e);
    public class ProcessPayloadCompletedEventArgs : CompletedEventArgs<bool> { internal ProcessPayloadCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { } }
    /// <summary>
    /// Unlike its neighbours, this event data derives from ResultCompletedEventArgs&lt;bool&gt;
    /// directly. It has Result but no error property, and a one-element results array is enough for
    /// it.
    /// </summary>
    public delegate void IsUserLoggedInCompletedEventHandler(object sender, IsUserLoggedInCompletedEventArgs e);
    public class IsUserLoggedInCompletedEventArgs : ResultCompletedEventArgs<bool> { internal IsUserLoggedInCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { } }
    /// <summary>
    /// No typed result: handlers get plain AsyncCompletedEventArgs, so all they can see is Error,
    /// Cancelled and UserState. No event-data class is declared for this operation.
    /// </summary>
    public delegate void FlushDBConnectionCompletedEventHandler(object sender, AsyncCompletedEventArgs e);
    /// <summary>
    /// The lookups by MacAddr, by Reg and Unreg MacAddr, by IPAddr and by Name each return a single
    /// AccessPoint in Result, with the service Error in error.
    /// </summary>
    public delegate void GetAccessPointByMacAddrCompletedEventHandler(object sender, GetAccessPointByMacAddrCompletedEventArgs e);
    /// <summary>
    /// Each event-data class in this file only fixes T and forwards its four arguments. Adding an
    /// operation means copying this one-line pattern with the new result type; no reading code
    /// needs to change, since the accessors live in the generic bases.
    /// </summary>
    public class GetAccessPointByMacAddrCompletedEventArgs : CompletedEventArgs<AccessPoint> { internal GetAccessPointByMacAddrCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { } }
    public delegate void GetRegAccessPointByMacAddrCompletedEventHandler(object sender, GetRegAccessPointByMacAddrCompletedEventArgs e);
    public class GetRegAccessPointByMacAddrCompletedEventArgs : CompletedEventArgs<AccessPoint> { internal GetRegAccessPointByMacAddrCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { } }
    public delegate void GetUnregAccessPointByMacAddrCompletedEventHandler(object sender, GetUnregAccessPointByMacAddrCompletedEventArgs e);
    public class GetUnregAccessPointByMacAddrCompletedEventArgs : CompletedEventArgs<AccessPoint> { internal GetUnregAccessPointByMacAddrCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { } }
    public delegate void GetAccessPointByIPAddrCompletedEventHandler(object sender, GetAccessPointByIPAddrCompletedEventArgs e);
    public class GetAccessPointByIPAddrCompletedEventArgs : CompletedEventArgs<AccessPoint> { internal GetAccessPointByIPAddrCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { } }
    public delegate void GetAccessPointByNameCompletedEventHandler(object sender, GetAccessPointByNameCompletedEventArgs e);
    public class GetAccessPointByNameCompletedEventArgs : CompletedEventArgs<AccessPoint> { internal GetAccessPointByNameCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { } }
    /// <summary>
    /// Plural lookups carry arrays, here AccessPoint[]. Result hands back the array object in slot
    /// 0 as it stands, so a null slot gives a null array, not an empty one, and handlers that loop
    /// over it need a null check.
    /// </summary>
    public delegate void GetAllRegAccessPointsCompletedEventHandler(object sender, GetAllRegAccessPointsCompletedEventArgs e);
    public class GetAllRegAccessPointsCompletedEventArgs : CompletedEventArgs<AccessPoint[]> { internal GetAllRegAccessPointsCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { } }
    public delegate void GetAllUnregAccessPointsCompletedEventHandler(object sender, GetAllUnregAccessPointsCompletedEventArgs e);
    public class GetAllUnregAccessPointsCompletedEventArgs : CompletedEventArgs<AccessPoint[]> { internal GetAllUnregAccessPointsCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { } }
    /// <summary>
    /// Insert, Delete, Update and Register report only a bool in Result, and the service Error sits
    /// beside it in the error property. A null slot 0 throws on unboxing rather than reading as
    /// false.
    /// </summary>
    public delegate void InsertAccessPointCompletedEventHandler(object sender, InsertAccessPointCompletedEventArgs e);
    public class InsertAccessPointCompletedEventArgs : CompletedEventArgs<bool> { internal InsertAccessPointCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { } }
    public delegate void DeleteAccessPointCompletedEventHandler(object sender, DeleteAccessPointCompletedEventArgs e);
    public class DeleteAccessPointCompletedEventArgs : CompletedEventArgs<bool> { internal DeleteAccessPointCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { } }
    public delegate void UpdateAccessPointCompletedEventHandler(object sender, UpdateAccessPointCompletedEventArgs e);
    public class UpdateAccessPointCompletedEventArgs : CompletedEventArgs<bool> { internal UpdateAccessPointCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { } }
    public delegate void RegisterAccessPointCompletedEventHandler(object sender, RegisterAccessPointCompletedEventArgs e);
    public class RegisterAccessPointCompletedEventArgs : CompletedEventArgs<bool> { internal RegisterAccessPointCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { } }
    /// <summary>
    /// Alert operations follow the same split: single Alert lookups, an Alert[] list, and bool
    /// results for Insert, Delete, Update and Close.
    /// </summary>
    public delegate void GetAlertByIDCompletedEventHandler(object sender, GetAlertByIDCompletedEventArgs e);
    public class GetAlertByIDCompletedEventArgs : CompletedEventArgs<Alert> { internal GetAlertByIDCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { } }
    /// <summary>
    /// GetPendingAlert and GetPendingAlertByAlertRuleID give one Alert, while GetPendingAlerts
    /// below gives Alert[]. The names differ by one letter, so check the event-data type before
    /// treating Result as a list.
    /// </summary>
    public delegate void GetPendingAlertCompletedEventHandler(object sender, GetPendingAlertCompletedEventArgs e);
    public class GetPendingAlertCompletedEventArgs : CompletedEventArgs<Alert> { internal GetPendingAlertCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { } }
    public delegate void GetPendingAlertByAlertRuleIDCompletedEventHandler(object sender, GetPendingAlertByAlertRuleIDCompletedEventArgs e);
    public class GetPendingAlertByAlertRuleIDCompletedEventArgs : CompletedEventArgs<Alert> { internal GetPendingAlertByAlertRuleIDCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { } }
    public delegate void GetPendingAlertsCompletedEventHandler(object sender, GetPendingAlertsCompletedEventArgs e);
    public class GetPendingAlertsCompletedEventArgs : CompletedEventArgs<Alert[]> { internal GetPendingAlertsCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { } }
    public delegate void InsertAlertCompletedEventHandler(object sender, InsertAlertCompletedEventArgs e);
    public class InsertAlertCompletedEventArgs : CompletedEventArgs<bool> { internal InsertAlertCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { } }
    public delegate void DeleteAlertCompletedEventHandler(object sender, DeleteAlertCompletedEventArgs e);
    public class DeleteAlertCompletedEventArgs : CompletedEventArgs<bool> { internal DeleteAlertCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { } }
    public delegate void UpdateAlertCompletedEventHandler(object sender, UpdateAlertCompletedEventArgs e);
    public class UpdateAlertCompletedEventArgs : CompletedEventArgs<bool> { internal UpdateAlertCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { } }
    /// <summary>
    /// Close reports a bool like Insert, Delete and Update, with the service Error available
    /// through error.
    /// </summary>
    public delegate void CloseAlertCompletedEventHandler(object sender, CloseAlertCompletedEventArgs e);
    public class CloseAlertCompletedEventArgs : CompletedEventArgs<bool> { internal CloseAlertCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { } }
    /// <summary>
    /// Alert rules by ID, Name and TagID give one AlertRule. GetAlertRulesByTagID, one letter
    /// longer, gives AlertRule[] for the same kind of key.
    /// </summary>
    public delegate void GetAlertRuleByIDCompletedEventHandler(object sender, GetAlertRuleByIDCompletedEventArgs e);
    public class GetAlertRuleByIDCompletedEventArgs : CompletedEventArgs<AlertRule> { internal GetAlertRuleByIDCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { } }
    public delegate void GetAlertRuleByNameCompletedEventHandler(object sender, GetAlertRuleByNameCompletedEventArgs e);
    public class GetAlertRuleByNameCompletedEventArgs : CompletedEventArgs<AlertRule> { internal GetAlertRuleByNameCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { } }
    public delegate void GetAlertRuleByTagIDCompletedEventHandler(object sender, GetAlertRuleByTagIDCompletedEventArgs e);
    public class GetAlertRuleByTagIDCompletedEventArgs : CompletedEventArgs<AlertRule> { internal GetAlertRuleByTagIDCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { } }
    public delegate void GetAlertRulesByTagIDCompletedEventHandler(object sender, GetAlertRulesByTagIDCompletedEventArgs e);
    public class GetAlertRulesByTagIDCompletedEventArgs : CompletedEventArgs<AlertRule[]> { internal GetAlertRulesByTagIDCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { } }
    public delegate void GetAllAlertRulesCompletedEventHandler(object sender, GetAllAlertRulesCompletedEventArgs e);
    public class GetAllAlertRulesCompletedEventArgs : CompletedEventArgs<AlertRule[]> { internal GetAllAlertRulesCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { } }
    public delegate void InsertAlertRuleCompletedEventHandler(object sender, InsertAlertRuleCompletedEventArgs e);
    public class InsertAlertRuleCompletedEventArgs : CompletedEventArgs<bool> { internal InsertAlertRuleCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { } }
    public delegate void DeleteAlertRuleCompletedEventHandler(object sender, DeleteAlertRuleCompletedEventArgs e);
    public class DeleteAlertRuleCompletedEventArgs : CompletedEventArgs<bool> { internal DeleteAlertRuleCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { } }
    public delegate void UpdateAlertRuleCompletedEventHandler(object sender, UpdateAlertRuleCompletedEventArgs e);
    public class UpdateAlertRuleCompletedEventArgs : CompletedEventArgs<bool> { internal UpdateAlertRuleCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { } }
    /// <summary>
    /// Alert type lookups by ID and Desc give a single AlertType, and the full list comes back as
    /// AlertType[].
    /// </summary>
    public delegate void GetAlertTypeByIDCompletedEventHandler(object sender, GetAlertTypeByIDCompletedEventArgs e);
    public class GetAlertTypeByIDCompletedEventArgs : CompletedEventArgs<AlertType> { internal GetAlertTypeByIDCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { } }
    public delegate void GetAlertTypeByDescCompletedEventHandler(object sender, GetAlertTypeByDescCompletedEventArgs e);
    public class GetAlertTypeByDescCompletedEventArgs : CompletedEventArgs<AlertType> { internal GetAlertTypeByDescCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { } }
    public delegate void GetAllAlertTypesCompletedEventHandler(object sender, GetAllAlertTypesCompletedEventArgs e);
    public class GetAllAlertTypesCompletedEventArgs : CompletedEventArgs<AlertType[]> { internal GetAllAlertTypesCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { } }
    public delegate void InsertAlertTypeCompletedEventHandler(object sender, InsertAlertTypeCompletedEventArgs e);
    public class InsertAlertTypeCompletedEventArgs : CompletedEventArgs<bool> { internal InsertAlertTypeCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { } }
    public delegate void DeleteAlertTypeCompletedEventHandler(object sender, DeleteAlertTypeCompletedEventArgs e);
    public class DeleteAlertTypeCompletedEventArgs : CompletedEventArgs<bool> { internal DeleteAlertTypeCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { } }
    public delegate void UpdateAlertTypeCompletedEventHandler(object sender, UpdateAlertTypeCompletedEventArgs e);
    public class UpdateAlertTypeCompletedEventArgs : CompletedEventArgs<bool> { internal UpdateAlertTypeCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { } }
    /// <summary>
    /// Asset lookups by Name and ID give one Asset. The GetAll variants, active or not and ordered
    /// by ID or not, each give Asset[].
    /// </summary>
    public delegate void GetAssetByNameCompletedEventHandler(object sender, GetAssetByNameCompletedEventArgs e);
    public class GetAssetByNameCompletedEventArgs : CompletedEventArgs<Asset> { internal GetAssetByNameCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { } }
    public delegate void GetAssetByIDCompletedEventHandler(object sender, GetAssetByIDCompletedEventArgs e);
    public class GetAssetByIDCompletedEventArgs : CompletedEventArgs<Asset> { internal GetAssetByIDCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { } }
    public delegate void GetAllAssetsCompletedEventHandler(object sender, GetAllAssetsCompletedEventArgs e);
    public class GetAllAssetsCompletedEventArgs : CompletedEventArgs<Asset[]> { internal GetAllAssetsCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { } }
    public delegate void GetAllActiveAssetsCompletedEventHandler(object sender, GetAllActiveAssetsCompletedEventArgs e);
    public class GetAllActiveAssetsCompletedEventArgs : CompletedEventArgs<Asset[]> { internal GetAllActiveAssetsCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { } }
    public delegate void GetAllAssetsOrderByIDCompletedEventHandler(object sender, GetAllAssetsOrderByIDCompletedEventArgs e);
    public class GetAllAssetsOrderByIDCompletedEventArgs : CompletedEventArgs<Asset[]> { internal GetAllAssetsOrderByIDCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { } }
    public delegate void GetAllActiveAssetsOrderByIDCompletedEventHandler(object sender, GetAllActiveAssetsOrderByIDCompletedEventArgs e);
    public class GetAllActiveAssetsOrderByIDCompletedEventArgs : CompletedEventArgs<Asset[]> { internal GetAllActiveAssetsOrderByIDCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { } }
    /// <summary>
    /// AssetExists does not report a bool: its Result is an Asset, unlike the Insert, Delete and
    /// Update operations around it, so a handler gets an Asset object, not a flag.
    /// </summary>
    public delegate void AssetExistsCompletedEventHandler(object sender, AssetExistsCompletedEventArgs e);
    public class AssetExistsCompletedEventArgs : CompletedEventArgs<Asset> { internal AssetExistsCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { } }
    public delegate void InsertAssetCompletedEventHandler(object sender, InsertAssetCompletedEventArgs e);
    public class InsertAssetCompletedEventArgs : CompletedEventArgs<bool> { internal InsertAssetCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { } }
    public delegate void DeleteAssetCompletedEventHandler(object sender, DeleteAssetCompletedEventArgs e);
    public class DeleteAssetCompletedEventArgs : CompletedEventArgs<bool> { internal DeleteAssetCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { } }
    public delegate void UpdateAssetCompletedEventHandler(object sender, UpdateAssetCompletedEventArgs e);
    public class UpdateAssetCompletedEventArgs : CompletedEventArgs<bool> { internal UpdateAssetCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { } }
    /// <summary>
    /// GetTagsByAssetID and GetAssetsByTagID work in opposite directions, returning Tag[] and
    /// Asset[] respectively.
    /// </summary>
    public delegate void GetTagsByAssetIDCompletedEventHandler(object sender, GetTagsByAssetIDCompletedEventArgs e);
    public class GetTagsByAssetIDCompletedEventArgs : CompletedEventArgs<Tag[]> { internal GetTagsByAssetIDCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { } }
    public delegate void GetAssetsByTagIDCompletedEventHandler(object sender, GetAssetsByTagIDCompletedEventArgs e);
    public class GetAssetsByTagIDCompletedEventArgs : CompletedEventArgs<Asset[]> { internal GetAssetsByTagIDCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { } }
    /// <summary>
    /// Like AssetExists, TagAssetExists returns an object, here a TagAsset, rather than a bool.
    /// </summary>
    public delegate void TagAssetExistsCompletedEventHandler(object sender, TagAssetExistsCompletedEventArgs e);
    public class TagAssetExistsCompletedEventArgs : CompletedEventArgs<TagAsset> { internal TagAssetExistsCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { } }
    /// <summary>
    /// The TagAsset changes report a bool result with the service Error beside it.
    /// </summary>
    public delegate void InsertTagAssetCompletedEventHandler(object sender, InsertTagAssetCompletedEventArgs e);
    public class InsertTagAssetCompletedEventArgs : CompletedEventArgs<bool> { internal InsertTagAssetCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { } }
    public delegate void DeleteTagAssetCompletedEventHandler(object sender, DeleteTagAssetCompletedEventArgs e);
    public class DeleteTagAssetCompletedEventArgs : CompletedEventArgs<bool> { internal DeleteTagAssetCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { } }
    public delegate void UpdateTagAssetCompletedEventHandler(object sender, UpdateTagAssetCompletedEventArgs e);
    public class UpdateTagAssetCompletedEventArgs : CompletedEventArgs<bool> { internal UpdateTagAssetCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { } }
    /// <summary>
    /// Tag lookups by ID, TagNumber, Name and SrcAddress each give one Tag.
    /// </summary>
    public delegate void GetTagByIDCompletedEventHandler(object sender, GetTagByIDCompletedEventArgs e);
    public class GetTagByIDCompletedEventArgs : CompletedEventArgs<Tag> { internal GetTagByIDCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { } }
    public delegate void GetTagByTagNumberCompletedEventHandler(object sender, GetTagByTagNumberCompletedEventArgs e);
    public class GetTagByTagNumberCompletedEventArgs : CompletedEventArgs<Tag> { internal GetTagByTagNumberCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { } }
    public delegate void GetTagByNameCompletedEventHandler(object sender, GetTagByNameCompletedEventArgs e);
    public class GetTagByNameCompletedEventArgs : CompletedEventArgs<Tag> { internal GetTagByNameCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { } }
    public delegate void GetTagBySrcAddressCompletedEventHandler(object sender, GetTagBySrcAddressCompletedEventArgs e);
    public class GetTagBySrcAddressCompletedEventArgs : CompletedEventArgs<Tag> { internal GetTagBySrcAddressCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { } }
    /// <summary>
    /// GetAllTags, GetAllRegTags and GetAllUnregTags each give Tag[]; as with other arrays, a null
    /// slot 0 reaches the handler as a null array.
    /// </summary>
    public delegate void GetAllTagsCompletedEventHandler(object sender, GetAllTagsCompletedEventArgs e);
    public class GetAllTagsCompletedEventArgs : CompletedEventArgs<Tag[]> { internal GetAllTagsCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { } }
    public delegate void GetAllRegTagsCompletedEventHandler(object sender, GetAllRegTagsCompletedEventArgs e);
    public class GetAllRegTagsCompletedEventArgs : CompletedEventArgs<Tag[]> { internal GetAllRegTagsCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { } }
    public delegate void GetAllUnregTagsCompletedEventHandler(object sender, GetAllUnregTagsCompletedEventArgs e);
    public class GetAllUnregTagsCompletedEventArgs : CompletedEventArgs<Tag[]> { internal GetAllUnregTagsCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { } }
    public delegate void InsertTagCompletedEventHandler(object sender, InsertTagCompletedEventArgs e);
    public class InsertTagCompletedEventArgs : CompletedEventArgs<bool> { internal InsertTagCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { } }
    public delegate void DeleteTagCompletedEventHandler(object sender, DeleteTagCompletedEventArgs e);
    public class DeleteTagCompletedEventArgs : CompletedEventArgs<bool> { internal DeleteTagCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { } }
    public delegate void UpdateTagCompletedEventHandler(object sender, UpdateTagCompletedEventArgs e);
    public class UpdateTagCompletedEventArgs : CompletedEventArgs<bool> { internal UpdateTagCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { } }
    /// <summary>
    /// Tag type lookups by Desc and ID give one TagType, and the full list comes back as TagType[].
    /// </summary>
    public delegate void GetTagTypeByDescCompletedEventHandler(object sender, GetTagTypeByDescCompletedEventArgs e);
    public class GetTagTypeByDescCompletedEventArgs : CompletedEventArgs<TagType> { internal GetTagTypeByDescCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { } }
    public delegate void GetTagTypeByIDCompletedEventHandler(object sender, GetTagTypeByIDCompletedEventArgs e);
    public class GetTagTypeByIDCompletedEventArgs : CompletedEventArgs<TagType> { internal GetTagTypeByIDCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { } }
    public delegate void GetAllTagTypesCompletedEventHandler(object sender, GetAllTagTypesCompletedEventArgs e);
    public class GetAllTagTypesCompletedEventArgs : CompletedEventArgs<TagType[]> { internal GetAllTagTypesCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { } }
    public delegate void InsertTagTypeCompletedEventHandler(object sender, InsertTagTypeCompletedEventArgs e);
    public class InsertTagTypeCompletedEventArgs : CompletedEventArgs<bool> { internal InsertTagTypeCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { } }
    public delegate void DeleteTagTypeCompletedEventHandler(object sender, DeleteTagTypeCompletedEventArgs e);
    public class DeleteTagTypeCompletedEventArgs : CompletedEventArgs<bool> { internal DeleteTagTypeCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { } }
    public delegate void UpdateTagTypeCompletedEventHandler(object sender, UpdateTagTypeCompletedEventArgs e);
    public class UpdateTagTypeCompletedEventArgs : CompletedEventArgs<bool> { internal UpdateTagTypeCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { } }
    /// <summary>
    /// GetUserIDsByAssetID is the only operation here whose Result is string[], holding user IDs
    /// rather than service objects.
    /// </summary>
    public delegate void GetUserIDsByAssetIDCompletedEventHandler(object sender, GetUserIDsByAssetIDCompletedEventArgs e);
    public class GetUserIDsByAssetIDCompletedEventArgs : CompletedEventArgs<string[]> { internal GetUserIDsByAssetIDCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { } }
    /// <summary>
    /// GetAssetsByUserID goes the other way, from a user ID to Asset[].
    /// </summary>
    public delegate void GetAssetsByUserIDCompletedEventHandler(object sender, GetAssetsByUserIDCompletedEventArgs e);
    /// <summary>
    /// The second closing brace on this line ends the namespace block; the first ends this
    /// event-data class.
    /// </summary>
    public class GetAssetsByUserIDCompletedEventArgs : CompletedEventArgs<Asset[]> { internal GetAssetsByUserIDCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { } }}
