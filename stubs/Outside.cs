// Stand-ins for the outside services and plugins the game calls: analytics, in-app purchases, the world-bending shader controller, the log viewer, the cheat-proof clock and the easing helper.
using System;
using UnityEngine;

/// <summary>The analytics service: prints each event with its value.</summary>
public class CAnalytics : MonoBehaviour
{
    public void PlayLevel(int aLevel)
    {
        Debug.Log("Analytics: PlayLevel " + aLevel);
    }

    public void WinLevel(int aLevel)
    {
        Debug.Log("Analytics: WinLevel " + aLevel);
    }

    public void BuySkin(int aSkin)
    {
        Debug.Log("Analytics: BuySkin " + aSkin);
    }
}

/// <summary>The app store's billing: every purchase answers unpaid and grants nothing.</summary>
public class CIAPManager : MonoBehaviour
{
    public void BuyGems(int aAmount)
    {
        Debug.Log("IAP: BuyGems " + aAmount + " requested; the store answers: not paid");
    }
}

/// <summary>The world-bending shader controller.</summary>
public class BendControllerRadial : MonoBehaviour
{
    public void SetActive(bool aActive)
    {
        enabled = aActive;
    }
}

/// <summary>The in-game log viewer: there is no screen to draw it on.</summary>
public class Reporter : MonoBehaviour
{
    public void OnGUIDraw()
    {
    }
}

/// <summary>
/// The cheat-proof clock plugin: the machine's local time at the start (or at StandIn.Reset), moved on
/// by the frames run since (Time.realtimeSinceStartup), so waits let the game's timers pass.
/// </summary>
public class UnbiasedTime
{
    private static DateTime _start = DateTime.Now;

    public static UnbiasedTime Instance { get; } = new UnbiasedTime();

    public DateTime Now()
    {
        return _start.AddSeconds(Time.realtimeSinceStartup);
    }

    internal static void ResetState()
    {
        _start = DateTime.Now;
    }
}

/// <summary>The easing helper: smooth-step interpolation from start to end.</summary>
public static class Mathfx
{
    public static float Hermite(float aStart, float aEnd, float aValue)
    {
        float t = Math.Clamp(aValue, 0f, 1f);
        return aStart + (aEnd - aStart) * t * t * (3f - 2f * t);
    }

    public static Vector3 Hermite(Vector3 aStart, Vector3 aEnd, float aValue)
    {
        return new Vector3(Hermite(aStart.x, aEnd.x, aValue), Hermite(aStart.y, aEnd.y, aValue), Hermite(aStart.z, aEnd.z, aValue));
    }
}
