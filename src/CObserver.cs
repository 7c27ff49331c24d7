/*
 * Registers with a CSubject target in Start or through SetTarget, which first leaves the old
 * target; Invoke does nothing here.
 */
using UnityEngine;

public class CObserver : MonoBehaviour, ICallback {

    public CSubject target;

    protected void Start()
    {
        if (target != null)
        {
            target.AddObserver(this);
        }
    }

    void ICallback.Invoke()
    {
    }

    public void SetTarget(CSubject aTarget)
    {
        if (target != null)
        {
            target.RemoveObserver(this);
        }
        target = aTarget;
        target.AddObserver(this);
    }
}
