/*
 * Exposes a file's existence flag and full path as properties that only this class can set,
 * through private setters.
 */
namespace LegacySystem.IO
{
	public class FileInfo
	{
		private bool _exists;
		private string _fullName;

		public bool Exists { get { return _exists; } private set { _exists = value; } }
		public string FullName { get { return _fullName; } private set { _fullName = value; } }
	}
}
