/*
 * Runs real-time countdowns measured with UnbiasedTime: a repeating timer that refills hearts one
 * at a time, and three one-shot upgrade timers for maximum hearts, sword and ice. Each expiry is
 * kept as a DateTime and stored in PlayerPrefs through ToBinary, so Start can restore it after a
 * restart or schedule a new one. Every frame Update compares the current time with each expiry. On
 * expiry it calls the matching handler, which changes CSaveGameData.Inst and refreshes
 * CCanvasManager, and then reschedules. Otherwise it formats the remaining time for the canvas.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class CTimeControl : CSingleton<CTimeControl> {

    public DateTime _expiryTimeHeartTimer;     // at the ToBinary() value
    /// <summary>
    /// Refill period as hours in x, minutes in y and seconds in z; the upgrade lists use the same
    /// layout, one entry per upgrade level.
    /// </summary>
    public Vector3 _addedTimeHearts;

    /// <summary>
    /// Update checks and shows an upgrade timer only while its _upgrading flag is true; each
    /// completion handler clears its own flag.
    /// </summary>
    public bool _upgradingHearts;
    public DateTime _expiryTimeUpgradeHeartsTimer;     // at the ToBinary() value
    public System.Collections.Generic.List<Vector3> _addedTimeUpgradeHearts;

    public bool _upgradingSword;
    public DateTime _expiryTimeUpgradeSwordTimer;     // at the ToBinary() value
    public System.Collections.Generic.List<Vector3> _addedTimeUpgradeSword;

    public bool _upgradingIce;
    public DateTime _expiryTimeUpgradeIceTimer;     // at the ToBinary() value
    public System.Collections.Generic.List<Vector3> _addedTimeUpgradeIce;
    // Use this for initialization
    void Start () {

        // Restores a saved expiry or, when none is stored, starts a countdown from now; for the
        // upgrade timers this writes an expiry even while no upgrade runs, and the flags decide
        // whether it is used.
        if (!ReadTimestamp("timer"))
            ScheduleTimer("timer");
        if (!ReadTimestamp("timerHearts"))
            ScheduleTimer("timerHearts");

        if (!ReadTimestamp("timerUpgradeHearts"))
            ScheduleTimer("timerUpgradeHearts");

        if (!ReadTimestamp("timerUpgradeSword"))
            ScheduleTimer("timerUpgradeSword");

        if (!ReadTimestamp("timerUpgradeIce"))
            ScheduleTimer("timerUpgradeIce");
    }

    // Update is called once per frame
    void Update () {

        // Space restarts the heart countdown from now.
        if(Input.GetKeyDown(KeyCode.Space))
        {
            ScheduleTimer("timerHearts");
        }


		if(UnbiasedTime.Instance.Now() > _expiryTimeHeartTimer)
        {
            Debug.Log("timer _expiryTimeHeartTimer completed");
            bool isHourAlreadyAdded = false;
            // One refill per elapsed period. Example: period 30 minutes, expiry 10:00, now 11:10
            // gives three refills as the expiry steps to 10:30, 11:00 and 11:30. A zero period
            // would never pass the current time, so the period must be positive.
            while (!isHourAlreadyAdded)
            {
                OnTimerHearts();
                _expiryTimeHeartTimer = _expiryTimeHeartTimer.AddSeconds(_addedTimeHearts.z);
                _expiryTimeHeartTimer = _expiryTimeHeartTimer.AddMinutes(_addedTimeHearts.y);
                _expiryTimeHeartTimer = _expiryTimeHeartTimer.AddHours(_addedTimeHearts.x);

                if (UnbiasedTime.Instance.Now() <= _expiryTimeHeartTimer)
                {
                    isHourAlreadyAdded = true;
                }

            }
            // The countdown then restarts from now, so in the example the next refill is due at
            // 11:40 rather than 11:30.
            ScheduleTimer("timerHearts");
        }
        else
        {       
            // Fraction of the period still remaining, 1 just after scheduling and falling to 0:
            // 450 s left of a 30 minute period gives 450 / 1800 = 0.25.
            float aTotalTime = _addedTimeHearts.x * 60 * 60 + _addedTimeHearts.y * 60 + _addedTimeHearts.z;
            float aBarValue = 0.5f;
            aBarValue = ((-(float)UnbiasedTime.Instance.Now().Subtract(_expiryTimeHeartTimer).TotalSeconds)) / aTotalTime;

            // Remaining time as a positive TimeSpan.
            TimeSpan aDT = -UnbiasedTime.Instance.Now().Subtract(_expiryTimeHeartTimer);

            // Two-digit fields with zero leading units dropped: 1 h 5 min 3 s shows 01:05:03, 2
            // min 7 s shows 02:07 and 45 s shows 45.
            string aDays1 = (aDT.Days < 10 ? "0" + aDT.Days.ToString() : aDT.Days.ToString());
            string aHours = aDT.Hours < 10 ? "0" + aDT.Hours.ToString() : aDT.Hours.ToString();
            string aMinutes = aDT.Minutes < 10 ? "0" + aDT.Minutes.ToString() : aDT.Minutes.ToString();
            string aSeconds = aDT.Seconds < 10 ? "0" + aDT.Seconds.ToString() : aDT.Seconds.ToString();

            if (aDT.Days > 0)
                CSingleton<CCanvasManager>.Inst.UpdateHeartsTimer((aDays1 + ":" + aHours + ":" + aMinutes + ":" + aSeconds).ToString(), aBarValue);
            else if(aDT.Hours > 0)
                CSingleton<CCanvasManager>.Inst.UpdateHeartsTimer((aHours + ":" + aMinutes + ":" + aSeconds).ToString(), aBarValue);
            else if(aDT.Minutes > 0)
                CSingleton<CCanvasManager>.Inst.UpdateHeartsTimer((aMinutes + ":" + aSeconds).ToString(), aBarValue);
            else
                CSingleton<CCanvasManager>.Inst.UpdateHeartsTimer((aSeconds).ToString(), aBarValue);

        }

        if (_upgradingHearts)
        {
            // Completes once, with no catch-up: the handler raises the level and clears the flag,
            // then the reschedule uses the raised level and sits unused until the flag is set
            // again.
            if (UnbiasedTime.Instance.Now() > _expiryTimeUpgradeHeartsTimer)
            {
                Debug.Log("timer _expiryTimeUpgradeHeartsTimer completed");
                OnTimerHeartsUpgrade();
                ScheduleTimer("timerUpgradeHearts");
            }
            else
            {
                // Same countdown format as the heart timer, without a progress bar.
                TimeSpan aDT = -UnbiasedTime.Instance.Now().Subtract(_expiryTimeUpgradeHeartsTimer);

                string aDays1 = (aDT.Days < 10 ? "0" + aDT.Days.ToString() : aDT.Days.ToString());
                string aHours = aDT.Hours < 10 ? "0" + aDT.Hours.ToString() : aDT.Hours.ToString();
                string aMinutes = aDT.Minutes < 10 ? "0" + aDT.Minutes.ToString() : aDT.Minutes.ToString();
                string aSeconds = aDT.Seconds < 10 ? "0" + aDT.Seconds.ToString() : aDT.Seconds.ToString();

                if (aDT.Days > 0)
                    CSingleton<CCanvasManager>.Inst.UpdateUpgradeHeartsTimer((aDays1 + ":" + aHours + ":" + aMinutes + ":" + aSeconds).ToString());
                else if (aDT.Hours > 0)
                    CSingleton<CCanvasManager>.Inst.UpdateUpgradeHeartsTimer((aHours + ":" + aMinutes + ":" + aSeconds).ToString());
                else if (aDT.Minutes > 0)
                    CSingleton<CCanvasManager>.Inst.UpdateUpgradeHeartsTimer((aMinutes + ":" + aSeconds).ToString());
                else
                    CSingleton<CCanvasManager>.Inst.UpdateUpgradeHeartsTimer((aSeconds).ToString());
            }

        }             

        if (_upgradingSword)
        {
            // Same flow for the sword upgrade, whose duration follows _powerUp0Level.
            if (UnbiasedTime.Instance.Now() > _expiryTimeUpgradeSwordTimer)
            {
                Debug.Log("timer _expiryTimeUpgradeSwordTimer completed");
                OnTimerSwordsUpgrade();
                ScheduleTimer("timerUpgradeSword");
            }
            else
            {
                TimeSpan aDT = -UnbiasedTime.Instance.Now().Subtract(_expiryTimeUpgradeSwordTimer);

                string aDays1 = (aDT.Days < 10 ? "0" + aDT.Days.ToString() : aDT.Days.ToString());
                string aHours = aDT.Hours < 10 ? "0" + aDT.Hours.ToString() : aDT.Hours.ToString();
                string aMinutes = aDT.Minutes < 10 ? "0" + aDT.Minutes.ToString() : aDT.Minutes.ToString();
                string aSeconds = aDT.Seconds < 10 ? "0" + aDT.Seconds.ToString() : aDT.Seconds.ToString();

                if (aDT.Days > 0)
                    CSingleton<CCanvasManager>.Inst.UpdateUpgradeSwordTimer((aDays1 + ":" + aHours + ":" + aMinutes + ":" + aSeconds).ToString());
                else if (aDT.Hours > 0)
                    CSingleton<CCanvasManager>.Inst.UpdateUpgradeSwordTimer((aHours + ":" + aMinutes + ":" + aSeconds).ToString());
                else if (aDT.Minutes > 0)
                    CSingleton<CCanvasManager>.Inst.UpdateUpgradeSwordTimer((aMinutes + ":" + aSeconds).ToString());
                else
                    CSingleton<CCanvasManager>.Inst.UpdateUpgradeSwordTimer((aSeconds).ToString());
            }
        }

        if (_upgradingIce)
        {
        // Same flow for the ice upgrade, whose duration follows _powerUp1Level.
        if (UnbiasedTime.Instance.Now() > _expiryTimeUpgradeIceTimer)
        {
                Debug.Log("timer _expiryTimeUpgradeIceTimer completed");
                OnTimerIceUpgrade();
                ScheduleTimer("timerUpgradeIce");
            }
            else
            {
                TimeSpan aDT = -UnbiasedTime.Instance.Now().Subtract(_expiryTimeUpgradeIceTimer);

                string aDays1 = (aDT.Days < 10 ? "0" + aDT.Days.ToString() : aDT.Days.ToString());
                string aHours = aDT.Hours < 10 ? "0" + aDT.Hours.ToString() : aDT.Hours.ToString();
                string aMinutes = aDT.Minutes < 10 ? "0" + aDT.Minutes.ToString() : aDT.Minutes.ToString();
                string aSeconds = aDT.Seconds < 10 ? "0" + aDT.Seconds.ToString() : aDT.Seconds.ToString();

                if (aDT.Days > 0)
                    CSingleton<CCanvasManager>.Inst.UpdateUpgradeIceTimer((aDays1 + ":" + aHours + ":" + aMinutes + ":" + aSeconds).ToString());
                else if (aDT.Hours > 0)
                    CSingleton<CCanvasManager>.Inst.UpdateUpgradeIceTimer((aHours + ":" + aMinutes + ":" + aSeconds).ToString());
                else if (aDT.Minutes > 0)
                    CSingleton<CCanvasManager>.Inst.UpdateUpgradeIceTimer((aMinutes + ":" + aSeconds).ToString());
                else
                    CSingleton<CCanvasManager>.Inst.UpdateUpgradeIceTimer((aSeconds).ToString());
            }
        }

	}

    /// <summary>
    /// Sets the named expiry to now plus the duration and persists it; names other than the four
    /// handled here, such as "timer", change nothing.
    /// </summary>
    public void ScheduleTimer(string aTimerName)
    {
        if (aTimerName == "timerHearts")
        {
            _expiryTimeHeartTimer = UnbiasedTime.Instance.Now().AddHours(_addedTimeHearts.x);
            _expiryTimeHeartTimer = _expiryTimeHeartTimer.AddMinutes(_addedTimeHearts.y);
            _expiryTimeHeartTimer = _expiryTimeHeartTimer.AddSeconds(_addedTimeHearts.z);
            WriteTimestamp(aTimerName);
        }
        else if (aTimerName == "timerUpgradeHearts")
        {
            // The step follows the current maximum hearts: a maximum of 8 gives entry 3. An index
            // outside the list falls back to entry 0.
            int aIndex = CSaveGameData.Inst._maxNumberOflifes - 5;
            if (aIndex < 0 || aIndex > _addedTimeUpgradeHearts.Count - 1)
                aIndex = 0;
            _expiryTimeUpgradeHeartsTimer = UnbiasedTime.Instance.Now().AddHours(_addedTimeUpgradeHearts[aIndex].x);
            _expiryTimeUpgradeHeartsTimer = _expiryTimeUpgradeHeartsTimer.AddMinutes(_addedTimeUpgradeHearts[aIndex].y);
            _expiryTimeUpgradeHeartsTimer = _expiryTimeUpgradeHeartsTimer.AddSeconds(_addedTimeUpgradeHearts[aIndex].z);
            WriteTimestamp(aTimerName);
        }
        else if (aTimerName == "timerUpgradeSword")
        {
            // Sword and ice durations are indexed by their current power-up level, with the same
            // fallback to entry 0.
            int aIndex = CSaveGameData.Inst._powerUp0Level;
            if (aIndex < 0 || aIndex > _addedTimeUpgradeSword.Count - 1)
                aIndex = 0;
            _expiryTimeUpgradeSwordTimer = UnbiasedTime.Instance.Now().AddHours(_addedTimeUpgradeSword[aIndex].x);
            _expiryTimeUpgradeSwordTimer = _expiryTimeUpgradeSwordTimer.AddMinutes(_addedTimeUpgradeSword[aIndex].y);
            _expiryTimeUpgradeSwordTimer = _expiryTimeUpgradeSwordTimer.AddSeconds(_addedTimeUpgradeSword[aIndex].z);
            WriteTimestamp(aTimerName);
        }
        else if (aTimerName == "timerUpgradeIce")
        {
            int aIndex = CSaveGameData.Inst._powerUp1Level;
            if (aIndex < 0 || aIndex > _addedTimeUpgradeIce.Count - 1)
                aIndex = 0;
            _expiryTimeUpgradeIceTimer = UnbiasedTime.Instance.Now().AddHours(_addedTimeUpgradeIce[aIndex].x);
            _expiryTimeUpgradeIceTimer = _expiryTimeUpgradeIceTimer.AddMinutes(_addedTimeUpgradeIce[aIndex].y);
            _expiryTimeUpgradeIceTimer = _expiryTimeUpgradeIceTimer.AddSeconds(_addedTimeUpgradeIce[aIndex].z);
            WriteTimestamp(aTimerName);
        }

    }

    private bool ReadTimestamp(string key)
    {
        // A missing key yields "0", which counts as no saved timer.
        long temp = Convert.ToInt64(PlayerPrefs.GetString(key, "0"));

        if (temp == 0)
            return false;

        // Keys other than these four only report whether a non-zero value is stored.
        if(key == "timerHearts")
            _expiryTimeHeartTimer = DateTime.FromBinary(temp);
        else if (key == "timerUpgradeHearts")
            _expiryTimeUpgradeHeartsTimer = DateTime.FromBinary(temp);
        else if (key == "timerUpgradeSword")
            _expiryTimeUpgradeSwordTimer = DateTime.FromBinary(temp);
        else if (key == "timerUpgradeIce")
            _expiryTimeUpgradeIceTimer = DateTime.FromBinary(temp);
        return true;
    }
    private void WriteTimestamp(string key)
    {
        // ToBinary keeps the DateTimeKind, so DateTime.FromBinary in ReadTimestamp rebuilds the
        // same instant.
        if(key == "timerHearts")
            PlayerPrefs.SetString(key, _expiryTimeHeartTimer.ToBinary().ToString());

        if (key == "timerUpgradeHearts")
            PlayerPrefs.SetString(key, _expiryTimeUpgradeHeartsTimer.ToBinary().ToString());

        if (key == "timerUpgradeSword")
            PlayerPrefs.SetString(key, _expiryTimeUpgradeSwordTimer.ToBinary().ToString());

        if (key == "timerUpgradeIce")
            PlayerPrefs.SetString(key, _expiryTimeUpgradeIceTimer.ToBinary().ToString());

    }

    private void OnTimer()
    {
        Debug.Log("OnTimer");
    }

    private void OnTimerHearts()
    {
        // A full life count stops the refill; only the menu has the timer to hide.
        if (CSaveGameData.Inst._lifes >= CSaveGameData.Inst._maxNumberOflifes)
        {
            if (CSingleton<CGameManager>.Inst._isMenu)
                CSingleton<CCanvasManager>.Inst.HideHeartsTimer();
            return;
        }

        Debug.Log("OnTimerHearts");
        // One life per call; the catch-up loop in Update calls this once per elapsed period, and
        // the check above caps the total.
        CSaveGameData.Inst._lifes += 1;
        if(CSingleton<CGameManager>.Inst._isMenu)
        {
            // The UI is refreshed only in the menu; outside it only the count in CSaveGameData
            // changes, and nothing is saved here.
            CSingleton<CCanvasManager>.Inst.UpdateMenu(-1, -1, -1);
            CSingleton<CCanvasManager>.Inst.UpdateStoreHeartsValue(CSaveGameData.Inst._lifes);

            if (CSaveGameData.Inst._lifes >= CSaveGameData.Inst._maxNumberOflifes)
            {
                CSingleton<CCanvasManager>.Inst.HideHeartsTimer();
            }
        }
    }

    public void OnTimerHeartsUpgrade()
    {
        _upgradingHearts = false;
        // Read before the increment below, so StopBlink gets the same index that ScheduleTimer
        // computes from the pre-upgrade maximum.
        int aIndex = CSaveGameData.Inst._maxNumberOflifes - 5;
        CSingleton<CCanvasManager>.Inst.StopBlink(aIndex, 0);
        CSingleton<CCanvasManager>.Inst.HideUpgradeHeartsTimer();
        CSaveGameData.Inst._maxNumberOflifes += 1;
        // Refills to the new maximum, so the check below always hides the hearts timer.
        CSaveGameData.Inst._lifes = CSaveGameData.Inst._maxNumberOflifes;
        // Persisted at once, unlike the plain refill in OnTimerHearts, which does not save.
        CSaveGameData.Save();
        CSingleton<CCanvasManager>.Inst.UpdateMenu(-1, -1, -1);
        CSingleton<CCanvasManager>.Inst.UpdateStoreHeartsValue(CSaveGameData.Inst._lifes);
        if (CSaveGameData.Inst._lifes >= CSaveGameData.Inst._maxNumberOflifes)
        {
            CSingleton<CCanvasManager>.Inst.HideHeartsTimer();
        }
        CSingleton<CCanvasManager>.Inst.UpdateStore();

        Debug.Log("OnTimerHeartsUpgrade");
    }

    public void OnTimerSwordsUpgrade()
    {
        _upgradingSword = false;
        int aIndex = CSaveGameData.Inst._powerUp0Level ;
        CSingleton<CCanvasManager>.Inst.StopBlink(aIndex, 1);
        CSingleton<CCanvasManager>.Inst.HideUpgradeSwordTimer();
        CSaveGameData.Inst._powerUp0Level += 1;
        // From level 4 on the sword maximum is 3 instead of 2: upgrading from level 3 to 4 sets it
        // to 3.
        if (CSaveGameData.Inst._powerUp0Level >= 4)
        {
            CSaveGameData.Inst._maxNumberOfPowerUp0 = 3;
        }
        CSaveGameData.Save();
        CSingleton<CCanvasManager>.Inst.UpdateMenu(-1, -1, -1);
        CSingleton<CCanvasManager>.Inst.UpdateStore();
        Debug.Log("OnTimerSwordsUpgrade");
    }

    public void OnTimerIceUpgrade()
    {
        _upgradingIce = false;
        int aIndex = CSaveGameData.Inst._powerUp1Level ;
        CSingleton<CCanvasManager>.Inst.StopBlink(aIndex, 2);
        CSingleton<CCanvasManager>.Inst.HideUpgradeIceTimer();
        CSaveGameData.Inst._powerUp1Level += 1;
        // Same rule for ice: reaching level 4 raises _maxNumberOfPowerUp1 to 3.
        if (CSaveGameData.Inst._powerUp1Level >= 4)
        {
            CSaveGameData.Inst._maxNumberOfPowerUp1 = 3;
        }
        CSaveGameData.Save();
        CSingleton<CCanvasManager>.Inst.UpdateMenu(-1, -1, -1);
        CSingleton<CCanvasManager>.Inst.UpdateStore();
        Debug.Log("OnTimerIceUpgrade");
    }
}
