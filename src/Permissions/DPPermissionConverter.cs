namespace DRATEREX.Permissions
{
    public static class DPPermissionConverter 
    {
        #region Methodos Publicos
        /// <summary>
        /// tomo un estado en formato string devuelto de android, y lo convierte en un enum
        /// Entrada-> "NOT_DETERMINED", "RESTRICTED", "DENIED", "AUTHORIZED"
        /// Salida -> DPPermissionStatus
        /// </summary>
        /// <param name="status"></param>
        /// <returns></returns>
        public static DPPermissionStatus ConvertStringToPermissionStatusEnum(string status)
        {
            // Parsing ignores case and underscores. A null string throws ArgumentNullException, and a name
            // not in DPPermissionStatus throws ArgumentException.
            return (DPPermissionStatus)System.Enum.Parse(typeof(DPPermissionStatus), status.Replace("_", string.Empty), true);
        }
        #endregion
    }
}
