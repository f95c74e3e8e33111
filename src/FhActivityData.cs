/*
 * Holds an activity Json in which slot 0 is exposed through Data and slot 1 is a countdown length.
 * SetData turns that length into a timer, removing any earlier timer first.
 */
using System.Collections.Generic;

public class FhActivityData
{
    private ITimer _timer;
    private Json _data;

    public FhActivityData()
    {

    }

    public void SetData(Json data)
    {
        // A null argument clears the stored data but leaves any existing timer in place.
        if (data != null)
        {
            if (_timer != null)
            {
                _timer.Remove();
            }
            _timer = TimerEx.Countdown(data[1]).Start();
        }
        _data = data;
    }

    public Json Data
    {
        get
        {
            if (_data != null)
            {
                return _data[0];
            }
            return null;
        }
        // Replaces the raw Json without starting or removing a timer, unlike SetData.
        set
        {
            _data = value;
        }
    }

    void countComplete(float obj)
    {

    }


    public ITimer ActivityTimer
    {
        get { return _timer; }
    }
}
