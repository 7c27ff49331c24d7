/*
 * Tracks one achievement's completion and report state. SignalCallback notifies observers and
 * saves completion the first time it runs. ReportProgress sends progress through Social and, only
 * when the callback reports success, saves the reported state and gives the reward. The base
 * methods keep both flags in memory, and subclasses override the Check and Save methods to persist
 * them.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class CAchievement : CSubject
{
    public bool _completed          = false;
    public bool _markedToComplete   = false;

    public bool _reportedToGPS      = false;
    protected string _gpsId         = string.Empty;

    // Use this for initialization
    void Start ()
    {
        
	}
	
	// Update is called once per frame
	void Update ()
    {
        
    }

    public virtual void SignalCallback()
    {
        // The first signal notifies the observers and saves the achievement as complete.
        if (!CheckIfComplete())
        {
            base.SignalCallback();
            Debug.Log("completed!");
            SaveComplete();
        }
    }

    public void MarkToComplete()
    {
        if(!_markedToComplete)
        {
            _markedToComplete = true;
        }
    }

    public virtual void ReportProgress(string achievementname, float aValue = 100f)
    {
        Debug.Log("tryies to report achievement");
        // Already reported achievements return here. Otherwise the result arrives later in the
        // callback, and a failed report saves nothing, so a later call tries again.
        if(CheckIfReported())
        {
            Debug.Log("allready reported achievement");
            return;
        }

        Social.ReportProgress(this._gpsId, aValue, delegate (bool success)
        {
            if (success)
            {
                Debug.Log("Achievement Report Succesfull " + achievementname + " id"+ _gpsId);
                SaveReportProgress();
                GiveReward();
            }
            else
            {
                Debug.Log("not successful achievement report to GPGS");
            }
        });
    }

    public virtual void SaveReportProgress()
    {
        _reportedToGPS = true;
    }

    public virtual void GiveReward()
    {
        Debug.Log("Gives reward");
    }

    public virtual bool CheckIfComplete()
    {
        return _completed;
    }

    public virtual bool CheckIfReported()
    {
        return _reportedToGPS;
    }

    public virtual void SaveComplete()
    {
        _completed = true;
    }
}
