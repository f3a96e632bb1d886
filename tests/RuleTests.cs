/*
 * Checks the edge rules of the same scripts on the SceneTest fixture: a hit from a layer 16
 * object, a guard without a DeadReplacement or facing away from the player, objectives that ignore
 * arrivals on the wrong level, the fire scene's delay and its cancellation on loss, and the
 * stalker's level 5 case.
 */
using UnityEngine;
using Xunit;

public class RuleTests : SceneTest
{
    [Fact]
    public void LayerSixteenKillsAtOnceAndWithoutABodyTheGuardOnlyStops()
    {
        // One hit from an untagged object on layer 16 takes HP to 0. With no body to place, the
        // guard stays in the scene but must deal no damage afterwards.
        AIBehaviour guard = Guard(null);
        Hit(guard.gameObject, new GameObject("Wall") { layer = 16 });
        Assert.Equal(0, guard.HP);
        Assert.NotNull(GameObject.Find("Police"));

        GameObject player = Player(5);
        Enter(guard, player);
        Engine.Run(3);
        Assert.Equal(100, Health(player));
    }

    [Fact]
    public void GuardHoldsFireWhileNotFacingItsTarget()
    {
        AIBehaviour guard = Guard(null);
        // For forward (0, 0, -1), yaw is atan2(0, -1) / 2 = π/2 and pitch is 0, giving roughly (0,
        // 1, 0, 0): a half turn about y, so the player at z = 5 is behind the guard.
        guard.transform.rotation = Quaternion.LookRotation(new Vector3(0, 0, -1));
        GameObject player = Player(5);
        Enter(guard, player);
        Engine.Run(3);
        Assert.Equal(100, Health(player));
        Assert.False(guard.MuzzleFlash.activeSelf);
    }

    [Fact]
    public void ObjectiveIgnoresTheCarOnLevelTwoAndThePlayerOnFootOnLevelSix()
    {
        TaskComplete objective = Objective();
        game.CurrentLevel = 2;
        Enter(objective, Tagged("playerCar", typeof(RCC_EnterExitCar)));
        game.CurrentLevel = 6;
        Enter(objective, Player(0));
        Assert.Equal(1, game.Objectives);
        Assert.True(objective.gameObject.activeSelf);
    }

    [Fact]
    public void FireSceneCompletesFourSecondsLaterButNeverOnceTheGameIsLost()
    {
        game.CurrentLevel = 3;
        TaskComplete objective = Objective();
        objective.firecam = new GameObject("FireCamera") { activeSelf = false };
        objective.fireobject = new GameObject("Fire") { activeSelf = false };
        Enter(objective, Player(0));
        Enter(objective, Player(0));
        Assert.True(objective.firecam.activeSelf && objective.fireobject.activeSelf);
        Assert.False(objective.GetComponent<MeshRenderer>().enabled);
        Engine.Run(3.9f);
        Assert.Equal(1, game.Objectives);
        Engine.Run(0.2f);
        Assert.Equal(2, game.Objectives);

        game.Objectives = 1;
        Enter(objective, Player(0));
        // GameLoose sets timeScale to 0, so every Frame adds zero to Time.time and the pending
        // completion never comes due.
        game.GameLoose(0);
        Engine.Run(5);
        Assert.Equal(1, game.Objectives);
    }

    [Fact]
    public void StalkerWatchesThePlayerOnFootOnLevelFive()
    {
        // On level 5 a playerCar exists but stays put. Moving the player on foot to x = 60 after
        // the trigger is enough for the next frame to set timeScale to 0.
        game.CurrentLevel = 5;
        Tagged("playerCar");
        GameObject player = Player(0);
        GameObject stalker = new GameObject("Stalker", typeof(bl_MiniMapItem), typeof(detect_stalker));
        Engine.Frame();
        Enter(stalker.transform, player);
        player.transform.position = new Vector3(60, 0, 0);
        Engine.Frame();
        Assert.Equal(0, Time.timeScale);
    }
}
