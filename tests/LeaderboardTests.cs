using System;
using System.Diagnostics;
using System.Linq;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading;
using Microsoft.AspNetCore.Builder;
using UnityEngine;
using Xunit;

// The leaderboard menu and the in-game board. The game keeps its http://dreamlo.com addresses and reaches the dreamlo
// stand-in (started here on a free port) through http_proxy; without Serve() the proxy is a local port where nothing listens.
public class LeaderboardTests : GameTest, IDisposable
{
    WebApplication server;
    string serverUrl;

    /// <summary>
    /// Listing IDisposable again on this class maps IDisposable.Dispose to this method, so xUnit's
    /// disposal reaches it. It must still call base.Dispose.
    /// </summary>
    public new void Dispose()
    {
        // The variable belongs to the whole process. Left set, it would point the next test at the
        // server stopped below.
        Environment.SetEnvironmentVariable("http_proxy", null);
        // Null when the test never called Serve.
        if (server != null) server.StopAsync().GetAwaiter().GetResult();
        base.Dispose();
    }

    void Serve()
    {
        // Port 0 leaves the choice of a free port to the system, and Urls then holds the address
        // actually bound.
        server = DreamloServer.Start(0);
        serverUrl = server.Urls.First();
        Environment.SetEnvironmentVariable("http_proxy", serverUrl);
    }

    // Straight to the stand-in (no proxy): seeds the board and reads what the game sent.
    string Board(string path)
    {
        // Without UseProxy = false the handler may pick up the http_proxy set in Serve.
        using (var client = new HttpClient(new HttpClientHandler { UseProxy = false }))
            return client.GetStringAsync(serverUrl + "/lb/KEY/" + path).GetAwaiter().GetResult();
    }

    // WWW finishes on a background task: step frames (with a short real-time pause) until `done`, at most 5 s of wall clock.
    static void Until(Func<bool> done, string what)
    {
        Stopwatch clock = Stopwatch.StartNew();
        while (!done())
        {
            // The condition is checked before each step, so one already met costs no frame.
            Assert.True(clock.Elapsed.TotalSeconds < 5, "timed out waiting for " + what);
            Engine.Step();
            // Engine.Step moves game time only. The pause gives the background request real time
            // to finish.
            Thread.Sleep(5);
        }
    }

    /// <summary>
    /// The bottom offset follows the entry count: 230 with none and 30 lower per entry, so 140 for
    /// three.
    /// </summary>
    static float ListBottom() { return GameObject.Find("rankListText").GetComponent<RectTransform>().offsetMin.y; }

    // The menu shows the saved scores; a round's kills beating the best make a pink new best, kept and sent.
    [Fact]
    public void SetScoresShowsTheSavedScoresAndKeepsAndSendsANewBest()
    {
        Serve();
        // These are set before StartRound because the menu is checked against them right after.
        PlayerPrefs.SetInt("hs", 2);
        PlayerPrefs.SetInt("golden", 5);
        PlayerPrefs.SetInt("cntDeaths", 3);
        PlayerPrefs.SetInt("cntWastedTime", 12);
        mainPlayer me = StartRound();
        Assert.Equal("Best:2", TextOf("bestScore"));
        Assert.Equal("Best Kills:2", TextOf("bestScoreLeader"));
        Assert.Equal("X5", TextOf("goldenText"));
        Assert.Equal("X5", TextOf("menuGoldenText"));
        Assert.Equal("Deaths:3", TextOf("deaths"));
        Assert.Equal("Forever Alone:12s", TextOf("wastedTime"));

        // 3 beats the saved best of 2, so this is a new best.
        me.countKills = 3;
        Assert.Equal("New Best Score:3", TextOf("currentScore"));
        Color pink = GameObject.Find("currentScore").GetComponent<UnityEngine.UI.Text>().color;
        Assert.Equal((246f / 255f, 0f, 229f / 255f), (pink.r, pink.g, pink.b));
        Assert.Equal("Best Score:3", TextOf("bestScoreLeader"));
        Assert.True(Playing("hsSound"));
        Assert.Equal(3, PlayerPrefs.GetInt("hs"));
        Until(() => TextOf("nameListText") == "Tester\n" && TextOf("killsListText") == "3\n", "the sent score on the board");
        Assert.Empty(Errors());
    }

    // An unknown name is added with the user ID, our own name is updated, a name another ID owns gets a number.
    [Fact]
    public void SendScoreAddsUpdatesOrRenamesByWhoOwnsTheName()
    {
        Serve();
        mainPlayer me = StartRound();
        string myID = PlayerPrefs.GetString("myID");
        // Waiting for the first answer keeps its text from being taken for the replies to the
        // changes below.
        Until(() => TextOf("rankText") != "", "the first rank");

        me.countKills = 2;
        Until(() => TextOf("nameListText") == "Tester\n" && TextOf("rankText") == "My Global Rank:1", "the new name added");
        // A board line reads name|kills|0|ID|…, in the same order as the add path name/kills/0/ID
        // used to seed it.
        Assert.StartsWith("Tester|2|0|" + myID + "|", Board("pipe-get/Tester"));

        me.countKills = 5;
        Until(() => TextOf("killsListText") == "5\n", "our score updated");
        Assert.Equal("Tester\n", TextOf("nameListText"));
        Assert.StartsWith("Tester|5|0|" + myID + "|", Board("pipe-get/Tester"));

        // The name now belongs to otherid, so taking it makes the game add digits to it.
        Assert.Equal("OK", Board("add/Rival%20Name/7/0/otherid"));
        Do("type inputText Rival Name", "click leaderBoardMenu SendNewNameToBoard");
        // Rank 3 comes from Rival Name with 7, then the old Tester entry and the renamed one, both
        // with 5.
        Until(() => TextOf("rankText") == "My Global Rank:3", "the renamed score added");
        string renamed = PlayerPrefs.GetString("myName");
        Assert.Matches(new Regex(@"^Rival Name\d+$"), renamed);
        Assert.Equal(renamed, TextOf("placeholderText"));
        Assert.Equal(renamed, TextOf("inputText"));
        Assert.Equal("Rival Name\nTester\n" + renamed + "\n", TextOf("nameListText"));
        Assert.StartsWith(renamed + "|5|0|" + myID + "|", Board("pipe-get/" + Uri.EscapeDataString(renamed)));
        Assert.StartsWith("Rival Name|7|0|otherid|", Board("pipe-get/Rival%20Name"));
        Assert.Empty(Errors());
    }

    // The list, best first, its height following the entries; an empty board ({"leaderboard":null}) lists nothing.
    [Fact]
    public void GetScoresListsTheBoardBestFirst()
    {
        Serve();
        EnterMeadow();
        // 230 is the bottom with no entries.
        Until(() => ListBottom() == 230, "the empty list");
        Assert.Equal(new[] { "", "", "" }, new[] { TextOf("rankListText"), TextOf("nameListText"), TextOf("killsListText") });

        Board("add/Low/1/0/a");
        Board("add/High/9/0/b");
        Board("add/Mid/5/0/c");
        // The seeded entries are only seen by a menu entered again after this.
        Host.Setup();
        EnterMeadow();
        Until(() => TextOf("nameListText") == "High\nMid\nLow\n", "the list");
        Assert.Equal("1\n2\n3\n", TextOf("rankListText"));
        Assert.Equal("9\n5\n1\n", TextOf("killsListText"));
        // Three entries at 30 each give 230 - 90 = 140.
        Assert.Equal(230 - 3 * 30, ListBottom());
        Assert.Empty(Errors());
    }

    // My rank is the board's index + 1 (a name with a space); a name not on the board is "Below 5000".
    [Fact]
    public void GetMyRankShowsThePlaceOnTheBoard()
    {
        Serve();
        Board("add/Top/9/0/a");
        // %20 carries the space of "Tester Two" in the path.
        Board("add/Tester%20Two/1/0/b");
        EnterMeadow("Tester Two");
        Until(() => TextOf("rankText") == "My Global Rank:2", "my rank");

        Host.Setup();
        EnterMeadow("Stranger");
        Until(() => TextOf("rankText") == "My Global Rank: Below 5000", "no rank");
        Assert.Empty(Errors());
    }

    // A name of 4 characters is refused; 5 characters are saved and sent.
    [Fact]
    public void SendNewNameToBoardRefusesShortNamesAndSendsLongerOnes()
    {
        Serve();
        EnterMeadow();
        Until(() => TextOf("rankText") != "", "the first rank");

        // A four-character name is refused before anything is sent.
        Do("type inputText Abcd", "click leaderBoardMenu SendNewNameToBoard");
        Assert.Equal("Killed by short name :(", TextOf("nameListText"));
        Assert.Equal("", TextOf("rankListText") + TextOf("killsListText"));
        // The message takes one line, so the bottom is 230 - 30.
        Assert.Equal(200, ListBottom());
        Assert.True(Playing("emptySound"));
        Assert.Equal("Tester", PlayerPrefs.GetString("myName"));

        Do("type inputText Abcde", "click leaderBoardMenu SendNewNameToBoard");
        Assert.Equal("Abcde", PlayerPrefs.GetString("myName"));
        Until(() => TextOf("nameListText") == "Abcde\n", "the new name on the board");
        Assert.StartsWith("Abcde|0|0|" + PlayerPrefs.GetString("myID") + "|", Board("pipe-get/Abcde"));
        Assert.Empty(Errors());
    }

    // With nothing listening the menu says so, a score can't be sent, and a round still plays.
    [Fact]
    public void WithNoServerTheMenuSaysSoAndTheGameGoesOn()
    {
        // There is no Serve here, so the game's requests reach nothing.
        mainPlayer me = EnterMeadow();
        Until(() => TextOf("nameListText") == "We couldn't get the leaderboard, Check your internet connection :("
            && TextOf("rankText") == "Check your internet connection :(", "the connection errors");

        Do("type inputText Player Two", "click leaderBoardMenu SendNewNameToBoard");
        Until(() => TextOf("nameListText").StartsWith("We couldn't send your score:( Check your internet connection"), "the send error");
        Assert.True(Playing("emptySound"));

        Do("click menu Play", "wait 1");
        me.countKills = 1;
        Assert.Equal("New Best Score:1", TextOf("currentScore"));
        Assert.Equal(1, PlayerPrefs.GetInt("hs"));
        Assert.Equal(1f, GameObject.Find("WrapperL").GetComponent<CanvasGroup>().alpha);
        // The new best triggers another send, which fails the same way.
        Until(() => TextOf("nameListText").StartsWith("We couldn't send your score:("), "the second send error");
        Assert.Empty(Errors());
    }

    // The in-game board lists the room's players from their "name"/"kills"; Show/Hide; back in the menu it hides.
    [Fact]
    public void InGameBoardFollowsThePlayersAndHidesInTheMenu()
    {
        mainPlayer me = StartRound();
        GameObject root = GameObject.Find("inGameLeaderboard").transform.Find("root").gameObject;
        Assert.False(root.activeSelf);   // hidden when the player joined (in the menu)
        Do("click inGameLeaderboard Show");
        Assert.True(root.activeSelf);
        Assert.Equal("Tester\n", TextOf("NamesText"));
        Assert.Equal("0\n", TextOf("KillsText"));
        me.countKills = 4;
        Assert.Equal("4\n", TextOf("KillsText"));
        Do("click inGameLeaderboard Hide");
        Assert.False(root.activeSelf);
        Do("click inGameLeaderboard Show");

        me.transform.position = new Vector3(0, -170, 0);   // fallen off the world: back to the menu
        // One frame is enough for the fall to send the player back.
        Engine.Step();
        Assert.False(root.activeSelf);
        Assert.Empty(Errors());
    }
}
