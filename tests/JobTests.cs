/*
 * Drives the game's scripts through the Engine's frames and messages, the way a scene would.
 * SceneTest clears the static scene and clock, makes a fresh GameManager, and supplies builders
 * for tagged objects, the guard, the player and an objective, plus helpers that send
 * OnTriggerEnter and OnCollisionEnter. Each fact then steps time with Engine.Frame or Engine.Run
 * and asserts on component fields, GameManager.Objectives and Time.timeScale. Nothing happens
 * between messages unless frames are stepped, because Start, Update and coroutines run only inside
 * Engine.Frame.
 */
using Invector.CharacterController;
using UnityEngine;
using Xunit;

// The scene and the clock are static: one test at a time, each from an empty scene.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class SceneTest
{
    protected GameManager game;

    /// <summary>
    /// xUnit builds a new instance for every fact, so each one starts with an empty scene, time 0
    /// and timeScale 1. The GameManager goes first, so its Awake sets Instance before the scripts
    /// under test are made.
    /// </summary>
    protected SceneTest()
    {
        Engine.Clear();
        game = new GameObject("GameManager", typeof(GameManager)).GetComponent<GameManager>();
    }

    /// <summary>
    /// The object is named after its tag and gets a Collider, because Enter sends
    /// other.GetComponent&lt;Collider&gt;() and would send null without one.
    /// </summary>
    protected static GameObject Tagged(string tag, params System.Type[] components)
    {
        GameObject o = new GameObject(tag, components) { tag = tag };
        o.AddComponent<Collider>();
        return o;
    }

    protected static void Enter(Component trigger, GameObject other)
    {
        trigger.gameObject.SendMessage("OnTriggerEnter", other.GetComponent<Collider>());
    }

    protected static void Hit(GameObject target, GameObject bullet)
    {
        target.SendMessage("OnCollisionEnter", new Collision { gameObject = bullet });
    }

    /// <summary>
    /// Built like the example's guard at the origin, facing +z. The closing frame runs its Start
    /// before the test acts, and deadReplacement may be null.
    /// </summary>
    protected static AIBehaviour Guard(GameObject deadReplacement)
    {
        GameObject police = new GameObject("Police", typeof(Animator), typeof(CapsuleCollider), typeof(bl_MiniMapItem), typeof(AIBehaviour));
        AIBehaviour guard = police.GetComponent<AIBehaviour>();
        guard.MuzzleFlash = new GameObject("MuzzleFlash") { activeSelf = false };
        guard.DeadReplacement = deadReplacement;
        Engine.Frame();
        return guard;
    }

    protected static GameObject Player(float z)
    {
        GameObject player = Tagged("Player", typeof(vThirdPersonController));
        player.transform.position = new Vector3(0, 0, z);
        return player;
    }

    protected static float Health(GameObject player)
    {
        return player.GetComponent<vThirdPersonController>().currentHealth;
    }

    protected static TaskComplete Objective()
    {
        return new GameObject("Objective", typeof(MeshRenderer), typeof(bl_MiniMapItem), typeof(TaskComplete)).GetComponent<TaskComplete>();
    }
}

public class JobTests : SceneTest
{
    [Fact]
    public void GuardInTriggerShootsEveryTwoSecondsUntilThePlayerLeaves()
    {
        AIBehaviour guard = Guard(null);
        GameObject player = Player(5);
        Enter(guard, player);
        Engine.Run(1);
        player.transform.position = new Vector3(0, 0, 20);
        Engine.Frame();
        player.transform.position = new Vector3(0, 0, 5);
        Engine.Run(3);
        Assert.Equal(player.transform, guard.Target);
        Assert.Equal("ATTACK", guard.GetComponent<Animator>().state);
        Assert.True(guard.MuzzleFlash.activeSelf);
        Assert.Equal(100 - 3 * guard.damage, Health(player));

        // After OnTriggerExit the guard must be IDLE at once and stay so for four more seconds,
        // with the player's health unchanged from the three earlier hits.
        player.transform.position = new Vector3(0, 0, 20);
        guard.gameObject.SendMessage("OnTriggerExit", player.GetComponent<Collider>());
        Assert.Equal(AIBehaviour.States.IDLE, guard.AIState);
        Engine.Run(4);
        Assert.Equal(AIBehaviour.States.IDLE, guard.AIState);
        Assert.Equal("IDLE", guard.GetComponent<Animator>().state);
        Assert.Equal(100 - 3 * guard.damage, Health(player));
    }

    [Fact]
    public void FiveBulletsKillTheGuardOnceAndLeaveItsBody()
    {
        AIBehaviour guard = Guard(new GameObject("Body") { activeSelf = false });
        guard.transform.position = new Vector3(3, 0, 4);
        GameObject bullet = Tagged("bullet");
        for (int i = 0; i < 4; i++)
        {
            Hit(guard.gameObject, bullet);
        }
        Assert.NotNull(GameObject.Find("Police"));

        Hit(guard.gameObject, bullet);
        Assert.Null(GameObject.Find("Police"));
        Assert.Null(guard.GetComponent<CapsuleCollider>());
        Assert.True(guard.GetComponent<bl_MiniMapItem>().hidden);
        Assert.Equal(guard.transform.position, GameObject.Find("Body(Clone)").transform.position);
    }

    [Fact]
    public void LevelCompletesOnceWhenNoPoliceIsLeft()
    {
        GameObject police = new GameObject("Police");
        new GameObject("LevelCheck", typeof(CheckLevelComplete));
        Engine.Run(0.1f);
        Assert.Equal(1, game.Objectives);

        UnityEngine.Object.Destroy(police);
        Engine.Run(0.1f);
        Assert.Equal(2, game.Objectives);
    }

    [Fact]
    public void ShotTargetDiesAndCompletesOnce()
    {
        GameObject target = new GameObject("Target", typeof(Animator), typeof(GetDamge));
        GameObject bullet = Tagged("bullet");
        Hit(target, bullet);
        Hit(target, bullet);
        Assert.Equal("Death", target.GetComponent<Animator>().state);
        Assert.Equal(2, game.Objectives);
    }

    [Fact]
    public void CarTakesThePlaceOfItsLevel()
    {
        game.CurrentLevel = 2;
        GameObject places = new GameObject("CarPlaces");
        for (int i = 0; i < 2; i++)
        {
            GameObject place = new GameObject("Place");
            place.transform.position = new Vector3(i, 0, 0);
            place.transform.rotation = Quaternion.LookRotation(new Vector3(i, 0, 1));
            place.transform.SetParent(places.transform);
        }
        GameObject car = new GameObject("Car", typeof(LevelTransform));
        car.GetComponent<LevelTransform>().cartransform = places;
        Engine.Frame();
        Assert.Equal(places.transform.GetChild(1).position, car.transform.position);
        Assert.Equal(places.transform.GetChild(1).rotation, car.transform.rotation);
    }

    [Fact]
    public void ObjectiveReachedByCarOnFootOrByTheFollowedCar()
    {
        GameObject car = Tagged("playerCar", typeof(RCC_EnterExitCar));
        TaskComplete objective = Objective();
        Enter(objective, car);
        Assert.True(car.GetComponent<RCC_EnterExitCar>().tskcom);
        Assert.True(objective.GetComponent<bl_MiniMapItem>().hidden);
        Assert.False(objective.gameObject.activeSelf);

        objective = Objective();
        Enter(objective, Player(0));
        Assert.True(objective.GetComponent<bl_MiniMapItem>().hidden);
        Assert.False(objective.gameObject.activeSelf);

        GameObject followed = Tagged("FollowCar", typeof(RCC_AICarController));
        objective = Objective();
        Enter(objective, followed);
        Assert.False(followed.GetComponent<RCC_AICarController>().enabled);
        Assert.False(objective.gameObject.activeSelf);
        Assert.Equal(4, game.Objectives);
    }

    [Fact]
    public void StolenCarParksAndCompletesSevenSecondsLater()
    {
        TaskComplete park = Objective();
        park.carparkcam = new GameObject("ParkCamera", typeof(Camera)) { activeSelf = false };
        GameObject stolen = Tagged("stolenCar", typeof(RCC_EnterExitCar), typeof(Rigidbody), typeof(SWS.splineMove), typeof(bl_MiniMapItem));
        stolen.GetComponent<SWS.splineMove>().enabled = false;
        Enter(park, stolen);
        Assert.True(stolen.GetComponent<RCC_EnterExitCar>().car_auto_park);
        park.gameObject.SendMessage("OnTriggerExit", stolen.GetComponent<Collider>());
        Assert.False(stolen.GetComponent<RCC_EnterExitCar>().car_auto_park);

        Enter(park, stolen);
        park.StartCarPark();
        Assert.True(park.carparkcam.activeSelf);
        Assert.Equal(10, park.carparkcam.GetComponent<Camera>().depth);
        Assert.True(stolen.GetComponent<Rigidbody>().isKinematic);
        Assert.True(stolen.GetComponent<SWS.splineMove>().enabled);
        Assert.False(park.GetComponent<MeshRenderer>().enabled);
        Assert.True(park.GetComponent<bl_MiniMapItem>().hidden);
        Engine.Run(6.9f);
        Assert.Equal(1, game.Objectives);

        Engine.Run(0.2f);
        Assert.True(stolen.GetComponent<bl_MiniMapItem>().hidden);
        Assert.False(park.carparkcam.activeSelf);
        Assert.False(stolen.activeSelf);
        Assert.Equal(2, game.Objectives);
    }

    [Fact]
    public void StalkerWatchesFromItsTriggerAndFailsTheMissionWhenLevelInZButFarInX()
    {
        GameObject car = Tagged("playerCar");
        car.transform.position = new Vector3(60, 0, -1);
        GameObject stalker = new GameObject("Stalker", typeof(bl_MiniMapItem), typeof(detect_stalker));
        stalker.GetComponent<bl_MiniMapItem>().hidden = true;
        Engine.Run(0.1f);
        Assert.Equal(1, Time.timeScale);

        Enter(stalker.transform, car);
        Assert.False(stalker.GetComponent<bl_MiniMapItem>().hidden);
        Engine.Frame();
        car.transform.position = new Vector3(60, 0, 1);
        Engine.Frame();
        Assert.Equal(0, Time.timeScale);

        car.transform.position = new Vector3(60, 0, 130);
        Engine.Frame();
        Assert.True(stalker.GetComponent<bl_MiniMapItem>().hidden);
    }

    [Fact]
    public void GameManagerMovesToTheNextObjectiveAndStopsTheGameOnLoss()
    {
        Assert.Equal(1, game.CurrentLevel);
        game.TaskComplete();
        Assert.Equal(2, game.Objectives);
        game.GameLoose(1);
        Assert.Equal(0, Time.timeScale);
    }
}
