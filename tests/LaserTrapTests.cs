using System.Linq;
using UnityEngine;
using Xunit;

public class LaserTrapTests
{
	static LaserTrap Trap(Vector3 at, int mask)
	{
		LaserTrap trap = new GameObject("Trap").AddComponent<LaserTrap>();
		trap.transform.position = at;
		trap.damageLayerMask = mask;
		return trap;
	}

	[Fact]
	public void DamagesWhatItsBeamTouches_NoMoreThanOnceInHalfASecond()
	{
		Level.New(new Vector3(0, 1, -50));
		Receiver target = Level.Box("Target", new Vector3(0, 1, 5), new Vector3(1, 2, 1), layer: 8).AddComponent<Receiver>();
		GameObject spark = new GameObject("Spark") { tag = "Effect" };
		spark.transform.position = new Vector3(0, -50, 0);
		Trap(Vector3.zero, 1 << 8).hitEffect = spark;

		Engine.Run(3);

		var hits = target.Got("ApplyDamage");
		Assert.True(hits.Count >= 4);
		Assert.All(hits.Select(h => (DamageInfo)h.value), info => Assert.Equal((150f, DamageType.Strike), (info.damage, info.type)));
		Assert.All(hits.Zip(hits.Skip(1)), pair => Assert.True(pair.Second.time - pair.First.time >= 0.5f));
		// Instantiate keeps the tag, so every other Effect object is a copy made for a hit; z 4.5
		// is the near face of the target, whose centre is at z 5 and whose depth is 1.
		GameObject[] sparks = GameObject.FindGameObjectsWithTag("Effect").Where(o => o != spark).ToArray();
		Assert.Equal(hits.Count, sparks.Length);
		Assert.All(sparks, s => Assert.Equal(4.5f, s.transform.position.z, 3));
	}

	[Fact]
	public void MissesWhatIsOffItsMaskOrBeyondItsWidth_AndKeepsWithinItsHeight()
	{
		Level.New(new Vector3(0, 1, -50));
		Receiver offMask = Level.Box("OffMask", new Vector3(0, 1, 5), new Vector3(1, 2, 1), layer: 9).AddComponent<Receiver>();
		Receiver beyond = Level.Box("Beyond", new Vector3(20, 1, 10.6f), new Vector3(1, 2, 1), layer: 8).AddComponent<Receiver>();
		LaserTrap trap = Trap(new Vector3(0, 1, 0), 1 << 8);
		Trap(new Vector3(20, 0, 0), 1 << 8);

		float lowest = float.MaxValue, highest = float.MinValue;
		for (int frame = 0; frame < 150; frame++){
			Engine.Frame();
			// The trap starts at y 1, so this is its height above its start; 150 frames run 3 s.
			lowest = System.Math.Min(lowest, trap.transform.position.y - 1);
			highest = System.Math.Max(highest, trap.transform.position.y - 1);
		}

		Assert.Empty(offMask.got);
		Assert.Empty(beyond.got);
		Assert.InRange(lowest, 0, 0.05f);
		Assert.InRange(highest, trap.height - 0.05f, trap.height);
	}
}
