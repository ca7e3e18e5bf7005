// Stand-in for the OneSignal push service and its SDK (with OneSignalPush.MiniJSON): the device
// gets a user id at EndInit, grants permission when asked, and a posted notification answers from
// what it holds; one that includes this device's own id arrives at the received handler.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

public class OneSignal
{
    public delegate void NotificationOpened(OSNotificationOpenedResult result);
    public delegate void NotificationReceived(OSNotification notification);
    public delegate void PermissionObservable(OSPermissionStateChanges stateChanges);
    public delegate void OnPostNotificationSuccess(Dictionary<string, object> response);
    public delegate void OnPostNotificationFailure(Dictionary<string, object> response);

    public enum OSInFocusDisplayOption { None, InAppAlert, Notification }

    public static OSInFocusDisplayOption inFocusDisplayType;
    public static event PermissionObservable permissionObserver;

    static string userId;
    static bool subscriptionSetting = true, hasPrompted;
    static OSNotificationPermission permission;
    static NotificationReceived received;

    public class UnityBuilder
    {
        internal NotificationReceived received;
        internal Dictionary<string, bool> settings = new Dictionary<string, bool>();
        /// <summary>
        /// The handler is dropped in this stub, so opening a notification never reaches the
        /// scripts, whereas the OneSignal SDK calls it when the user opens one.
        /// </summary>
        public UnityBuilder HandleNotificationOpened(NotificationOpened handler) => this;
        public UnityBuilder HandleNotificationReceived(NotificationReceived handler) { received = handler; return this; }
        public UnityBuilder Settings(Dictionary<string, bool> settings) { this.settings = settings; return this; }
        public void EndInit() => Init(this);
    }

    /// <summary>
    /// The app id is ignored in this stub; the SDK initialises against that app.
    /// </summary>
    public static UnityBuilder StartInit(string appId) => new UnityBuilder();

    static void Init(UnityBuilder builder)
    {
        received = builder.received;
        userId = Environment.GetEnvironmentVariable("ONESIGNAL_USER_ID");
        if (string.IsNullOrEmpty(userId))
        {
            var file = Path.Combine(Application.persistentDataPath, "onesignal-user-id");
            if (!File.Exists(file))
            {
                Directory.CreateDirectory(Application.persistentDataPath);
                File.WriteAllText(file, Guid.NewGuid().ToString());
            }
            userId = File.ReadAllText(file);
        }
        if (builder.settings.TryGetValue("kOSSettingsAutoPrompt", out var ask) && ask && permission == OSNotificationPermission.NotDetermined)
        {
            var before = Permission();
            permission = OSNotificationPermission.Authorized;
            hasPrompted = true;
            permissionObserver?.Invoke(new OSPermissionStateChanges { from = before, to = Permission() });
        }
    }

    static OSPermissionState Permission() => new OSPermissionState { status = permission, hasPrompted = hasPrompted };

    public static void SetSubscription(bool enable) => subscriptionSetting = enable;

    public static OSPermissionSubscriptionState GetPermissionSubscriptionState() => new OSPermissionSubscriptionState
    {
        permissionStatus = Permission(),
        subscriptionStatus = new OSSubscriptionState
        {
            userId = userId,
            pushToken = userId == null ? null : "push-token-" + userId,
            userSubscriptionSetting = subscriptionSetting,
            subscribed = permission == OSNotificationPermission.Authorized && subscriptionSetting && userId != null,
        },
    };

    /// <summary>
    /// Empty in this stub; the SDK removes the app's notifications from the device.
    /// </summary>
    public static void ClearOneSignalNotifications() { }

    /// <summary>
    /// Answers at once and only from the call's own data, with no request to the OneSignal service
    /// as the SDK makes.
    /// </summary>
    public static void PostNotification(Dictionary<string, object> data, OnPostNotificationSuccess onSuccess, OnPostNotificationFailure onFailure)
    {
        var ids = (data.TryGetValue("include_player_ids", out var i) ? i as IEnumerable<string> : null)?.Where(id => !string.IsNullOrEmpty(id)).ToList();
        var contents = data.TryGetValue("contents", out var c) ? c as IDictionary<string, string> : null;
        var errors = new List<string>();
        if (ids == null || ids.Count == 0) errors.Add("include_player_ids has no player id");
        if (contents == null || contents.Count == 0) errors.Add("contents are missing");
        if (errors.Count > 0) { onFailure?.Invoke(new Dictionary<string, object> { ["errors"] = errors }); return; }
        onSuccess?.Invoke(new Dictionary<string, object> { ["id"] = Guid.NewGuid().ToString(), ["recipients"] = ids.Count });
        if (userId != null && ids.Contains(userId) && contents.TryGetValue("en", out var body))
            received?.Invoke(new OSNotification { payload = new OSNotificationPayload { body = body } });
    }

    /// <summary>Host-facing: a new device, not yet started.</summary>
    public static void Reset()
    {
        userId = null;
        subscriptionSetting = true;
        hasPrompted = false;
        permission = OSNotificationPermission.NotDetermined;
        received = null;
        permissionObserver = null;
    }
}

public enum OSNotificationPermission { NotDetermined, Denied, Authorized }

public class OSPermissionState
{
    public OSNotificationPermission status;
    public bool hasPrompted;
}

public class OSSubscriptionState
{
    public string userId, pushToken;
    public bool userSubscriptionSetting, subscribed;
}

public class OSPermissionSubscriptionState
{
    public OSPermissionState permissionStatus;
    public OSSubscriptionState subscriptionStatus;
}

public class OSPermissionStateChanges
{
    public OSPermissionState from, to;
}

public class OSNotificationPayload
{
    public string body;
    public override string ToString() => body;
}

public class OSNotification
{
    public OSNotificationPayload payload;
}

public class OSNotificationOpenedResult
{
    public OSNotification notification;
}

namespace OneSignalPush.MiniJSON
{
    public static class Json
    {
        public static string Serialize(object obj) => System.Text.Json.JsonSerializer.Serialize(obj);
    }
}
