/*
 * Holds APP_ID, a fixed application identifier in GUID form.
 */
namespace AccessManager_SL_Apps.Web.Services

{
    public static class GlobalSettings
    {
        public const string APP_ID = "{11330524-15A9-4A3A-BCF3-C382F6A2BC62}";
    }
}
