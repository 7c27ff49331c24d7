using UnityEngine;

public class CAch100Pawns : CAchievement
{
    public CAch100Pawns()
    {
        _gpsId = "ACHIEVEMENT_ID_PLACEHOLDER";
    }
	
	void Start ()
    {
	}
	
	// Update is called once per frame
	void Update ()
    {
        
    }

    public override void SignalCallback()
    {
        // Reporting is what is left once completion is saved, so this returns only after the
        // report went through; a completed but unreported achievement is reported again.
        if (CheckIfReported())
        {
            return;
        }

        base.SignalCallback();
        Debug.Log("show achievement sign");
        Debug.Log("Report Progress To Google Play ID " + this._gpsId);
        // 100 reports the achievement as fully unlocked. The name is used only in the log.
        ReportProgress(typeof(CAch100Pawns).ToString(), 100f);
    }

    public override void ReportProgress(string achievementname, float aValue = 100f)
    {
        base.ReportProgress(achievementname, aValue);
    }

    public override void SaveReportProgress()
    {
        CSaveGameData.Inst._reportedCAch100Pawns = 1;
        // This mirrors the saved flag so the in-memory state matches the save.
        _reportedToGPS = (CSaveGameData.Inst._reportedCAch100Pawns == 1) ? true : false;
        CSaveGameData.Save();
    }

    public override void GiveReward()
    {
        base.GiveReward();
    }

    public override bool CheckIfComplete()
    {
        base.CheckIfComplete();
        return (CSaveGameData.Inst._completedCAch100Pawns == 1) ? true : false;
    }

    public override bool CheckIfReported()
    {
        return (CSaveGameData.Inst._reportedCAch100Pawns == 1) ? true : false;
    }

    public override void SaveComplete()
    {
        base.SaveComplete();
        CSaveGameData.Inst._completedCAch100Pawns = 1;
        CSaveGameData.Save();
    }
}
