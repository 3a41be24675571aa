/// <summary>
/// This is const values of module `DRATEREX Permissions IOs`.
/// This const values are supposed to be used in editor code.
/// </summary>
public static class DPPermissionEditorConstStrings
{
    public const string HasPermissionKeyPrefix = "HasPermission";
    public const string RequestPermissionKeyPrefix = "RequestPermission";
}
