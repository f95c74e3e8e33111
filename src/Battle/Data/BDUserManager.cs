/*
 * Holds the player's user object, built from the team user data of the battle singleton.
 * CreateUserObj must run before ToString reads UserObj.
 */
using UnityEngine;

namespace Battle.Data
{
    public class BDUserManager
    {
        int MAX_NUM = 3;

        public BDUserObj UserObj { get; private set; }

        public void CreateUserObj()
        {
            UserObj = new BDUserObj(BattleDataV2.Instance.Teams.UserData);
        }

        public override string ToString()
        {
            return string.Format("[玩家操作介面]\n本體:\n{0}", UserObj.ToString());
        }
    }
}
