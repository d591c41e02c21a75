/*
 * Exposes the file behind a DOM object and its kind.
 */
using System.IO;

namespace Veltelio.Postprocessor.Dom.Fundamental
{
    public interface IFileInfo
    {
        FileInfo File { get; }

        eFileType FileType { get; }
    }
}
