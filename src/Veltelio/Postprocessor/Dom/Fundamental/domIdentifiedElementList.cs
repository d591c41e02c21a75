using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Veltelio.Postprocessor.Dom.Fundamental
{
    /// <summary>
    /// DOM list of identified elements, keyed by their Id.
    /// </summary>
    public abstract class domIdentifiedElementList<C, P, V> : domElement<P, V>, IDictionary<string, C>, IIdentifiedList
        where C : IIdentified, IChild where P : class
    {
        #region Fields

        /// <summary>
        /// Keyed by each element's Id, so keys are unique and enumeration follows key order.
        /// </summary>
        protected IDictionary<string, C> m_sortedList;

        /// <summary>
        /// True: adding an Id that is listed already throws; false: that element is not added.
        /// </summary>
        protected bool m_bStrictIdCheck = true;

        /// <summary>
        /// Hooks run before an element is added; any of them may refuse it.
        /// </summary>
        protected Func<C, bool> m_preAdd;

        /// <summary>
        /// Hooks run after an element is removed.
        /// </summary>
        protected Action<C> m_postRemove;

        #endregion Fields

        #region Constructors

        protected domIdentifiedElementList()
        {
            // Both steps are virtual and run from the base constructor, so an override must not
            // rely on fields that a subclass constructor sets.
            CreateDictionary();
            AssignActions();
        }

        #endregion Constructors

        protected virtual void CreateDictionary()
        {
            m_sortedList = new SortedList<string, C>();
        }

        protected virtual void AssignActions()
        {
            // Detaching a removed element stops its later Id changes from re-keying this list.
            m_postRemove += a_element => a_element.Parent = null;
        }

        #region Methods

        /// <summary>
        /// Adds the element under its Id, when every preAdd hook agrees; it becomes the element's Parent.
        /// </summary>
        public void Add(C a_element)
        {
            // Each hook is called on its own, because calling the multicast delegate directly
            // would return only the last hook's result; Any stops at the first refusal.
            if (m_preAdd != null && m_preAdd.GetInvocationList().Cast<Func<C, bool>>().Any(o => !o(a_element)))
            {
                return;
            }
            // A listed Id either throws or leaves the list unchanged, depending on
            // m_bStrictIdCheck.
            if (m_sortedList.ContainsKey(a_element.Id))
            {
                RefuseListedId(a_element.Id);
                return;
            }
            m_sortedList.Add(a_element.Id, a_element);
            a_element.Parent = this;
        }

        public bool Remove(string a_key)
        {
            C lElement;
            if (!m_sortedList.TryGetValue(a_key, out lElement))
            {
                return false;
            }
            // The element is out of the list before the postRemove hooks see it.
            m_sortedList.Remove(a_key);
            if (m_postRemove != null)
            {
                m_postRemove(lElement);
            }
            return true;
        }

        public void Clear()
        {
            // The keys are copied first because Remove changes the key collection while it is
            // being walked.
            foreach (string lKey in m_sortedList.Keys.ToList())
            {
                Remove(lKey);
            }
        }

        /// <summary>
        /// Called from the Id setter, so a_element.Id already holds the new Id and a_oldId the one
        /// it is filed under.
        /// </summary>
        void IIdentifiedList.ChangeId(string a_oldId, IIdentified a_element)
        {
            C lElement, lOther;
            if (m_sortedList.TryGetValue(a_element.Id, out lOther) && !ReferenceEquals(lOther, a_element))
            {
                RefuseListedId(a_element.Id);
                return;
            }
            // The entry is moved only if the old key still maps to this very element; a null old
            // Id has nothing to move.
            if (a_oldId != null && m_sortedList.TryGetValue(a_oldId, out lElement) && ReferenceEquals(lElement, a_element))
            {
                m_sortedList.Remove(a_oldId);
                // This writes to the dictionary directly, so the preAdd hooks do not run and
                // Parent is not reset.
                m_sortedList[a_element.Id] = lElement;
            }
        }

        /// <summary>
        /// Throws for an Id that another element holds when the Id check is strict; otherwise the caller leaves the list as it is.
        /// </summary>
        private void RefuseListedId(string a_id)
        {
            if (m_bStrictIdCheck)
            {
                throw new ArgumentException("An element with the Id " + a_id + " is listed already.");
            }
        }

        #endregion Methods

        #region IDictionary Members

        public C this[string a_key]
        {
            get { return m_sortedList[a_key]; }
            // The key is ignored on insert: assigning an element with Id "b" to list["a"] removes
            // "a" and files the element under "b".
            set { Remove(a_key); Add(value); }
        }

        public ICollection<string> Keys { get { return m_sortedList.Keys; } }

        public ICollection<C> Values { get { return m_sortedList.Values; } }

        public int Count { get { return m_sortedList.Count; } }

        public bool IsReadOnly { get { return false; } }

        /// <summary>
        /// a_key is ignored; the element is filed under its own Id.
        /// </summary>
        public void Add(string a_key, C a_value) { Add(a_value); }

        public void Add(KeyValuePair<string, C> a_item) { Add(a_item.Value); }

        public bool Contains(KeyValuePair<string, C> a_item) { return m_sortedList.Contains(a_item); }

        public bool ContainsKey(string a_key) { return m_sortedList.ContainsKey(a_key); }

        public void CopyTo(KeyValuePair<string, C>[] a_array, int a_index) { m_sortedList.CopyTo(a_array, a_index); }

        /// <summary>
        /// Removes only when both the key and the element match the listed pair.
        /// </summary>
        public bool Remove(KeyValuePair<string, C> a_item) { return Contains(a_item) && Remove(a_item.Key); }

        public bool TryGetValue(string a_key, out C a_value) { return m_sortedList.TryGetValue(a_key, out a_value); }

        public IEnumerator<KeyValuePair<string, C>> GetEnumerator() { return m_sortedList.GetEnumerator(); }

        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }

        #endregion
    }
}
