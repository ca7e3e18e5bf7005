/*
 * Subscribes to the token and message events of Firebase Messaging at Start, then logs the
 * registration token and the sender and ID of each incoming message.
 */
using Firebase.Messaging;
using UnityEngine;

public class cloudmessaging_script : MonoBehaviour
{
    // Start is called before the first frame update
    public void Start()
    {
        // These events are static, so each time Start runs on an instance it adds another
        // subscription.
        FirebaseMessaging.TokenReceived += OnTokenReceived;
        FirebaseMessaging.MessageReceived += OnMessageReceived;
    }

    public void OnTokenReceived(object sender, TokenReceivedEventArgs token)
    {
        UnityEngine.Debug.Log("Received Registration Token: " + token.Token);
    }

    public void OnMessageReceived(object sender, MessageReceivedEventArgs e)
    {
        UnityEngine.Debug.Log("Received a new message from: " + e.Message.From);
        UnityEngine.Debug.Log("Message ID: " + e.Message.MessageId);
    }
    // Update is called once per frame
    void Update()
    {

    }
}
