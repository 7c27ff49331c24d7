/*
 * Checks the defaults of a new save and its save-and-load round trip, then checks CLevelMissions
 * against counters set directly on CGameManager.Inst.
 */
using UnityEngine;
using Xunit;

public class SaveAndMissionTests : CGameTest
{
    [Fact]
    public void NewSaveStartsWithLevelOneLivesAndGemsAndSaveLoadRoundTrips()
    {
        CSaveGameData save = CSaveGameData.Inst;
        Assert.Equal(1, save._worlds[0]._levels[0]._unlocked);
        Assert.Equal(0, save._worlds[0]._levels[1]._unlocked);
        Assert.Equal(8, save._lifes);
        Assert.Equal(15, save._gems);

        save.horseshoes = 123;
        save._worlds[0]._levels[2]._stars[1] = 1;
        // Save is followed by Restart, so Load must return true and give back the changed values.
        CSaveGameData.Save();
        Restart();

        Assert.True(CSaveGameData.Load());
        Assert.Equal(123, CSaveGameData.Inst.horseshoes);
        Assert.Equal(1, CSaveGameData.Inst._worlds[0]._levels[2]._stars[1]);
    }

    [Fact]
    public void MissionsAreCompletedOnlyWhenEveryCounterReachesItsAmount()
    {
        CLevelMissions missions = new CLevelMissions();
        missions._missions.Add(new CMission { _type = CMission.Type.PAWNS, _amountToCollect = 2 });
        missions._missions.Add(new CMission { _type = CMission.Type.CRACKS, _amountToCollect = 1 });
        CGameManager manager = CGameManager.Inst;

        // Worked: the missions need 2 pawns and 1 crack. Pawns 2 with cracks not set fails, pawns
        // 1 with cracks 1 fails, and only pawns 2 with cracks 1 passes.
        manager._pawnsKilledThisLevel = 2;
        Assert.False(missions.CheckCompleted());
        manager._pawnsKilledThisLevel = 1;
        manager._cracksCrackedThisLevel = 1;
        Assert.False(missions.CheckCompleted());
        manager._pawnsKilledThisLevel = 2;
        Assert.True(missions.CheckCompleted());
    }
}
