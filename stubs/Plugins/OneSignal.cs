// Stand-in for the OneSignal push-notification plug-in (not its maker's code): remembers the init calls, sends nothing.
using System;

namespace EasyMobile
{
    public class OSNotificationOpenedResult
    {
    }

    public static class OneSignal
    {
        public static string AppId { get; private set; }
        public static string ProjectNumber { get; private set; }
        public static Action<OSNotificationOpenedResult> NotificationOpened { get; private set; }
        public static bool Initialized { get; private set; }

        public static Builder StartInit(string appId, string googleProjectNumber)
        {
            AppId = appId;
            ProjectNumber = googleProjectNumber;
            NotificationOpened = null;
            Initialized = false;
            return new Builder();
        }

        public class Builder
        {
            public Builder HandleNotificationOpened(Action<OSNotificationOpenedResult> handler)
            {
                NotificationOpened = handler;
                return this;
            }

            /// <summary>
            /// Only sets Initialized in this stub, whereas OneSignal's EndInit actually starts the
            /// SDK.
            /// </summary>
            public void EndInit()
            {
                Initialized = true;
            }
        }
    }
}
