/*
 * Keeps a set of ICallback observers, ignoring duplicate registrations, and calls Invoke on each
 * in no fixed order.
 */
using UnityEngine;
using System.Collections.Generic;

public class CSubject : MonoBehaviour {

    protected HashSet<ICallback> _callbacks = new HashSet<ICallback>();

    public void AddObserver(ICallback callback)
    {
        _callbacks.Add(callback);
        Debug.Log("AddObserver");
    }

    public void RemoveObserver(ICallback callback)
    {
        _callbacks.Remove(callback);
    }

    public void SignalCallback()
    {
        HashSet<ICallback>.Enumerator iter = _callbacks.GetEnumerator();
        // Invoke must not add or remove observers, since changing a HashSet while enumerating it
        // throws.
        while(iter.MoveNext())
        {
            iter.Current.Invoke();
        }
    }
	
}
