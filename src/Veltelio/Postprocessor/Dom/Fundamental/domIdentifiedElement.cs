namespace Veltelio.Postprocessor.Dom.Fundamental
{
    /// <summary>
    /// DOM object with an Id.
    /// </summary>
    public abstract class domIdentifiedElement<P, V> : domElement<P, V>, IIdentified where P : class
    {
        protected string m_Id;

        public domIdentifiedElement(string a_sId)
        {
            m_Id = a_sId;
        }

        /// <summary>
        /// Gets/sets the Id; the list that holds this element keys it by the new one, unless another element holds that.
        /// </summary>
        public string Id
        {
            get { return m_Id; }
            set
            {
                // The old Id is kept so the parent list can find the entry that is still filed
                // under it.
                string lOldId = m_Id;
                m_Id = value;
                // Without a parent list, only the field changes.
                IIdentifiedList lList = Parent as IIdentifiedList;
                if (lList != null)
                {
                    lList.ChangeId(lOldId, this);
                }
            }
        }
    }
}
