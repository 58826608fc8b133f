// Stand-in for Firebase Cloud Messaging's Unity SDK: a registration token made here, the topics
// kept, and messages delivered by the host through Deliver.
using System;
using System.Collections.Generic;
using System.Text.Json;

namespace Firebase.Messaging
{
    public class TokenReceivedEventArgs : EventArgs
    {
        public string Token { get; internal set; }
    }

    public class FirebaseNotification
    {
        public string Title { get; internal set; }
        public string Body { get; internal set; }
    }

    public class FirebaseMessage
    {
        public string RawData { get; internal set; }
        public IDictionary<string, string> Data { get; internal set; }
        public FirebaseNotification Notification { get; internal set; }
    }

    public class MessageReceivedEventArgs : EventArgs
    {
        public FirebaseMessage Message { get; internal set; }
    }

    public static class FirebaseMessaging
    {
        static readonly string token = Guid.NewGuid().ToString("N");
        public static readonly List<string> topics = new List<string>();

        /// <summary>Each new handler is given the registration token at once.</summary>
        public static event EventHandler<TokenReceivedEventArgs> TokenReceived
        {
            add => value(null, new TokenReceivedEventArgs { Token = token });
            remove { }
        }

        public static event EventHandler<MessageReceivedEventArgs> MessageReceived;

        public static void Subscribe(string topic) => topics.Add(topic);

        public static void Unsubscribe(string topic) => topics.Remove(topic);

        /// <summary>The host's side: a push message arrives, its data also as JSON in RawData.</summary>
        public static void Deliver(string title, string body, IDictionary<string, string> data) =>
            MessageReceived?.Invoke(null, new MessageReceivedEventArgs
            {
                Message = new FirebaseMessage
                {
                    RawData = JsonSerializer.Serialize(data),
                    Data = data,
                    Notification = new FirebaseNotification { Title = title, Body = body }
                }
            });

        internal static void Reset()
        {
            MessageReceived = null;
            topics.Clear();
        }
    }
}
