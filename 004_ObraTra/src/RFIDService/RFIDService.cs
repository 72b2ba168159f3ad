namespace ObraTra.RFIDService {
	[System.Web.Services.WebServiceBinding(Name = "RFIDServiceSoap", Namespace = "http://tempuri.org/")]
	[System.CodeDom.Compiler.GeneratedCode("System.Web.Services", "4.0.30319.1")]
	[System.Diagnostics.DebuggerStepThrough]
	[System.ComponentModel.DesignerCategory("code")]
	public partial class RFIDService : System.Web.Services.Protocols.SoapHttpClientProtocol {
		private System.Threading.SendOrPostCallback ProcessPayloadOperationCompleted;
		private System.Threading.SendOrPostCallback IsUserLoggedInOperationCompleted;
		private System.Threading.SendOrPostCallback FlushDBConnectionOperationCompleted;
		private System.Threading.SendOrPostCallback GetAccessPointByMacAddrOperationCompleted;
		private System.Threading.SendOrPostCallback GetRegAccessPointByMacAddrOperationCompleted;
		private System.Threading.SendOrPostCallback GetUnregAccessPointByMacAddrOperationCompleted;
		private System.Threading.SendOrPostCallback GetAccessPointByIPAddrOperationCompleted;
		private System.Threading.SendOrPostCallback GetAccessPointByNameOperationCompleted;
		private System.Threading.SendOrPostCallback GetAllRegAccessPointsOperationCompleted;
		private System.Threading.SendOrPostCallback GetAllUnregAccessPointsOperationCompleted;
		private System.Threading.SendOrPostCallback InsertAccessPointOperationCompleted;
		private System.Threading.SendOrPostCallback DeleteAccessPointOperationCompleted;
		private System.Threading.SendOrPostCallback UpdateAccessPointOperationCompleted;
		private System.Threading.SendOrPostCallback RegisterAccessPointOperationCompleted;
		private System.Threading.SendOrPostCallback GetAlertByIDOperationCompleted;
		private System.Threading.SendOrPostCallback GetPendingAlertOperationCompleted;
		private System.Threading.SendOrPostCallback GetPendingAlertByAlertRuleIDOperationCompleted;
		private System.Threading.SendOrPostCallback GetPendingAlertsOperationCompleted;
		private System.Threading.SendOrPostCallback InsertAlertOperationCompleted;
		private System.Threading.SendOrPostCallback DeleteAlertOperationCompleted;
		private System.Threading.SendOrPostCallback UpdateAlertOperationCompleted;
		private System.Threading.SendOrPostCallback CloseAlertOperationCompleted;
		private System.Threading.SendOrPostCallback GetAlertRuleByIDOperationCompleted;
		private System.Threading.SendOrPostCallback GetAlertRuleByNameOperationCompleted;
		private System.Threading.SendOrPostCallback GetAlertRuleByTagIDOperationCompleted;
		private System.Threading.SendOrPostCallback GetAlertRulesByTagIDOperationCompleted;
		private System.Threading.SendOrPostCallback GetAllAlertRulesOperationCompleted;
		private System.Threading.SendOrPostCallback InsertAlertRuleOperationCompleted;
		private System.Threading.SendOrPostCallback DeleteAlertRuleOperationCompleted;
		private System.Threading.SendOrPostCallback UpdateAlertRuleOperationCompleted;
		private System.Threading.SendOrPostCallback GetAlertTypeByIDOperationCompleted;
		private System.Threading.SendOrPostCallback GetAlertTypeByDescOperationCompleted;
		private System.Threading.SendOrPostCallback GetAllAlertTypesOperationCompleted;
		private System.Threading.SendOrPostCallback InsertAlertTypeOperationCompleted;
		private System.Threading.SendOrPostCallback DeleteAlertTypeOperationCompleted;
		private System.Threading.SendOrPostCallback UpdateAlertTypeOperationCompleted;
		private System.Threading.SendOrPostCallback GetAssetByNameOperationCompleted;
		private System.Threading.SendOrPostCallback GetAssetByIDOperationCompleted;
		private System.Threading.SendOrPostCallback GetAllAssetsOperationCompleted;
		private System.Threading.SendOrPostCallback GetAllActiveAssetsOperationCompleted;
		private System.Threading.SendOrPostCallback GetAllAssetsOrderByIDOperationCompleted;
		private System.Threading.SendOrPostCallback GetAllActiveAssetsOrderByIDOperationCompleted;
		private System.Threading.SendOrPostCallback AssetExistsOperationCompleted;
		private System.Threading.SendOrPostCallback InsertAssetOperationCompleted;
		private System.Threading.SendOrPostCallback DeleteAssetOperationCompleted;
		private System.Threading.SendOrPostCallback UpdateAssetOperationCompleted;
		private System.Threading.SendOrPostCallback GetTagsByAssetIDOperationCompleted;
		private System.Threading.SendOrPostCallback GetAssetsByTagIDOperationCompleted;
		private System.Threading.SendOrPostCallback TagAssetExistsOperationCompleted;
		private System.Threading.SendOrPostCallback InsertTagAssetOperationCompleted;
		private System.Threading.SendOrPostCallback DeleteTagAssetOperationCompleted;
		private System.Threading.SendOrPostCallback UpdateTagAssetOperationCompleted;
		private System.Threading.SendOrPostCallback GetTagByIDOperationCompleted;
		private System.Threading.SendOrPostCallback GetTagByTagNumberOperationCompleted;
		private System.Threading.SendOrPostCallback GetTagByNameOperationCompleted;
		private System.Threading.SendOrPostCallback GetTagBySrcAddressOperationCompleted;
		private System.Threading.SendOrPostCallback GetAllTagsOperationCompleted;
		private System.Threading.SendOrPostCallback GetAllRegTagsOperationCompleted;
		private System.Threading.SendOrPostCallback GetAllUnregTagsOperationCompleted;
		private System.Threading.SendOrPostCallback InsertTagOperationCompleted;
		private System.Threading.SendOrPostCallback DeleteTagOperationCompleted;
		private System.Threading.SendOrPostCallback UpdateTagOperationCompleted;
		private System.Threading.SendOrPostCallback GetTagTypeByDescOperationCompleted;
		private System.Threading.SendOrPostCallback GetTagTypeByIDOperationCompleted;
		private System.Threading.SendOrPostCallback GetAllTagTypesOperationCompleted;
		private System.Threading.SendOrPostCallback InsertTagTypeOperationCompleted;
		private System.Threading.SendOrPostCallback DeleteTagTypeOperationCompleted;
		private System.Threading.SendOrPostCallback UpdateTagTypeOperationCompleted;
		private System.Threading.SendOrPostCallback GetUserIDsByAssetIDOperationCompleted;
		private System.Threading.SendOrPostCallback GetAssetsByUserIDOperationCompleted;
		private System.Threading.SendOrPostCallback UserAssetExistsOperationCompleted;
		private System.Threading.SendOrPostCallback InsertUserAssetOperationCompleted;
		private System.Threading.SendOrPostCallback DeleteUserAssetOperationCompleted;
		private System.Threading.SendOrPostCallback UpdateUserAssetOperationCompleted;
		private System.Threading.SendOrPostCallback GetZoneByNameOperationCompleted;
		private System.Threading.SendOrPostCallback GetZoneByIDOperationCompleted;
		private System.Threading.SendOrPostCallback ZoneExistsOperationCompleted;
		private System.Threading.SendOrPostCallback GetAllZonesOperationCompleted;
		private System.Threading.SendOrPostCallback GetAllZonesOrderByIDOperationCompleted;
		private System.Threading.SendOrPostCallback InsertZoneOperationCompleted;
		private System.Threading.SendOrPostCallback DeleteZoneOperationCompleted;
		private System.Threading.SendOrPostCallback UpdateZoneOperationCompleted;
		private System.Threading.SendOrPostCallback GetTerminalIDsByZoneIDOperationCompleted;
		private System.Threading.SendOrPostCallback GetZonesByTerminalIDOperationCompleted;
		private System.Threading.SendOrPostCallback TerminalZoneExistsOperationCompleted;
		private System.Threading.SendOrPostCallback InsertTerminalZoneOperationCompleted;
		private System.Threading.SendOrPostCallback DeleteTerminalZoneOperationCompleted;
		private System.Threading.SendOrPostCallback UpdateTerminalZoneOperationCompleted;
		private bool useDefaultCredentialsSetExplicitly;
		public RFIDService() {
			this.Url = global::ObraTra.Properties.Settings.Default.ObraTra_RFIDService_RFIDService;
			if ((this.IsLocalFileSystemWebService(this.Url) == true)) {
				this.UseDefaultCredentials = true;
				this.useDefaultCredentialsSetExplicitly = false;
			}
			else {
				this.useDefaultCredentialsSetExplicitly = true;
			}
		}
		public new string Url {
			get {
				return base.Url;
			}
			set {
				if ((((this.IsLocalFileSystemWebService(base.Url) == true) 
							&& (this.useDefaultCredentialsSetExplicitly == false)) 
							&& (this.IsLocalFileSystemWebService(value) == false))) {
					base.UseDefaultCredentials = false;
				}
				base.Url = value;
			}
		}
		public new bool UseDefaultCredentials {
			get {
				return base.UseDefaultCredentials;
			}
			set {
				base.UseDefaultCredentials = value;
				this.useDefaultCredentialsSetExplicitly = true;
			}
		}
		public event ProcessPayloadCompletedEventHandler ProcessPayloadCompleted;
		public event IsUserLoggedInCompletedEventHandler IsUserLoggedInCompleted;
		public event FlushDBConnectionCompletedEventHandler FlushDBConnectionCompleted;
		public event GetAccessPointByMacAddrCompletedEventHandler GetAccessPointByMacAddrCompleted;
		public event GetRegAccessPointByMacAddrCompletedEventHandler GetRegAccessPointByMacAddrCompleted;
		public event GetUnregAccessPointByMacAddrCompletedEventHandler GetUnregAccessPointByMacAddrCompleted;
		public event GetAccessPointByIPAddrCompletedEventHandler GetAccessPointByIPAddrCompleted;
		public event GetAccessPointByNameCompletedEventHandler GetAccessPointByNameCompleted;
		public event GetAllRegAccessPointsCompletedEventHandler GetAllRegAccessPointsCompleted;
		public event GetAllUnregAccessPointsCompletedEventHandler GetAllUnregAccessPointsCompleted;
		public event InsertAccessPointCompletedEventHandler InsertAccessPointCompleted;
		public event DeleteAccessPointCompletedEventHandler DeleteAccessPointCompleted;
		public event UpdateAccessPointCompletedEventHandler UpdateAccessPointCompleted;
		public event RegisterAccessPointCompletedEventHandler RegisterAccessPointCompleted;
		public event GetAlertByIDCompletedEventHandler GetAlertByIDCompleted;
	}
}
