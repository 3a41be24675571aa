using System;
namespace DRATEREX.Permissions.Core {
    /// <summary>
    /// Permission names are the DPPermissionType strings, and Android and iOS use different
    /// constants, so callers pick the one for the running platform. RequestPermission returns
    /// nothing; its outcome arrives through OnAuthorized or OnDenied with the permission string.
    /// </summary>
    public interface IDPPermissionHelper
    {
        /// <summary>
        /// it will trigger when receive the delegate 
        /// that authorized or allowed
        /// </summary>
        event Action<string> OnAuthorized;
        
        /// <summary>
        /// it will trigger when receive the delegate 
        /// that denied or restricted
        /// </summary>
        event Action<string> OnDenied;

        /// <summary>
        /// if the permissions was denied, we can call this
        /// method to show the app's setting page on mobile 
        /// device, then user can turn the permission on by manually
        ///
        /// NOTE! iOS 14 at least.
        /// </summary>
        void ShowAppSettings();

        /// <summary>
        /// to check whether current permission is authorized?
        /// </summary>
        bool HasPermission(string permission);

        /// <summary>
        /// to request the permission
        /// </summary>
        void RequestPermission(string permission);

        /// <summary>
        /// check whether the method 'RequestPermission' can work?
        /// i.e. IOS 14 only ask once, so it cannot request again
        /// </summary>
        bool CanRequestPermission(string permission);
    }
}
