namespace DRATEREX.Permissions{
    /// define all status type
    public enum DPPermissionStatus
    {
        /// <summary>
        /// Values are implicit from 0, so reordering changes the number behind each status.
        /// </summary>
        Authorized, 
        Denied, 
        NotDetermined,
        Restricted,
        Provisional
    }
}
