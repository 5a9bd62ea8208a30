using System.IO;

namespace PelteRia.Utility.Base.FileHandling
{
	/// <summary>
	/// A folder of its own in the temporary folder, created when its path is first asked for.
	/// </summary>
	public class TempFolder
	{
		private string mFolderPath;

		/// <summary>
		/// The path of the folder; the folder exists.
		/// </summary>
		public string FolderPath
		{
			get
			{
				if (mFolderPath == null)
				{
					// The folder is created once, on first read, and later reads return the same
					// path. Nothing in this class deletes it.
					mFolderPath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
					Directory.CreateDirectory(mFolderPath);
				}
				return mFolderPath;
			}
		}
	}
}
