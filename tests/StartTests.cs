/*
 * Tests of the game's start, from the splash scene to quitting, driven through command strings
 * passed to Do ("wait", "click", "type", "press", "axis") and checked through object state, texts,
 * playing sounds and PlayerPrefs. Each test either loads the splash scene or enters the meadow
 * first, and each ends by asserting that Errors() is empty. The helpers count same-named objects,
 * read a HUD group's alpha, and stop a sound so that a later Playing check can only pass on a
 * fresh start of that sound.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The start: splash, name entry, the match start, a round, moving and jumping, death, the minimap, exit.
public class StartTests : GameTest
{
    // Live objects of that name (GameObject.Find gives one; the others are found after hiding the first ones).
    static int Count(string name)
    {
        var found = new List<GameObject>();
        // GameObject.Find returns only active objects, so each one found is deactivated and the
        // next Find returns another. The loop ends when Find returns null. For 5 live purcks it
        // finds 5, and the sixth Find returns null.
        for (GameObject go; (go = GameObject.Find(name)) != null;) { found.Add(go); go.SetActive(false); }
        // Reactivating them leaves the scene as it was. Objects that were already inactive are
        // never counted.
        foreach (GameObject go in found) go.SetActive(true);
        return found.Count;
    }

    static float Alpha(string name) { return GameObject.Find(name).GetComponent<CanvasGroup>().alpha; }

    static void StopSound(string name) { GameObject.Find(name).GetComponent<AudioSource>().Stop(); }

    /// <summary>
    /// These are the five HUD groups: alpha 0 while the menu is shown, 1 during a round.
    /// </summary>
    static readonly string[] Hud = { "WrapperL", "WrapperR", "WrapperMid", "WrapperWeapons", "MobileSingleStickControl" };

    [Fact]
    public void SplashLoadsEnterNameWithoutASavedNameElseTheMeadow()
    {
        Engine.LoadLevelNow("0");
        // The splash switches at about 4 s. SceneManager is still there at 3.9 s and SceneManager2
        // (name entry) is there at 4.1 s, once no name is saved.
        Do("wait 3.9");
        Assert.NotNull(GameObject.Find("SceneManager"));
        Do("wait 0.2");
        Assert.NotNull(GameObject.Find("SceneManager2"));
        Assert.Null(GameObject.Find("logo"));
        Assert.Empty(Errors());

        // With a saved name, the same splash leads to the meadow (mainGame) instead, with the logo
        // faded out and the loading text shown.
        Host.Setup();
        PlayerPrefs.SetString("myName", "Tester");
        Engine.LoadLevelNow("0");
        CanvasGroup logo = GameObject.Find("logo").GetComponent<CanvasGroup>();
        CanvasGroup loading = GameObject.Find("loadingText").GetComponent<CanvasGroup>();
        Do("wait 4.1");
        Assert.Equal(0f, logo.alpha);
        Assert.Equal(1f, loading.alpha);
        Assert.NotNull(GameObject.Find("mainGame"));
        Assert.Null(GameObject.Find("SceneManager2"));
        Assert.Empty(Errors());
    }

    [Fact]
    public void NameEntryRejectsFourCharactersAndSavesFive()
    {
        Engine.LoadLevelNow("0");
        // Four characters are refused with a caption and the empty sound, and nothing is stored in
        // myName.
        Do("wait 4.1", "type inputText abcd", "click SceneManager2 SaveName");
        Assert.Equal("Killed by short name :(", TextOf("captionText"));
        Assert.True(Playing("emptySound"));
        Assert.False(Playing("botonSound"));
        Assert.Equal("", PlayerPrefs.GetString("myName"));

        // Five characters are accepted and saved, the meadow loads within 0.5 s, and the local
        // player takes the name.
        Do("type inputText Tommy", "click SceneManager2 SaveName");
        Assert.True(Playing("botonSound"));
        Assert.Equal("Tommy", PlayerPrefs.GetString("myName"));
        Do("wait 0.5");
        Assert.NotNull(GameObject.Find("mainGame"));
        Assert.Equal("Tommy", mainPlayer.MyPlayer.playerName);
        Assert.Empty(Errors());
    }

    [Fact]
    public void MatchStartFillsTheMeadowAndWaitsInTheMenu()
    {
        mainPlayer me = EnterMeadow("Tester");
        Assert.True(PhotonNetwork.offlineMode && PhotonNetwork.inRoom);
        // These are the counts spawned at match start: 5 purcks, 5 butterflies, 80 grass tufts and
        // 34 AI animals.
        Assert.Equal(5, Count("purck(Clone)"));
        Assert.Equal(5, Count("mariposa(Clone)"));
        Assert.Equal(80, Count("grassSolo(Clone)"));
        Assert.Equal(34, GameObject.FindGameObjectsWithTag("player").Count(g => g.name == "playerAnimado(Clone)"));
        Assert.True(Playing("yoloSound"));
        string id = PlayerPrefs.GetString("myID");
        // A 10-character ID is stored in myID and shown in IDText.
        Assert.Equal(10, id.Length);
        Assert.Equal(id, TextOf("IDText"));

        Assert.Equal("mainPlayer(Clone)", me.name);
        Assert.Equal("Tester", (string)PhotonNetwork.player.CustomProperties["name"]);
        Assert.Equal("Tester", me.playerName);
        // After entering, the player is still in the menu, not in a round: HUD hidden, menu at its
        // origin, all stats zero.
        Assert.False(me.fPartidaActiva);
        foreach (string h in Hud) Assert.Equal(0f, Alpha(h));
        Assert.Equal(Vector3.zero, GameObject.Find("menu").transform.localPosition);
        Assert.Equal("Best:0", TextOf("bestScore"));
        Assert.Equal("Deaths:0", TextOf("deaths"));
        Assert.Equal("Forever Alone:0s", TextOf("wastedTime"));
        Assert.Empty(Errors());

        // A second start must reuse the stored ID rather than make a new one.
        Host.Setup();   // the next start keeps the ID
        EnterMeadow("Tester");
        Assert.Equal(id, PlayerPrefs.GetString("myID"));
        Assert.Equal(id, TextOf("IDText"));
        Assert.Empty(Errors());
    }

    [Fact]
    public void PlayPutsThePlayerAtASpawnPointFacingTheCentre()
    {
        mainPlayer me = EnterMeadow();
        Do("click menu Play");
        Transform spawns = GameObject.Find("spawnPoints").transform;
        // The player must sit within 1e-3 of one child of spawnPoints.
        Assert.Contains(spawns.Cast<Transform>(), p => (p.position - me.transform.position).magnitude < 1e-3f);
        // The centre is spawnPoints' own position. y is zeroed so that only the horizontal heading
        // is compared, within half a degree.
        Vector3 toCentre = spawns.position - me.transform.position;
        toCentre.y = 0;
        Assert.True(Vector3.Angle(me.transform.forward, toCentre) < 0.5f);
        foreach (string h in Hud) Assert.Equal(1f, Alpha(h));
        // Play moves the menu off screen to x 1000.
        Assert.Equal(1000f, GameObject.Find("menu").transform.localPosition.x);
        Assert.Equal("x0", TextOf("levelText"));
        Assert.Equal("Bloob", TextOf("animalText"));
        Assert.Equal("x0", TextOf("kills"));
        Assert.True(Playing("fondoSound1"));
        Assert.True(me.fPartidaActiva && me.invincible);
        // The spawn shield lasts about 4 s: still on at 3.9 s, off at 4.1 s.
        Do("wait 3.9");
        Assert.True(me.invincible);
        Do("wait 0.2");
        Assert.False(me.invincible);
        Assert.Empty(Errors());
    }

    [Fact]
    public void StickTurnsAndMovesSpaceJumpsAndLandingAllowsTheNextJump()
    {
        mainPlayer me = StartRound();
        Assert.True(me.fOnGround && me.fJump);
        float yaw = me.transform.eulerAngles.y, turn = me.speedTurn, speed = me.speedFront;
        Do("axis Horizontal 1", "wait 1", "axis Horizontal 0");
        // One second at full Horizontal turns by speedTurn degrees. With speedTurn 60, yaw goes to
        // (yaw + 60) % 360, checked to one decimal.
        Assert.Equal((yaw + turn) % 360f, me.transform.eulerAngles.y, 1);
        // With speedTurn 60 this waits 2 s more, 3 s in all, which is 180°. Having spawned facing
        // the centre, the player now faces outward.
        Do("axis Horizontal 1", "wait " + (180f / turn - 1f), "axis Horizontal 0");   // now facing away from the centre

        Vector3 start = me.transform.position, forward = me.transform.forward;
        Do("axis Vertical 1", "press joy", "wait 1", "axis Vertical 0", "release joy");
        Vector3 moved = me.transform.position - start;
        // One second at full Vertical covers speedFront units along the facing, checked to zero
        // decimals.
        Assert.Equal(speed, Vector3.Dot(moved, forward), 0);
        Assert.True(new Vector3(me.transform.position.x, 0, me.transform.position.z).magnitude > 50f);

        StopSound("landedSound");
        float ground = me.transform.position.y;
        Do("press space", "wait 0.2", "release space");
        Assert.True(Playing("jumpSound"));
        // fJump is false while airborne and becomes true again on landing, back at the starting
        // height.
        Assert.False(me.fJump);
        Assert.True(me.transform.position.y > ground + 1f);
        Assert.False(Playing("landedSound"));
        Do("wait 3.3");
        Assert.True(Playing("landedSound"));
        Assert.True(me.fJump);
        Assert.Equal(ground, me.transform.position.y, 1);

        // A second jump proves that landing allowed the next one.
        StopSound("jumpSound");
        Do("press space", "wait 0.2", "release space");
        Assert.True(Playing("jumpSound"));
        Assert.True(me.transform.position.y > ground + 1f);
        Assert.Empty(Errors());
    }

    [Fact]
    public void StarvationLossOfPerspectiveAndBeingEatenEndTheRoundAndPlayStartsTheNext()
    {
        mainPlayer me = StartRound();
        RectTransform bar = me.foodBar1;
        float x = bar.localPosition.x;
        Do("wait 1");
        // The food bar drains 1.2 units a second, moving left.
        Assert.Equal(x - 1.2f, bar.localPosition.x, 2);
        // The bar is put 0.1 short of 80 % of its width. 0.2 s drains 0.24, which crosses the mark
        // and raises the alarm.
        bar.localPosition = new Vector3(-0.8f * bar.rect.width + 0.1f, 0);   // just before the 80 % mark
        Do("wait 0.2");
        Assert.True(Playing("alarmaSound"));
        Assert.Equal("Honey hurry up, eat some animals or some sushi!", TextOf("captionText"));
        Assert.Equal(1f, Alpha("caption"));
        // The same step past the empty mark ends the round by starvation.
        bar.localPosition = new Vector3(-bar.rect.width + 0.1f, 0);           // just before empty
        Do("wait 0.2");
        Assert.False(me.fPartidaActiva);
        Assert.False(Playing("alarmaSound"));
        Do("wait 2.6");
        Assert.Equal("Death by starvation :(", TextOf("killedCaptionText"));
        Assert.Equal(1f, Alpha("killedCaption"));
        Assert.Equal(Vector3.zero, GameObject.Find("menu").transform.localPosition);
        // Starvation is not counted in cntDeaths.
        Assert.Equal(0, PlayerPrefs.GetInt("cntDeaths"));

        menu.fMute = false;   // the next round, muted
        Do("click menu Play");
        Assert.True(me.fPartidaActiva);
        // Play refills the bar to 0.
        Assert.Equal(0f, bar.localPosition.x);
        Assert.Equal(1f, Alpha("WrapperMid"));
        Assert.False(Playing("fondoSound1"));

        // At y -150 the round ends by loss of perspective within 4 s.
        me.transform.position = new Vector3(0, -150, 0);   // under the ground
        Do("wait 4");
        Assert.Equal("Death by loss of perspective :(", TextOf("killedCaptionText"));
        Assert.False(me.fPartidaActiva);

        Do("click menu Play", "wait 4.5");
        player ai = GameObject.FindGameObjectsWithTag("player").First(g => g.name == "playerAnimado(Clone)").GetComponent<player>();
        // An AI animal grown to 5, set half a unit in front of the player, eats it within 0.1 s.
        ai.animalGrowsTo(5f);
        string eater = ai.animalName;   // it grows again once it has eaten
        ai.transform.position = me.transform.position + me.transform.forward * 0.5f;
        Do("wait 0.1");
        Assert.False(me.fPartidaActiva);
        // Being eaten counts as a death, and the round's played time goes into cntWastedTime: 4
        // after this 4.5 s round, then 5 after the next 1.5 s round.
        Assert.Equal(1, PlayerPrefs.GetInt("cntDeaths"));
        Assert.Equal(4, PlayerPrefs.GetInt("cntWastedTime"));   // the seconds of this round
        Do("wait 2.6");
        Assert.Equal("Eaten by " + eater + " :(", TextOf("killedCaptionText"));

        Do("click menu Play", "wait 1.5");
        // A direct TriggerDeath call is counted like being eaten.
        me.TriggerDeath("Killed by a misil :(", false);   // what a weapon calls on a hit
        Assert.Equal(2, PlayerPrefs.GetInt("cntDeaths"));
        Assert.Equal(5, PlayerPrefs.GetInt("cntWastedTime"));
        Do("wait 2.6");
        Assert.Equal("Killed by a misil :(", TextOf("killedCaptionText"));
        Assert.Empty(Errors());
    }

    [Fact]
    public void MinimapMarkersAreRedForBiggerOrEqualAndGreenForSmaller()
    {
        mainPlayer me = StartRound();
        MapMarker mine = me.GetComponent<MapMarker>(), npc = GameObject.Find("npcOnline1").GetComponent<MapMarker>();
        int npcSize = npc.GetComponent<player>().countGrow;
        // While the player is not bigger, the NPC's marker is red.
        Assert.Equal("mapMarkerSpriteRed", mine.shownSprite.name);
        Assert.Equal("mapMarkerSpriteRed", npc.shownSprite.name);
        // One size above the NPC turns that marker green. The player's own marker compares against
        // its own size, so it stays red.
        me.animalGrowsTo(npcSize + 1);
        Assert.Equal("mapMarkerSpriteGreen", npc.shownSprite.name);
        Assert.Equal("mapMarkerSpriteRed", mine.shownSprite.name);   // its own size: never smaller
        Assert.Contains(npc, MapCanvasController.Instance.markers);
        Assert.True(npc.isActive);
        Assert.False(mine.isActive);   // the map is centred on the local player instead
        Assert.Empty(Errors());
    }

    [Fact]
    public void ExitGameEndsTheHost()
    {
        EnterMeadow();
        Do("click mainGame ExitGame");
        // ExitGame requests a quit, after which game time stops: a one-second wait leaves
        // Time.time unchanged.
        Assert.True(Engine.quitRequested);
        float t = Time.time;
        Do("wait 1");
        Assert.Equal(t, Time.time);
        Assert.Empty(Errors());
    }
}
