/*
 * Base for session file lists: it turns off strict id checking and keys the sorted storage with
 * domComparerCaseInsensitive built on the invariant culture, so key order does not depend on the
 * current culture.
 */
using System.Globalization;
using System.Collections.Generic;
using Veltelio.Postprocessor.Dom.Fundamental;

namespace Veltelio.Postprocessor.Dom.Session
{
	public abstract class domFileListBase<C, P> : domIdentifiedElementList<C, P, ISessionVisitor> where C : IIdentified, IChild, IFileInfo where P : class
	{
        #region Constructors

        public domFileListBase() { m_bStrictIdCheck = false; }

        #endregion Constructors

        protected override void CreateDictionary()
        {
            m_sortedList = new SortedList<string, C>(new domComparerCaseInsensitive(CultureInfo.InvariantCulture));
        }
    }
}
