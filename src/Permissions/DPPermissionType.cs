namespace DRATEREX.Permissions { 
    /// <summary>
    /// The DPPermissionType is valid on IOS &amp; Android only, 
    /// define all permission type we want to get.
    /// 
    /// Please refer the following link for the value in IOS
    /// https://developer.apple.com/documentation/avfoundation/avmediatype
    /// 
    /// Please refer the following link for the value in Android
    /// https://developer.android.com/reference/android/Manifest.permission
    /// </summary>
    public static class DPPermissionType
    {
        /// for Android
        public const string Camera = "CAMERA";
        /// for Android
        public const string Microphone = "RECORD_AUDIO";
        /// for IOS
        public const string IOSPhotoLibrary = "PhotoLibrary";
        /// for IOS
        public const string IOSNotification = "Notification";
        /// for Android
        public const string AndroidWriteExternalStorage = "WRITE_EXTERNAL_STORAGE";
    }
}
