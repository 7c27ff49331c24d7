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
            int count = 0;
            switch (_missions[i]._type)
            {
                case CMission.Type.HORSHOES:
                    count = CGameManager.Inst._horseshoesGrabbedThisLevel;
                    break;
                case CMission.Type.PAWNS:
                    count = CGameManager.Inst._pawnsKilledThisLevel;
                    break;
                case CMission.Type.BISHOPS:
                    count = CGameManager.Inst._bishopsKilledThisLevel;
                    break;
                case CMission.Type.ROOKS:
                    count = CGameManager.Inst._rooksKilledThisLevel;
                    break;
                case CMission.Type.KINGS:
                    count = CGameManager.Inst._kingsKilledThisLevel;
                    break;
                case CMission.Type.QUEENS:
                    count = CGameManager.Inst._queensKilledThisLevel;
                    break;
                case CMission.Type.CRACKS:
                    count = CGameManager.Inst._cracksCrackedThisLevel;
                    break;
            }

            if (count < _missions[i]._amountToCollect)
            {
                return false;
            }
        }
        return true;
    }
}
