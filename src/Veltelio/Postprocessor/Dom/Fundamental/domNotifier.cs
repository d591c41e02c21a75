namespace Veltelio.Postprocessor.Dom.Fundamental
{
    /// <summary>
    /// Makes notifications and hands them to their addressee.
    /// </summary>
    public static class domNotifier
    {
        public static INotification CreateNotification(eContext a_context, eAction a_action, object[] a_arguments)
        {
            return new domNotification(a_context, a_action, a_arguments);
        }

        /// <summary>
        /// Passes the notification on; an element without an addressee keeps it.
        /// </summary>
        public static void NotifyAddressee(INotifier a_addressee, INotification a_notification)
        {
            if (a_addressee != null)
            {
                a_addressee.Notify(a_notification);
            }
        }
    }
}
