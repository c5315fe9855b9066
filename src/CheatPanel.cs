/*
 * Opens a cheat panel on press: the CheatRoot prefab is instantiated once under RootParent, and
 * later presses reactivate that same instance instead of making another.
 */
using UnityEngine;

public class CheatPanel : MonoBehaviour {

    public GameObject CheatRoot;
    public Transform RootParent;

	private GameObject m_currentRoot;

    public void onPressed()
    {
        Resources.UnloadUnusedAssets();

        if (m_currentRoot == null)
        {
            m_currentRoot = Instantiate(CheatRoot) as GameObject;
            m_currentRoot.transform.parent = RootParent;
            m_currentRoot.transform.localPosition = Vector3.zero;
            m_currentRoot.transform.localScale = Vector3.one;
        }
        else
        {
            m_currentRoot.SetActive(true);
        }
    }
}
