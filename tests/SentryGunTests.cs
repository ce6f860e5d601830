/*
 * Builds a turret on an inactive root, lets the engine run in a fresh level, and checks the gun's
 * target, its aim, its pitch limit, and the Fire messages recorded by the root's Receiver. It also
 * tests the GunEmpty, Reloading and Disable messages.
 */
using UnityEngine;
using Xunit;

public class SentryGunTests
{
	static SentryGun Sentry()
	{
		GameObject root = new GameObject("Sentry");
		root.SetActive(false);
		// Level.Child sets the world position before parenting, and Unity keeps world positions
		// when re-parenting. So turret and barrel both sit at height 1.5.
		Transform turret = Level.Child("Turret", root.transform, new Vector3(0, 1.5f, 0));
		Transform barrel = Level.Child("Barrel", turret, new Vector3(0, 1.5f, 0));
		SentryGun gun = root.AddComponent<SentryGun>();
		gun.hRotationObject = turret;
		gun.vRotationObject = barrel;
		gun.lookFrom = Level.Child("Muzzle", barrel, new Vector3(0, 1.5f, 0.6f));
		root.AddComponent<Receiver>();
		root.SetActive(true);
		return gun;
	}

	static int Fired(SentryGun gun) => gun.GetComponent<Receiver>().Got("Fire").Count;

	[Fact]
	public void TurnsToAVisiblePlayerInRange_AndFires()
	{
		GameObject player = Level.New(new Vector3(10, 1.5f, 10));
		SentryGun gun = Sentry();

		Engine.Run(4);

		Assert.Equal(player.transform, gun.target);
		Assert.True(Vector3.Angle(gun.vRotationObject.forward, player.transform.position - gun.vRotationObject.position) < gun.shootAngleDistance);
		Assert.True(Fired(gun) > 0);
	}

	[Fact]
	public void FiresAtNoneBehindAWallOrOutOfRange_AndTakesTheNearerOfTwo()
	{
		Level.New(new Vector3(0, 1.5f, 10));
		// The wall at z 5 stands between the gun at the origin and the player at z 10. The friend
		// at z -60 is 60 away.
		Level.Box("Wall", new Vector3(0, 1.5f, 5), new Vector3(4, 4, 0.5f));
		Level.Box("Far friend", new Vector3(0, 1.5f, -60), new Vector3(1, 2, 1)).tag = "Friend";
		SentryGun gun = Sentry();
		Engine.Run(4);
		Assert.Null(gun.target);
		Assert.Equal(0, Fired(gun));

		// Level.New clears the previous gun. A friend 10 away beats the player 30 away within a
		// single frame.
		Level.New(new Vector3(0, 1.5f, 30));
		GameObject friend = Level.Box("Friend", new Vector3(0, 1.5f, -10), new Vector3(1, 2, 1));
		friend.tag = "Friend";
		gun = Sentry();
		Engine.Frame();
		Assert.Equal(friend.transform, gun.target);
	}

	[Fact]
	public void KeepsItsTiltWithinItsLimits_ForATargetFarAbove()
	{
		// The player is 43.5 above the barrel and 5 ahead, about 83 degrees up. An x angle of 300
		// means 60 degrees upward, so the tilt must stop there.
		Level.New(new Vector3(0, 45, 5));
		SentryGun gun = Sentry();

		for (int frame = 0; frame < 400; frame++){
			Engine.Frame();
			float tilt = gun.vRotationObject.localRotation.eulerAngles.x;
			Assert.True(tilt > 300 - 0.01f || tilt < 0.01f, "tilt " + tilt);
		}
		Assert.Equal(300, gun.vRotationObject.localRotation.eulerAngles.x, 0.5f);
	}

	[Fact]
	public void HoldsItsFire_WhenEmptyOrReloadingOrDisabled()
	{
		Level.New(new Vector3(0, 1.5f, 10));
		SentryGun gun = Sentry();
		Engine.Run(3);
		Assert.True(Fired(gun) > 0);

		gun.SendMessage("GunEmpty");
		int fired = Fired(gun);
		Engine.Run(3);
		Assert.Equal(fired, Fired(gun));

		// After GunEmpty, a Reloading of 1 s keeps the gun silent for 0.9 s and lets it fire again
		// later.
		gun.SendMessage("Reloading", 1f);
		Engine.Run(0.9f);
		Assert.Equal(fired, Fired(gun));
		Engine.Run(2.5f);
		Assert.True(Fired(gun) > fired);

		gun.SendMessage("Disable");
		fired = Fired(gun);
		Engine.Run(3);
		Assert.Equal(fired, Fired(gun));
	}
}
