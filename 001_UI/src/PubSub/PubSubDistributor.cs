/*
 * Bridges this Unity scene to the external software over NetMQ. Awake forces the managed AsyncIO
 * backend, opens one subscriber and one publisher on fixed local endpoints, and registers
 * TryConnect for CheckConnectionMessage. Each such message updates the shared IsConnected flag and
 * is echoed back while the connection is open. It is also turned into a ConnectionMessage that is
 * posted on the MessageBus from Unity's main thread. Subclasses override Awake and OnDestroy, call
 * the base first, then add their own topics, and OnDestroy undoes the setup in reverse order.
 */
using System;
using BaseComponents;
using BaseComponents.Observer;
using BaseComponents.Singleton;
using HeatSmokeChamber.Messages;
using NetMQ;
using PubSub.Base;
using UnityEngine;

namespace PubSub
{
    /// <summary>
    /// Базовый класс для PubSubDistributor
    /// </summary>
    /// <remarks>
    /// Для повтороного использования PubSubDistributor в разных сценах
    /// </remarks>
    public abstract class PubSubDistributor : MonoBehaviour
    {
        /// <summary>
        /// Set and cleared by TryConnect; subclasses can read it.
        /// </summary>
        private protected bool IsConnected;
        
        private protected ISubscriber Subscriber;
        private protected IPublisher Publisher;

        private const string SubscriberConnectionAddress = "tcp://localhost:5009";
        private const string PublisherConnectionAddress = "tcp://localhost:5011";

        protected virtual void Awake()
        {
            // Must run before the sockets are created; Unforce in OnDestroy restores the default
            // backend.
            AsyncIO.ForceDotNet.Force();
            Subscriber = new Subscriber(SubscriberConnectionAddress);
            Publisher = new Publisher(PublisherConnectionAddress);
            
            Subscriber.Subscribe<CheckConnectionMessage>(TryConnect);
        }

        private void TryConnect(object item)
        {
            try
            {
                // A wrong payload type throws here and ends in the catch below, so nothing is
                // published for it.
                var checkingConnection = (CheckConnectionMessage)item;

                if (!checkingConnection.CloseConnection) // Переподключение при закрытии и открытии Сервера
                {
                    if (checkingConnection.IsTryConnection)
                    {
                        checkingConnection.IsConnected = true;  // Обновляем статус Подключения
                    }

                    Publisher.Publish(checkingConnection);
                    IsConnected = true;
                    Debug.LogWarning("<b>Software connected!</b>");
                }
                else
                {
                    IsConnected = false;
                    Debug.LogWarning("<b>Software disconnected!</b>");
                }
                
                // Уведомляем только о сообщении статуса присоединения к ПО    
                // The status is taken now, so each queued job publishes the one of its own message.
                var status = IsConnected;
                UnityMainThread.Instance.AddJob(() =>
                {
                    MessageBus.Publish(new ConnectionMessage(status));
                });

            }
            catch (Exception e)
            {
                Debug.Log($"<b>Connecting error! Error message: </b>{e.Message}");
            }
        }

        protected virtual void OnDestroy()
        {
            Subscriber?.UnSubscribe<CheckConnectionMessage>(TryConnect);
            
            ((Subscriber)Subscriber)?.Dispose();
            Publisher?.Dispose();
            
            AsyncIO.ForceDotNet.Unforce();
            
            // Runs last, after both sockets are disposed, to release NetMQ's global resources.
            NetMQConfig.Cleanup(true);
        }
    }
}
