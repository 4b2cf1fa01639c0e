using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class GrowthTests : GameTest
{
    /// <summary>
    /// Only clones named playerAnimado(Clone) count, so npcOnline1 and anything else tagged player
    /// are left out.
    /// </summary>
    static player[] AIAnimals() { return GameObject.FindGameObjectsWithTag("player").Where(g => g.name == "playerAnimado(Clone)").Select(g => g.GetComponent<player>()).ToArray(); }

    /// <summary>
    /// This is null when the animal has no dialog(Clone) child.
    /// </summary>
    static GameObject Dialog(Component who) { return who.transform.Find("dialog(Clone)")?.gameObject; }

    // Takes `thing` off anything it touched (one frame), then puts it against the side of `target` and lets the physics
    // meet them (one frame: the AI animals roaming the meadow may come by at any time).
    static void Lift(Component thing, Component target)
    {
        thing.transform.position = target.transform.position + Vector3.up * 30f;
        Engine.Step();
    }

    /// <summary>
    /// Meet is kept apart from Lift so AssertFoodByLevel can read the food between the two frames.
    /// </summary>
    static void Meet(Component thing, Component target)
    {
        // This is half the collider's width in world units, using localScale only, so `thing` must
        // not be scaled by a parent. Size 1 at scale 4 gives 2: thing's centre goes 2.05 right of
        // target's, and its near face 0.05 past target's centre, inside target.
        float half = thing.GetComponent<BoxCollider>().size.x * thing.transform.localScale.x / 2f;
        thing.transform.position = target.transform.position + Vector3.right * (half + 0.05f);
        Engine.Step();
    }

    static void Touch(Component thing, Component target) { Lift(thing, target); Meet(thing, target); }

    [Fact]
    public void EatingSmallerEqualInvincibleAndBiggerAIAnimals()
    {
        mainPlayer me = StartRound();
        Do("wait 3");   // the 4 s of invincibility after a reset are over
        player ai = AIAnimals()[0];

        // smaller: eaten, kills +1, food, grows by half its level + 1, speech; it comes back elsewhere at level 0
        me.animalGrowsTo(10);
        ai.animalGrowsTo(4);
        int kills = me.countKills, level = me.countGrow;
        float food = me.currentFood;
        // Touch moves the AI animal onto the player; the player stays put.
        Touch(ai, me);
        Assert.Equal(kills + 1, me.countKills);
        Assert.Equal("x" + (kills + 1), TextOf("kills"));
        // Eating a level-4 animal gives 4 / 2 + 1 = 3 levels.
        Assert.Equal(level + 3, me.countGrow);
        Assert.Equal("x" + (level + 3), TextOf("levelText"));
        Assert.True(me.currentFood > food);
        Assert.NotNull(Dialog(me));
        Assert.True(Playing("muerdeSound"));
        Assert.True(Vector3.Distance(ai.transform.position, me.transform.position) > 5f);
        Assert.Equal(0, ai.countGrow);

        // equal: it talks (mate/dude/how/friend), nobody is eaten
        while (Dialog(me) != null) Engine.Step();
        // The earlier speech was waited out above, so the dialog checked below is the one from
        // this meeting.
        ai.animalGrowsTo(me.countGrow);
        kills = me.countKills;
        level = me.countGrow;
        Touch(ai, me);
        Assert.Contains(Dialog(me).GetComponent<SpriteRenderer>().sprite.name, new[] { "mateText", "dudeText", "howText", "friendText" });
        Assert.Equal((kills, level), (me.countKills, me.countGrow));

        // an invincible smaller one
        ai.animalGrowsTo(5);
        // It stays smaller than the player, so only its invincibility keeps it from being eaten.
        ai.InitMakeMeMortal(2f);
        Touch(ai, me);
        Assert.Equal("Cool down bro! What's the rush?", TextOf("captionText"));
        Assert.Equal((kills, level), (me.countKills, me.countGrow));

        // bigger: it eats the player and grows by half the player's level + 1
        ai.animalGrowsTo(30);
        // This is read before Touch, from the player's level when eaten, and the half rounds up.
        // Here the player is at 13, so 30 + 7 + 1 = 38.
        int grown = 30 + (int)Mathf.Ceil(me.countGrow / 2f) + 1;
        Touch(ai, me);
        Assert.Equal(grown, ai.countGrow);
        Assert.False(me.fPartidaActiva);
        // The killed caption is read only after 2.6 s, when its alpha must already be 1.
        Do("wait 2.6");
        Assert.Equal("Eaten by a solid snake :(", TextOf("killedCaptionText"));
        Assert.Equal(1f, GameObject.Find("killedCaption").GetComponent<CanvasGroup>().alpha);
        Assert.Empty(Errors());
    }

    [Fact]
    public void HeartsGrowAndEachLevelLoadsItsSpecies()
    {
        mainPlayer me = StartRound();

        // vida (left by a dying AI animal): one level, a heart, masSound, the first-time caption
        AIAnimals()[0].TriggerDeath(false);
        // One frame lets the vida and food of the dead animal appear.
        Engine.Step();
        GameObject vida = GameObject.Find("vida(Clone)");
        Touch(vida.transform, me);
        // A destroyed GameObject converts to false, so this means the vida was taken.
        Assert.False(vida);
        Assert.Equal(1, me.countGrow);
        Assert.NotNull(me.transform.Find("masCorazonParticle(Clone)"));
        Assert.True(Playing("masSound"));
        Assert.Equal("Hearts makes you grow. Now you can eat smaller animals!", TextOf("captionText"));

        // vidaPermanent: one level, and it moves away
        GameObject vidaP = GameObject.Find("vidaPermanent");
        int level = me.countGrow;
        Touch(vidaP.transform, me);
        Assert.Equal(level + 1, me.countGrow);
        Assert.True(vidaP.transform.position.y > 90f);

        // vidaAzul: straight to level 62, and it moves away; taking it starts its way back, 5 s later it is at its place
        GameObject vidaAzul = GameObject.Find("vidaAzul");
        // The count is taken before and after, so only a newly started way back is measured.
        int ways = Debug.logs.Count(l => l == "corrutina activada");
        Touch(vidaAzul.transform, me);
        Assert.Equal(62, me.countGrow);
        Assert.Equal(800f, vidaAzul.transform.position.y);
        Assert.Equal("x62", TextOf("levelText"));
        Assert.Equal("E.T", TextOf("animalText"));
        Assert.True(Debug.logs.Count(l => l == "corrutina activada") > ways);
        Do("wait 5.1");
        Assert.Equal(new Vector3(-20, 2, -20), vidaAzul.transform.position);
        ways = Debug.logs.Count(l => l == "corrutina activada");   // an AI animal standing in it: one way back, not one a step
        AIAnimals()[0].transform.position = vidaAzul.transform.position;
        Do("wait 0.5");
        Assert.Equal(ways + 1, Debug.logs.Count(l => l == "corrutina activada"));

        // a new round, then every level in turn: its model, speeds, jumps, texts and first-time captions
        Do("click menu Play", "wait 0.1");
        Transform rig = me.transform.Find("rigAnimations");
        var models = new HashSet<string>();
        var captions = new List<string>();
        for (int lv = 0; lv <= 62; lv++)
        {
            me.animalGrowsTo(lv);
            // The newest model is the rig's last child. Getting 63 different names over levels 0
            // to 62 means each level loads its own.
            models.Add(rig.GetChild(rig.childCount - 1).name);
            Assert.Equal("x" + lv, TextOf("levelText"));
            Assert.NotEqual("", TextOf("animalText"));
            captions.Add(TextOf("captionText"));
            if (lv == 3) Assert.Equal((19f, 3), (me.initialSpeedFront, me.nMaxJump));
        }
        // One frame lets the earlier models go before childCount is read.
        Engine.Step();
        Assert.Equal(1, rig.childCount);   // the last model only
        Assert.Equal(63, models.Count);
        Assert.Equal((47f, 50, 1), (me.speedFront, me.nMaxJump, me.animalType));
        Assert.Equal("E.T", TextOf("animalText"));
        Assert.Equal("Dude, make me fly!", captions[3]);
        Assert.Equal("Bee lol!", captions[6]);
        Assert.Equal("Spikeballs, saws and meteorites don't affect shielded animals!", captions[5]);
        Assert.Equal("Jumping animals jump high!", captions[9]);
        Assert.Equal("Fire don't affect aquatic animals!", captions[10]);
        Do("wait 0.6");
        // The Life bar sits at -35 per level, so level 62 gives -2170.
        Assert.Equal(-me.countGrow * 35f, GameObject.Find("Life").transform.localPosition.x);
        Assert.Empty(Errors());
    }

    // Touches `thing` and checks the food it gave: 25 less the player's level share (less one frame of the bar's drain).
    static void AssertFoodByLevel(Component thing, mainPlayer me)
    {
        Lift(thing, me);
        // This is read after Lift, so the lift frame's drain is not counted. Level 0 gives 25 - 25
        // * 1 / 100 = 24.75, and level 40 gives 25 - 10.25 = 14.75. The 0.06 margin below covers
        // the Meet frame's drain.
        float before = me.currentFood, expected = 25f - 25f * (me.countGrow + 1) / 100f;
        Meet(thing, me);
        Assert.InRange(me.currentFood - before, expected - 0.06f, expected);
    }

    [Fact]
    public void FoodFillsTheBarByLevelAndGoldenBurgersAreCounted()
    {
        mainPlayer me = StartRound();

        // food left by a dying AI animal: its sprite by index; food by level
        AIAnimals()[0].TriggerDeath(false);
        Engine.Step();
        GameObject[] foods = GameObject.FindGameObjectsWithTag("food1");
        // Each death leaves four food pieces.
        Assert.Equal(4, foods.Length);
        foreach (GameObject f in foods)
            Assert.Same(mainGame.GetSprite((int)f.GetPhotonView().instantiationData[0]), f.GetComponent<SpriteRenderer>().sprite);
        Assert.Equal(0, me.countGrow);
        AssertFoodByLevel(foods[0].transform, me);
        Assert.False(foods[0]);
        Assert.True(Playing("foodSound"));

        // the golden burger roams; each one is counted in PlayerPrefs and goldenText
        GameObject golden = GameObject.Find("goldenBurgerPermanent");
        Vector3 was = golden.transform.position;
        Do("wait 5");
        Assert.True(Vector3.Distance(was, golden.transform.position) > 1f);
        // The prefs file is new for this test, so the count runs 1, 2 from zero.
        for (int n = 1; n <= 2; n++)
        {
            AssertFoodByLevel(golden.transform, me);
            Assert.Equal(n, PlayerPrefs.GetInt("golden"));
            Assert.Equal("X" + n, TextOf("goldenText"));
        }
        Assert.True(Playing("goldenSound"));

        // foodPermanent at level 40: less food, and it moves away
        me.animalGrowsTo(40);
        GameObject foodP = GameObject.Find("foodPermanent");
        AssertFoodByLevel(foodP.transform, me);
        Assert.True(foodP.transform.position.y > 90f);

        // every 15 s foodPermanent fades, and 3 s later comes back somewhere over the meadow, visible
        Do("wait " + (15.4f - Time.time));
        Assert.True(foodP.transform.Find("mesh").GetComponent<Animation>().isPlaying);
        // Both waits run to absolute times. 15.4 s is 0.4 s past the 15 s mark however long the
        // steps above took, and 18.1 is 15 + 3 + 0.1.
        Do("wait " + (18.1f - Time.time));
        Assert.InRange(foodP.transform.position.y, 19f, 80f);
        Assert.False(foodP.transform.Find("mesh").GetComponent<Animation>().isPlaying);
        Assert.Equal(1f, foodP.GetComponent<SpriteRenderer>().color.a);
        Assert.Empty(Errors());
    }

    static readonly string[] WeaponIcons = { "pMis", "pMin", "pSup", "pEle", "pGel", "pSaw", "pAto", "pBoo" };

    static bool Shown(player ai, string icon) { return ai.transform.Find(icon).GetComponent<SpriteRenderer>().enabled; }

    // A weapon's icon over it, or the shield (the bomb has no icon).
    static bool Armed(player ai) { return WeaponIcons.Any(icon => Shown(ai, icon)) || ai.amountBomb > 0; }

    // An AI animal standing on the ground, ready to jump.
    static player Grounded() { return AIAnimals().First(a => a.fOnGround && a.fJump && !Armed(a) && a.transform.position.y < 1f); }

    // Every AI animal's weapon timer due at once, `times` frames running (each one out of sight changes weapon):
    // whether any of them got the boomerang.
    static bool BoomerangAmongWeaponChanges(int times)
    {
        bool seen = false;
        for (int i = 0; i < times; i++)
        {
            // A counter set to its frequency makes that timer due on the next frame.
            foreach (player ai in AIAnimals()) ai.cntForWeapon = ai.weaponFrequency;
            Engine.Step();
            // This accumulates over frames, so a boomerang seen in any of them counts. With the
            // seed fixed in the constructor, the outcome is the same each run.
            seen |= AIAnimals().Any(x => Shown(x, "pBoo"));
        }
        return seen;
    }

    [Fact]
    public void AIAnimalsWalkTurnJumpGrowAndChangeWeaponOnTheirTimers()
    {
        mainPlayer me = StartRound();
        Do("wait 2");

        // jump timer due: a grounded one jumps
        player a = Grounded();
        a.cntForJump = a.jumpFrequency;
        Do("wait 0.5");
        Assert.True(a.transform.position.y > 3f);
        Assert.True(a.cntForJump < a.jumpFrequency);

        // direction timer due: it picks a new way; walking it moves along its facing, turning it turns
        for (int i = 0; i < 50 && !((a.moveFront || a.moveBack) && (a.turnLeft || a.turnRight)); i++)
        {
            a.cntForChangeDire = a.direFrequency;
            Engine.Step();
        }
        // The loop redraws directions up to 50 times until it both walks and turns. It stops after
        // 50 tries either way, and the checks below then decide.
        Vector3 from = a.transform.position;
        float yaw = a.transform.eulerAngles.y;
        Engine.Run(0.2f);
        Vector3 moved = a.transform.position - from;
        moved.y = 0f;
        // The range is half to one and a half times the distance at full speed. For example,
        // speedFront 20 over 0.2 s is 4 units, so 2 to 6 pass.
        Assert.InRange(moved.magnitude, 0.5f * a.speedFront * 0.2f, 1.5f * a.speedFront * 0.2f);
        // The yaw difference is taken the short way round: from 350 to 10 differs by 340, which
        // counts as 20.
        float turned = Mathf.Abs(a.transform.eulerAngles.y - yaw);
        Assert.True(Mathf.Min(turned, 360f - turned) > 0.5f * a.speedTurn * 0.2f);

        // poop timer due: it poops behind itself 4 s later
        a.cntForPoop = 171;
        // Waits of 3.9 s and 4.1 s bracket the 4 s delay.
        Do("wait 3.9");
        Assert.DoesNotContain(GameObject.FindGameObjectsWithTag("poop"), p => Vector3.Distance(p.transform.position, a.transform.position) < 4f);
        Do("wait 0.2");
        Assert.Contains(GameObject.FindGameObjectsWithTag("poop"), p => Vector3.Distance(p.transform.position, a.transform.position) < 4f);

        // fallen out of the meadow: back at a random place over it at its next jump
        a.transform.position = new Vector3(300f, -30f, 0f);
        a.cntForJump = a.jumpFrequency;
        Engine.Step();
        Assert.InRange(a.transform.position.x, -80f, 80f);
        Assert.InRange(a.transform.position.y, 9f, 20f);

        // grow and weapon timers due: only the one the camera does not see grows and changes weapon
        player seen = Grounded(), unseen = AIAnimals().First(x => x != seen && x.countGrow == 0 && !Armed(x));
        // At 60 units ahead of the player the animal is meant to be in view; at 30 behind it is
        // meant to be out of view.
        seen.transform.position = me.transform.position + me.transform.forward * 60f;
        unseen.transform.position = me.transform.position - me.transform.forward * 30f;
        foreach (player x in new[] { seen, unseen })
        {
            x.cntForGrow = x.growFrequency;
            x.cntForWeapon = x.weaponFrequency;
        }
        Engine.Step();
        Assert.Equal((0, false), (seen.countGrow, Armed(seen)));
        Assert.Equal((1, true), (unseen.countGrow, Armed(unseen)));

        // the boomerang comes only once fA1 is unlocked
        Assert.False(BoomerangAmongWeaponChanges(5));
        // Until here fA1 was unset, since the prefs file is new for this test.
        PlayerPrefs.SetInt("fA1", 1);
        Assert.True(BoomerangAmongWeaponChanges(5));

        Assert.Empty(Errors());
    }

    static bool Near(string tag, string name, Component ai, float distance)
    {
        return GameObject.FindGameObjectsWithTag(tag).Any(g => g.name == name && Vector3.Distance(g.transform.position, ai.transform.position) < distance);
    }

    [Fact]
    public void AIAnimalsFireEatSmallerOnesAndComeBackWhenTheyDie()
    {
        mainPlayer me = StartRound();
        Do("wait 2");
        player a = Grounded();
        a.animalGrowsTo(20);   // its own shots around it do not kill it

        // each weapon, fired when the fire timer is due
        var shots = new (POWERUP_TYPE type, string tag, string prefab)[]
        {
            (POWERUP_TYPE.MISIL, "misil", "misil(Clone)"), (POWERUP_TYPE.MINA, "mina", "mina(Clone)"),
            (POWERUP_TYPE.SUPER, "super", "misilSuper(Clone)"), (POWERUP_TYPE.SAW, "saw", "saw(Clone)"),
            (POWERUP_TYPE.ATOMIC, "atomic", "atomic(Clone)"), (POWERUP_TYPE.GELA, "gelatina", "gelatina(Clone)"),
            (POWERUP_TYPE.ELE, "ele", "electricField(Clone)"), (POWERUP_TYPE.BOOME, "boome", "boomerang(Clone)"),
        };
        // Each weapon is given, its fire timer made due, and after one frame its shot must be
        // within 8 units.
        foreach (var shot in shots)
        {
            a.DoPowerup(shot.type);
            a.cntForFire = a.fireFrequency;
            Engine.Step();
            Assert.True(Near(shot.tag, shot.prefab, a, 8f), shot.prefab);
        }
        // The electric field is parented to the animal that fired it.
        Assert.Equal(a.transform, GameObject.Find("electricField(Clone)").transform.parent);
        a.DoPowerup(POWERUP_TYPE.BOMB);
        a.cntForFire = a.fireFrequency;
        // 0.2 s lets the bomb grow past scale 0.1.
        Engine.Run(0.2f);
        Assert.True(a.fActivarBomba && a.invincible);
        Assert.True(a.transform.Find("bomba").localScale.x > 0.1f);

        // an AI animal eats a smaller one: grows by half its level + 1; the eaten one comes back elsewhere at level 0
        player big = Grounded(), small = AIAnimals().First(x => x != big && x != a && !x.invincible);
        big.animalGrowsTo(10);
        small.animalGrowsTo(2);
        Touch(small, big);
        // The new level is 10 + 2 / 2 + 1 = 12.
        Assert.Equal(12, big.countGrow);
        Assert.Equal(0, small.countGrow);
        Assert.True(Vector3.Distance(small.transform.position, big.transform.position) > 5f);
        Assert.NotNull(Dialog(big));

        // killed (holding the boomerang): it leaves a vida and food, and comes back at a random place at level 0, unarmed
        Vector3 died = big.transform.position;
        // It is given a boomerang so its loss on death can be checked.
        big.DoPowerup(POWERUP_TYPE.BOOME);
        big.TriggerDeath(false);
        Engine.Step();
        Assert.True(big.amountBoome == 0 && !Armed(big));
        Assert.Contains(GameObject.FindGameObjectsWithTag("vida"), v => Vector3.Distance(v.transform.position, died) < 4f);
        Assert.Equal(4, GameObject.FindGameObjectsWithTag("food1").Count(f => Vector3.Distance(f.transform.position, died) < 5f));
        Assert.Equal(0, big.countGrow);
        Assert.InRange(big.transform.position.y, 9f, 20f);

        // the online NPC changes weapon even in sight, does not grow on its timer, and comes back at a level below 20
        player npc = GameObject.Find("npcOnline1").GetComponent<player>();
        // At 60 units ahead it is in view, where an ordinary AI animal would not change weapon.
        npc.transform.position = me.transform.position + me.transform.forward * 60f;
        npc.cntForWeapon = npc.weaponFrequency;
        npc.cntForGrow = npc.growFrequency;
        int npcLevel = npc.countGrow;
        Engine.Step();
        Assert.True(Armed(npc));
        Assert.Equal(npcLevel, npc.countGrow);
        npc.TriggerDeath(false);
        Engine.Step();
        Assert.InRange(npc.countGrow, 0, 19);
        Assert.InRange(npc.transform.position.y, 9f, 20f);
        Assert.Empty(Errors());
    }
}
