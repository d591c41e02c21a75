/*
 * Common base for cldata files and folders. Subclasses supply IsFolder and the output-file
 * operations, and each object carries an Index that CompareTo orders by, so comparing against a
 * non-domCldataFileObject throws InvalidCastException.
 */
using System;

namespace Veltelio.Postprocessor.Dom.Session
{
    public abstract class domCldataFileObject : domFileBase<domCldataFileList>, IComparable
    {
        public abstract void AddOutputFile(domOutputFileBase a_file);
        public abstract void RemoveOutputFile(string a_id);
        public abstract bool ContainsOutputFile(string a_id);

        public abstract bool IsFolder { get; }

        internal domCldataFileObject(string a_sId, int a_index) : base(a_sId)
        {
            Index = a_index;
        }

        public int Index { get; set; }

        /// <summary>
        /// Orders cldata objects by Index.
        /// </summary>
        public int CompareTo(object a_obj)
        {
            return Index.CompareTo(((domCldataFileObject)a_obj).Index);
        }
    }
}
