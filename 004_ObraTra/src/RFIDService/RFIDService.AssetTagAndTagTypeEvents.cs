namespace ObraTra.RFIDService {
    public partial class RFIDService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        /// <remarks/>
        public event AssetExistsCompletedEventHandler AssetExistsCompleted;
        /// <remarks/>
        public event InsertAssetCompletedEventHandler InsertAssetCompleted;
        /// <remarks/>
        public event DeleteAssetCompletedEventHandler DeleteAssetCompleted;
        /// <remarks/>
        public event UpdateAssetCompletedEventHandler UpdateAssetCompleted;
        /// <remarks/>
        public event GetTagsByAssetIDCompletedEventHandler GetTagsByAssetIDCompleted;
        /// <remarks/>
        public event GetAssetsByTagIDCompletedEventHandler GetAssetsByTagIDCompleted;
        /// <remarks/>
        public event TagAssetExistsCompletedEventHandler TagAssetExistsCompleted;
        /// <remarks/>
        public event InsertTagAssetCompletedEventHandler InsertTagAssetCompleted;
        /// <remarks/>
        public event DeleteTagAssetCompletedEventHandler DeleteTagAssetCompleted;
        /// <remarks/>
        public event UpdateTagAssetCompletedEventHandler UpdateTagAssetCompleted;
        /// <remarks/>
        public event GetTagByIDCompletedEventHandler GetTagByIDCompleted;
        /// <remarks/>
        public event GetTagByTagNumberCompletedEventHandler GetTagByTagNumberCompleted;
        /// <remarks/>
        public event GetTagByNameCompletedEventHandler GetTagByNameCompleted;
        /// <remarks/>
        public event GetTagBySrcAddressCompletedEventHandler GetTagBySrcAddressCompleted;
        /// <remarks/>
        public event GetAllTagsCompletedEventHandler GetAllTagsCompleted;
        /// <remarks/>
        public event GetAllRegTagsCompletedEventHandler GetAllRegTagsCompleted;
        /// <remarks/>
        public event GetAllUnregTagsCompletedEventHandler GetAllUnregTagsCompleted;
        /// <remarks/>
        public event InsertTagCompletedEventHandler InsertTagCompleted;
        /// <remarks/>
        public event DeleteTagCompletedEventHandler DeleteTagCompleted;
        /// <remarks/>
        public event UpdateTagCompletedEventHandler UpdateTagCompleted;
        /// <remarks/>
        public event GetTagTypeByDescCompletedEventHandler GetTagTypeByDescCompleted;
        /// <remarks/>
        public event GetTagTypeByIDCompletedEventHandler GetTagTypeByIDCompleted;
        /// <remarks/>
        public event GetAllTagTypesCompletedEventHandler GetAllTagTypesCompleted;
        /// <remarks/>
        public event InsertTagTypeCompletedEventHandler InsertTagTypeCompleted;
        /// <remarks/>
        public event DeleteTagTypeCompletedEventHandler DeleteTagTypeCompleted;
        /// <remarks/>
        public event UpdateTagTypeCompletedEventHandler UpdateTagTypeCompleted;
        /// <remarks/>
        public event GetUserIDsByAssetIDCompletedEventHandler GetUserIDsByAssetIDCompleted;
        /// <remarks/>
        public event GetAssetsByUserIDCompletedEventHandler GetAssetsByUserIDCompleted;
    }
}
