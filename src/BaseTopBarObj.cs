using UnityEngine;
using static Common.Data.PBDatas;
using System;
using Engine.Settings;

/// <summary>
/// Object in the top bar driven by MainMenuTop: Initial then ResetObj on enable, Delect on disable.
/// </summary>
public abstract class BaseTopBarObj : MonoBehaviour
{
    /// <summary>
    /// 顯示的類別
    /// </summary>
    public virtual TopBarObj Type
    {
        // Subclasses must override Type. The base getter always throws.
        get
        {
            throw new NotImplementedException("繼承BaseTopBarObj必須覆寫Type");
        }
    }
    /// <summary>
    /// 有打開介面時, 會呼叫此function
    /// </summary>
    public virtual void Initial()
    {

    }
    /// <summary>
    /// 介面關閉時此function會被呼叫
    /// </summary>
    public virtual void Delect()
    {

    }
    /// <summary>
    /// (若有打開)每次切到主介面時會呼叫此function
    /// </summary>
    public virtual void ResetObj()
    {
        
    }
}
