/*
 * Exposes the files an object holds, each as an IFileInfo.
 */
using System.Collections.Generic;

namespace Veltelio.Postprocessor.Dom.Fundamental
{
    public interface IFileList
    {
        IEnumerable<IFileInfo> Files { get; }
    }
}
