/*
 * Declares PushEvent, through which an implementer is handed a GameEvent.EventNames value.
 */
namespace Messaging
{
    public interface ISubscriber
    {
        void PushEvent(GameEvent.EventNames eventName);
    }
}
