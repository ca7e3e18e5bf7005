// Stand-in for Firebase Cloud Messaging (Firebase.Messaging, with Firebase.Database): a handler
// added to TokenReceived gets this device's registration token; the host delivers messages.
using System;

namespace Firebase.Messaging
{
    public class FirebaseMessage
    {
        public string From { get; set; }
        public string MessageId { get; set; }
    }

    public class TokenReceivedEventArgs : EventArgs
    {
        public string Token { get; }
        public TokenReceivedEventArgs(string token) { Token = token; }
    }

    public class MessageReceivedEventArgs : EventArgs
    {
        public FirebaseMessage Message { get; }
        public MessageReceivedEventArgs(FirebaseMessage message) { Message = message; }
    }

    public static class FirebaseMessaging
    {
        static readonly string token = Guid.NewGuid().ToString("N");

        // The token is already there, so each handler gets it as it is added; none is kept.
        public static event EventHandler<TokenReceivedEventArgs> TokenReceived
        {
            add => value(null, new TokenReceivedEventArgs(token));
            remove { }
        }

        public static event EventHandler<MessageReceivedEventArgs> MessageReceived;

        /// <summary>Host-facing: a message arrives for this device.</summary>
        public static void Deliver(FirebaseMessage message) => MessageReceived?.Invoke(null, new MessageReceivedEventArgs(message));

        public static void Reset() => MessageReceived = null;
    }
}

namespace Firebase.Database
{
    // Imported by the scripts; nothing of it is called.
    public class FirebaseDatabase { }
}
