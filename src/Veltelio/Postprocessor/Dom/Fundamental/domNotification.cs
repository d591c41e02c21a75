/*
 * Notification whose context, action and arguments are set once, by the internal constructor that
 * domNotifier.CreateNotification calls.
 */
namespace Veltelio.Postprocessor.Dom.Fundamental
{
    /// <summary>
    /// Notification made by domNotifier.
    /// </summary>
    public class domNotification : INotification
    {
        internal domNotification(eContext a_context, eAction a_action, object[] a_arguments)
        {
            Context = a_context;
            Action = a_action;
            // Null becomes an empty array, so receivers can read Arguments without a null check.
            Arguments = a_arguments ?? new object[0];
        }

        #region INotification Members

        public eContext Context { get; private set; }

        public eAction Action { get; private set; }

        public object[] Arguments { get; private set; }

        #endregion
    }
}
