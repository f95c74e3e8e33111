// Stand-in for the Unity in-game log viewer asset (Reporter): records every log message so a bug report
// can be built from them (it listens to the engine stand-in's log hook). The viewer itself is not drawn:
// SelectLog (picking a log) and SendBug (sending it) stand in for the viewer's own buttons.
using System.Collections.Generic;
using UnityEngine;

public class Reporter : MonoBehaviour
{
    // Same values as UnityEngine.LogType.
    public enum _LogType
    {
        Error = 0,
        Assert = 1,
        Warning = 2,
        Log = 3,
        Exception = 4,
    }

    public class Log
    {
        public _LogType logType;
        public string condition;
        public string stacktrace;
    }

    private static Reporter _instance;

    // Whether the viewer is shown.
    public bool show;

    // The log the player picked in the viewer.
    public Log selectedLog;

    public List<Log> logs = new List<Log>();

    public static Reporter Instance
    {
        get
        {
            if (_instance == null)
            {
                new GameObject("Reporter").AddComponent<Reporter>();
            }
            return _instance;
        }
    }

    private void Awake()
    {
        // As the viewer does: one is kept across scenes, a later copy (the first scene loaded again) goes.
        if (_instance != null && _instance != this)
        {
            Destroy(gameObject);
            return;
        }
        _instance = this;
        DontDestroyOnLoad(gameObject);
        StandInPlayer.LogReceived += CaptureLog;
    }

    private void OnDestroy()
    {
        StandInPlayer.LogReceived -= CaptureLog;
    }

    // The viewer's list: the player picks the log at that index (from 0, oldest first).
    public void SelectLog(int index)
    {
        selectedLog = logs[index];
    }

    // The viewer's send button: the game's report (MainControl on its "MainCanvas" object) takes
    // it as the SendBug message.
    public void SendBug()
    {
        GameObject.Find("MainCanvas").SendMessage("SendBug");
    }

    private void CaptureLog(string condition, string stacktrace, LogType type)
    {
        // Unity hands an empty stack trace, not none, for plain messages.
        logs.Add(new Log { logType = (_LogType)(int)type, condition = condition, stacktrace = stacktrace ?? string.Empty });
    }
}
