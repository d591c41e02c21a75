using System;

namespace Veltelio.Postprocessor.Dom.Fundamental
{
    /// <summary>
    /// Base of every DOM object: P is the type of its parent, V the visitor it accepts.
    /// </summary>
    public abstract class domElement<P, V> : IChild, INotifier, ICloneable where P : class
    {
        private P m_parent;

        public P Parent
        {
            get { return m_parent; }
            set { m_parent = value; }
        }

        object IChild.Parent
        {
            get { return m_parent; }
            set { m_parent = (P)value; }
        }

        public abstract void Accept(V a_visitor);

        public abstract eContext Context { get; }

        public abstract object Clone();

        #region INotifier Members

        /// <summary>
        /// Sends the notification up the Parent chain.
        /// </summary>
        public virtual void Notify(INotification a_notification)
        {
            domNotifier.NotifyAddressee(m_parent as INotifier, a_notification);
        }

        #endregion

        protected INotification CreateNotification(eAction a_action, params object[] a_arguments)
        {
            return domNotifier.CreateNotification(Context, a_action, a_arguments);
        }
    }
}
