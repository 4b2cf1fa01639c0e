using System.Collections.Generic;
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
        var source = PhotonNetwork.playerList.
                         Where<PhotonPlayer>(p => p.CustomProperties.ContainsKey("kills") && p.CustomProperties.ContainsKey("name")).
                         OrderByDescending<PhotonPlayer, int>(p => (int)p.CustomProperties["kills"]);
        foreach (var photonPlayer in (IEnumerable<PhotonPlayer>)source)
        {
            var text1 = this.NamesText;
            text1.text = text1.text + (object)photonPlayer.CustomProperties[(object)"name"] + "\n";
            var text2 = this.KillsText;
            text2.text = text2.text + (object)photonPlayer.CustomProperties[(object)"kills"] + "\n";
        }
        if (PhotonNetwork.offlineMode || source.Count<PhotonPlayer>() <= 0)
            return;
        var photonPlayer1 = source.First<PhotonPlayer>();
        var num = (int)photonPlayer1.CustomProperties[(object)"kills"];
        var str = photonPlayer1.CustomProperties[(object)"name"].ToString();
        if (this.currentBestScore >= num)
            return;
        this.currentBestScore = num;
        this.BestKillsText.text = this.currentBestScore.ToString();
        if (this.currentBestName == str)
            return;
        this.currentBestName = str;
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
