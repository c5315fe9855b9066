using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// A question with its answers, made from the "GenericPopup" prefab: a button per answer, whose
/// click runs that answer's action and closes the popup.
/// </summary>
public class GenericPopup : MonoBehaviour
{
    public enum PopupType
    {
        YesNoLater
    }

    public UILabel Title;
    public UILabel Text;
    public GameObject YesButton;
    public GameObject NoButton;
    public GameObject LaterButton;

    /// <summary>
    /// Shows the popup after the delay, under the parent when one is given; onClosed runs after
    /// any answer.
    /// </summary>
    public static IEnumerator CreatePopup(string title, string text, PopupType type, Action yes, Action no, Action later, float delay, Transform parent, Action onClosed)
    {
        yield return new WaitForSeconds(delay);
        GenericPopup popup = ((GameObject)Instantiate(Resources.Load("GenericPopup"))).GetComponent<GenericPopup>();
        if (parent != null)
        {
            popup.transform.parent = parent;
        }
        popup.Title.text = title;
        popup.Text.text = text;
        popup.SetAnswer(popup.YesButton, yes, onClosed);
        popup.SetAnswer(popup.NoButton, no, onClosed);
        popup.SetAnswer(popup.LaterButton, later, onClosed);
    }

    void SetAnswer(GameObject button, Action answer, Action onClosed)
    {
        UIEventListener.Get(button).onClick = delegate
        {
            Destroy(gameObject);
            answer();
            if (onClosed != null)
            {
                onClosed();
            }
        };
    }
}
