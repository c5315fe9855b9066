// Stand-in for the iOS native plug-in: the device's rate dialog and its cloud store are not
// rebuilt. The host answers the dialog with Answer, and answers the cloud's start with AnswerInit
// and delivers its values with Deliver.
using System;
using UnityEngine;

public enum IOSDialogResult
{
    RATED,
    REMIND,
    DECLINED
}

public class ISN_Result
{
    public ISN_Result(bool succeeded)
    {
        IsSucceeded = succeeded;
    }

    public bool IsSucceeded { get; private set; }
}

/// <summary>
/// The device's "rate this app" dialog, shown until the host answers it.
/// </summary>
public class IOSRateUsPopUp : MonoBehaviour
{
    public event Action<IOSDialogResult> OnComplete;

    public static IOSRateUsPopUp Create()
    {
        return new GameObject("IOSRateUsPopUp").AddComponent<IOSRateUsPopUp>();
    }

    public void Answer(IOSDialogResult result)
    {
        if (OnComplete != null)
        {
            OnComplete(result);
        }
        Destroy(gameObject);
    }
}

public class iCloudData
{
    public iCloudData(string key, string stringValue)
    {
        this.key = key;
        this.stringValue = stringValue;
    }

    public string key { get; private set; }

    public string stringValue { get; private set; }

    public bool IsEmpty
    {
        get { return string.IsNullOrEmpty(stringValue); }
    }
}

public class iCloudManager : MonoBehaviour
{
    private static iCloudManager s_instance;

    public bool isintialised;

    public event Action<ISN_Result> OnCloudInitAction;
    public event Action OnCloudDataChangedAction;
    public event Action<iCloudData> OnCloudDataReceivedAction;

    // Set by init: the game asked the device to start the cloud.
    public bool InitRequested { get; private set; }

    public static iCloudManager instance
    {
        get
        {
            if (s_instance == null)
            {
                GameObject go = new GameObject("iCloudManager");
                DontDestroyOnLoad(go);
                s_instance = go.AddComponent<iCloudManager>();
            }
            return s_instance;
        }
    }

    public void init()
    {
        InitRequested = true;
    }

    public void AnswerInit(bool succeeded)
    {
        if (OnCloudInitAction != null)
        {
            OnCloudInitAction(new ISN_Result(succeeded));
        }
    }

    public void Deliver(string key, string stringValue)
    {
        if (OnCloudDataChangedAction != null)
        {
            OnCloudDataChangedAction();
        }
        if (OnCloudDataReceivedAction != null)
        {
            OnCloudDataReceivedAction(new iCloudData(key, stringValue));
        }
    }
}
