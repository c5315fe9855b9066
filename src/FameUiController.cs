using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows a player's fame: the title, the medals and the gold or platinum name.
/// </summary>
public class FameUiController
{
    private readonly List<UISprite> m_medals;
    private readonly UILabel m_titleLabel;
    private readonly UISprite m_titleSprite;
    private readonly GameObject m_goldName;
    private readonly GameObject m_platinumName;

    public FameUiController(List<UISprite> medals, UILabel titleLabel, UISprite titleSprite, GameObject goldName, GameObject platinumName)
    {
        m_medals = medals;
        m_titleLabel = titleLabel;
        m_titleSprite = titleSprite;
        m_goldName = goldName;
        m_platinumName = platinumName;
    }

    /// <summary>
    /// Shows the title's text key and sprite "Title_ID"; 0 is no title and hides both.
    /// </summary>
    public void InitialiseTitle(int titleID)
    {
        m_titleLabel.text = "Title_" + titleID;
        m_titleSprite.spriteName = "Title_" + titleID;
        m_titleLabel.gameObject.SetActive(titleID > 0);
        m_titleSprite.gameObject.SetActive(titleID > 0);
    }

    /// <summary>
    /// One medal sprite "Medal_ID" per medal, in order; the sprites left over are hidden.
    /// </summary>
    public void InitialiseMedal(List<int> medals)
    {
        for (int i = 0; i < m_medals.Count; i++)
        {
            bool shown = medals != null && i < medals.Count;
            m_medals[i].gameObject.SetActive(shown);
            if (shown)
            {
                m_medals[i].spriteName = "Medal_" + medals[i];
            }
        }
    }

    /// <summary>
    /// The platinum name wins over the gold one; the name shows on both.
    /// </summary>
    public void InitialiseName(string name, bool goldName, bool platinumName)
    {
        foreach (UILabel label in m_goldName.GetComponentsInChildren<UILabel>(true))
        {
            label.text = name;
        }
        foreach (UILabel label in m_platinumName.GetComponentsInChildren<UILabel>(true))
        {
            label.text = name;
        }
        m_goldName.SetActive(goldName && !platinumName);
        m_platinumName.SetActive(platinumName);
    }
}
