/*
 * Sets up OneSignal push notifications and exposes the device's OneSignal user id. Start registers
 * the permission observer, initializes with the received and opened handlers and two settings,
 * shows in-focus notifications as in-app alerts, clears notifications and logs the subscription
 * state. getuserID queries that state each time and caches the id in the static userID;
 * NetworkManager sends it as userid when it polls for notifications.
 */
using UnityEngine;
using System.Collections.Generic;

public class onesignalmanager : MonoBehaviour {
    public static string userID;

    static OneSignal.NotificationOpened ds;

    // Use this for initialization
    void Start () {

         
        Debug.Log("start onesignal manager");
        OneSignal.permissionObserver += OneSignal_permissionObserver;
        // Auto-prompt asks for notification permission during init; the in-app launch URL setting
        // opens notification links inside the app.
        OneSignal.StartInit("YOUR_ONESIGNAL_APP_ID")
          .HandleNotificationOpened(HandleNotificationOpened)
          .HandleNotificationReceived(HandleNotificationReceived)
          .Settings(new Dictionary<string, bool>() {
         {"kOSSettingsAutoPrompt", true},
         {"kOSSettingsInAppLaunchURL", true}}
             )
            .EndInit();


        OneSignal.inFocusDisplayType = OneSignal.OSInFocusDisplayOption.InAppAlert;


  
      
      
            // Removes this app's notifications that are already showing, on every start.
            OneSignal.ClearOneSignalNotifications();

        OSPermissionSubscriptionState status = OneSignal.GetPermissionSubscriptionState();
        
        Debug.Log("status: " + status.permissionStatus.status);
        Debug.Log("userid: " + status.subscriptionStatus.userId);
        Debug.Log("subscribed: " + status.subscriptionStatus.subscribed);
        Debug.Log("userSubscriptionSetting: " + status.subscriptionStatus.userSubscriptionSetting);
        Debug.Log("pushToken: " + status.subscriptionStatus.pushToken);
        Debug.Log("subscribed: " + status.subscriptionStatus.subscribed);
        Debug.Log("hasPrompted: " + status.permissionStatus.hasPrompted);
		
    }

    /// <summary>
    /// Reads the subscription state on every call instead of returning the cached static, so the id
    /// reflects the latest registration.
    /// </summary>
    public static string getuserID()
    {
        OSPermissionSubscriptionState status = OneSignal.GetPermissionSubscriptionState();
        userID = status.subscriptionStatus.userId;
        return userID;
    }
 
    /// <summary>
    /// Logs the body of a received notification; registered with the init builder in Start.
    /// </summary>
    static void HandleNotificationReceived(OSNotification notification)
    {
        OSNotificationPayload payload = notification.payload;
        string message = payload.body;
        MonoBehaviour.print("GameControllerExample:HandleNotificationReceived: " + message);

        Debug.Log("Notification payload: " + notification.payload);
        Debug.Log("Notification received with text: " + message);
    }

    static void HandleNotificationOpened(OSNotificationOpenedResult result)
    {
    }



    /// <summary>
    /// Logs a thanks or refusal message only for a change out of NotDetermined; the new status is
    /// logged for every change.
    /// </summary>
    private void OneSignal_permissionObserver(OSPermissionStateChanges stateChanges) {
    if (stateChanges.from.status == OSNotificationPermission.NotDetermined) {
        if (stateChanges.to.status == OSNotificationPermission.Authorized) {
            Debug.Log("Thanks for accepting notifications!");
        }
        else if (stateChanges.to.status == OSNotificationPermission.Denied) {
            Debug.Log("Notifications not accepted. You can turn them on later under your device settings.");
        }
    }
        Debug.Log("stateChanges.to.status: " + stateChanges.to.status);

}


}
