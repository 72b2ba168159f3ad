using System;
using System.Collections;
using AccessManagerCore;
using ObraTra.Account;

namespace ObraTra.BelsaNixAccessManager
{
    /// <summary>
    /// The import page's half of UserImportClass (004 only): a user read from an import file, with
    /// the columns mapped onto a UserImportMapObject, is added or updated through UserClass, which
    /// checks it and queues it for the terminals.
    /// </summary>
    public partial class UserImportClass
    {
        /// <summary>
        /// Adds the imported user. The page passes no error object, so a refused user is written
        /// to the import log (ImportError) the page shows.
        /// </summary>
        public void AddUserImport(UserImportMapObject pObj, string pCardType)
        {
            AccessError error = new AccessError();
            UserMap umap = ToUserMap(pObj, pCardType);
            foreach (object grp in pObj.Groups ?? new ArrayList()) umap.AddGroup(new UserGroupMap(Convert.ToInt32(grp)));
            foreach (object dept in pObj.Departments ?? new ArrayList()) umap.AddDept(new UserDeptMap(Convert.ToInt32(dept)));

            UserSMS_EmailMap sms = new UserSMS_EmailMap();
            sms.UserHp = "";
            sms.UserEmail = "";
            sms.UserMessage = umap.Message;
            UserClass.AddUser(umap, sms, error);

            if (!error.NoErrorStatus)
            {
                ImportError.errormsg = ImportError.errormsg + "[REJECTED] User ID[" + pObj.UserID + "]: " + error.ErrorMessage + '\n';
            }
        }

        /// <summary>
        /// Overwrites the stored user with the imported fields, groups and departments; its photo
        /// and SMS/e-mail settings are kept.
        /// </summary>
        public void UpdateUserImport(UserImportMapObject pObj, AccessError pError, string pCardType)
        {
            UserMap stored = UserClass.GetUserByUserID(pObj.UserID, pError);
            if (stored == null || stored.UserID == null)
            {
                if (pError.NoErrorStatus) pError.SetErrorMessage("User ID [" + pObj.UserID + "] does not exist");
                return;
            }
            UserMap umap = ToUserMap(pObj, pCardType);
            umap.UserPhoto = stored.UserPhoto;

            UserSMS_EmailMap sms = UserClass.GetSMSEmailByUserID(pObj.UserID, pError) ?? new UserSMS_EmailMap();
            if (sms.UserHp == null) sms.UserHp = "";
            UserClass.UpdateUser(umap, pObj.Groups ?? new ArrayList(), pObj.Departments ?? new ArrayList(), sms, pError);
        }

        /// <summary>
        /// The user fields of the import object. A card number gets the card type's prefix letter
        /// unless it already starts with it ("nil" or no type: taken as it is); the card is used
        /// only when there is a card number.
        /// </summary>
        private static UserMap ToUserMap(UserImportMapObject pObj, string pCardType)
        {
            string card = (pObj.CardSN ?? "").Trim();
            if (card.Length > 0 && !string.IsNullOrEmpty(pCardType) && pCardType != "nil" && !card.StartsWith(pCardType))
                card = pCardType + card;

            UserMap umap = new UserMap();
            umap.UserID = pObj.UserID ?? "";
            umap.FirstName = pObj.FirstName ?? "";
            umap.LastName = pObj.LastName ?? "";
            umap.OtherName = pObj.OtherName ?? "";
            umap.Password = pObj.Password ?? "";
            umap.CardSN = card;
            umap.AdminLevel = pObj.AdminLevel;
            umap.FPLevel = pObj.FPLevel;
            umap.FPGroupID = pObj.FPGroupID;
            umap.Message = pObj.Message ?? "";
            umap.ExpiryDate = pObj.ExpiryDate;
            umap.Active = pObj.UserActive;
            umap.AutoMatch = pObj.AutoMactch;
            umap.UseFP = pObj.UseFP;
            umap.UsePass = pObj.UsePassword;
            umap.UseCard = pObj.UseCard && card.Length > 0;
            return umap;
        }
    }
}
