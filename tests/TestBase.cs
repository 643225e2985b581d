using System;
using UnityEngine;

/// <summary>Each test starts from an empty scene, unpaused, with no saved keys.</summary>
public abstract class TestBase : IDisposable
{
    protected TestBase()
    {
        Host.Reset();
        PlayerPrefs.DeleteAll();
        PauseGame.Paused = false;
        PauseGame.StartScreenPause = false;
    }

    public virtual void Dispose() => Host.Reset();
}
