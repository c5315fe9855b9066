/*
 * Logs in with a preset name: the matching name and hash are saved to PlayerPrefs, then the screen
 * fades to black and the CreationMap scene loads.
 */
using UnityEngine;
using System.Collections;
using System;

public class HashLogger : MonoBehaviour {

    public string Login;
    public string Hash = string.Empty;

    public bool DontLookInLoginInfos;
    
    [Serializable]
    public class LoginInformations
    {
        public string Name;
        public string Hash;
        public string BaseInfo;
    }

    public LoginInformations[] LoginInfos;

	// Use this for initialization
	void Start () {
        if (Application.loadedLevelName == "scene_tuto_micro")
        {
            return;
        }

        // A non-empty Hash with DontLookInLoginInfos set uses Login and Hash directly. Otherwise
        // the first LoginInfos entry whose name matches Login, ignoring case, is used, and no
        // match does nothing.
        if (!string.IsNullOrEmpty(Hash) && DontLookInLoginInfos)
        {
            LoginPlayer(Login, Hash);
            return;
        }

        foreach (LoginInformations info in LoginInfos)
        {
            if (Login.ToLower() == info.Name.ToLower())
            {
                LoginPlayer(info.Name, info.Hash);
                break;
            }
        }

    }

    void LoginPlayer(string login, string hash)
    {
        PlayerPrefs.SetString("Login", login);
        PlayerPrefs.SetString("Hash", hash);

        StartCoroutine(ChangeLevel());
    }

    IEnumerator ChangeLevel()
    {
        CameraFade.StartAlphaFade(Color.black, false, 1, 0, null);

        // Waits one second after starting the fade before loading the next scene.
        yield return new WaitForSeconds(1f);

        Analytics.Instance.StartLoadingScreen(Analytics.LoadingScreenType.StartToCreation);
        LoadingScreen.LoadLevel("CreationMap");

        yield break;
    }
	
}
