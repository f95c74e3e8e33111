/*
 * Holds a value of type T and notifies listeners whenever an assignment changes it.
 * Single-argument listeners get the new value, and two-argument listeners get the new and the old.
 * Listeners are also recorded per target object, so RemoveAllListeners can unsubscribe everything
 * one target added.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public class ValueObserver<T>
{
    T _value;
    Action<T> _onValueChange;
    Action<T, T> _onDiffValueChange;
    /// <summary>
    /// A listener added twice for a target appears twice here and is subscribed twice to the
    /// delegate.
    /// </summary>
    Dictionary<object, List<Action<T>>> _mapping = new Dictionary<object, List<Action<T>>>();
    Dictionary<object, List<Action<T, T>>> _diffMapping = new Dictionary<object, List<Action<T, T>>>();

    public ValueObserver() { }
    public ValueObserver(T defaultValue)
    {
        _value = defaultValue;
    }


    public T Value
    {
        get
        {
            return _value;
        }
        set
        {
            // Two nulls count as equal, and a null current value with a non-null new one counts as
            // a change, which avoids calling Equals on null.
            if (_value == null && value == null) return;
            if ((_value == null && value != null) || _value.Equals(value) == false)
            {
                var oldValue = _value;
                _value = value;
                if (_onValueChange != null)
                {
                    _onValueChange(_value);
                }
                if (_onDiffValueChange != null)
                {
                    // The diff listener receives the new value first, then the old one.
                    _onDiffValueChange(_value, oldValue);
                }
            }
        }
    }

    public void Dispatch()
    {
        if (_onValueChange != null)
        {
            _onValueChange(_value);
        }
        if (_onDiffValueChange != null)
        {
            // This forces a notification without a change, so diff listeners see the current value
            // as both new and old.
            _onDiffValueChange(_value, _value);
        }
    }

    public void AddListener(object target, Action<T> listener)
    {
        // The listener runs at once with the current value, so it starts in sync before any
        // change.
        listener(_value);
        _onValueChange += listener;
        if (_mapping.ContainsKey(target))
        {
            _mapping[target].Add(listener);
        }
        else
        {
            _mapping[target] = new List<Action<T>>() { listener };
        }
    }

    public void AddListener(object target, Action<T, T> listener)
    {
        listener(_value, _value);
        _onDiffValueChange += listener;
        if (_diffMapping.ContainsKey(target))
        {
            _diffMapping[target].Add(listener);
        }
        else
        {
            _diffMapping[target] = new List<Action<T, T>>() { listener };
        }
    }

    public void RemoveListener(object target, Action<T> listener)
    {
        // A listener not recorded under this target is ignored, even if another target added it.
        if (_mapping.ContainsKey(target) && _mapping[target].Contains(listener))
        {
            _mapping[target].Remove(listener);
            _onValueChange -= listener;
        }
    }

    public void RemoveListener(object target, Action<T, T> listener)
    {
        if (_diffMapping.ContainsKey(target) && _diffMapping[target].Contains(listener))
        {
            _diffMapping[target].Remove(listener);
            _onDiffValueChange -= listener;
        }
    }

    public void RemoveAllListeners(object target)
    {
        if (_mapping.ContainsKey(target))
        {
            foreach (var listener in _mapping[target])
            {
                _onValueChange -= listener;
            }
            _mapping.Remove(target);
        }
        if (_diffMapping.ContainsKey(target))
        {
            foreach (var listener in _diffMapping[target])
            {
                _onDiffValueChange -= listener;
            }
            _diffMapping.Remove(target);
        }
    }

}
