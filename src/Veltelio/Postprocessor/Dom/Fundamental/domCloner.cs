using System;
using System.Collections.Generic;
using System.Linq;

namespace Veltelio.Postprocessor.Dom.Fundamental
{
    public static class domCloner
    {
        /// <summary>
        /// A new list holding a clone of each element, added through the list's own Add;
        /// comparable elements are added in their order.
        /// </summary>
        public static L CloneMapList<L, C>(L a_list) where L : IDictionary<string, C>, new() where C : IIdentified, ICloneable
        {
            L lClone = new L();
            foreach (C lElement in a_list.Values.OrderBy(o => o as IComparable))
            {
                C lCopy = (C)lElement.Clone();
                lClone.Add(lCopy.Id, lCopy);
            }
            return lClone;
        }
    }
}
