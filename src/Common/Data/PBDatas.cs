/*
 * Static registry of the client's data objects. ExInitialize runs the base Initialize, then
 * creates each data object, stores it in its static field and adds the same instance to the
 * inherited _datasList. Until then every accessor returns null. The accessors have no setters, so
 * only ExInitialize replaces these instances, and the order of the additions fixes their order in
 * _datasList. Other code reaches shared state through them; for example, alliance membership reads
 * UserData, collection status reads BookData, and the ladder's rewards step marks reports through
 * UpdateData.
 */
using Assets.Common.Scripts.Datas.Data;
using Common.GameDatas;
using Engine.GameDatas;

namespace Common.Data
{
    /// <summary>
    /// 用戶端資料集合
    /// </summary>
    public class PBDatas : GameDatasManager
    {
        /// <summary>
        /// 登入階段的一些初始數據
        /// </summary>
        private static LoginData _loginData;
        
        /// <summary>
        /// 用戶數據
        /// </summary>
        private static UserData _userData;

        /// <summary>
        /// 圖鑑數據
        /// </summary>
        private static BookData _bookData;

        /// <summary>
        /// 玩家數據
        /// </summary>
        private static PlayerData _playerData;

        /// <summary>
        /// 伙伴拼圖數據
        /// </summary>
        private static JigsawData _jigsawData;

        /// <summary>
        /// UI數據
        /// </summary>
        private static UIDatas _uiData;

        /// <summary>
        /// 出征加成數值資料
        /// </summary>
        private static BuffData _buffData;

        /// <summary>
        /// 成就資料
        /// </summary>
        private static AchieveData _achieveData;

        /// <summary>
        /// 每日登入獎勵
        /// </summary>
        private static LoginRewardData _loginRewardData;

        /// <summary>
        /// 每日任務資料以及活躍度
        /// </summary>
        private static DailyTaskData _dailyTaskData;

        /// <summary>
        /// 檢測各功能紅點資料
        /// </summary>
        private static UpdateData _updateData;

        /// <summary>
        /// 過場圖素
        /// </summary>
        private static LoadingData _loadingData;

        /// <summary>
        /// 主城功能開放資料
        /// </summary>
        private static MainMenuData _mainMenuData;

        /// <summary>
        /// 登入階段的一些初始數據
        /// </summary>
        public static LoginData LoginData
        {
            get
            {
                // This is null until ExInitialize has run.
                return _loginData;
            }
        }

        /// <summary>
        /// 提供讀取用戶PBDatas.UserData
        /// </summary>
        public static UserData UserData
        {
            get
            {
                // AllianceUIData.MainType reads AllianceId from here, so it fails before
                // initialization.
                return _userData;
            }
        }

        /// <summary>
        /// 圖鑑數據
        /// PBDatas.BookData
        /// </summary>
        public static BookData BookData
        {
            get
            {
                // Collection screens read the card list and new-card status from here.
                return _bookData;
            }
        }

        /// <summary>
        /// 玩家數據
        /// PBDatas.PlayerData
        /// </summary>
        public static PlayerData PlayerData
        {
            get
            {
                return _playerData;
            }
        }

        /// <summary>
        /// 伙伴拼圖數據
        /// PBDatas.JigsawData
        /// </summary>
        public static JigsawData JigsawData
        {
            get
            {
                return _jigsawData;
            }
        }

        /// <summary>
        /// UI數據
        /// PBDatas.UIDatas
        /// </summary>
        public static UIDatas UIDatas
        {
            get
            {
                // UI data objects for each screen are looked up through this by SID, as
                // CollectionStruct does for CollectionController.
                return _uiData;
            }
        }

        /// <summary>
        /// 出征加成資料
        /// PBDatas.BuffData
        /// </summary>
        public static BuffData BuffData
        {
            get
            {
                return _buffData;
            }
        }

        /// <summary>
        /// 成就資料
        /// PBDatas.AchieveData
        /// </summary>
        public static AchieveData AchieveData
        {
            get
            {
                return _achieveData;
            }
        }

        /// <summary>
        /// 每日登入獎勵相關資料
        /// PBDatas.LoginRewardData
        /// </summary>
        public static LoginRewardData LoginRewardData
        {
            get
            {
                return _loginRewardData;
            }
        }

        /// <summary>
        /// 每日任務資料以及活躍度
        /// PBDatas.DailyTaskData
        /// </summary>
        public static DailyTaskData DailyTaskData
        {
            get
            {
                return _dailyTaskData;
            }
        }

        /// <summary>
        /// 檢測各功能紅點資料
        /// PBDatas.UpdateData
        /// </summary>
        public static UpdateData UpdateData
        {
            get
            {
                // The ladder data's step change marks the main fight report through this object.
                return _updateData;
            }
        }

        /// <summary>
        /// 過場圖素
        /// PBDatas.LoadingData
        /// </summary>
        public static LoadingData LoadingData
        {
            get
            {
                return _loadingData;
            }
        }

        public static MainMenuData MainMenuData
        {
            get
            {
                return _mainMenuData;
            }
        }

        /// <summary>
        /// 延遲初始化
        /// </summary>
        public static void ExInitialize()
        {
            // Initialize runs before any object is created or added.
            Initialize();
            // Each assignment sets the static field and adds that same instance to _datasList in a
            // single expression.
            _datasList.Add(_loginData = new LoginData());
            _datasList.Add(_userData = new UserData());
            // UIDatas is added before PlayerData, BookData and the rest, and this order is the
            // order kept in _datasList.
            _datasList.Add(_uiData = new UIDatas());
            _datasList.Add(_playerData = new PlayerData());
            _datasList.Add(_bookData = new BookData());
            _datasList.Add(_jigsawData = new JigsawData());
            _datasList.Add(_buffData = new BuffData());
            _datasList.Add(_achieveData = new AchieveData());
            _datasList.Add(_updateData = new UpdateData());
            _datasList.Add(_loginRewardData = new LoginRewardData());
            _datasList.Add(_dailyTaskData = new DailyTaskData());
            _datasList.Add(_mainMenuData = new MainMenuData());
            // LoadingData is added last, after MainMenuData, even though its field is declared
            // earlier.
            _datasList.Add(_loadingData = new LoadingData());
        }
    }
}
