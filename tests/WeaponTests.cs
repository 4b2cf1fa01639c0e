using System;
using System.Linq;
using UnityEngine;
using Xunit;

// Weapons, through the host's level 1. Only the AI animals a case uses stay active.
public class WeaponTests : GameTest
{
    static readonly Vector3 Start = new Vector3(0, 0.3f, -40);

    // A round started, the player at `pos` looking along -z, with no poop on the way (its timer is random).
    static mainPlayer Ready(Vector3 pos)
    {
        mainPlayer me = StartRound();
        me.cntForPoop = 0;
        Put(me, pos);
        return me;
    }

    // Keeps the first `n` AI animals of the level: the others are switched off, the online NPC stands far away.
    static player[] KeepAI(int n)
    {
        GameObject[] all = GameObject.FindGameObjectsWithTag("player").Where(g => g.name == "playerAnimado(Clone)").ToArray();
        // Switched-off animals drop out of FindGameObjectsWithTag and out of play.
        foreach (GameObject g in all.Skip(n)) g.SetActive(false);
        player npc = GameObject.Find("npcOnline1").GetComponent<player>();
        // The online NPC is moved rather than switched off, since GameObject.Find still has to
        // reach it by name.
        Stand(npc, npc.countGrow, new Vector3(150, 1, 150));
        return all.Take(n).Select(g => g.GetComponent<player>()).ToArray();
    }

    // An AI animal of level `lvl` standing still at `pos`, looking along `yaw`, not changing weapon, growing or vomiting.
    static void Stand(player a, int lvl, Vector3 pos, float yaw = 0)
    {
        a.animalGrowsTo(lvl);
        a.speedFront = a.initialSpeedFront = a.speedTurn = a.initialSpeedTurn = 0;
        a.moveFront = a.moveBack = a.turnLeft = a.turnRight = false;
        a.jumpFrequency = a.direFrequency = a.weaponFrequency = a.growFrequency = a.fireFrequency = 100000;
        a.cntForVomito = 0;
        a.transform.position = pos;
        a.transform.rotation = Quaternion.Euler(0, yaw, 0);
        // Cleared so the moved body keeps no old motion.
        a.GetComponent<Rigidbody>().velocity = Vector3.zero;
    }

    // The power-up of that kind (a level object) moved onto the player, then back.
    static void PickUp(mainPlayer me, POWERUP_TYPE type)
    {
        GameObject box = GameObject.Find("powerUp" + type);
        Vector3 home = box.transform.position;
        box.transform.position = me.transform.position;
        // One step with the box on the player for the pickup. It is then moved home and stepped,
        // so the next call finds it at its own place.
        Engine.Step();
        box.transform.position = home;
        Engine.Step();
    }

    // The AI animal takes that weapon and fires it, as its own code does; the shot of that name.
    static GameObject AiShoots(player ai, POWERUP_TYPE type, string shot)
    {
        ai.DoPowerup(type);
        ai.fire = true;
        Engine.Step();
        return GameObject.Find(shot);
    }

    // What the killed player reads (2.5 s after the death), then a new round, past its 4 s of invincibility.
    static string DeathWords()
    {
        // 2.6 s passes the 2.5 s delay of the killed caption.
        Engine.Run(2.6f);
        string words = TextOf("killedCaptionText");
        // 4.1 s passes the new round's 4 s of invincibility.
        Do("click menu Play", "wait 4.1");
        return words;
    }

    static void Shoot() { Do("press z", "wait 0.02", "release z"); }

    static bool Exists(string name) { return GameObject.Find(name) != null; }

    static GameObject[] Fires() { return GameObject.FindGameObjectsWithTag("Untagged").Where(g => g.name == "fuego(Clone)").ToArray(); }

    // The player put at `pos`, still, looking along -z.
    static void Put(mainPlayer me, Vector3 pos)
    {
        me.transform.position = pos;
        me.transform.rotation = Quaternion.Euler(0, 180, 0);
        me.GetComponent<Rigidbody>().velocity = Vector3.zero;
        // One step so the new pose takes effect.
        Engine.Step();
    }

    static int Count(string tag) { return GameObject.FindGameObjectsWithTag(tag).Length; }

    // A power-up gives its weapon and count, plays the counter's icon and powerUpSound, and zeroes the others.
    [Fact]
    public void EachPowerUpGivesItsWeaponAndClearsTheOthers()
    {
        mainPlayer me = Ready(Start);
        var cases = new (POWERUP_TYPE type, string text, string count)[]
        {
            (POWERUP_TYPE.MISIL, "misilText", "x20"), (POWERUP_TYPE.MINA, "minaText", "x10"), (POWERUP_TYPE.BOMB, "bombText", "x10"),
            (POWERUP_TYPE.SUPER, "superText", "x3"), (POWERUP_TYPE.SAW, "sawText", "x5"), (POWERUP_TYPE.ATOMIC, "atomicText", "x2"),
            (POWERUP_TYPE.GELA, "gelaText", "x10"), (POWERUP_TYPE.ELE, "eleText", "x5"), (POWERUP_TYPE.BOOME, "boomeText", "x1"),
        };
        for (int i = 0; i < cases.Length; i++)
        {
            var c = cases[i];
            // Stopped first, so a playing sound proves this pickup.
            GameObject.Find("powerUpSound").GetComponent<AudioSource>().Stop();
            PickUp(me, c.type);
            Assert.Equal(c.count, TextOf(c.text));
            Assert.True(GameObject.Find(c.text).GetComponent<Animation>().IsPlaying("powerUpIcon"), c.text);
            Assert.True(Playing("powerUpSound"), c.type.ToString());
            int[] amounts = { me.amountMisil, me.amountMina, me.amountBomb, me.amountSuper, me.amountSaw, me.amountAtomic, me.amountGela, me.amountEle, me.amountBoome };
            // "x20" gives 20.
            int n = int.Parse(c.count.Substring(1));
            // The order of `amounts` must match `cases`. A sum equal to n proves every other count
            // is zero.
            Assert.True(amounts[i] == n && amounts.Sum() == n, c.type + ": only its own count");
        }
        Assert.Empty(Errors());
    }

    // Shots that fly: nothing left, misilMain (4 s), sawMain x8 (stopped by jelly), boomerangMain (back, again),
    // misilSuperMain and atomicMain (fuego where they land). Each shot takes one off its HUD count.
    [Fact]
    public void ShotsFlyAndCountDown()
    {
        mainPlayer me = Ready(Start);
        KeepAI(0);

        Shoot();
        Assert.True(Playing("emptySound"));
        Assert.Equal("emptyText", me.transform.Find("dialog(Clone)").GetComponent<SpriteRenderer>().sprite.name);

        PickUp(me, POWERUP_TYPE.MISIL);
        Put(me, new Vector3(0, 100, -40));   // up high: the missile meets nothing
        Shoot();
        Assert.True(TextOf("misilText") == "x19" && Playing("misilSound"));
        // The missile lives about 4 s: present at 3.8 s, gone at 4.1 s.
        Engine.Run(3.8f);
        Assert.True(Exists("misilMain(Clone)"));
        Engine.Run(0.3f);
        Assert.False(Exists("misilMain(Clone)"));

        Put(me, Start);
        PickUp(me, POWERUP_TYPE.GELA);
        Shoot();
        Engine.Run(1.5f);
        Vector3 jelly = GameObject.Find("gelatinaMain(Clone)").transform.position;
        // Ten units on the +z side of the jelly, facing -z, so the saws fly into it.
        Put(me, new Vector3(jelly.x, 0.3f, jelly.z + 10));
        PickUp(me, POWERUP_TYPE.SAW);
        Shoot();
        Assert.True(TextOf("sawText") == "x4" && Playing("sawSound"));
        // One shot makes 8 saws. Exactly one stops at the jelly and the other 7 keep flying.
        Assert.Equal(8, Count("saw"));
        Engine.Run(1.5f);
        GameObject[] saws = GameObject.FindGameObjectsWithTag("saw");
        Assert.Single(saws, g => g.GetComponent<Rigidbody>().isKinematic && Mathf.Abs(g.transform.position.z - jelly.z) < 3);
        Assert.Equal(7, saws.Count(g => g.GetComponent<Rigidbody>().velocity.magnitude > 5));

        PickUp(me, POWERUP_TYPE.BOOME);
        Shoot();
        Assert.True(Playing("boomeSound") && me.onCoolDownBoome);
        Engine.Run(1f);
        // After 1 s it is far out. By 2.5 s it is back and the cooldown is over.
        Assert.True(Vector3.Distance(GameObject.Find("boomerangMain(Clone)").transform.position, me.transform.position) > 25);
        Engine.Run(1.5f);
        Assert.False(Exists("boomerangMain(Clone)") || me.onCoolDownBoome);
        Shoot();
        // Throwing again leaves the count at x1.
        Assert.True(Exists("boomerangMain(Clone)") && TextOf("boomeText") == "x1");

        Put(me, Start);
        PickUp(me, POWERUP_TYPE.SUPER);
        Shoot();
        Assert.True(TextOf("superText") == "x2" && Playing("superSound") && me.invincible);
        Engine.Run(1.5f);
        // Exactly one fire on the ground beyond z -60.
        Assert.Single(Fires(), f => f.transform.position.y < 2 && f.transform.position.z < -60);

        Put(me, Start);
        PickUp(me, POWERUP_TYPE.ATOMIC);
        Shoot();
        Assert.True(TextOf("atomicText") == "x1" && Exists("atomicMain(Clone)"));
        // After 8 s the shot has landed beyond z -120, with one fire at its blast.
        Engine.Run(8f);
        GameObject blast = GameObject.Find("atomicExplosionMain(Clone)");
        Assert.False(Exists("atomicMain(Clone)"));
        Assert.True(blast != null && blast.transform.position.z < -120);
        Assert.Single(Fires(), f => Vector3.Distance(f.transform.position, blast.transform.position) < 1f);
        Assert.True(Playing("atomicSound"));
        Assert.Empty(Errors());
    }

    // Shots that catch or stay: gelatinaMain (catches, drains every 2 s, melts at 10 s), electricFieldMain (halves,
    // then 2 s invincible), minaMain (explodes under an animal), the shield (invincible, grows to 2, then one fewer).
    [Fact]
    public void JellyFieldMineAndShield()
    {
        mainPlayer me = Ready(Start);
        player ai = KeepAI(1)[0];

        PickUp(me, POWERUP_TYPE.GELA);
        Stand(ai, 9, new Vector3(0, 1, -86));   // where the jelly comes down
        Shoot();
        Assert.True(TextOf("gelaText") == "x9" && Playing("gelatinaSound"));
        Engine.Run(1.5f);
        GameObject jelly = GameObject.Find("gelatinaMain(Clone)");
        Assert.Same(jelly.transform, ai.transform.parent);
        Assert.True(Playing("gelaAtrapaSound"));
        Engine.Run(2f);
        // Caught at 1.5 s, one level drains every 2 s: 9 becomes 8 at 3.5 s and 7 at 5.5 s.
        Assert.Equal(8, ai.countGrow);
        Engine.Run(2f);
        Assert.Equal(7, ai.countGrow);
        Engine.Run(5f);   // 10 s after the shot it melts and lets go
        Assert.Null(ai.transform.parent);
        Assert.True(jelly.transform.position.y < -900);
        Engine.Run(1f);
        // A destroyed object compares as false under Unity's bool conversion.
        Assert.False(jelly);

        PickUp(me, POWERUP_TYPE.ELE);
        Stand(ai, 10, Start + new Vector3(0, 0.7f, -2.5f), 180);
        Shoot();
        Assert.True(TextOf("eleText") == "x4" && Playing("eleSound"));
        Engine.Step();
        Assert.Equal(5, ai.countGrow);   // 10 / 2 + 1, then shrunk by one
        Assert.True(ai.invincible);
        Engine.Run(2.1f);
        Assert.False(ai.invincible || Exists("electricFieldMain(Clone)"));

        PickUp(me, POWERUP_TYPE.MINA);
        Shoot();
        Assert.True(TextOf("minaText") == "x9" && Playing("minaSound"));
        Engine.Run(1f);
        Vector3 mine = GameObject.Find("minaMain(Clone)").transform.position;
        Assert.True(mine.z > Start.z + 1);   // dropped behind
        Stand(ai, 0, mine + Vector3.up * 0.5f);
        Engine.Run(0.1f);
        Assert.True(!Exists("minaMain(Clone)") && Exists("minaExplosionMain(Clone)"));
        Assert.Equal("x1", TextOf("kills"));

        PickUp(me, POWERUP_TYPE.BOMB);
        Engine.Step();
        Transform shield = me.transform.Find("bomba");
        // Picking up the shield makes the player invincible at scale 1.
        Assert.True(me.invincible && shield.localScale.x == 1f && Playing("miniEscudoSound"));
        Shoot();
        Assert.True(Playing("bombaSound"));
        Engine.Run(0.3f);
        // Firing grows the shield. After 0.8 s it is done and one bomb is used.
        Assert.True(shield.localScale.x > 1f && me.fActivarBomba);
        Engine.Run(0.5f);
        Assert.True(TextOf("bombText") == "x9" && !me.fActivarBomba);
        Assert.Empty(Errors());
    }

    // The player's missile kills an AI animal at level 0 (4 food, a vida, blood and ghost; the player's kills
    // go up) and shrinks a bigger one; the missile is gone on the hit.
    [Fact]
    public void PlayerShotKillsALevelZeroAnimalAndShrinksABiggerOne()
    {
        mainPlayer me = Ready(Start);
        player[] ai = KeepAI(2);
        Stand(ai[0], 0, Start + new Vector3(0, 0, -30));   // where the missile comes down
        Stand(ai[1], 3, new Vector3(60, 1, -40));
        // Half a second to settle before the baseline counts.
        Engine.Run(0.5f);
        int food = Count("food1"), vidas = Count("vida");

        PickUp(me, POWERUP_TYPE.MISIL);
        Shoot();
        Engine.Run(1f);
        Assert.False(Exists("misilMain(Clone)"));
        // A level-0 death leaves 4 food and one vida.
        Assert.Equal(food + 4, Count("food1"));
        Assert.Equal(vidas + 1, Count("vida"));
        Assert.True(Exists("bloodSplat(Clone)") && Exists("fantasmaParticles(Clone)"));
        Assert.True(Vector3.Distance(ai[0].transform.position, Start + new Vector3(0, 0, -30)) > 2);   // back in play elsewhere
        Assert.Equal("x1", TextOf("kills"));
        Assert.True(GameObject.Find("killsIcon").GetComponent<Animation>().IsPlaying("uiKill"));
        Assert.True(Playing("explosionMisilSound"));

        me.transform.rotation = Quaternion.Euler(0, 90, 0);   // another way: a vida lies where the first one died
        Stand(ai[1], 3, Start + new Vector3(29, 0.5f, 0), 90);
        Shoot();
        Engine.Run(1f);
        Assert.False(Exists("misilMain(Clone)"));
        // Level 3 shrinks to 2. The kills stay at x1, and 20 - 2 shots leaves x18.
        Assert.Equal(2, ai[1].countGrow);
        Assert.Equal("x1", TextOf("kills"));
        Assert.Equal("x18", TextOf("misilText"));
        Assert.Empty(Errors());
    }

    // The AI animals' weapons on the player: at level 0 death with the weapon's words, else a shrink (and the
    // caption); the electric field halves the level, the expanding shield pushes the player away.
    [Fact]
    public void AIWeaponsKillOrShrinkThePlayer()
    {
        mainPlayer me = Ready(Start);
        player ai = KeepAI(1)[0];
        Engine.Run(3f);   // the new round's invincibility is over
        Vector3 post = new Vector3(-70, 1, -130);
        // each weapon from a fresh spot, the player away meanwhile: the last shot may still lie around
        Func<int, POWERUP_TYPE, string, GameObject> fire = (lvl, type, shot) =>
        {
            // Each weapon gets a new post 10 units further along x.
            post.x += 10;
            Put(me, Start);
            Stand(ai, lvl, post);
            return AiShoots(ai, type, shot);
        };
        Func<GameObject> blastOnGround = () =>
        {
            GameObject b = null;
            // Steps until the explosion appears, bounded at 500 steps.
            for (int i = 0; i < 500 && b == null; i++) { Engine.Step(); b = GameObject.Find("atomicExplosion(Clone)"); }
            return b;
        };

        // An AI at yaw 0 faces +z, so 3 units along +z from its missile is in the missile's path.
        Put(me, fire(0, POWERUP_TYPE.MISIL, "misil(Clone)").transform.position + new Vector3(0, 0, 3));
        Assert.Equal("Killed by a missile :(", DeathWords());

        fire(0, POWERUP_TYPE.MINA, "mina(Clone)");
        Engine.Run(1f);
        Put(me, GameObject.Find("mina(Clone)").transform.position + Vector3.up * 0.5f);
        Engine.Step();
        Assert.True(Exists("minaExplosion(Clone)"));
        Assert.Equal("Killed by an anti-personnel mine :(", DeathWords());

        Put(me, fire(0, POWERUP_TYPE.SUPER, "misilSuper(Clone)").transform.position + new Vector3(0, 0, 4));
        Assert.Equal("Killed by a meteorite :(", DeathWords());

        GameObject saw = fire(0, POWERUP_TYPE.SAW, "saw(Clone)");
        Put(me, saw.transform.position + saw.transform.forward * 2);
        Assert.Equal("Killed by a saw :(", DeathWords());

        Put(me, fire(0, POWERUP_TYPE.BOOME, "boomerang(Clone)").transform.position + new Vector3(0, 0, 3));
        Assert.Equal("Killed by a boomerang :(", DeathWords());

        fire(0, POWERUP_TYPE.GELA, "gelatina(Clone)");
        Engine.Run(1.5f);
        Put(me, GameObject.Find("gelatina(Clone)").transform.position);
        Assert.Equal("gelatina(Clone)", me.transform.parent.name);   // caught
        Engine.Run(2.1f);
        // The expected words contain two spaces before the face and must match exactly.
        Assert.Equal("Killed by diabetic coma  :(", DeathWords());

        fire(0, POWERUP_TYPE.ATOMIC, "atomic(Clone)");
        // Single() requires exactly one fire to be burning.
        Vector3 blast = blastOnGround().transform.position, burning = Fires().Single().transform.position;
        // Six units from the blast centre, inside its reach.
        Put(me, new Vector3(blast.x + 6, 0.3f, blast.z));
        Assert.Equal("Killed by a nuclear explosion :(", DeathWords());
        Put(me, burning);   // its fire still burns
        Assert.Equal("Death by fire :(", DeathWords());

        // a bigger player shrinks, with the weapon's caption
        me.animalGrowsTo(4);
        fire(0, POWERUP_TYPE.MINA, "mina(Clone)");
        Engine.Run(1f);
        Put(me, GameObject.Find("mina(Clone)").transform.position + Vector3.up * 0.5f);
        Engine.Run(0.1f);
        // Level 4 shrinks to 3 instead of dying.
        Assert.Equal(3, me.countGrow);
        Assert.Equal("Watch your step!", TextOf("captionText"));

        fire(0, POWERUP_TYPE.ATOMIC, "atomic(Clone)");
        blast = blastOnGround().transform.position;
        me.animalGrowsTo(10);
        Put(me, new Vector3(blast.x + 6, 0.3f, blast.z));
        // Level 10 shrinks to 9.
        Assert.Equal(9, me.countGrow);
        Assert.Equal("A nuclear blast has just hit you!", TextOf("captionText"));
        Engine.Run(4.5f);   // the blast is over

        // the electric field halves the level
        me.animalGrowsTo(6);
        post.x += 10;
        Stand(ai, 0, post);
        Put(me, post + new Vector3(2, -0.3f, 0));
        AiShoots(ai, POWERUP_TYPE.ELE, "electricField(Clone)");
        Engine.Step();
        Assert.Equal(3, me.countGrow);   // 6 / 2 + 1, then shrunk by one
        Assert.True(me.invincible && Playing("eleSound"));
        Engine.Run(2.1f);
        Assert.False(me.invincible);

        // the shield of an AI animal, expanding, pushes the player away
        post.x += 10;
        Put(me, Start);
        Stand(ai, 12, post);
        ai.DoPowerup(POWERUP_TYPE.BOMB);
        Engine.Step();
        Assert.True(ai.invincible);   // standing still: the shield is up
        ai.fire = true;
        Engine.Run(0.4f);
        Assert.True(ai.fActivarBomba);
        Put(me, ai.transform.position + new Vector3(2.2f, 0, 0));   // in the shield, clear of the animal
        // Standing at +2.2 on x, the player is pushed along +x.
        Assert.True(me.GetComponent<Rigidbody>().velocity.x > 20);
        Assert.True(me.fPartidaActiva);

        // the meteorite's fire on a bigger player burns a level-0 animal that touches it: the kill is the player's
        me.animalGrowsTo(4);
        Put(me, fire(0, POWERUP_TYPE.SUPER, "misilSuper(Clone)").transform.position + new Vector3(0, 0, 4));
        Transform onMe = me.transform.Find("fuego(Clone)");
        me.animalGrowsTo(0);   // as small as the animal that comes: it is not eaten, only the fire reaches it
        player npc = GameObject.Find("npcOnline1").GetComponent<player>();
        // The NPC stands 0.6 units from the fire on the player.
        Stand(npc, 0, onMe.position + new Vector3(0.6f, 0, 0));
        Engine.Step();
        Assert.Equal("x1", TextOf("kills"));
        Assert.Empty(Errors());
    }

    // Filling the second food bar puts superVomitoMain on the player and counts a golden burger; 2.5 s later it
    // kills an animal at level 0 and pushes and shrinks a bigger one. An AI animal vomits when its 200 s are up.
    [Fact]
    public void SuperVomitFromAFullBarAndFromAnAIAnimal()
    {
        mainPlayer me = Ready(Start);
        player[] ai = KeepAI(2);
        Stand(ai[0], 0, new Vector3(-40, 1, -120));
        Stand(ai[1], 3, new Vector3(-20, 1, -120));
        Engine.Run(3f);   // the new round's invincibility is over

        GameObject food = GameObject.Find("foodPermanent");
        // At most 10 feeds of 0.1 s, stopping as soon as the super vomit appears.
        for (int i = 0; i < 10 && !Exists("superVomitoMain(Clone)"); i++)
        {
            food.transform.position = me.transform.position;
            Engine.Run(0.1f);
        }
        Assert.Same(me.transform, GameObject.Find("superVomitoMain(Clone)").transform.parent);
        Assert.True(me.fSuperVomito);
        // The golden count is shown with a capital X.
        Assert.True(TextOf("goldenText") == "X1" && PlayerPrefs.GetInt("golden") == 1);
        Assert.True(Playing("cargarSound") && Playing("vomitaSound"));

        // The vomit does not kill at 0.5 s. After 0.5 + 2.1 = 2.6 s, past its 2.5 s delay, it
        // does.
        Stand(ai[0], 0, Start + new Vector3(0, 0.5f, -8));
        Engine.Run(0.5f);
        Assert.Equal("x0", TextOf("kills"));   // not yet
        Stand(ai[0], 0, new Vector3(-40, 1, -120));
        Engine.Run(2.1f);
        Stand(ai[0], 0, Start + new Vector3(0, 0.5f, -8));
        Engine.Run(0.1f);
        Assert.Equal("x1", TextOf("kills"));
        Stand(ai[1], 3, Start + new Vector3(0, 0.7f, -12));
        Engine.Run(0.1f);
        Assert.Equal(2, ai[1].countGrow);
        // Pushed along the player's facing, -z.
        Assert.True(ai[1].GetComponent<Rigidbody>().velocity.z < -5);   // pushed on
        Engine.Run(6f);
        Assert.False(Exists("superVomitoMain(Clone)") || me.fSuperVomito);

        Vector3 post = new Vector3(-40, 1, -120);
        Stand(ai[0], 0, post);
        // A counter at 200 makes it vomit on the next step.
        ai[0].cntForVomito = 200;
        Engine.Step();
        Assert.Same(ai[0].transform, GameObject.Find("superVomito(Clone)").transform.parent);
        // Past the 2.5 s delay, the player is put 8 units in front of it.
        Engine.Run(2.6f);
        Put(me, ai[0].transform.position + ai[0].transform.forward * 8);
        Assert.Equal("Pawned by a Kame hame ha:(", DeathWords());
        Assert.Empty(Errors());
    }

    // The treeTower throws spike balls at an animal that stays near it: death at level 0, else a shrink, but not
    // for a shielded animal (animalType 3); the player at level 0 reads the spike ball's words.
    [Fact]
    public void TreeTowerThrowsSpikeBalls()
    {
        Vector3 near = new Vector3(32, 0.5f, -70), away = new Vector3(-40, 1, -120);
        mainPlayer me = Ready(Start);
        player[] ai = KeepAI(3);
        Stand(ai[0], 0, away);
        Stand(ai[1], 7, away + new Vector3(20, 0, 0));
        Stand(ai[2], 4, away + new Vector3(40, 0, 0));
        Engine.Run(3f);
        int vidas = Count("vida");

        Stand(ai[0], 0, near);
        Engine.Step();
        Assert.True(Exists("spikeBall(Clone)"));
        Engine.Run(1.1f);   // about a second on the way
        Assert.Equal(vidas + 1, Count("vida"));   // died: it leaves a vida and comes back elsewhere
        Assert.True(Vector3.Distance(ai[0].transform.position, near) > 2);
        Stand(ai[0], 0, away);

        Engine.Run(0.5f);
        Stand(ai[1], 7, near + new Vector3(0, 0, 5));   // beside the vida the first one left
        Engine.Run(1.1f);
        // Level 7 shrinks to 6.
        Assert.Equal(6, ai[1].countGrow);
        Stand(ai[1], 6, away + new Vector3(20, 0, 0));

        Engine.Run(0.5f);
        Assert.Equal(3, ai[2].animalType);   // a lady bug
        Stand(ai[2], 4, near + new Vector3(0, 0, -5));
        Engine.Run(2f);   // balls fly through it
        // A shielded lady bug keeps its level.
        Assert.Equal(4, ai[2].countGrow);
        Stand(ai[2], 4, away + new Vector3(40, 0, 0));

        Engine.Run(0.5f);
        Put(me, near + new Vector3(6, 0, 0));   // the ball is thrown at a player's head: it comes down nearer
        Engine.Run(1f);
        Assert.True(Playing("spikeSound"));
        Assert.Equal("Killed by a spike ball :(", DeathWords());
        Assert.Empty(Errors());
    }
}
