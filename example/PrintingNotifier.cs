using System;
using Veltelio.Postprocessor.Dom.Fundamental;

namespace Veltelio.Postprocessor.Dom.Example
{
    /// <summary>
    /// Notification manager that prints each notification it receives.
    /// </summary>
    internal class PrintingNotifier : INotifierInteractive
    {
        public void Notify(INotification a_notification)
        {
            Console.WriteLine("notification: {0} {1} {2}", a_notification.Context, a_notification.Action, string.Join(", ", a_notification.Arguments));
        }
    }
}
