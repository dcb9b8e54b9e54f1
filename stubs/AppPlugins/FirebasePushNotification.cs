/*
 * Stand-in for Plugin.FirebasePushNotification: there is no push service here; the host raises a
 * received notification through RaiseNotificationReceived.
 */
using System;
using System.Collections.Generic;

namespace Plugin.FirebasePushNotification.Abstractions
{
    public class FirebasePushNotificationDataEventArgs : EventArgs
    {
        public FirebasePushNotificationDataEventArgs(IDictionary<string, object> data)
        {
            Data = data;
        }

        public IDictionary<string, object> Data { get; }
    }

    public delegate void FirebasePushNotificationDataEventHandler(object source, FirebasePushNotificationDataEventArgs e);

    /// <summary>
    /// This stub's interface has only the received event, while the plugin's interface also offers
    /// others, such as token refresh and notification opened.
    /// </summary>
    public interface IFirebasePushNotification
    {
        event FirebasePushNotificationDataEventHandler OnNotificationReceived;
    }
}

namespace Plugin.FirebasePushNotification
{
    using Plugin.FirebasePushNotification.Abstractions;

    public class FirebasePushNotificationManager : IFirebasePushNotification
    {
        public event FirebasePushNotificationDataEventHandler OnNotificationReceived;

        public void RaiseNotificationReceived(IDictionary<string, object> data) =>
            OnNotificationReceived?.Invoke(this, new FirebasePushNotificationDataEventArgs(data));
    }

    public static class CrossFirebasePushNotification
    {
        public static IFirebasePushNotification Current { get; set; } = new FirebasePushNotificationManager();
    }
}
