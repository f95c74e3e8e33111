/*
 * Holds a battle result from the server. Each JsonName setter takes one key of the reply and
 * stores it as a typed value, which is then read through Type, GetItems, KillMonsterNum, RoundNum
 * and RemainHp.
 */
using System;
using UnityEngine;
using Engine.Net;
namespace Battle
{
    public class RID193Result
    {
        public IResourceItem[] GetItems;
        public RID193Result()
        {

        }
        public BattleResultType Type
        {
            get;
            set;
        }
        [JsonName("type")]
        public Json TypeResult
        {
            // The JSON value is cast to int and then to the enum, so the "type" field must hold
            // the enum's integer value.
            set { Type = (BattleResultType)(int)value; }
        }

        [JsonName("get")]
        public Json GetResResult
        {
            // GetItems is replaced, not appended to, by what the resource manager returns for this
            // JSON.
            set { GetItems = Engine.Resource.ResourceManager.AddResourceItemsFromServer(value); }
        }

        public int KillMonsterNum { get; private set; }

        [JsonName("k")]
        public Json KillMonsterNumResult
        {
            set { KillMonsterNum = value.IntValue; }
        }
        public int RoundNum { get; set; }
        [JsonName("r")]
        public Json RoundNumResult
        {
            set { RoundNum = value.IntValue; }
        }
        public int RemainHp
        {
            get;
            set;
        }
        [JsonName("hp")]
        public Json RemainHpResult
        {
            set { RemainHp = value.IntValue; }
        }
    }
}
