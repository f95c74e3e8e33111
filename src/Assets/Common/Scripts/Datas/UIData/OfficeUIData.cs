/*
 * Holds the office screen's data: a level per office point type, the current turntable page,
 * turntable data and mall data. The turntable keeps a player list plus four track slots that hold
 * player ids, and the list methods for adding or removing a player update both. A worker's
 * resource output at a point comes from that point's level in PointLV, the worker's star and born
 * values, and a bonus when the point matches the worker's extra type. Mall data is rebuilt from a
 * server array, skipping entries whose item id is 0.
 */
using System.Collections.Generic;
using Common.Players;
using Common.Resource;
using Common.Settings;


namespace Assets.Common.Scripts.Datas.UIData
{
    public class OfficeUIData :BaseUIData
    {
        public OfficeUIData()
        {
            
        }

        /// <summary>
        /// Read by SetInforGetResourceByType, which needs an entry for every point type it is asked
        /// about.
        /// </summary>
        private Dictionary<OfficePointItemType, int> _pointLV = new Dictionary<OfficePointItemType, int>();
        private TurntablePageType _currentPage;
        private OfficeTurntableData _turntableData = new OfficeTurntableData();
        private OfficeMallData _officeMallData = new OfficeMallData();

        public Dictionary<OfficePointItemType, int> PointLV
        {
            get { return _pointLV; }
        }

        /// <summary>
        /// 界面當前页
        /// </summary>
        public TurntablePageType CurrentPage
        {
            get { return _currentPage; }
        }

        public void SetCurrPage(TurntablePageType page)
        {
            _currentPage = page;
        }

        public OfficeTurntableData TurntableData
        {
            get { return _turntableData; }
        }

        public OfficeMallData MallData
        {
            get { return _officeMallData; }
        }
    }

    public class OfficeTurntableData
    {
        /// <summary>
        /// 转盘列表数据是否已经拿到
        /// </summary>
        public bool HaveDataFlag { get; set; }

        
        /// <summary>
        /// 当前选择的队伍Num
        /// </summary>
        public int ChoseSendingTeamNum { get; set; }

        public enum TurntableStep
        {
            NORMAL = 1, //正常状态
            ING,        //拉砲状态
            MOVE        //转盘移动状态 不可操作
        }

        private TurntableStep _turntableStep = TurntableStep.NORMAL;
        public TurntableStep CurrentStep
        {
            get { return _turntableStep; }
        }
        /// <summary>
        /// 转盘上的4个位置 标记在参与田分配上的 playerorfriend 的id
        /// </summary>
        private string[] _trackList = new string[4];

        private List<TurntablePlayerStruct> _turntablePlayerList = new List<TurntablePlayerStruct>();

        public void SetStep(TurntableStep step)
        {
            _turntableStep = step;
        }

        public string[] TrackList
        {
            get { return _trackList; }
        }

        /// <summary>
        /// Fills the first empty slot. When all four slots are taken, the id is not placed.
        /// </summary>
        public void AddPlayerToTrack(string pid)
        {
            for (int i = 0; i < TrackList.Length; i++)
            {
                if (TrackList[i] == null)
                {
                    TrackList[i] = pid;
                    break;
                }
            }
        }

        /// <summary>
        /// Clears only the first slot that holds pid.
        /// </summary>
        public void ClearTrack(string pid)
        {
            for (int i = 0; i < TrackList.Length; i++)
            {
                if (TrackList[i] == pid)
                {
                    TrackList[i] = null;
                    break;
                }
            }
        }

        /// <summary>
        /// Returns -1 when pid is in no slot.
        /// </summary>
        public int GetIndexByPid(string pid)
        {
            for (int i = 0; i < TrackList.Length; i++)
            {
                if (TrackList[i] == pid)
                {
                    return i;
                }
            }
            return -1;
        }

        public List<TurntablePlayerStruct> TurntablePlayerList { get { return _turntablePlayerList; } }

        public void RemovePlayerFromList(string pid)
        {
            TurntablePlayerList.RemoveAll(x => x.PID == pid);
            ClearTrack(pid);
        }

        /// <summary>
        /// The list has no size limit, so only players who find an empty slot get a track position.
        /// </summary>
        public void AddPlayerToList(TurntablePlayerStruct player)
        {
            TurntablePlayerList.Add(player);
            AddPlayerToTrack(player.PID);
        }

        /// <summary>
        /// Rebuilds the list and the slots from scratch before adding each entry. HaveDataFlag
        /// becomes true even for an empty array, and the team number is copied from player data.
        /// </summary>
        public void SetInfoData(Json payerData)
        {
            _turntablePlayerList = new List<TurntablePlayerStruct>();
            _trackList = new string[4];
            payerData.IsArray = true;
            foreach (KeyValuePair<string, Json> data in payerData)
            {
                Json value = data.Value;
                TurntablePlayerStruct s = new TurntablePlayerStruct();
                s.SetPlayerData(value);
                AddPlayerToList(s);
            }
            HaveDataFlag = true;
            ChoseSendingTeamNum = global::Common.Data.PBDatas.PlayerData.CurrectTeamNum;
        }
    }

    public class TurntablePlayerStruct
    {
        public string PID { get; private set; }

        public OfficePointItemType Position { get; private set; }

        public int StarLeft { get; private set; }

        private PlayerDB _pleyer;

        public PlayerDB Worker
        {
            get { return _pleyer; }
        }

        public int GetResourceByType(OfficePointItemType newPos)
        {
            return SetInforGetResourceByType(newPos, Worker);
        }

        /// <summary>
        /// Returns 0 for BLACK_MARKET or a null worker. Otherwise the base output comes from the
        /// point's level. It is scaled by 1 plus the rate from resourceStar and rounded up only
        /// when the point type equals the ExtraType for the worker's Sep. resourceStar is the
        /// fixed-settings value for the worker's star plus (Born - 1) × Star, so a setting of 10
        /// with Born 3 and Star 4 gives 10 + 2 × 4 = 18.
        /// </summary>
        public static int SetInforGetResourceByType(OfficePointItemType newPos, PlayerDB worker)
        {
            if (newPos == OfficePointItemType.BLACK_MARKET) return 0;
            if (worker == null) return 0;
            OfficeUIData d = (OfficeUIData)global::Common.Data.PBDatas.UIDatas.UI(SID.OfficeController);
            // Throws if PointLV has no level for newPos.
            int lv = d.PointLV[newPos];
            int star = (int)PBSettingsV3.Fixed[2510 + worker.Star].Value;
            int resourceStar = star + (worker.Born - 1) * worker.Star;
            int originResource = global::Common.Data.PBDatas.UserData.OutPutByTypeLv(newPos, lv);
            int extraType = PBSettingsV3.OfficeMall.FixedType[(int)worker.Sep].ExtraType;
            bool isTypeSame = (int)newPos == extraType;
            if (isTypeSame)
            {
                originResource = (originResource * (1f + resourceStar.ExPercentToRate())).ExCeiling();
                return originResource;
            }
            return originResource;
        }

        /// <summary>
        /// Expects an array of pid, player data, position and stars left, in that order. The worker
        /// is built from the pid and the player data.
        /// </summary>
        public void SetPlayerData(Json data)
        {
            data.IsArray = true;
            PID = data[0].StringValue;
            _pleyer = new ThirdPersonDB(PID, data[1], null);
            Position = (OfficePointItemType)data[2].IntValue;
            StarLeft = data[3].IntValue;
        }

        public void SetPotion(OfficePointItemType pos)
        {
            Position = pos;
        }

        public void SetLeftStar(int nMove)
        {
            StarLeft = nMove;
        }
    }

    public class OfficeMallData
    {
        public bool HaveDataFlag { get; set; }

        private List<OfficeMallItamStruct> _productList = new List<OfficeMallItamStruct>();

        public List<OfficeMallItamStruct> ProductList { get { return _productList; } }

        /// <summary>
        /// Entries with item id 0 are skipped, but each kept item gets its original index i, so the
        /// indices can have gaps. HaveDataFlag is set only once a real item is found and is never
        /// cleared here, so an all-empty array leaves its earlier value in place.
        /// </summary>
        public void SetAllProductData(Json datas)
        {
            _productList = new List<OfficeMallItamStruct>();
            for (int i = 0; i < datas.Count; i++)
            {
                OfficeMallItamStruct item = new OfficeMallItamStruct();
                Json itemData = datas[i];
                int itemId = itemData[0].IntValue;
                if (itemId == 0) continue;
                item.SetItem(itemId, i, itemData[1]);
                ProductList.Add(item);
                HaveDataFlag = true;
            }
        }
    }
}
