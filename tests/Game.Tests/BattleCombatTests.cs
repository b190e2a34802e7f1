// The pads move and aim the hero, his gun shoots, reloads and kills; the zombies
// spawn from the pool, change AI states by the hero's distance and damage, pick targets by hate, and
// carry buffs. Physics does nothing here: where the engine would report a contact, the test hands
// OnTriggerEnter to the object that would get it, as the engine would; the rest is the game's code.
using System.Linq;
using Assets.Scripts.Logic;
using UnityEngine;
using Xunit;

public class BattleCombatTests : BattlePlay
{
	static Vector3 far = new Vector3(200, 0, 200);   // out of every zombie's reach and the auto-aim's

	// the hero with the chosen gun
	static void EnterBattle(int map, int gunID = 1)
	{
		EnterBattle(map, GameMode.CampaignMap, d => { d.BuyGun(gunID); d.SelectedChar.outfit.currentGunID = gunID; });
	}

	// the screen's "up" on the ground: where pushing a pad upward points
	static Vector3 ScreenUp { get { Vector3 f = Camera.main.transform.forward; return new Vector3(f.x, 0, f.z).normalized; } }

	// a finger pushes the move pad or the fire pad (centres (148,632) and (872,632) on a 1024x768 screen) upward, then lifts
	static void Push(bool fire, int frames)
	{
		StandIn.Tap((fire ? 872 : 148) * CsGUI.XRate, 600 * CsGUI.YRate);
		StandIn.Frames(frames);
	}

	static Bullet[] Flying() { return StandIn.Objects().Select(g => g.GetComponent<Bullet>()).Where(b => b != null && b.gameObject.activeSelf && b.enabled && b.bulletInfo.shooter == Hero).ToArray(); }

	// the engine's contact: when a flying bullet reaches the zombie, it reports the zombie's collider
	static bool HitWhenReached(GameObject zombie)
	{
		return RunUntil(() =>
		{
			Bullet b = Flying().FirstOrDefault(x => (x.transform.position - zombie.transform.position).magnitude < 1f);
			if (b == null) return false;
			b.SendMessage("OnTriggerEnter", zombie.GetComponent<Collider>());
			return true;
		}, 1);
	}

	static GameObject LiveZombie()
	{
		Assert.True(RunUntil(() => Spawner.aliveZombies.Any(z => z.GetComponent<EnemyStatus>().alive && z.GetComponent<ZombieAIStateController>().CurrentState != ZombieState.Birthing), 10));
		return Spawner.aliveZombies.First(z => z.GetComponent<EnemyStatus>().alive && z.GetComponent<ZombieAIStateController>().CurrentState != ZombieState.Birthing);
	}

	// the move pad turns the hero, the fire pad shoots the pistol, the bullet's contact hurts and kills a zombie
	[Fact]
	public void PadsMoveAndAimTheHeroAndHisBulletsKillAZombie()
	{
		EnterBattle(101);
		GameObject hero = Hero;
		hero.transform.position = far;
		PlayerMovementMoter moter = hero.GetComponent<PlayerMovementMoter>();
		PlayerAnimation anim = hero.GetComponent<PlayerAnimation>();
		Vector3 up = ScreenUp;

		Push(false, 1);
		Assert.True(anim.leftJoystickActive);
		Assert.True((up - moter.MoveDir).magnitude < 0.01f, moter.MoveDir.ToString());
		StandIn.RunFor(1);
		Assert.False(anim.leftJoystickActive);
		Assert.Equal(Vector3.zero, moter.MoveDir);
		Assert.True(Vector3.Dot(hero.transform.forward, up) > 0.99f);   // turned to where he was pushed

		// a zombie walks up 5 units ahead; the fire pad aims at it and the pistol fires one bullet
		GameObject zombie = LiveZombie();
		zombie.transform.position = hero.transform.position + up * 5;
		EnemyStatus status = zombie.GetComponent<EnemyStatus>();
		Weapon gun = hero.GetComponent<Weapon>();
		Assert.IsType<SingleHandGun>(gun);
		int exp = PlayerStoreData.Instance.Exp, level = PlayerStoreData.Instance.Level;
		int shots = 0;
		while (status.alive && shots < 40)   // asked right after the hit: a dead zombie soon rises again from the pool
		{
			StandIn.Frames(2);
			float hp = status.currentHealth;
			Push(true, 2);
			shots++;
			Assert.Equal(gun.LoaderSize - shots % gun.LoaderSize, gun.CurrentLoaderSize);
			Bullet bullet = Flying().Single();
			float dmg = status.CalculateActualDamage(bullet.bulletInfo.dmg);
			Assert.True(HitWhenReached(zombie));
			Assert.False(bullet.enabled);   // it does not go through
			Assert.Equal(System.Math.Max(hp - dmg, 0), System.Math.Max(status.currentHealth, 0), 3);
		}
		Assert.False(status.alive);
		Assert.True(status.currentHealth <= 0);
		Assert.Equal(1, hero.GetComponent<PlayerBattleStatistics>().ZombieKilledCount);
		Assert.True(PlayerStoreData.Instance.Exp > exp || PlayerStoreData.Instance.Level > level);
		Assert.True(RunUntil(() => Spawner.deadZombies.Contains(zombie), 2));
		Assert.DoesNotContain(zombie, Spawner.aliveZombies);
		Assert.Equal("", Errors());
	}

	// the fire pad's auto-aim (a 90° range) turns to a zombie within 45° of the push, not to one beyond
	[Fact]
	public void FirePadAimsAtAZombieWithinHalfTheAutoAimRangeOnly()
	{
		EnterBattle(101);
		GameObject hero = Hero;
		hero.transform.position = far;
		PlayerMovementMoter moter = hero.GetComponent<PlayerMovementMoter>();
		Vector3 up = ScreenUp;
		GameObject zombie = LiveZombie();
		foreach (float angle in new[] { 50f, 40f })
		{
			Vector3 toZombie = Quaternion.AngleAxis(angle, Vector3.up) * up;
			zombie.transform.position = hero.transform.position + toZombie * 5;
			Push(true, 1);
			Vector3 aimed = angle < 45 ? toZombie : up;
			Assert.True(Vector3.Dot(moter.FaceDir, aimed) > 0.999f, angle + "°: " + moter.FaceDir);
			StandIn.RunFor(1);
		}
		Assert.Equal("", Errors());
	}

	// each gun kind as the heroes carry it: a push of the fire pad spends rounds; an empty magazine
	// reloads (at once for the single-shot guns, at the next pull of the trigger for the automatic ones:
	// that pull fires nothing) and is full again when the reload ends
	[Theory]
	[InlineData(1, 1, false)]    // pistol (SingleHandGun): a round a push
	[InlineData(11, 1, true)]    // submachine gun: fires while the trigger is held
	[InlineData(21, 5, false)]   // shotgun: a fan of pellets a shell
	[InlineData(51, 1, true)]    // lance (DoubleHandGun): the hands take turns
	public void EachGunKindEmptiesItsMagazineAndReloads(int gunID, int pellets, bool automatic)
	{
		EnterBattle(101, gunID);
		GameObject hero = Hero;
		hero.transform.position = far;
		Push(false, 30);
		Weapon gun = hero.GetComponent<Weapon>();
		int full = gun.LoaderSize;
		Assert.Equal(full, gun.CurrentLoaderSize);
		Assert.True(full > 1);

		Push(true, 3);
		Assert.Equal(full - 1, gun.CurrentLoaderSize);
		Assert.Equal(pellets, Flying().Length);
		for (int i = 0; i < 300 && gun.CurrentLoaderSize > 0; i++)
			Push(true, 3);
		Assert.Equal(0, gun.CurrentLoaderSize);
		if (automatic)
		{
			StandIn.RunFor(1);
			Assert.Equal(0, gun.CurrentLoaderSize);
			Push(true, 3);
			Assert.Empty(Flying());
		}
		StandIn.RunFor(1);
		Assert.Equal(full, gun.CurrentLoaderSize);
		Assert.Equal("", Errors());
	}

	// a zombie of the map's first kind, brought from the pool by the game's spawner entry (ISpawnZombie)
	static GameObject Spawn(Vector3 at)
	{
		Assert.True(RunUntil(() => Spawner.GetComponent<LocalSpawnZombieImp>() != null, 5));
		int before = Spawner.aliveZombies.Count;
		Spawner.GetComponent<LocalSpawnZombieImp>().SpawnZombie(1, at);
		Assert.Equal(before + 1, Spawner.aliveZombies.Count);
		return Spawner.aliveZombies.Last();
	}

	static void Shoot(GameObject zombie, float dmg, Vector3 from)
	{
		zombie.SendMessage("ApplyDamage", new BulletInfo { dmg = dmg, shooter = Hero, direction = (zombie.transform.position - from).normalized });
	}

	// birth, idle, wander while the hero is far, chase him when he comes in range, attack (the blow's contact
	// hurts him) and chase again when he steps back; hit back by heavy damage; dying (buried or blasted) goes
	// underground, and the pool brings the same zombie back to life
	[Theory]
	[InlineData(0f, ZombieState.Dying)]
	[InlineData(1f, ZombieState.DieBlasting)]
	public void AZombieLivesItsStatesAndReturnsFromThePool(float explosionRate, ZombieState death)
	{
		EnterBattle(101);
		GameObject hero = Hero;
		hero.transform.position = far;
		GameObject z = Spawn(far + new Vector3(40, 0, 0));
		ZombieAIStateController ai = z.GetComponent<ZombieAIStateController>();
		EnemyStatus status = z.GetComponent<EnemyStatus>();
		Assert.Equal(ZombieState.Birthing, ai.CurrentState);
		Assert.Equal(far + new Vector3(40, 0, 0), z.transform.position);
		Assert.True(RunUntil(() => ai.CurrentState == ZombieState.Idle, 1));
		Assert.True(RunUntil(() => ai.CurrentState == ZombieState.Wondering, 2));
		StandIn.RunFor(2);
		Assert.Equal(ZombieState.Wondering, ai.CurrentState);   // 40 is beyond its alert range (15)

		hero.transform.position = z.transform.position + z.transform.forward * 10;
		Assert.True(RunUntil(() => ai.CurrentState == ZombieState.Chasing, 2));
		CharacterStatus heroStatus = hero.GetComponent<CharacterStatus>();
		float hp = heroStatus.CurrentHp;
		hero.transform.position = z.transform.position + z.transform.forward * 1.2f;
		Assert.True(RunUntil(() => ai.CurrentState == ZombieState.Attacking, 2));
		ZombieAttackFX blow = z.GetComponentInChildren<ZombieAttackFX>();
		Assert.True(RunUntil(() => blow.enabled, 2));
		blow.SendMessage("OnTriggerEnter", hero.GetComponent<Collider>());
		Assert.True(heroStatus.CurrentHp < hp);
		hero.transform.position = z.transform.position + z.transform.forward * 6;
		Assert.True(RunUntil(() => ai.CurrentState == ZombieState.Chasing, 3));

		Shoot(z, status.MaxHP * 0.3f, hero.transform.position);   // from the front, more than its on-hit share
		Assert.Equal(ZombieState.HitBack, ai.CurrentState);
		Assert.True(RunUntil(() => ai.CurrentState == ZombieState.Chasing, 1));

		status.explosionRate = explosionRate;
		Shoot(z, status.MaxHP, hero.transform.position);
		Assert.Equal(death, ai.CurrentState);
		Assert.False(status.alive);
		Assert.True(RunUntil(() => ai.CurrentState == ZombieState.UnderGround && Spawner.deadZombies.Contains(z), 10));

		Assert.Same(z, Spawn(far));
		Assert.Equal(ZombieState.Birthing, ai.CurrentState);
		Assert.True(status.alive);
		Assert.Equal(status.MaxHP, status.currentHealth);
		Assert.DoesNotContain(z, Spawner.deadZombies);
		Assert.Equal("", Errors());
	}

	// the target a zombie picks when it starts wandering: a decoy before all; else the live target of the
	// highest priority met first (buildings before players), then the highest hate, (baseHate + damage) * hateCoeff - distance
	[Theory]
	[InlineData(5f, 0f, 0, true, false, "Building")]    // nearer
	[InlineData(15f, 0f, 0, true, false, "Player")]    // farther
	[InlineData(15f, 20f, 0, true, false, "Building")]  // farther but more hated
	[InlineData(5f, 0f, 0, false, false, "Player")]    // destroyed
	[InlineData(30f, 0f, 1, true, false, "Building")]  // higher priority
	[InlineData(5f, 0f, 0, true, true, "Decoy")]
	public void AZombieTargetsByHateAndDecoys(float buildingDist, float baseHate, int priority, bool alive, bool decoy, string expected)
	{
		EnterBattle(101);
		Vector3 at = far + new Vector3(40, 0, 0);
		Hero.transform.position = at + new Vector3(10, 0, 0);
		GameObject building = new GameObject("Building");
		building.tag = "ZombieTarget";
		building.transform.position = at + new Vector3(0, 0, buildingDist);
		DamagableObject b = building.AddComponent<DamagableObject>();
		b.baseHate = baseHate;
		b.priority = priority;
		b.alive = alive;
		if (decoy)
		{
			GameObject teddy = new GameObject("Decoy");
			teddy.tag = "Decoy";
			teddy.AddComponent<DamagableObject>();
			teddy.transform.position = at + new Vector3(0, 0, 20);
		}
		GameObject z = Spawn(at);
		EnemyController c = z.GetComponent<EnemyController>();
		Assert.True(RunUntil(() => c.Target != null, 3));
		Assert.Equal(expected, c.Target.targetTransform.name);
		Assert.Equal("", Errors());
	}

	// the buffs: mad zombies run faster; the red smoke slows those inside it until they leave; a stun holds
	// a zombie idle for its time; a fire's hit sets it burning, which hurts on and goes out by itself
	[Fact]
	public void ZombieBuffsChangeSpeedStunAndBurn()
	{
		EnterBattle(101);
		Hero.transform.position = far;
		GameObject z = Spawn(far + new Vector3(8, 0, 0));
		Assert.True(RunUntil(() => z.GetComponent<ZombieAIStateController>().CurrentState == ZombieState.Chasing, 3));
		EnemyStatus status = z.GetComponent<EnemyStatus>();
		PlayerMovementMoter moter = z.GetComponent<PlayerMovementMoter>();
		float run = moter.WalkSpeed;
		Assert.Equal(status.data.MSpeed, run);

		Spawner.MadAllZombies(0.5f);   // the survival map's mad time
		Assert.Equal(run * 1.5f, moter.WalkSpeed, 3);

		RedSmokeTrigger smoke = new GameObject("RedSmoke").AddComponent<RedSmokeTrigger>();
		smoke.speedPer = -1f;
		smoke.duration = 10;
		StandIn.Frame();
		smoke.SendMessage("OnTriggerEnter", z.GetComponent<Collider>());
		Assert.Equal(run * 0.5f, moter.WalkSpeed, 3);
		smoke.SendMessage("OnTriggerExit", z.GetComponent<Collider>());
		Assert.Equal(run * 1.5f, moter.WalkSpeed, 3);

		ZombieBuffManager buffs = z.GetComponent<ZombieBuffManager>();
		buffs.AddBuff(ZombieBuff.Slowdown);   // a slowdown by its kind goes beside the madness
		Assert.Equal(run * 1.5f, moter.WalkSpeed, 3);
		buffs.RemoveBuff(ZombieBuff.Slowdown);
		StunBuff stun = new StunBuff(buffs);
		stun.buffValue = 2;
		buffs.AddBuff(stun);
		ZombieAIStateController ai = z.GetComponent<ZombieAIStateController>();
		Assert.Equal(ZombieState.Idle, ai.CurrentState);
		Assert.Equal(0f, moter.WalkSpeed);
		StandIn.RunFor(1.5f);
		Assert.Equal(ZombieState.Idle, ai.CurrentState);
		Assert.True(RunUntil(() => ai.CurrentState == ZombieState.Chasing, 2));
		Assert.Equal(1f, z.GetComponent<ZombieAIIdleState>().idleTime);

		GameObject fire = new GameObject("Fire");
		fire.AddComponent<ParticleSystem>();
		FireBurn burn = fire.AddComponent<FireBurn>();
		burn.applier = Hero;
		burn.dmg = 10;
		burn.burnDmgPerSec = 5;
		burn.duration = 2;
		burn.dmgMask = 1 << z.layer;
		StandIn.Frame();
		float hp = status.currentHealth;
		fire.SendMessage("OnTriggerEnter", z.GetComponent<Collider>());
		Assert.Equal(hp - 10, status.currentHealth, 3);
		Assert.True(z.transform.childCount > 0 && FindChild(z.transform, "Buff_Burning"));
		StandIn.RunFor(3.5f);
		Assert.True(status.currentHealth < hp - 10);
		Assert.False(FindChild(z.transform, "Buff_Burning"));
		burn.burnDmgPerSec = 20;   // 20 a second for 2 seconds
		hp = status.currentHealth;
		fire.SendMessage("OnTriggerEnter", z.GetComponent<Collider>());
		StandIn.RunFor(3.5f);
		Assert.Equal(hp - 10 - 20 * 2, status.currentHealth, 0);
		Assert.Equal("", Errors());
	}

	static bool FindChild(Transform t, string part)
	{
		for (int i = 0; i < t.childCount; i++)
			if (t.GetChild(i).name.Contains(part)) return true;
		return false;
	}
}
