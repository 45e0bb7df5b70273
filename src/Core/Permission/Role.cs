namespace Service.Core.Permission
{
    /// <summary>
    /// Roles an action may require. Any lets in every valid login.
    /// </summary>
    public enum Role
    {
        Any
    }
}
