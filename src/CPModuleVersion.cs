/*
 * Holds the module and API version strings as compile-time constants.
 */
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
public static class CPModuleVersion
{
    public const string moduleVersion = "1.6.2_22";
    public const string apiVersion = "1";
}
