/*
 * Declares, on a partial SOAP HTTP client class, the completion events for its alert, alert rule,
 * alert type and asset operations. Each event has its own delegate type named after one operation,
 * so a handler deals with one operation's outcome at a time. The class derives from
 * SoapHttpClientProtocol, so these events sit beside the HTTP and SOAP plumbing it gets from that
 * base class.
 */
namespace ObraTra.RFIDService {
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    

    public partial class RFIDService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        /// <summary>
        /// This is a field-like event, so its backing delegate stays null until a handler is added.
        /// Any code that raises it must first check that it has subscribers.
        /// </summary>
        public event GetPendingAlertCompletedEventHandler GetPendingAlertCompleted;
        
        public event GetPendingAlertByAlertRuleIDCompletedEventHandler GetPendingAlertByAlertRuleIDCompleted;
        
        public event GetPendingAlertsCompletedEventHandler GetPendingAlertsCompleted;
        
        public event InsertAlertCompletedEventHandler InsertAlertCompleted;
        
        public event DeleteAlertCompletedEventHandler DeleteAlertCompleted;
        
        public event UpdateAlertCompletedEventHandler UpdateAlertCompleted;
        
        public event CloseAlertCompletedEventHandler CloseAlertCompleted;
        
        public event GetAlertRuleByIDCompletedEventHandler GetAlertRuleByIDCompleted;
        
        public event GetAlertRuleByNameCompletedEventHandler GetAlertRuleByNameCompleted;
        
        public event GetAlertRuleByTagIDCompletedEventHandler GetAlertRuleByTagIDCompleted;
        
        /// <summary>
        /// This plural variant has its own event, separate from the single-rule
        /// GetAlertRuleByTagIDCompleted above. A handler on one does not receive the other's
        /// completions.
        /// </summary>
        public event GetAlertRulesByTagIDCompletedEventHandler GetAlertRulesByTagIDCompleted;
        
        public event GetAllAlertRulesCompletedEventHandler GetAllAlertRulesCompleted;
        
        public event InsertAlertRuleCompletedEventHandler InsertAlertRuleCompleted;
        
        public event DeleteAlertRuleCompletedEventHandler DeleteAlertRuleCompleted;
        
        public event UpdateAlertRuleCompletedEventHandler UpdateAlertRuleCompleted;
        
        public event GetAlertTypeByIDCompletedEventHandler GetAlertTypeByIDCompleted;
        
        /// <summary>
        /// Alert types can be looked up by ID or by description, and each lookup has its own event.
        /// </summary>
        public event GetAlertTypeByDescCompletedEventHandler GetAlertTypeByDescCompleted;
        
        public event GetAllAlertTypesCompletedEventHandler GetAllAlertTypesCompleted;
        
        public event InsertAlertTypeCompletedEventHandler InsertAlertTypeCompleted;
        
        public event DeleteAlertTypeCompletedEventHandler DeleteAlertTypeCompleted;
        
        public event UpdateAlertTypeCompletedEventHandler UpdateAlertTypeCompleted;
        
        public event GetAssetByNameCompletedEventHandler GetAssetByNameCompleted;
        
        public event GetAssetByIDCompletedEventHandler GetAssetByIDCompleted;
        
        public event GetAllAssetsCompletedEventHandler GetAllAssetsCompleted;
        
        public event GetAllActiveAssetsCompletedEventHandler GetAllActiveAssetsCompleted;
        
        public event GetAllAssetsOrderByIDCompletedEventHandler GetAllAssetsOrderByIDCompleted;
        
        /// <summary>
        /// One event can hold several handlers. Adding the same handler twice makes it run twice,
        /// and removing it once leaves one copy attached.
        /// </summary>
        public event GetAllActiveAssetsOrderByIDCompletedEventHandler GetAllActiveAssetsOrderByIDCompleted;
    }
}
