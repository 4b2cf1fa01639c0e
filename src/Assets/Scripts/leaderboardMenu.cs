/*
 * Drives the leaderboard screen: reads the locally saved best score, golden count, deaths and
 * wasted-time counters from PlayerPrefs and writes them into UI texts, then talks to a remote
 * leaderboard over HTTP with WWW coroutines. SetScores compares the current player's kills with
 * the stored best and, on a new record, starts SendScore, which looks up the saved name on the
 * board, resolves name clashes by the saved ID, uploads the score and then refreshes the list
 * through GetScores. GetScores rebuilds the rank, name and score columns and chains GetMyRank,
 * which shows the player's own position. All coroutines share the saved "myName" and "myID" keys
 * and the same text fields.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using SimpleJSON;

public class leaderboardMenu : MonoBehaviour
{
    public Text deathsText;
    public Text wastedTimeText;
    public Text rankListText;
    public Text nameListText;
    public Text killsListText;
    public Text inputText;
    public Text placeholderText;
    public Text rankText;
    public int highScoreTemp;
    public int goldenBurgersTemp;

    /// <summary>
    /// Set in Awake, so Get returns whichever instance woke last; it is null before any instance
    /// has woken.
    /// </summary>
    static leaderboardMenu Instance;

    /// <summary>
    /// Both downloads start at once and finish in any order; GetScores starts one more GetMyRank of
    /// its own when it succeeds, so the rank text can be written twice.
    /// </summary>
    void Awake()
    {
        Instance = this;
        StartCoroutine(GetScores());
        StartCoroutine(GetMyRank());
    }

    public static leaderboardMenu Get()
    {
        return Instance;
    }

    /// <summary>
    /// Must run after mainPlayer.MyPlayer exists for the current kills to count; GameObject.Find
    /// looks up each named UI object by name, and a missing one makes GetComponent fail on null.
    /// </summary>
    public void SetScores()
    {
        // PlayerPrefs.GetInt returns 0 for a missing key, so a first run starts with a best of 0
        // and no goldens.
        highScoreTemp = PlayerPrefs.GetInt("hs");
        goldenBurgersTemp = PlayerPrefs.GetInt("golden");
        GameObject.Find("bestScore").GetComponent<Text>().text = "Best:" + highScoreTemp.ToString();
        GameObject.Find("bestScoreLeader").GetComponent<Text>().text = "Best Kills:" + highScoreTemp.ToString();
        GameObject.Find("goldenText").GetComponent<Text>().text = "X" + goldenBurgersTemp.ToString();
        GameObject.Find("menuGoldenText").GetComponent<Text>().text = "X" + goldenBurgersTemp.ToString();

        // -1 marks "no player", which can never beat a stored best of 0 or more and also skips the
        // kills line below.
        int killsCount = -1;
        if (mainPlayer.MyPlayer != null)
        {
            killsCount = mainPlayer.MyPlayer.countKills;
        }

        Debug.Log("Current Kills:" + killsCount);

        // Example: stored best 7 and 9 kills saves 9, shows "New Best Score:9" in the custom
        // colour and uploads; 7 kills only shows "Kills:7" in black.
        if (killsCount > highScoreTemp)
        {
            PlayerPrefs.SetInt("hs", killsCount);
            GameObject.Find("currentScore").GetComponent<Text>().color = new Color(246f / 255f, 0, 229f / 255f);
            GameObject.Find("currentScore").GetComponent<Text>().text = "New Best Score:" + killsCount.ToString();
            GameObject.Find("bestScoreLeader").GetComponent<Text>().text = "Best Score:" + killsCount.ToString();
            GameObject.Find("hsSound").GetComponent<AudioSource>().PlayDelayed(1f);
            highScoreTemp = killsCount;
            // SendScore reads highScoreTemp, so it is updated on the line above before the upload
            // starts.
            StartCoroutine(SendScore());
        }
        else
        {
            GameObject.Find("currentScore").GetComponent<Text>().color = new Color(0, 0, 0);
            if(killsCount > -1)
            {
                GameObject.Find("currentScore").GetComponent<Text>().text = "Kills:" + killsCount.ToString();
            }

        }

        // The stored counters are copied back onto the live player so its own totals continue from
        // the saved values.
        int tempDeaths = PlayerPrefs.GetInt("cntDeaths");
        int tempSuicide = PlayerPrefs.GetInt("cntWastedTime");

        deathsText.text = "Deaths:" + tempDeaths.ToString();
        wastedTimeText.text = "Forever Alone:" + tempSuicide.ToString() + "s";

        if (mainPlayer.MyPlayer != null)
        {
            mainPlayer.MyPlayer.cntDeaths = tempDeaths;
            mainPlayer.MyPlayer.cntWastedTime = tempSuicide;
        }
    }

    /// <summary>
    /// Uploads highScoreTemp, the value last loaded or raised by SetScores, under the saved name
    /// and ID, choosing one of three paths from the board's current entry for that name; every
    /// failure path shows the same message, plays emptySound and moves the rank column.
    /// </summary>
    IEnumerator SendScore()
    {
        if (PlayerPrefs.GetString("myName") == string.Empty)
        {
            // Random.Range with ints excludes the upper bound, so the generated name ends in a
            // number from 0 to 8999.
            PlayerPrefs.SetString("myName", "YOLER" + Random.Range(0, 9000));
        }

        placeholderText.text = PlayerPrefs.GetString("myName");
        string myCurrentName = PlayerPrefs.GetString("myName");
        string myCurrentID = PlayerPrefs.GetString("myID");
        rankListText.text = string.Empty;
        killsListText.text = string.Empty;
        nameListText.text = "Loading scores...";

        // Only spaces are escaped for the URL path; other characters are sent as typed.
        string newName = myCurrentName.Replace(" ", "%20");
        string getMyScoreUrl = "http://dreamlo.com/lb/YOUR_DREAMLO_PRIVATE_KEY/pipe-get/" + newName;
        WWW wwwA = new WWW(getMyScoreUrl);

        yield return wwwA;
        if (wwwA.error == null)
        {
            string[] fetchedDataString = wwwA.text.Split(new string[] { "|" }, System.StringSplitOptions.None);

            // An empty first field means the board holds no entry under this name, so the score is
            // added directly.
            if (fetchedDataString[0] == string.Empty)
            {
                // The extra 0 and the saved ID travel with the score, so a later lookup can tell
                // whose entry the name belongs to.
                string sendScoreUrl = "http://dreamlo.com/lb/YOUR_DREAMLO_PRIVATE_KEY/add/" + newName + "/" + highScoreTemp + "/" + 0 + "/" + myCurrentID;
                WWW www = new WWW(sendScoreUrl);

                yield return www;
                if (www.error == null)
                {
                    StartCoroutine(GetScores());
                }
                else
                {
                    nameListText.text = "We couldn't send your score:( Check your internet connection or try not using weird characters in your Name";
                    GameObject.Find("emptySound").GetComponent<AudioSource>().Play();
                    RectTransform rankListRect = GameObject.Find("rankListText").GetComponent<RectTransform>();
                    rankListRect.offsetMin = new Vector2(rankListRect.offsetMin.x, 200);
                    rankListRect.offsetMax = new Vector2(rankListRect.offsetMax.x, 0);


                }

            }
            else
            {
                // The name is taken; if the entry's fourth field matches the saved ID it is the
                // player's own, and the score is added under the same name.
                if (fetchedDataString[3] == myCurrentID)
                {   
                    string sendScoreUrl = "http://dreamlo.com/lb/YOUR_DREAMLO_PRIVATE_KEY/add/" + newName + "/" + highScoreTemp + "/" + 0 + "/" + myCurrentID;
                    WWW www = new WWW(sendScoreUrl);

                    yield return www;
                    if (www.error == null)
                    {
                        StartCoroutine(GetScores());
                    }
                    else
                    {
                        nameListText.text = "We couldn't send your score:( Check your internet connection or try not using weird characters in your Name";
                        GameObject.Find("emptySound").GetComponent<AudioSource>().Play();
                        RectTransform rankListRect = GameObject.Find("rankListText").GetComponent<RectTransform>();
                        rankListRect.offsetMin = new Vector2(rankListRect.offsetMin.x, 200);
                        rankListRect.offsetMax = new Vector2(rankListRect.offsetMax.x, 0);

                    }

                }

                else
                {
                    // The name belongs to another ID, so a random number from 0 to 8999 is
                    // appended, saved and shown in both input texts before uploading under the new
                    // name.
                    myCurrentName = myCurrentName + Random.Range(0, 9000).ToString();
                    PlayerPrefs.SetString("myName", myCurrentName);
                    placeholderText.text = myCurrentName;
                    inputText.text = myCurrentName;

                    string newName2 = myCurrentName.Replace(" ", "%20");

                    string sendScoreUrl = "http://dreamlo.com/lb/YOUR_DREAMLO_PRIVATE_KEY/add/" + newName2 + "/" + highScoreTemp + "/" + 0 + "/" + myCurrentID;
                    WWW www = new WWW(sendScoreUrl);

                    yield return www;
                    if (www.error == null)
                    {
                        StartCoroutine(GetScores());
                    }
                    else
                    {
                        nameListText.text = "We couldn't send your score:( Check your internet connection or try not using weird characters in your Name";
                        GameObject.Find("emptySound").GetComponent<AudioSource>().Play();
                        RectTransform rankListRect = GameObject.Find("rankListText").GetComponent<RectTransform>();
                        rankListRect.offsetMin = new Vector2(rankListRect.offsetMin.x, 200);
                        rankListRect.offsetMax = new Vector2(rankListRect.offsetMax.x, 0);
                    }

                }
            }


        }
        else
        {
            nameListText.text = "We couldn't send your score:( Check your internet connection or try not using weird characters in your Name";
            GameObject.Find("emptySound").GetComponent<AudioSource>().Play();
            RectTransform rankListRect = GameObject.Find("rankListText").GetComponent<RectTransform>();
            // With an error message in place of the list, the rank column's bottom offset is fixed
            // at 200 instead of being sized by entry count.
            rankListRect.offsetMin = new Vector2(rankListRect.offsetMin.x, 200);
            rankListRect.offsetMax = new Vector2(rankListRect.offsetMax.x, 0);
        }
    }

    /// <summary>
    /// Bound to the name input: saves the typed name and re-uploads the best score under it, or
    /// rejects it with a sound and a message.
    /// </summary>
    public void SendNewNameToBoard()
    {
        // Length > 4 means at least five characters; the empty check is already covered by it.
        if (inputText.text != string.Empty && inputText.text.Length > 4)
        {
            PlayerPrefs.SetString("myName", inputText.text);
            StartCoroutine(SendScore());
        }
        else
        {
            GameObject.Find("emptySound").GetComponent<AudioSource>().Play();

            rankListText.text = string.Empty;
            killsListText.text = string.Empty;
            nameListText.text = "Killed by short name :(";
            RectTransform rankListRect = GameObject.Find("rankListText").GetComponent<RectTransform>();
            rankListRect.offsetMin = new Vector2(rankListRect.offsetMin.x, 200);
            rankListRect.offsetMax = new Vector2(rankListRect.offsetMax.x, 0);
        }
    }

    /// <summary>
    /// Downloads the whole board as JSON and fills three parallel texts line by line, so row n of
    /// each column belongs to the same entry.
    /// </summary>
    IEnumerator GetScores()
    {
        placeholderText.text = PlayerPrefs.GetString("myName");
        string getScoresUrl = "http://dreamlo.com/lb/YOUR_DREAMLO_PRIVATE_KEY/json";
        WWW www = new WWW(getScoresUrl);

        yield return www;
        if (www.error == null)
        {
            JSONNode dataOnline = JSON.Parse(www.text);
            string tempRankList = string.Empty;
            string tempNameList = string.Empty;
            string tempKillsList = string.Empty;

            RectTransform rankListRect = GameObject.Find("rankListText").GetComponent<RectTransform>();
            // The bottom offset shrinks by 30 for each entry: 5 entries give 230 - 150 = 80, 10
            // entries give -70.
            rankListRect.offsetMin = new Vector2(rankListRect.offsetMin.x, 230 - (30 * dataOnline["dreamlo"]["leaderboard"]["entry"].Count));
            rankListRect.offsetMax = new Vector2(rankListRect.offsetMax.x, 0);

            for (int x = 0; x < dataOnline["dreamlo"]["leaderboard"]["entry"].Count; x++)
            {

                // Ranks are numbered from the list order as received, starting at 1.
                tempRankList = tempRankList + (x + 1).ToString() + "\n";
                tempNameList = tempNameList + (string)dataOnline["dreamlo"]["leaderboard"]["entry"][x]["name"] + "\n";
                tempKillsList = tempKillsList + (string)dataOnline["dreamlo"]["leaderboard"]["entry"][x]["score"] + "\n";

            }

            StartCoroutine(GetMyRank());

            // The sound plays only when the leaderBoardMenu panel's local x is exactly 0.
            if(GameObject.Find("leaderBoardMenu").GetComponent<RectTransform>().localPosition.x == 0)
            {
                GameObject.Find("masSound").GetComponent<AudioSource>().Play();

            }

            rankListText.text = tempRankList;
            nameListText.text = tempNameList;
            killsListText.text = tempKillsList;

        }
        else
        {
            nameListText.text = "We couldn't get the leaderboard, Check your internet connection :(";
        }
    }

    /// <summary>
    /// Looks up the saved name and shows the board's rank for it; the name is put in the URL
    /// without escaping spaces.
    /// </summary>
    IEnumerator GetMyRank()
    {

        string myCurrentName = PlayerPrefs.GetString("myName");
        string getMyScoreUrl = "http://dreamlo.com/lb/YOUR_DREAMLO_PRIVATE_KEY/pipe-get/" + myCurrentName;
        WWW wwwA = new WWW(getMyScoreUrl);

        yield return wwwA;
        if (wwwA.error == null)
        {

            string tempWwwA = wwwA.text;

            if (tempWwwA == string.Empty)
            {
                // An empty reply means no entry was found for the name.
                rankText.text = "My Global Rank: Below 5000";
            }
            else
            {
                string[] ftempWwwA = tempWwwA.Split(new string[] { "|" }, System.StringSplitOptions.None);
                // The sixth pipe-separated field plus one is shown, so a field of "41" displays
                // "My Global Rank:42".
                int globalRank = int.Parse(ftempWwwA[5]) + 1;
                rankText.text = "My Global Rank:" + globalRank.ToString();
            }


        }
        else
        {
            rankText.text = "Check your internet connection :(";
        }
    }
}
