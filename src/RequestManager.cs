/*
 * Routes each request to the in-process GameServer and treats any non-null answer as success.
 * Observers are kept per port as one combined delegate, so one request reaches every observer of
 * its port after the callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class RequestManager
{
    public static readonly RequestManager inst = new RequestManager();

    private readonly Dictionary<string, Action<string, bool>> _observers = new Dictionary<string, Action<string, bool>>();

    /// <summary>
    /// Asks the server, then calls the callback, then the observers of the port.
    /// </summary>
    public void SendRequest(string port, Hashtable param, Action<bool, object> callback, bool blockScreen)
    {
        Hashtable answer = GameServer.inst.Call(port, param);
        // A null answer is how the server refuses.
        bool ok = answer != null;
        if (callback != null)
        {
            callback(ok, answer);
        }
        Action<string, bool> observers;
        if (_observers.TryGetValue(port, out observers) && observers != null)
        {
            observers(port, ok);
        }
    }

    public void AddObserver(string port, Action<string, bool> observer)
    {
        Action<string, bool> observers;
        _observers.TryGetValue(port, out observers);
        // Combining with a missing entry gives the observer alone; adding the same observer twice
        // makes it run twice.
        _observers[port] = observers + observer;
    }

    public void RemoveObserver(string port, Action<string, bool> observer)
    {
        Action<string, bool> observers;
        _observers.TryGetValue(port, out observers);
        // Removing the last observer leaves a null entry, which SendRequest skips. Removing one
        // never added leaves the entry as it was.
        _observers[port] = observers - observer;
    }
}
