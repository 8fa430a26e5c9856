/*
 * Dispatches game events to the handlers registered for them. GSdk owns one instance and raises the
 * ad events through it; each screen clears the handlers and adds its own in Start.
 */
using System.Collections.Generic;

public class EventMgr
{
    public delegate void EventCallBack(int id, object param);

    private Dictionary<EventName, List<EventCallBack>> eventCallBacks = new Dictionary<EventName, List<EventCallBack>>();

    public void AddEvent(EventName eventName, EventCallBack callBack)
    {
        if (!eventCallBacks.ContainsKey(eventName))
        {
            eventCallBacks[eventName] = new List<EventCallBack>();
        }
        eventCallBacks[eventName].Add(callBack);
    }

    public void removeAllEventCallBack()
    {
        eventCallBacks.Clear();
    }

    /// <summary>
    /// Calls every handler registered for the event, with the event's number as id.
    /// </summary>
    public void DisEvent(EventName eventName, object param)
    {
        if (!eventCallBacks.ContainsKey(eventName))
        {
            return;
        }
        foreach (EventCallBack callBack in eventCallBacks[eventName].ToArray())
        {
            callBack((int)eventName, param);
        }
    }
}
