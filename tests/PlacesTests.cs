// Through the host's level 1: the hazards, the places and the day/night cycle.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PlacesTests : GameTest
{
    // A quiet spot on the Hall of Fame's floor (not reached through its wormhole), out of the AI animals' way.
    static void StepAway(mainPlayer me) { me.transform.position = new Vector3(12, 0.3f, -392); Engine.Run(0.04f); }

    // A level object is brought to an animal (the player: at the quiet spot) for a moment, set down at rest if asked,
    // then put back (for a frame, so that the contact ends) unless the game moved it.
    static void Bring(Component animal, GameObject what, Vector3 offset = default, bool atRest = false)
    {
        // The player is moved first so that the contact happens at the quiet spot, not where it
        // stood.
        if (animal is mainPlayer me) StepAway(me);
        Vector3 from = what.transform.position, to = animal.transform.position + offset;
        what.transform.position = to;
        // This clears what the object carried, so a falling or sliding one does not leave the
        // animal at once.
        if (atRest) what.GetComponent<Rigidbody>().velocity = Vector3.zero;
        Engine.Run(0.04f);
        // The object is left alone when destroyed (a ball, a turd) or moved by the game (the arco,
        // the eaten novia). Put back, it is no longer touching at the next Bring.
        if (what != null && what.transform.position == to) what.transform.position = from;
        // The extra frame lets the contact end before the next Bring.
        Engine.Step();
    }

    static string Caption() { return TextOf("captionText"); }

    // An AI animal that nothing holds and that is not about to jump (its jump sets its own velocity).
    static player Steady()
    {
        // First throws when no animal qualifies. The jump margin leaves at least two frames before
        // its own jump overrides a pushed velocity.
        return GameObject.FindGameObjectsWithTag("player").Select(a => a.GetComponent<player>()).First(a => a.name == "playerAnimado(Clone)"
            && !a.invincible && !a.GetComponent<Rigidbody>().isKinematic && a.cntForJump < a.jumpFrequency - 2);
    }

    // Dead: waiting for the next round on the menu's stage.
    static bool Dead(mainPlayer me) { return Vector3.Distance(me.transform.position, new Vector3(0, 2, 800)) < 0.5f; }

    // The places: arco, the seven balls, the signs, the novia, the inodoro, the piano and the wormholes.
    [Fact]
    public void PlacesDoWhatTheySay()
    {
        mainPlayer me = StartRound();
        Assert.True(Playing("fondoSound1"));
        // The scale is zero this round; the next round grows it to 0.4.
        Assert.Equal(Vector3.zero, GameObject.Find("esferasPiedra").transform.localScale);

        // arco: speed 50/80 and its music instead of the day's; the arco goes elsewhere
        GameObject arco = GameObject.Find("arco");
        Bring(me, arco);
        // This marks the start of the arco's 15 s, checked after the signs.
        float arcoTime = Time.time;
        Assert.True(me.speedFront == 50f && me.speedTurn == 80f);
        Assert.True(Playing("fondoArcoSound") && !Playing("fondoSound1"));
        Assert.Contains(Caption(), new[] { "This is like the iguana, falling and running!", "Sanic speed!!!", "Get out of my way you little lurks!!!" });
        Assert.True(Vector3.Distance(arco.transform.position, me.transform.position) > 5f);

        // the seven balls: counted in ballText; the seventh unlocks fA1 and takes the boomeBox away
        for (int i = 1; i <= 7; i++)
        {
            Bring(me, GameObject.Find("ball" + i));
            Assert.Equal("x" + i, TextOf("ballText"));
        }
        Assert.Equal(1f, GameObject.Find("ballText").GetComponent<CanvasGroup>().alpha);
        Assert.Equal(1, PlayerPrefs.GetInt("fA1"));
        Assert.StartsWith("You have unlocked a new power up", Caption());
        Assert.True(Playing("hsSound"));
        Assert.Null(GameObject.Find("boomeBox"));

        // the signs, each with its caption
        var signs = new (string name, string caption)[]
        {
            ("misileLSign", "Missiles are fast"), ("eleLSign", "Electricity reduces"), ("mineLSign", "Mines require strategy"),
            ("shieldLSign", "Use shield"), ("jellyLSign", "Jelly is sticky"), ("sawLSign", "Saws have a big attack range"),
            ("boomeLSign", "The boomerang is"), ("atomicLSign", "Nukes have"), ("superLSign", "Meteorites are big"),
            ("arcadeSign", "I love to play 'Chick Boom'"), ("bibliotecaSign", "Oh my little geek"), ("rocolaSign", "''Te voy a hacer"),
            ("rosettaSign", "''History of Yolo Meadow"), ("bolaPiedraSign", "I wish..."), ("banksySign", "Something big beyond"),
            ("colliderSuperior", "I come in peace"),
        };
        foreach (var sign in signs)
        {
            Bring(me, GameObject.Find(sign.name));
            Assert.StartsWith(sign.caption, Caption());
        }

        // 15 s after the arco: normal speed, the day's music again
        Engine.Run(arcoTime + 14.9f - Time.time);
        Assert.Equal(50f, me.speedFront);
        Engine.Run(0.2f);
        Assert.True(me.speedFront == 15f && me.speedTurn == 60f);
        Assert.True(!Playing("fondoArcoSound") && Playing("fondoSound1"));

        // novia, to a level-0 player: a tickle caption (4 times in 5) and a vida beside her, at most one in 10 s
        GameObject novia = GameObject.Find("novia");
        Vector3 noviaHome = novia.transform.position;
        string[] tickles = { "Ji ji ji it tickles!", "Honey, not in front of the kids!", "Grow a pair and jump down there!", "Pro tip: When online use the radar, green to eat, red too big!" };
        // Only vidas past z -300, near the quiet spot at z -392, count as the novia's.
        Func<GameObject[]> vidas = () => GameObject.FindGameObjectsWithTag("vida").Where(v => v.transform.position.z < -300f).ToArray();
        float firstKiss = Time.time;
        // The loop makes at least two contacts and at most eight, stopping at the first tickle
        // caption.
        for (int i = 0; i < 8 && (i < 2 || !tickles.Contains(Caption())); i++) Bring(me, novia);
        Assert.Contains(Caption(), tickles);
        Assert.True(Playing("besoSound"));
        // There is a single vida despite several contacts, since she gives at most one in 10 s.
        GameObject firstVida = Assert.Single(vidas());
        // This reaches 10.2 s after the first contact, just past the 10 s wait.
        Engine.Run(firstKiss + 10.2f - Time.time);
        Bring(me, novia);
        Assert.Contains(vidas(), v => v != firstVida);

        // inodoro: nothing to redeem; a turd carried along is redeemed for a vida there
        GameObject inodoro = GameObject.Find("inodoro");
        Bring(me, inodoro);
        Assert.Equal("Redeem your turds here!", Caption());
        // Any animal gets at most 40 game seconds to poop.
        Assert.True(RunUntil(() => GameObject.FindGameObjectsWithTag("poop").Length > 0, 40f), "no animal pooped");
        GameObject turd = GameObject.FindGameObjectsWithTag("poop")[0];
        turd.transform.parent = me.transform;   // nothing in the game picks turds up (see the report)
        int vidasBefore = vidas().Length;
        Bring(me, inodoro);
        Assert.Equal("1 turds redeemed!", Caption());
        // Unity's == reports a destroyed object as null, while Assert.Null would still see the
        // reference.
        Assert.True(turd == null);
        Assert.True(vidas().Length > vidasBefore);

        // the piano: a caption below level 34; "Legit!" and its song at level 62 (vidaAzul), instead of the day's music
        GameObject piano = GameObject.Find("piano");
        Bring(me, piano);
        Assert.StartsWith("Sing us a song", Caption());
        // vidaAzul brings the player to level 62, past the piano's 34.
        Bring(me, GameObject.Find("vidaAzul"));
        Assert.Equal(62, me.countGrow);
        Bring(me, piano);
        Assert.Equal("Legit!", Caption());
        Assert.True(Playing("pianoSound") && !Playing("fondoSound1"));

        // novia, to a bigger player: eaten (gone below the meadow)
        Bring(me, novia);
        Assert.Equal("Dear lord! I'll avange your death sweety pie!", Caption());
        Assert.True(novia.transform.position.y < -400f);

        // wormholes: to the Hall of Fame (music paused) and back (the day's music again)
        Bring(me, GameObject.Find("wormHoleHall"));
        Assert.Equal("Welcome to The Hall of Epic Fame!", Caption());
        Assert.True(Vector3.Distance(me.transform.position, GameObject.Find("hallEntry").transform.position) < 5f);
        Assert.True(!Playing("fondoSound1") && !Playing("pianoSound") && Playing("teleSound"));
        // The player is placed straight on the return wormhole instead of walking back.
        me.transform.position = GameObject.Find("wormHoleBack").transform.position;
        Engine.Run(0.04f);
        Assert.True(Vector3.Distance(me.transform.position, GameObject.Find("meadowReturn").transform.position) < 5f);
        Assert.True(Playing("fondoSound1"));

        // the next round brings the novia back, shows the esferasPiedra and has no more balls
        Do("click menu Play", "wait 0.1");
        Assert.Equal(noviaHome, novia.transform.position);
        Assert.Equal(new Vector3(0.4f, 0.4f, 0.4f), GameObject.Find("esferasPiedra").transform.localScale);
        Assert.Empty(GameObject.FindGameObjectsWithTag("ball"));
        Assert.Empty(Errors());
    }

    // The hazards: what moves on its own, and what each does to the player and the AI animals.
    [Fact]
    public void HazardsHitTheAnimals()
    {
        mainPlayer me = StartRound();
        GameObject gallina = GameObject.Find("gallinaDinamita"), aplastador = GameObject.Find("aplastador");
        GameObject nube = GameObject.Find("nubeElectrica"), cow = GameObject.Find("vacaTL");
        Vector3 gallinaHome = gallina.transform.position;
        SpriteRenderer face = aplastador.transform.Find("cartel").GetComponent<SpriteRenderer>();
        // x 200 is past 180, so the cloud's next turn heads for the middle, which watch checks.
        nube.transform.position = new Vector3(200, 38, 0);   // past 180: its next turn brings it back
        bool gallinaJumped = false, aplastadorJumped = false, nubeBack = false, nubeDrifted = false;
        float gallinaVy = 0f, aplastadorVy = 0f;
        var faces = new System.Collections.Generic.HashSet<Sprite>();
        Action watch = () =>   // after each frame: the jumps are sudden rises of 15 and 30 in the vertical speed
        {
            float g = gallina.GetComponent<Rigidbody>().velocity.y, a = aplastador.GetComponent<Rigidbody>().velocity.y;
            // The 0.5 tolerance applies to the change in vertical speed between two frames.
            gallinaJumped |= Mathf.Abs(g - gallinaVy - 15f) < 0.5f;
            aplastadorJumped |= Mathf.Abs(a - aplastadorVy - 30f) < 0.5f;
            gallinaVy = g;
            aplastadorVy = a;
            if (face.sprite != null) faces.Add(face.sprite);
            Vector3 n = nube.transform.position;
            // Within 60 of the centre on both x and z counts as back.
            nubeBack |= Mathf.Abs(n.x) <= 60f && Mathf.Abs(n.z) <= 60f;
            // Drifting only counts once the cloud is back and moving faster than 10.
            nubeDrifted |= nubeBack && nube.GetComponent<Rigidbody>().velocity.magnitude > 10f;
        };

        // vacaTL talks when the player touches it
        Bring(me, cow, new Vector3(0, 0, 1.5f));
        Assert.NotNull(cow.transform.Find("dialog(Clone)"));

        // 20 missiles into the cow: it bursts into food and a vidaSpawner, and goes elsewhere
        Bring(me, GameObject.Find("powerUpMISIL"));
        Assert.Equal("x20", TextOf("misilText"));
        me.transform.rotation = Quaternion.identity;
        Do("press z");
        // With the rotation cleared the player faces +z, so this point is 4 ahead and 1.2 up, in
        // the missiles' path.
        Vector3 burstAt = me.transform.position + new Vector3(0, 1.2f, 4f);
        // 600 frames is 12 s. A cow at y 50 or above has burst and gone elsewhere.
        for (int f = 0; f < 600 && cow.transform.position.y < 50f; f++)
        {
            // The missiles may run out only once the cow's counter is at 19, so the 20th hit is
            // the one that bursts it.
            Assert.True(TextOf("misilText") != "x0" || cow.GetComponent<vacaTL>().cntForExplosion >= 19);
            cow.transform.position = burstAt;   // held in front of the player, who fires on
            Engine.Step();
            watch();
        }
        Do("release z");
        Assert.True(cow.transform.position.y >= 50f, "the cow did not burst");
        Assert.Equal("x0", TextOf("misilText"));
        Assert.True(Playing("muuuSound") && Playing("explosionMisilSound"));
        Assert.True(GameObject.FindGameObjectsWithTag("food1").Count(f => Vector3.Distance(f.transform.position, burstAt) < 15f) >= 10);
        Assert.NotNull(GameObject.Find("vidaSpawner(Clone)"));

        // mainGame.CreateCowTL brings another cow 15 s later
        int cows = GameObject.FindGameObjectsWithTag("vacaTL").Length;
        Do("click mainGame CreateCowTL");
        // 745 frames is 14.9 s, with no cow yet; 10 more frames reach 15.1 s.
        for (int f = 0; f < 745; f++) { Engine.Step(); watch(); }
        Assert.Equal(cows, GameObject.FindGameObjectsWithTag("vacaTL").Length);
        for (int f = 0; f < 10; f++) { Engine.Step(); watch(); }
        Assert.Equal(cows + 1, GameObject.FindGameObjectsWithTag("vacaTL").Length);

        // gallinaDinamita throws the player and the AI animals up. It is set down at rest against the animal's side (not
        // over its centre, where the shield is): nothing slows a body in the stand-in's physics, it may be sliding fast.
        Assert.False(me.invincible);
        // The half widths are 1 and scale.x, so 0.9 + scale.x overlaps by 0.1. With scale 1 the
        // centres are 1.9 apart, against 2 for touching.
        Func<GameObject, Vector3> side = a => new Vector3(0.9f + a.transform.localScale.x, 0, 0);   // boxes: 2 and 2 x scale
        Bring(me, gallina, side(me.gameObject), true);
        Assert.True(me.GetComponent<Rigidbody>().velocity.y > 30f);
        Assert.True(Playing("gallinaSound") && Playing("explosionMisilSound"));
        player ai = Steady();
        // A height of scale.y puts its box's bottom on the floor, and x -12 keeps it 24 from the
        // player's quiet spot.
        ai.transform.position = new Vector3(-12, ai.transform.localScale.y, -392);
        // The animal gets 0.2 s to settle before its vertical speed is taken as the baseline.
        Engine.Run(0.2f);
        float before = ai.GetComponent<Rigidbody>().velocity.y;
        Bring(ai, gallina, side(ai.gameObject), true);
        Assert.True(ai.GetComponent<Rigidbody>().velocity.y > before + 30f);
        gallina.GetComponent<Rigidbody>().velocity = Vector3.zero;
        gallina.transform.position = gallinaHome;   // out of the Hall, where the player lands

        // a bloodSplat, left where the player's missiles killed the smallest AI animal, smells funny
        Assert.True(RunUntil(() => me.GetComponent<Rigidbody>().velocity.y == 0f, 15f), "the player did not land");
        Bring(me, GameObject.Find("powerUpMISIL"));
        GameObject prey = GameObject.FindGameObjectsWithTag("player").Where(a => a.name == "playerAnimado(Clone)" && !a.GetComponent<player>().invincible)
            .OrderBy(a => a.GetComponent<player>().countGrow).First();
        Do("press z");
        Assert.True(RunUntil(() =>
        {
            // The prey is put back every frame, 4 ahead and 2.6 up, since hits move it.
            prey.transform.position = me.transform.position + new Vector3(0, 2.6f, 4f);   // in the missiles' way
            return GameObject.FindGameObjectsWithTag("bloodSplat").Length > 0;
        }, 10f), "no bloodSplat");
        Do("release z");
        Bring(me, GameObject.FindGameObjectsWithTag("bloodSplat")[0]);
        Assert.Equal("Smells funny...", Caption());
        Assert.True(Playing("poopSound"));

        // the ufo's beam lifts an AI animal, and the player up to the ufo, who is abducted
        GameObject ufo = GameObject.Find("ufo");
        // The position keeps the animal's height, never below 1, while following the ufo's x and
        // z.
        Func<GameObject, Vector3> underUfo = a => new Vector3(ufo.transform.position.x, Mathf.Max(a.transform.position.y, 1f), ufo.transform.position.z);
        ai = Steady();
        ai.transform.position = new Vector3(ufo.transform.position.x, 1f, ufo.transform.position.z);
        float fallingAt = ai.GetComponent<Rigidbody>().velocity.y;
        for (int f = 0; f < 15; f++) { ai.transform.position = underUfo(ai.gameObject); Engine.Step(); }   // the ufo keeps moving
        Assert.True(ai.GetComponent<Rigidbody>().velocity.y > fallingAt + 5f);
        bool humming = false;
        // The abduction gets at most 150 frames (3 s) to end the round.
        for (int f = 0; f < 150 && !Dead(me); f++)
        {
            me.transform.position = underUfo(me.gameObject);
            Engine.Step();
            humming |= Playing("ufoSound");
        }
        Assert.True(humming && Playing("blackSound"));
        // As at each death here, 2.6 s pass before the killed caption is read.
        Engine.Run(2.6f);
        Assert.Equal("Abducted by Alexis Texas :)", TextOf("killedCaptionText"));

        // the ocean's death
        Do("click menu Play", "wait 0.1");
        me.transform.position = GameObject.Find("mar").transform.position;
        Engine.Run(0.04f);
        Assert.True(Dead(me) && Playing("muerteSound"));
        Engine.Run(2.6f);
        Assert.Equal("Absorbed by a medium size pink hyper cubic ocean :(", TextOf("killedCaptionText"));

        // the black hole: lost inside it, or thrown up to 150 with its caption
        bool lost = false, thrown = false;
        // Which way the hole goes is left to chance, so up to 12 rounds are allowed to see both.
        for (int i = 0; i < 12 && !(lost && thrown); i++)
        {
            Do("click menu Play", "wait 0.1");
            Bring(me, GameObject.Find("hole"));
            Assert.True(Playing("blackSound"));
            if (Dead(me))
            {
                Engine.Run(2.6f);
                Assert.Equal("Lost inside a black hole :(", TextOf("killedCaptionText"));
                lost = true;
            }
            else
            {
                // The player is thrown up to 150; checking above 140 leaves room for the frames
                // since.
                Assert.True(me.transform.position.y > 140f);
                Assert.Equal("The black hole was merciful, you lucky animal", Caption());
                thrown = true;
            }
        }
        Assert.True(lost && thrown);

        // meanwhile (or else soon) the gallina jumped (one time in two, every 10 s), the aplastador jumped (20 s after
        // landing) and changed its face, the cloud came back to the middle and drifts (4 turns in 5, every 1-20 s)
        Assert.True(RunUntil(() => { watch(); return gallinaJumped && aplastadorJumped && faces.Count > 1 && nubeBack && nubeDrifted; }, 60f));
        Assert.Empty(Errors());
    }

    // Every 150 s the master turns the time (sunset, night, day). Shortly before each turn a new round starts
    // (the player starves in about 80 s), to hear that time's music and read its caption.
    [Fact]
    public void DayTurnsToSunsetNightAndDayAgain()
    {
        mainPlayer me = StartRound();
        string[] captions =
        {
            "Is it just me or everybody here is acting like animals?", "I just wanna feel real love, cus I got too much life running through my animal veins! ",
            "It's been a hard day's night, and I'd been working like an inchworm", "Chala Head-Chala, no importa lo que suceda, siempre el ánimo mantendré",
            "If you wish to make an apple pie from scratch, you must first invent the universe",
        };
        var times = new (int now, string sky, string music, string before, int weapon, int grow)[]
        {
            (1, "mSunset", "fondoSound2", "fondoSound1", 40, 20), (2, "mNight", "fondoSound3", "fondoSound2", 15, 2), (0, "mDay", "fondoSound1", "fondoSound3", 60, 40),
        };
        Text kills = GameObject.Find("kills").GetComponent<Text>();
        foreach (var time in times)
        {
            // Turns fall at 150, 300 and 450 s. The first run ends at 144 s; after the turn, near
            // 152 s, 146 - 2 runs to 296 s, 4 s before the next.
            Engine.Run(Time.time < 140f ? 144f - Time.time : 146f - Time.time % 150f);
            Do("click menu Play");
            StepAway(me);
            Assert.True(Playing(time.before));
            int previous = me.dayTime;
            // 6 s covers the 4 to 6 s left before the turn.
            Assert.True(RunUntil(() => me.dayTime == time.now, 6f), "no turn to " + time.sky);
            // lastDayTime keeps the value from before the turn.
            Assert.Equal(previous, (int)PhotonNetwork.room.CustomProperties["lastDayTime"]);
            Assert.Equal(time.sky, RenderSettings.skybox.name);
            Assert.True(Playing(time.music) && !Playing(time.before));
            Assert.Equal(time.now == 2, GameObject.Find("moon").GetComponent<SpriteRenderer>().enabled);
            Assert.Equal(time.now == 1, GameObject.Find("sun").GetComponent<SpriteRenderer>().enabled);
            Assert.Equal(time.now == 1, GameObject.Find("flare").GetComponent<LensFlare>().enabled);
            Assert.Equal(time.now == 2 ? 1f : 0f, GameObject.Find("nightLight").GetComponent<Light>().intensity);
            Assert.Equal(time.now == 2 ? 0f : 1f, GameObject.Find("dayLight").GetComponent<Light>().intensity);
            // The kills colour at sunset is not checked.
            if (time.now != 1) Assert.Equal(time.now == 2 ? Color.white : Color.black, kills.color);
            Assert.True(RunUntil(() => captions.Contains(Caption()), 1.5f));
            // Every object tagged player takes that time's weapon and grow frequencies.
            Assert.All(GameObject.FindGameObjectsWithTag("player"), a => Assert.True(a.GetComponent<player>().weaponFrequency == time.weapon && a.GetComponent<player>().growFrequency == time.grow));
        }
        Assert.Empty(Errors());
    }

    // Frame by frame until `done` (at most that many game seconds).
    static bool RunUntil(Func<bool> done, float seconds)
    {
        // There are 50 steps per game second. done is asked once more so the result holds for the
        // last frame even when the count ran out.
        for (int f = 0; f < seconds * 50 && !done(); f++) Engine.Step();
        return done();
    }
}
