// Stand-in for DevExpress.Mvvm Messenger / IMessenger (not served): messages delivered by token
// to the actions registered for that token and message type.
using System;
using System.Collections.Generic;
using System.Linq;

namespace DevExpress.Mvvm
{
    public interface IMessenger
    {
        void Register<TMessage>(object recipient, object token, Action<TMessage> action);

        void Send<TMessage>(TMessage message, object token);

        void Unregister(object recipient);

        void Unregister<TMessage>(object recipient, object token);
    }

    public class Messenger : IMessenger
    {
        private class Registration
        {
            public object Recipient;
            public object Token;
            public Type MessageType;
            public Delegate Action;
        }

        private readonly List<Registration> registrations = new List<Registration>();

        public static Messenger Default { get; set; } = new Messenger();

        public void Register<TMessage>(object recipient, object token, Action<TMessage> action)
        {
            lock (registrations)
            {
                registrations.Add(new Registration { Recipient = recipient, Token = token, MessageType = typeof(TMessage), Action = action });
            }
        }

        /// <summary>Registers on the given messenger instead of this one.</summary>
        public void Register<TMessage>(Messenger messenger, object recipient, object token, Action<TMessage> action)
        {
            (messenger ?? this).Register(recipient, token, action);
        }

        /// <summary>Delivers to every action registered with an equal token for this message type or a base of it.</summary>
        public void Send<TMessage>(TMessage message, object token)
        {
            List<Registration> targets;
            lock (registrations)
            {
                targets = registrations.Where(r => Equals(r.Token, token) && r.MessageType.IsAssignableFrom(typeof(TMessage))).ToList();
            }
            foreach (var target in targets)
            {
                target.Action.DynamicInvoke(message);
            }
        }

        public void Unregister(object recipient)
        {
            lock (registrations)
            {
                registrations.RemoveAll(r => Equals(r.Recipient, recipient));
            }
        }

        public void Unregister<TMessage>(object recipient, object token)
        {
            lock (registrations)
            {
                registrations.RemoveAll(r => Equals(r.Recipient, recipient) && Equals(r.Token, token) && r.MessageType == typeof(TMessage));
            }
        }
    }
}
