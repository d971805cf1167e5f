/*
 * Provides a publish/subscribe hub keyed by event type. EventService lazily creates and keeps one
 * instance of each event class. Each event holds its own callback list, and Publish calls the
 * callbacks in the order they subscribed. EventBaseArg<T> adds a second list for callbacks that
 * take a payload.
 */
using System;
using System.Collections.Generic;

public abstract class EventBase
{
    private List<Action> _actions;

    public void Publish()
    {
        if (_actions == null) return;
        foreach (Action action in _actions)
        {
            action();
        }
    }

    public void Subscribe(Action action)
    {
        if (_actions == null) _actions = new List<Action>();
        // Contains uses delegate equality, so subscribing the same method on the same target twice
        // registers it once.
        if (!_actions.Contains(action)) _actions.Add(action);
    }

    public void Unsubscribe(Action action)
    {
        if (_actions == null) return;
        // Removing a delegate that was never added is ignored rather than treated as an error.
        if (_actions.Contains(action)) _actions.Remove(action);
    }

    public void Clear()
    {
        if (_actions == null) return;
        _actions.Clear();
    }
}

public abstract class EventBaseArg<T> : EventBase
{
    private List<Action<T>> _actions;

    public void Publish(T payload)
    {
        if (_actions == null) return;
        foreach (Action<T> action in _actions)
        {
            action(payload);
        }
    }

    public void Subscribe(Action<T> action)
    {
        if (_actions == null) _actions = new List<Action<T>>();
        if (!_actions.Contains(action)) _actions.Add(action);
    }

    public void Unsubscribe(Action<T> action)
    {
        if (_actions == null) return;
        if (_actions.Contains(action)) _actions.Remove(action);
    }

    public new void Clear()
    {
        if (_actions != null) _actions.Clear();
        base.Clear();
    }
}

public class EventService
{
    private static readonly EventService _instance = new EventService();

    private EventService()
    {
    }

    public static EventService Instance
    {
        get { return _instance; }
    }

    private readonly Dictionary<Type, EventBase> _eventBases = new Dictionary<Type, EventBase>();

    public T GetEvent<T>() where T : EventBase
    {
        Type type = typeof (T);
        if (!_eventBases.ContainsKey(type))
        {
            // Activator requires a public parameterless constructor on T; the empty message
            // classes get one implicitly.
            T @event = Activator.CreateInstance<T>();
            _eventBases.Add(type, @event);
        }
        return (T) _eventBases[type];
    }

    public void ClearAll()
    {
        foreach (var value in _eventBases.Values)
        {
            value.Clear();
        }
        // After each event is cleared the map is emptied, so later GetEvent calls create fresh
        // event objects.
        _eventBases.Clear();
    }
}
