/*
 * Exposes a file's content as a stream together with its file metadata.
 */
using System.IO;

namespace PelteRia.Utility.Base.FileHandling
{
	public interface IFileContent
    {
        Stream Content { get; }

        FileInfo ContentInfo { get; }
    }
}
