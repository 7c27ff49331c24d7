/*
 * Generic singleton base whose Inst builds a GameObject holding T on first access.
 */
using UnityEngine;

public class CSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
	protected virtual void Awake()
	{
		if (_inst != null && _inst != this)
		{
			GameObject.Destroy(gameObject);
			return;
		}
		
		_inst = this as T;
	}
	
	static T _inst;
	
    public static T Inst
    {
        get
        {
			if (_inst == null)
			{
				GameObject go = new GameObject();
				T t = go.AddComponent<T>();
				
				string name = t.GetType().ToString();
				
				//it prevents the script to warning twice
				name = name.Trim("C"[0]);
				go.name = name;
				
				return t;
			}
			else
				return _inst;
        }
    }
}
