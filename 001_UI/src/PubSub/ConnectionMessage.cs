namespace PubSub
{
    /// <summary>
    /// Сообщение на обновлений статуса подключения к ПО "Чита"
    /// </summary>
    public readonly struct ConnectionMessage
    {
        public readonly bool IsOn;

        public ConnectionMessage(bool isOn)
        {
            IsOn = isOn;
        }
    }
}
