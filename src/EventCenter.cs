/*
 * Static message hub keyed by EventDefine. Listeners of CallBack with 0 to 5 arguments are added
 * and removed per event; a Broadcast with no listener does nothing.
 */
using System;
using System.Collections.Generic;

public static class EventCenter
{
    /// <summary>
    /// Each event has at most one entry, a multicast delegate holding all its listeners in the
    /// order they were added, and an event whose last listener is removed loses its entry.
    /// Delegate.Combine throws ArgumentException when delegate types differ, so every listener of
    /// one event must have the same CallBack type, with the same arity and the same type arguments.
    /// </summary>
    private static Dictionary<EventDefine, Delegate> m_EventTable = new Dictionary<EventDefine, Delegate>();

    /// <summary>
    /// When the event has no entry, TryGetValue leaves d null and Combine returns callBack alone.
    /// Nothing checks for duplicates, so adding the same callback twice makes each broadcast call
    /// it twice.
    /// </summary>
    private static void OnListenerAdding(EventDefine eventType, Delegate callBack)
    {
        Delegate d;
        m_EventTable.TryGetValue(eventType, out d);
        m_EventTable[eventType] = Delegate.Combine(d, callBack);
    }

    /// <summary>
    /// Delegate.Remove takes out only the last matching occurrence, so a callback added twice must
    /// be removed twice. A callback or event that is not registered leaves the table unchanged.
    /// </summary>
    private static void OnListenerRemoved(EventDefine eventType, Delegate callBack)
    {
        Delegate d;
        if (m_EventTable.TryGetValue(eventType, out d))
        {
            d = Delegate.Remove(d, callBack);
            if (d == null)
            {
                m_EventTable.Remove(eventType);
            }
            else
            {
                m_EventTable[eventType] = d;
            }
        }
    }

    /// <summary>
    /// Returns null for an event with no entry. A stored delegate of another type makes the cast
    /// throw InvalidCastException. For example, after AddListener&lt;int&gt;(e, f), Broadcast(e, 5)
    /// infers int and calls f(5), but Broadcast(e, 5L) asks for CallBack&lt;long&gt; and throws.
    /// </summary>
    private static T GetListener<T>(EventDefine eventType) where T : class
    {
        Delegate d;
        m_EventTable.TryGetValue(eventType, out d);
        return (T)(object)d;
    }

    public static void AddListener(EventDefine eventType, CallBack callBack) { OnListenerAdding(eventType, callBack); }
    public static void AddListener<T>(EventDefine eventType, CallBack<T> callBack) { OnListenerAdding(eventType, callBack); }
    public static void AddListener<T, X>(EventDefine eventType, CallBack<T, X> callBack) { OnListenerAdding(eventType, callBack); }
    public static void AddListener<T, X, Y>(EventDefine eventType, CallBack<T, X, Y> callBack) { OnListenerAdding(eventType, callBack); }
    public static void AddListener<T, X, Y, Z>(EventDefine eventType, CallBack<T, X, Y, Z> callBack) { OnListenerAdding(eventType, callBack); }
    public static void AddListener<T, X, Y, Z, W>(EventDefine eventType, CallBack<T, X, Y, Z, W> callBack) { OnListenerAdding(eventType, callBack); }

    public static void RemoveListener(EventDefine eventType, CallBack callBack) { OnListenerRemoved(eventType, callBack); }
    public static void RemoveListener<T>(EventDefine eventType, CallBack<T> callBack) { OnListenerRemoved(eventType, callBack); }
    public static void RemoveListener<T, X>(EventDefine eventType, CallBack<T, X> callBack) { OnListenerRemoved(eventType, callBack); }
    public static void RemoveListener<T, X, Y>(EventDefine eventType, CallBack<T, X, Y> callBack) { OnListenerRemoved(eventType, callBack); }
    public static void RemoveListener<T, X, Y, Z>(EventDefine eventType, CallBack<T, X, Y, Z> callBack) { OnListenerRemoved(eventType, callBack); }
    public static void RemoveListener<T, X, Y, Z, W>(EventDefine eventType, CallBack<T, X, Y, Z, W> callBack) { OnListenerRemoved(eventType, callBack); }

    /// <summary>
    /// The delegate is read once, before the call. Delegates are immutable, so listeners added or
    /// removed while it runs only take part in later broadcasts. If a listener throws, the
    /// listeners after it are not called.
    /// </summary>
    public static void Broadcast(EventDefine eventType)
    {
        CallBack callBack = GetListener<CallBack>(eventType);
        if (callBack != null) callBack();
    }
    public static void Broadcast<T>(EventDefine eventType, T arg)
    {
        CallBack<T> callBack = GetListener<CallBack<T>>(eventType);
        if (callBack != null) callBack(arg);
    }
    public static void Broadcast<T, X>(EventDefine eventType, T arg1, X arg2)
    {
        CallBack<T, X> callBack = GetListener<CallBack<T, X>>(eventType);
        if (callBack != null) callBack(arg1, arg2);
    }
    public static void Broadcast<T, X, Y>(EventDefine eventType, T arg1, X arg2, Y arg3)
    {
        CallBack<T, X, Y> callBack = GetListener<CallBack<T, X, Y>>(eventType);
        if (callBack != null) callBack(arg1, arg2, arg3);
    }
    public static void Broadcast<T, X, Y, Z>(EventDefine eventType, T arg1, X arg2, Y arg3, Z arg4)
    {
        CallBack<T, X, Y, Z> callBack = GetListener<CallBack<T, X, Y, Z>>(eventType);
        if (callBack != null) callBack(arg1, arg2, arg3, arg4);
    }
    public static void Broadcast<T, X, Y, Z, W>(EventDefine eventType, T arg1, X arg2, Y arg3, Z arg4, W arg5)
    {
        CallBack<T, X, Y, Z, W> callBack = GetListener<CallBack<T, X, Y, Z, W>>(eventType);
        if (callBack != null) callBack(arg1, arg2, arg3, arg4, arg5);
    }
}
