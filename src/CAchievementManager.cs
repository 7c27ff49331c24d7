/*
 * Holds the game's achievements in one list filled in Awake and drives them from outside. An
 * achievement can be signalled at once, or marked and then signalled with the others in one batch.
 * ReportCompletedAchievements runs only while CGame shows a login.
 */
using System.Collections.Generic;
using UnityEngine;

public class CAChievementManager : CSingleton<CAChievementManager>
{
    public CAch100Pawns             _achComplete100;
    public List<CAchievement>       _achievementes      = new List<CAchievement>();

    void Awake()
    {
        base.Awake();

        _achComplete100 = new CAch100Pawns();

        _achievementes.Add(_achComplete100);
    }

	// Use this for initialization
	void Start ()
    {
        
	}
	
	// Update is called once per frame
	void Update ()
    {
        
    }

    public void SignalAchievement(CAchievement achievement)
    {
        achievement.SignalCallback();
    }

    public void MarkToCompleteAchievement(CAchievement achievement)
    {
        achievement.MarkToComplete();
    }
    public void CompleteMarkedAchievements()
    {
        for(int i = 0; i < _achievementes.Count; ++i)
        {
            if(_achievementes[i]._markedToComplete)
            {
                _achievementes[i].SignalCallback();
                // The mark is cleared after signalling, so a mark leads to one signal, not one per
                // batch call.
                _achievementes[i]._markedToComplete = false;
            }
        }
    }

    public void ReportCompletedAchievements()
    {
        if(!CGame.Inst._loggedIn)
        {
            return;
        }

        for(int i = 0; i < _achievementes.Count; ++i)
        {
            // Achievements that are complete but not yet reported are signalled again, so that
            // their SignalCallback overrides can send the report.
            if(_achievementes[i].CheckIfComplete() && !_achievementes[i].CheckIfReported())
            {
                _achievementes[i].SignalCallback();
            }
        }

    }
}
