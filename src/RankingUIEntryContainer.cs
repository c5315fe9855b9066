/*
 * Fills one leaderboard row with a player's name, score, color, title, medals and highlighting,
 * and lets the row open that player's level in view-only mode. Initialise creates the
 * FameUiController that the other Initialise methods reuse. RankVariation compares the stored
 * older and current ranks to pick an up, down or equal indicator. ViewPlayer asks the network for
 * the player's data and, once it succeeds and the version check passes, fades out and loads
 * LevelAttack. A static flag shared by all rows stops a second fetch from starting while one is
 * pending.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using SimpleJSON;

public class RankingUIEntryContainer : MonoBehaviour, System.IComparable<RankingUIEntryContainer>
{
    public UILabel NameLabel;
    public UILabel EloLabel;
    public UILabel RankLabel;

    public UILabel TitleLabel;

    public UISprite TitleSprite;

    public UISprite SpriteToColor;
    public GameObject SelfOutline;
    public Color SelfColor;
    public Color OtherColor;
    public UISprite Background;
    public GameObject UpIndicator;
    public GameObject DownIndicator;
    public GameObject EqualIndicator;
    public UISprite PointSymbol;

    public List<UISprite> Medals;
    public GameObject GoldName;
    public GameObject PlatiniumName;
    public GameObject Zoom;

    private string m_name;
    private int m_elo;
    private int m_colorID;
    private int m_rank;
    private int m_olderRank;

    private FameUiController m_fameController;

    /// <summary>
    /// Shared by every row. ViewPlayer clears it, and PlayerReceived sets it again only on failure
    /// or on the version prompt. Awake resets it for each new row.
    /// </summary>
    private static bool s_canView = true;
    private void Awake()
    {
        s_canView = true;
    }

    public void Initialise(RankingEntry rankingEntry)
    {
        if(Zoom != null)
        {
            Zoom.SetActive(true);
        }

        m_rank = rankingEntry.Rank;
        m_olderRank = rankingEntry.OlderRank;

        JSONNode jsonNode = rankingEntry.JsonNode;
        // Falls back to the local player's color, or 0 with no player. A JSON node replaces it
        // with its player_color value.
        int color = GameTools.Player != null ? GameTools.Player.ColorID : 0;

        if (jsonNode != null)
        {
            color = jsonNode["player_color"].AsInt;
        }
        Initialise(rankingEntry.Name, rankingEntry.Elo, color, rankingEntry.TitleID, rankingEntry.MedalsID, rankingEntry.colorName);
    }

    public void Initialise(string name, int elo, int colorID, int titleID, List<int> medals, bool colorName, bool platiniumName = false)
    {
        m_colorID = colorID;

        m_name = name;
        m_elo = elo;

        NameLabel.LocalisationAvailable = false;
		NameLabel.text = m_name;
        EloLabel.text = m_elo.ToString();
        // A zero score hides the label's parent, not just the text; any other score shows it again.
        EloLabel.transform.parent.gameObject.SetActive(m_elo != 0);

        SpriteToColor.color = ColorTool.GetColorFromIndex(m_colorID);

        // A row counts as the local player's only when its name equals the player's Name. With no
        // player, it never does.
        bool selfView = GameTools.Player != null ? (m_name == GameTools.Player.Name) : false;
        SetSelfView(selfView);

        // The controller exists only after this overload runs. InitialiseMedal, InitialiseTitle
        // and InitialiseName dereference it, so calling them earlier throws
        // NullReferenceException.
        m_fameController = new FameUiController(Medals, TitleLabel, TitleSprite
        , GoldName, PlatiniumName);
        m_fameController.InitialiseTitle(titleID);
        m_fameController.InitialiseMedal(medals);
        // The third flag is true only when titleID is 600.
        m_fameController.InitialiseName(m_name, colorName, titleID == 600);

        // The first overload turns Zoom on, and this hides it again only on the row whose name
        // matches GetPlayerPseudo.
        if (m_name == GameTools.GetPlayerPseudo() && Zoom != null)
        {
            Zoom.SetActive(false);
        }

    }

    public void InitialiseMedal(List<int> list)
    {
        m_fameController.InitialiseMedal(list);
    }

    public void InitialiseTitle(int currentTitle)
    {
        m_fameController.InitialiseTitle(currentTitle);
    }

    public void InitialiseName(string name, bool goldName, bool platinumName)
    {
        m_fameController.InitialiseName(name, goldName, platinumName);

        if (m_name == GameTools.GetPlayerPseudo() && Zoom != null)
        {
            Zoom.SetActive(false);
        }
    }

    public void FindParent()
    {
    }

    public void SetSelfView(bool SelfView)
    {
        if (SelfView)
        {
            SelfOutline.SetActive(true);
            SelfOutline.GetComponent<UISprite>().color = GameTools.PlayerColor;
            Background.color = SelfColor;
        }
        else
        {
            SelfOutline.SetActive(false);
            Background.color = OtherColor;
        }
    }

    public void RankVariation()
    {
        // Lower rank numbers are better, so a positive value means the player moved up. For
        // example, older rank 5 and rank 3 give 2, and Up shows "2". Older rank 3 and rank 5 give
        // -2, and Down shows "-2" with its sign.
        int variation = m_olderRank - m_rank;

        if (variation == 0)
        {
            UpIndicator.SetActive(false);
            DownIndicator.SetActive(false);
            EqualIndicator.SetActive(true);
        }
        else
        {
            bool up = variation > 0;

            UpIndicator.SetActive(up);
            DownIndicator.SetActive(!up);
            EqualIndicator.SetActive(false);

            if (up)
            {
                UpIndicator.GetComponentInChildren<UILabel>().text = variation.ToString();
            }
            else
            {
                DownIndicator.GetComponentInChildren<UILabel>().text = variation.ToString();
            }
        }
    }

    public int GetElo()
    {
        return m_elo;
    }

    public void SetElo(int elo)
    {
        m_elo = elo;
    }

    public string GetPlayerName()
    {
        return m_name;
    }

    public int GetRank()
    {
        return m_rank;
    }

    public void SetRank(int rank, int olderRank = -1)
    {
        // Only a positive older rank overwrites the stored one, so the default -1 or 0 keeps the
        // previous value.
        if (olderRank > 0)
        {
            m_olderRank = olderRank;
        }

        m_rank = rank;
    }

    public void ViewPlayer()
    {
        if (!s_canView)
        {
            return;
        }
        s_canView = false;
        // PlayerReceived handles the reply, and it alone decides whether to release the shared
        // flag.
        NetworkWrapper.Instance.GetPlayer(m_name, PlayerReceived);
    }

    void PlayerReceived(HttpServiceJSONCall.ConnectionState connectionState, JSONNode jsonNode)
    {
         if (connectionState.Status != HttpServiceJSONCall.ConnectionStateStatus.Success)
        {
            s_canView = true;
            return;
        }

        NetworkPlayer player = new NetworkPlayer(jsonNode);
        // When this returns true, an upgrade prompt appears instead of the level, and the flag is
        // released so another row can be tried.
        if (GameTools.IsSuperiorVersion(player.GameVersion))
        {
            GameObject go = GameObjectExtension.Instantiate("SoftUpgrade", new Vector3(-5000f, 5000f, 0f), Quaternion.identity);
            go.GetComponent<SoftUpgrade>().SetText("Replay_Update");
            s_canView = true;
            return;
        }

        StartCoroutine(ViewPlayer(player));

    }

    IEnumerator ViewPlayer(NetworkPlayer player)
    {
        // Fades to black over 0.5 seconds and waits the same time before setting LevelAttack's
        // static state and loading the scene.
        CameraFade.StartAlphaFade(Color.black, false, 0.5f, 0.0f, null);
        yield return new WaitForSeconds(0.5f);

        //loading
        GameTools.EnemyColor = player.Color;
        LevelAttack.ViewOnlyMode = true;
        LevelAttack.PlayerToAttack = player;
        LoadingScreen.LoadLevel("LevelAttack");
    }


    public int CompareTo(RankingUIEntryContainer other)
    {
        // The comparison is reversed, other against this, so sorting a list puts the highest score
        // first. Equal scores compare as 0.
        return other.GetElo().CompareTo(GetElo());
    }

}
