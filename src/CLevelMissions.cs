using System.Collections.Generic;

/// <summary>
/// The goals of one level; their star is earned when all of them are met in the same run.
/// </summary>
[System.Serializable]
public class CLevelMissions
{
    public List<CMission> _missions = new List<CMission>();

    /// <summary>
    /// Reads the same per-level counters that CMissionView shows.
    /// </summary>
    public bool CheckCompleted()
    {
        for (int i = 0; i < _missions.Count; i++)
        {
            int v = 0;
            switch (_missions[i]._type)
            {
                case CMission.Type.HORSHOES:
                    v = CGameManager.Inst._horseshoesGrabbedThisLevel;
                    break;
                case CMission.Type.PAWNS:
                    v = CGameManager.Inst._pawnsKilledThisLevel;
                    break;
                case CMission.Type.BISHOPS:
                    v = CGameManager.Inst._bishopsKilledThisLevel;
                    break;
                case CMission.Type.ROOKS:
                    v = CGameManager.Inst._rooksKilledThisLevel;
                    break;
                case CMission.Type.KINGS:
                    v = CGameManager.Inst._kingsKilledThisLevel;
                    break;
                case CMission.Type.QUEENS:
                    v = CGameManager.Inst._queensKilledThisLevel;
                    break;
                case CMission.Type.CRACKS:
                    v = CGameManager.Inst._cracksCrackedThisLevel;
                    break;
            }

            if (v < _missions[i]._amountToCollect)
            {
                return false;
            }
        }
        return true;
    }
}
