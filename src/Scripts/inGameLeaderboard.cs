/*
 * Shows the in-game kill leaderboard and tracks the best score seen in the match. Awake stores a
 * static instance for Get. The Photon callbacks for property changes and disconnects both rebuild
 * the list from the players' custom properties. A new best name is announced with a sound and an
 * animation only when that name is the local player's.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class inGameLeaderboard : Photon.MonoBehaviour
{
    public Text NamesText;
    public Text KillsText;
    public Text BestNameText;
    public Text BestKillsText;
    private int currentBestScore;
    private string currentBestName = string.Empty;
    public GameObject root;
    private static inGameLeaderboard Instance;

    private void Awake()
    {
        // Get returns whichever instance woke most recently.
        inGameLeaderboard.Instance = this;
    }

    public static inGameLeaderboard Get()
    {
        return inGameLeaderboard.Instance;
    }

    public void OnPhotonPlayerPropertiesChanged(object[] playerAndUpdatedProps)
    {
        this.RedoLeaderboard();
    }

    public void OnPhotonPlayerDisconnected()
    {
        this.RedoLeaderboard();
    }

    public void RedoLeaderboard()
    {
        this.NamesText.text = string.Empty;
        this.KillsText.text = string.Empty;
        // Players without both the "kills" and "name" properties are skipped. The query is lazy,
        // so Count and First below run it again.
        var ranked = PhotonNetwork.playerList.
                         Where(p => p.CustomProperties.ContainsKey("kills") && p.CustomProperties.ContainsKey("name")).
                         OrderByDescending(p => (int)p.CustomProperties["kills"]);
        foreach (var photonPlayer in ranked)
        {
            this.NamesText.text += photonPlayer.CustomProperties["name"] + "\n";
            this.KillsText.text += photonPlayer.CustomProperties["kills"] + "\n";
        }
        // In offline mode, or when no player qualifies, only the list is shown and the best-score
        // tracking is left alone.
        if (PhotonNetwork.offlineMode || ranked.Count() <= 0)
            return;
        var best = ranked.First();
        var bestKills = (int)best.CustomProperties["kills"];
        var bestName = best.CustomProperties["name"].ToString();
        // The best score only ever rises. An equal or lower top score leaves the stored best
        // unchanged.
        if (this.currentBestScore >= bestKills)
            return;
        this.currentBestScore = bestKills;
        this.BestKillsText.text = this.currentBestScore.ToString();
        // When the same player raises their own best, the kills text updates but the name and the
        // announcement do not. For example, going from 5 to 7 by the same name returns here.
        if (this.currentBestName == bestName)
            return;
        this.currentBestName = bestName;
        this.BestNameText.text = this.currentBestName;
        if (!(this.currentBestName == mainPlayer.MyPlayer.playerName))
            return;
        GameObject.Find("hsSound").GetComponent<AudioSource>().Play();
        GameObject.Find("NewBestHeader").GetComponent<Animation>().Play("new-best-score");
    }

    public void Hide()
    {
        this.root.SetActive(false);
    }

    public void Show()
    {
        this.root.SetActive(true);
    }
}
