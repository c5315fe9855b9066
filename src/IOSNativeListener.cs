/*
 * Collects key/value pairs received from iCloud on iPhone builds and, on request, copies them into
 * PlayerPrefs. Start subscribes to the iCloudManager events before calling init. Values are stored
 * only after init has succeeded, and ReadCloudDatas writes every stored pair.
 */
using UnityEngine;
using System;
using System.Collections.Generic;



public class IOSNativeListener : MonoBehaviour {
    public Dictionary<string, string> CloudData;

    private Boolean m_initialised = false;

    void Start() {
        // Created before the platform check, so on other platforms the dictionary stays empty and
        // ReadCloudDatas returns false.
        CloudData = new Dictionary<string, string>();

        if (Application.platform != RuntimePlatform.IPhonePlayer)
            return;

        DontDestroyOnLoad(gameObject);
        iCloudManager.instance.OnCloudInitAction += OnCloudInitAction;
        iCloudManager.instance.OnCloudDataChangedAction += OnCloudDataChangedAction;
        iCloudManager.instance.OnCloudDataReceivedAction += OnCloudDataReceivedAction;
        iCloudManager.instance.init();

    }

    void Update() {
    }

    private void OnCloudInitAction(ISN_Result result) {
        if (result.IsSucceeded) {
            iCloudManager.instance.isintialised = true;
            m_initialised = true;
        } else {
            OnCloudInitActionFailed();
        }
    }

    private void OnCloudInitActionFailed() {
    }

    private void OnCloudDataChangedAction() {
    }

    /// <summary>
    /// Empty payloads are dropped, and a later value for the same key overwrites the earlier one.
    /// </summary>
    private void OnCloudDataReceivedAction(iCloudData data) {

        if (data.IsEmpty) {
            return;
        }

      
        
        if(m_initialised) {
            CloudData[data.key] = data.stringValue.Trim();
            
           
        }

    }
    public bool ReadCloudDatas(){

        
        foreach (KeyValuePair<String,String> entry in CloudData)
        {

            PlayerPrefs.SetString(entry.Key, entry.Value);
        }
        return CloudData.Count>0;
    }


}
