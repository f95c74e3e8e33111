/*
 * Record of a rumor id, a jigsaw id and a timestamp. ActivityTotalSecs recomputes the seconds to
 * that timestamp with TimerEx.CeilDiff on every read.
 */
using UnityEngine;

public class RumorData
{
    double _timeStamp;
    int _rumorId;
    int _jgId;

    public RumorData(int rumorid, double stamp, int jgid)
    {
        _timeStamp = stamp;
        _rumorId = rumorid;
        _jgId = jgid; 
    }

    public int RumorID
    {
        get { return _rumorId; }
    }

    public int JigsawID
    {
        get { return _jgId; }
    }

    public int ActivityTotalSecs
    {
        get { return TimerEx.CeilDiff(_timeStamp); }
    }
}
