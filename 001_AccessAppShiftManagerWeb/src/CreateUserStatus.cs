namespace AccessApp_ShiftManager.Web
{
    /// <summary>
    /// The outcome of UserRegistrationService.CreateUser, one value per ASP.NET membership create
    /// status that the service converts, Failure for any other.
    /// </summary>
    public enum CreateUserStatus
    {
        Success,
        InvalidUserName,
        InvalidPassword,
        InvalidQuestion,
        InvalidAnswer,
        InvalidEmail,
        DuplicateUserName,
        DuplicateEmail,
        Failure
    }
}
