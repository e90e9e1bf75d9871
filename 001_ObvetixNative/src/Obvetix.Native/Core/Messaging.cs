using CommunityToolkit.Mvvm.Messaging;
using Obvetix.Native.Core.Utilities;
using System;

namespace Obvetix.Native.Core
{
    public static class Messaging
    {
        /// <summary>
        /// Rehgisters a callback for a mesasge to automatically be invoked when sent.
        /// </summary>
        /// <param name="subscriber">The subscribing object that should be unregistered in 'ViewWillDisappear'</param>
        /// <param name="callback">The section to execute when the message is received.</param>
        public static void Register<TMessage>(object subscriber, Action<TMessage> callback, bool shouldAutoUnregister = false)
            where TMessage : class
        {
            CoreUtility.ExecuteMethod("Messaging.Register", delegate
            {

                // make sure subscriber doesn't already exist
                if (WeakReferenceMessenger.Default.IsRegistered<TMessage>(subscriber))
                {
                    // WeakReferenceMessenger throws if a recipient registers twice for one message
                    // type. Unregistering first means a repeat call replaces the earlier callback.
                    WeakReferenceMessenger.Default.Unregister<TMessage>(subscriber);
                }

                WeakReferenceMessenger.Default.Register<TMessage>(subscriber, delegate (object recipient, TMessage message)
                {
                    // Unregistering before the callback runs limits the handler to one run, even
                    // if the callback sends the same message again.
                    if (shouldAutoUnregister)
                    {
                        WeakReferenceMessenger.Default.Unregister<TMessage>(recipient);
                    }
                    // A null callback still registers, and with auto-unregister it still uses up
                    // the one delivery.
                    callback?.Invoke(message);
                });
            });

        }
        /// <summary>
        /// Rehgisters a callback for a mesasge to automatically be invoked when sent.
        /// </summary>
        /// <param name="subscriber">The subscribing object that should be unregistered in 'ViewWillDisappear'</param>
        /// <param name="callback">The section to execute when the message is received.</param>
        public static void Register<TMessage>(object subscriber, Func<TMessage, Task> callback, bool shouldAutoUnregister = false)
            where TMessage : class
        {
            CoreUtility.ExecuteMethod("Messaging.Register", delegate
            {

                // make sure subscriber doesn't already exist
                if (WeakReferenceMessenger.Default.IsRegistered<TMessage>(subscriber))
                {
                    WeakReferenceMessenger.Default.Unregister<TMessage>(subscriber);
                }

                // The handler type returns void, so this async lambda runs as async void. Send
                // returns at the first await and does not wait for the callback to finish.
                WeakReferenceMessenger.Default.Register<TMessage>(subscriber, async delegate (object recipient, TMessage message)
                {
                    if (shouldAutoUnregister)
                    {
                        WeakReferenceMessenger.Default.Unregister<TMessage>(recipient);
                    }
                    // Exceptions from the callback cannot reach the sender, so this wrapper is
                    // where they surface.
                    await CoreUtility.ExecuteMethodAsync("Messaging.Register", async delegate
                    {
                        if (callback is not null)
                        {
                            await callback.Invoke(message);
                        }
                    });
                });
            });

        }

        public static void Unregister<TMessage>(object subscriber)
            where TMessage : class
        {
            CoreUtility.ExecuteMethod("Messaging.Unregister", delegate
            {
                WeakReferenceMessenger.Default.Unregister<TMessage>(subscriber);
            });
        }

        public static void Send<TMessage>(TMessage message)
            where TMessage : class
        {
            CoreUtility.ExecuteMethod("Messaging.Send", delegate
            {
                // Delivery is by the exact type TMessage. Recipients registered for a base type or
                // an interface do not receive it.
                WeakReferenceMessenger.Default.Send<TMessage>(message);
            });
        }

        public static void Send<TMessage>()
       where TMessage : class
        {
            CoreUtility.ExecuteMethod("Messaging.Send", delegate
            {
                // TMessage needs a public parameterless constructor.
                var message = Activator.CreateInstance<TMessage>();
                WeakReferenceMessenger.Default.Send<TMessage>(message);
            });
        }
    }
}
