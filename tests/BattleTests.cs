/*
 * Exercises the canon, bunker and boss enemies through the engine. Each test calls Reset, builds
 * the enemy's prefab with the parts its code reads and adds player squads. It then advances time
 * with Engine.Step or Engine.Run and checks aim, shells, damage, spawns and death effects.
 * TestSoldier and TestSoldierBehaviour give the soldier prefab a unit that does nothing on its
 * own. Prefab registers each prefab in Resources so the code under test can load it by path.
 */
using System.Linq;
using System.Reflection;
using Gameplay_Common;
using UnityEngine;
using Xunit;

// A soldier as the game's soldier prefabs hold one: it stands and takes hits.
public class TestSoldier : Unit
{
    /// <summary>
    /// Spacing and Radius are fixed at 1, HasDestination is always false and UpdateInternal returns
    /// false; Stop, Shoot and InternalHit do nothing.
    /// </summary>
    public override float Spacing
    {
        get { return 1f; }
    }

    public override float Radius
    {
        get { return 1f; }
    }

    public override bool HasDestination
    {
        get { return false; }
    }

    public override void Stop()
    {
    }

    public override bool UpdateInternal(bool stopMove)
    {
        return false;
    }

    public override void Shoot()
    {
    }

    protected override void InternalKill()
    {
        // A dead soldier leaves its squad.
        Squad.Remove(this);
    }

    protected override void InternalHit()
    {
    }
}

public class TestSoldierBehaviour : UnitMonoBehaviour
{
    protected override Unit CreateUnit()
    {
        return new TestSoldier();
    }
}

public class BattleTests
{
    // A prefab registered before its components are added, so they wake only in its copies.
    private static GameObject Prefab(string path, params string[] children)
    {
        GameObject prefab = new GameObject(path);
        Resources.Add(path, prefab);
        foreach (string child in children)
        {
            Scene.Child(prefab, child);
        }
        return prefab;
    }

    private static Unit AddPlayerUnit(float x, float z)
    {
        // Makes a squad from the registered soldier prefab at (x, 0, z) and returns its first
        // unit; these squads are among GetSquads(0), which the boss test searches for targets.
        return SoldiersManager.Instance.CreateASquadOf(Resources.Load("Soldiers/Soldier"), 100, new Vector3(x, 0, z), null, 0, false, "", true, false, false, true).FirstUnit;
    }

    private static void Reset()
    {
        Engine.Reset();
        // Registered again after each Engine.Reset: AddPlayerUnit loads the soldier, and a dying
        // canon leaves a copy of Feedbacks/Smoke.
        Prefab("Soldiers/Soldier").AddComponent<TestSoldierBehaviour>();
        Prefab("Feedbacks/Smoke");
    }
    // Canon1 (range 10, 30 damage, shells fly 60) with its coloured parts, its shell and markers
    // TargetCanon_2 (up x and z) and TargetCanon (down x).
    private static void AddCanonPrefabs()
    {
        GameObject prefab = Prefab("Canon1", "Visual", "Top", "Canon");
        CanonMonoBehavior settings = prefab.AddComponent<CanonMonoBehavior>();
        // The first test bears out 60: shells leave at speed 30 with a lifetime of 2, covering 60
        // units, and the landing unit at (42.43, 0, 42.43) stands 42.43·√2 ≈ 60 from the canon.
        settings.ShootParameter = 60;
        settings.Range = 10;
        settings.ShootDamage = 30;
        settings.Visual = prefab.transform.Find("Visual").gameObject;
        settings.Top = prefab.transform.Find("Top").gameObject;
        settings.Canon = prefab.transform.Find("Canon").gameObject;
        foreach (Transform part in prefab.transform)
        {
            part.gameObject.AddComponent<MeshRenderer>();
        }
        settings.Top.AddComponent<Animation>();
        GameObject shell = Prefab("Soldiers/CanonBullet", "TW_CannonBallA");
        shell.AddComponent<CanonBullet>();
        shell.transform.GetChild(0).gameObject.AddComponent<MeshRenderer>();
        new GameObject("TargetCanon_2").transform.position = new Vector3(20, 0, 20);
        new GameObject("TargetCanon").transform.position = new Vector3(-20, 0, 0);
    }

    private static CanonBullet Shell()
    {
        return (CanonBullet)Object.FindObjectsOfType(typeof(CanonBullet))[0];
    }

    [Fact]
    public void ACanonAimsAtItsMarkerAndShellsAlongTheAimWhenAPlayerUnitIsNear()
    {
        Reset();
        AddCanonPrefabs();
        GameTools.EnemyColor = Color.red;
        Unit near = AddPlayerUnit(7, 7);
        Unit landing = AddPlayerUnit(42.43f, 42.43f);

        // Faces 45°, the bearing from the origin of the TargetCanon_2 marker at (20, 0, 20).
        Canon canon = (Canon)Canon.Create(Vector3.zero, 1, 2, 3).FirstUnit;
        GameObject warning = GameObject.Find("CanonWarning");
        Assert.Equal(45f, canon.GameObject.transform.eulerAngles.y, 2);
        Engine.Step(1f / 30);
        CanonBullet shell = Shell();
        // 21.213 on each axis is 30·cos 45°, a shell speed of 30 along the aim.
        Assert.Equal(21.213f, shell.Velocity.x, 2);
        Assert.Equal(21.213f, shell.Velocity.z, 2);
        Assert.Equal(2f, shell.LifeTime);
        Assert.Equal(Color.red, shell.transform.GetChild(0).GetComponent<MeshRenderer>().material.GetColor("_MyColor"));
        Engine.Run(0.2f);
        // The unit at (7, 7), about 9.9 away and inside range 10, becomes the target.
        Assert.Same(near, canon.Target);

        Engine.Run(2f);
        // The opening shell lands on the far unit and takes 30 off its 100; the targeted near unit
        // stays at 100 through these seconds.
        Assert.Equal(70, landing.Life);
        Assert.Equal(100, near.Life);
        Assert.Equal(7.42f, warning.transform.position.x, 2);
        Assert.Equal(0.005f, warning.transform.position.y, 3);
        Assert.Equal(7.42f, warning.transform.position.z, 2);
    }

    [Fact]
    public void ACanonsLineDistanceHitsDeathMarkerFallbackAndDirection()
    {
        Reset();
        AddCanonPrefabs();
        Canon canon = (Canon)Canon.Create(Vector3.zero, 1, 2, 3).FirstUnit;
        Engine.Step(1f / 30);
        // (3, 0, 5) lies |3 − 5| / √2 ≈ 1.414 from the 45° aim line through the origin.
        Assert.Equal(1.414f, canon.GetDistanceToLine(new Vector3(3, 0, 5)), 3);
        // (20, 0, 0), about 14.1 off the line, yields float.MaxValue instead of a distance.
        Assert.Equal(float.MaxValue, canon.GetDistanceToLine(new Vector3(20, 0, 0)));
        new GameObject("TargetCanon_1_1").transform.position = new Vector3(80, 0, 30);
        // A canon at (80, 0, 0) aiming at TargetCanon_1_1 (80, 0, 30) points along +z, so (82, 0,
        // 5) is 2 off its line.
        Assert.Equal(2f, ((Canon)Canon.Create(new Vector3(80, 0, 0), 1, 1, 1).FirstUnit).GetDistanceToLine(new Vector3(82, 0, 5)), 3);

        canon.Hit(30);
        Assert.Equal(0.7f, canon.GameObject.transform.Find("Visual").GetComponent<MeshRenderer>().material.GetColor("_TheirColor").a, 3);
        canon.Hit(100);
        Assert.True(canon.GameObject.GetComponentInChildren<Animation>().IsPlaying("TW_ArtillerySmallA@Death_01"));
        // Dead after the 100-point hit, the canon returns float.MaxValue even for the point that
        // gave 1.414.
        Assert.Equal(float.MaxValue, canon.GetDistanceToLine(new Vector3(3, 0, 5)));
        Engine.Run(0.2f);
        Assert.Equal(new Vector3(1, 0, 1), GameObject.Find("Feedbacks/Smoke(Clone)").transform.position);

        // With no TargetCanon_5_0 the canon logs the miss and faces 270°, the bearing of
        // TargetCanon at (-20, 0, 0); a canon made with no marker numbers faces the same way.
        Unit lost = Canon.Create(Vector3.zero, 1, 5, 0).FirstUnit;
        Assert.Contains("can't find TargetCanon_5_0", UnityEngine.Debug.Lines);
        Assert.Equal(270f, lost.GameObject.transform.eulerAngles.y, 2);
        Assert.Equal(270f, Canon.Create(Vector3.zero, 1).GameObject.transform.eulerAngles.y, 2);

        Canon.Create(new Vector3(100, 0, 0), 1, new Vector3(0, 0, -1));
        AddPlayerUnit(100, -5);
        Engine.Run(0.1f);
        // The direction overload aims along (0, 0, -1); the unit 5 ahead at (100, 0, -5) draws a
        // shell at the same speed of 30.
        Assert.Equal(new Vector3(0, 0, -30), Shell().Velocity);
    }

    [Fact]
    public void ABunkerSpawnsItsDefenceThenRaidersWhileAPlayerUnitIsInItsBand()
    {
        Reset();
        GlobalsVariables.BunkerSpawnRate = 50;
        GlobalsVariables.BunkerSpawnDistance = 0;
        GameObject prefab = Prefab("Bunker1", "Smoke1", "Smoke2", "Smoke3", "Smoke4", "Visual");
        prefab.AddComponent<BunkerMonoBehavior>().Visual = prefab.transform.Find("Visual").gameObject.AddComponent<exSprite>();
        prefab.transform.Find("Visual").gameObject.AddComponent<MeshRenderer>();
        TweenScale collapse = prefab.AddComponent<TweenScale>();
        collapse.from = Vector3.one;
        collapse.enabled = false;
        Squad bunkerSquad = Bunker.Create(Vector3.zero, 1);
        bunkerSquad.MacroItemInformations.MacroTileIndex = 7;
        Unit tooNear = AddPlayerUnit(20, 0);

        // With a player unit 20 away, within a second the bunker creates a 14-unit squad carrying
        // macro tile 7, and team 1 then holds 2 squads.
        Engine.Run(1f);
        Assert.Equal(14, SpawnAction.LastCreatedSquad.Units.Count);
        Assert.Equal(7, SpawnAction.LastCreatedSquad.MacroItemInformations.MacroTileIndex);
        Assert.Equal(2, SoldiersManager.Instance.GetSquads(1).Count);

        // Once that unit is dead and another stands 100 away, the next squad is 3 units running
        // SquadFollowPlayer with the same tile.
        tooNear.Hit(100);
        AddPlayerUnit(100, 0);
        Engine.Step(1f / 30);
        Assert.Equal("SquadFollowPlayer", SpawnAction.LastCreatedSquad.Script);
        Assert.Equal(3, SpawnAction.LastCreatedSquad.Units.Count);
        Assert.Equal(7, SpawnAction.LastCreatedSquad.MacroItemInformations.MacroTileIndex);
        // No new squad in the next 4.9 s, one more by 5.1 s.
        Engine.Run(4.9f);
        Assert.Equal(3, SoldiersManager.Instance.GetSquads(1).Count);
        Engine.Run(0.2f);
        Assert.Equal(4, SoldiersManager.Instance.GetSquads(1).Count);

        Unit bunker = bunkerSquad.FirstUnit;
        Material material = bunker.GameObject.GetComponentInChildren<MeshRenderer>().material;
        bunker.Hit(30);
        bool flashed = false;
        for (int i = 0; i < 60; i++)
        {
            Engine.Step(1f / 30);
            // The flash may last only a few frames, so each frame of two seconds is checked for an
            // _AddColor other than black.
            flashed |= !material.GetColor("_AddColor").Equals(Color.black);
        }
        Assert.True(flashed);

        bunker.Hit(100);
        Engine.Step(1f / 30);
        Assert.True(bunker.GameObject.GetComponent<TweenScale>().enabled);
        Engine.Run(1.4f);
        // 1.4 s after death only Smoke2 holds a child; 0.25 s more and each of the four holds one.
        Assert.Equal(new[] { 1, 0, 0, 0 }, new[] { "Smoke2", "Smoke1", "Smoke3", "Smoke4" }.Select(name => bunker.GameObject.transform.Find(name).childCount));
        Engine.Run(0.25f);
        Assert.All(new[] { "Smoke1", "Smoke2", "Smoke3", "Smoke4" }, name => Assert.Equal(1, bunker.GameObject.transform.Find(name).childCount));
    }

    [Fact]
    public void ABossIsAssembledAsOneSquadThatMovesTargetsShootsAndDies()
    {
        Reset();
        Prefab("BossGeneric/BossGeneric").AddComponent<BossGenericMonoBehavior>();
        GameObject legs = Prefab("BossGeneric/Legs2", "BodyAnchor");
        // The body anchor sits 3 up on the legs and the main canon anchor at (0, 1, 2) on the
        // body, so from the spawn at (10, 0, 10) the legs, body and main canon land at (10, 0,
        // 10), (10, 3, 10) and (10, 4, 12).
        legs.transform.GetChild(0).localPosition = new Vector3(0, 3, 0);
        legs.AddComponent<BossLegsMonoBehavior>().PositionBody = legs.transform.GetChild(0);
        GameObject body = Prefab("BossGeneric/Body2", "Main", "Left", "Right");
        body.transform.GetChild(0).localPosition = new Vector3(0, 1, 2);
        BossBodyMonoBehavior anchors = body.AddComponent<BossBodyMonoBehavior>();
        anchors.PositionMainCanon = body.transform.GetChild(0);
        anchors.PositionCanons = new[] { body.transform.GetChild(1), body.transform.GetChild(2) };
        foreach (string canon in new[] { "LongCanon0", "CloseCanon0", "CloseCanon1" })
        {
            Prefab("BossGeneric/" + canon).AddComponent<BossCanonMonoBehavior>();
        }
        GameObject spawn = new GameObject("BossSpawn");
        spawn.transform.position = new Vector3(10, 0, 10);

        Squad squad = BossGeneric.Create(spawn);
        Unit boss = squad.FirstUnit;
        Transform bodyCopy = boss.GameObject.GetComponentInChildren<BossBodyMonoBehavior>().transform;
        Assert.Equal(new Vector3(10, 0, 10), boss.GameObject.GetComponentInChildren<BossLegsMonoBehavior>().transform.position);
        Assert.Equal(new Vector3(10, 3, 10), bodyCopy.position);
        Assert.Equal(new Vector3(10, 4, 12), bodyCopy.GetComponentInChildren<BossCanonMonoBehavior>().transform.position);
        Assert.Equal(3, bodyCopy.GetComponentsInChildren<BossCanonMonoBehavior>().Length);
        Assert.Equal("BossSpawn", boss.AreaToDefend);
        Collider squadCollider = squad.SquadCollider;
        Engine.Step(1f / 30);
        // Compared with == rather than Assert.Null, so a collider destroyed during the first step
        // counts as null.
        Assert.True(squadCollider == null);

        ClassicGameplay.Instance.BossModeActive = true;
        Vector3 destination = new Vector3(30, 0, 10);
        Assert.True(boss.SetDestination(ref destination));
        Assert.Equal(destination, boss.Destination);
        Assert.Equal("PrepareMoving", boss.GetCurrentState());
        ClassicGameplay.Instance.BossModeActive = false;

        // Of player units 5, 8 and 15 away, FindTarget picks the nearest.
        Unit nearest = AddPlayerUnit(15, 10);
        AddPlayerUnit(18, 10);
        AddPlayerUnit(25, 10);
        boss.FindTarget(SoldiersManager.Instance.GetSquads(0));
        Assert.Same(nearest, boss.Target);
        boss.Shoot();
        // The handler is a private field of Unit, read by reflection to check it aims at the same
        // unit.
        ShootHandler handler = (ShootHandler)typeof(Unit).GetField("m_currentShootHandler", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(boss);
        Assert.Same(nearest, handler.ShootTarget);
        Assert.Equal("Shooting", boss.GetCurrentState());

        boss.Hit(10);
        Assert.Equal(90, boss.Life);
        int kills = SuccesManager.Instance.GetVarData("AA024");
        boss.Hit(1000);
        Assert.Equal(kills + 1, SuccesManager.Instance.GetVarData("AA024"));
        Assert.Equal("Death", boss.GetCurrentState());
        Assert.False(boss.SetDestination(ref destination));
    }
}
