// Stand-in for the Facebook sign-in and sharing service, which can't be had here: Login always logs in,
// and AskFacebook keeps and logs the request and reports it sent.
using System;
using System.Collections.Generic;
using UnityEngine;

public class CFacebook : MonoBehaviour
{
    public static string screenShot = "screenshot.png";
    public readonly List<string> _Requests = new List<string>();

    public event Action<bool> LoginEvent;
    public event Action<bool> AskFacebookEvent;

    public bool IsLoggedIn { get; private set; }

    public void Login()
    {
        IsLoggedIn = true;
        if (LoginEvent != null) LoginEvent(true);
    }

    public void AskFacebook(CLevel level, string message, string keys)
    {
        _Requests.Add(level.Name + ": " + keys);
        Debug.Log("Asked friends about " + level.Name + " with the keys " + keys);
        if (AskFacebookEvent != null) AskFacebookEvent(true);
    }
}
