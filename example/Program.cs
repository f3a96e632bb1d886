// The example scene: it does the host's part, building a scene of the game's components, stepping
// its frames and sending the physics messages, and prints what the game does.
using System;
using Invector.CharacterController;
using UnityEngine;

// Built first, so its Awake, run inside AddComponent, sets GameManager.Instance before any later
// script exists.
GameManager game = new GameObject("GameManager", typeof(GameManager)).GetComponent<GameManager>();
GameObject player = new GameObject("Player", typeof(vThirdPersonController), typeof(Collider)) { tag = "Player" };
// The guard built below stays at the origin with the identity rotation, so its forward is (0, 0,
// 1) and this player stands five units in front of it.
player.transform.position = new Vector3(0, 0, 5);
GameObject police = new GameObject("Police", typeof(Animator), typeof(CapsuleCollider), typeof(bl_MiniMapItem), typeof(AIBehaviour));
AIBehaviour guard = police.GetComponent<AIBehaviour>();
guard.MuzzleFlash = new GameObject("MuzzleFlash") { activeSelf = false };
// Both start inactive, and Instantiate copies only the name, tag and layer, so the guard's body is
// later found as "DeadPolice(Clone)".
guard.DeadReplacement = new GameObject("DeadPolice") { activeSelf = false };
new GameObject("LevelCheck", typeof(CheckLevelComplete));

GameObject places = new GameObject("CarPlaces");
new GameObject("Level1").transform.SetParent(places.transform);
places.transform.GetChild(0).position = new Vector3(40, 0, 12);
GameObject car = new GameObject("PlayerCar", typeof(Collider), typeof(RCC_EnterExitCar), typeof(LevelTransform)) { tag = "playerCar" };
car.GetComponent<LevelTransform>().cartransform = places;
GameObject objective = new GameObject("Objective", typeof(MeshRenderer), typeof(bl_MiniMapItem), typeof(TaskComplete));

// This frame runs each script's Start and then its Update once, before the car's position is
// printed.
Engine.Frame();
Console.WriteLine("Level 1: the car is placed at " + car.transform.position);
police.SendMessage("OnTriggerEnter", player.GetComponent<Collider>());
for (int shot = 0; shot < 3; shot++)
{
    // Each pass steps about a hundred 0.02 s frames, the two-second gap that the guard tests
    // expect between shots.
    Engine.Run(2);
    Console.WriteLine("The guard plays " + police.GetComponent<Animator>().state + ", muzzle flash " + guard.MuzzleFlash.activeSelf
        + "; the player's health is " + player.GetComponent<vThirdPersonController>().currentHealth);
}

GameObject bullet = new GameObject("Bullet") { tag = "bullet" };
// Destroy takes the guard out of the scene list, so Find returns null and the loop ends on the hit
// that destroys it; the tests expect five bullets.
while (GameObject.Find("Police"))
{
    police.SendMessage("OnCollisionEnter", new Collision { gameObject = bullet });
    Console.WriteLine("The guard is shot: HP " + guard.HP);
}
Console.WriteLine("The guard is gone; its body lies at " + GameObject.Find("DeadPolice(Clone)").transform.position);
Engine.Frame();
objective.SendMessage("OnTriggerEnter", car.GetComponent<Collider>());
Console.WriteLine("The car reached the objective: tskcom " + car.GetComponent<RCC_EnterExitCar>().tskcom + ", now on objective " + game.Objectives);
