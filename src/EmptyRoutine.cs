/*
 * An enumerator that is finished from the start: MoveNext is always false, isDone is always true,
 * Current is null, and Stop and Reset do nothing.
 */
using System.Collections;
using System.Collections.Generic;

public class EmptyRoutine : IEnumerator
{
    public EmptyRoutine()
    {

    }

    public bool isDone
    {
        get
        {
            return true;
        }
    }

    public bool pause { get; set; }

    public void Stop(bool force = true)
    { 
    }


    public object Current
    {
        get
        {
            return null;
        }
    }

    public bool MoveNext()
    {
        return false;
    }

    public void Reset()
    {
    }
}
