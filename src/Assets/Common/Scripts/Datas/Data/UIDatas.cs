/*
 * Keeps one UI state object for each screen controller, keyed by SID and built once when the
 * object is constructed. Screens fetch their entry with UI and cast it to the subclass they
 * expect. ClearInUIData empties one screen's state when that screen is entered. ClearAllInUIData
 * and ResetAllInUIData apply clear or reset to every entry. The IGameDatas Clear only clears the
 * entries; it never resets them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Assets.Common.Scripts.Datas.UIData;

namespace Assets.Common.Scripts.Datas.Data
{
    public class UIDatas : IGameDatas
    {
        /// <summary>
        /// Holds one entry per SID added in initUI; no entries are added or removed after that, so
        /// asking for any other SID throws KeyNotFoundException.
        /// </summary>
        IDictionary<SID, BaseUIData> _datas;

        public UIDatas()
        {
            initUI();
        }

        void initUI()
        {
            // Each key is added once. A repeated SID would make Dictionary.Add throw, so the
            // constructor would fail.
            _datas = new Dictionary<SID, BaseUIData>();
            // The login screen gets the plain base type. Callers that cast its entry to a subclass
            // would get an InvalidCastException.
            _datas.Add(SID.LoginController, new BaseUIData());
            _datas.Add(SID.EditController, new EditUIData());
            _datas.Add(SID.EvolutionController, new EvoUIData());
            _datas.Add(SID.CardPackController, new CardPackUIData());
            _datas.Add(SID.EnhanceController, new EnhanceUIData());
            _datas.Add(SID.PlayerListController, new PlayerListUIData());
            _datas.Add(SID.GrantController, new GrantUIData());
            _datas.Add(SID.FireController, new FireUIData());
            _datas.Add(SID.OfficeController, new OfficeUIData());
            _datas.Add(SID.CitadelController, new CitadelUIData());
            _datas.Add(SID.MapController, new MapUIData());
            _datas.Add(SID.MarketController, new MarketUIData());
            _datas.Add(SID.JigsawController, new JigsawUIData());
            _datas.Add(SID.TechnologyController, new TechnologyUIData());
            _datas.Add(SID.BattleReadyController, new BattleReadyUIData());
            _datas.Add(SID.MailController, new MailUIData());
            _datas.Add(SID.CrossController, new CrossUIData());
            _datas.Add(SID.DiplomacyController, new DiplomacyUIData());
            _datas.Add(SID.CollectionController, new CollectionUIData());
            _datas.Add(SID.RobController, new RobUIData());
            
            _datas.Add(SID.TimelineController, new TimelineUIData());
            _datas.Add(SID.HeroExchangeController, new HeroExchangeUIData());

            _datas.Add(SID.AllianceController, new AllianceUIData());
            _datas.Add(SID.MarketDepositController, new DepositData());
        }

        /// <summary>
        /// Does no key check, so a SID that is not registered throws instead of returning null.
        /// </summary>
        public BaseUIData UI(SID sid)
        {
            return _datas[sid];
        }

        /// <summary>
        /// 切換進界面時先清掉
        /// </summary>
        /// <param name="sid"></param>
        public void ClearInUIData(SID sid)
        {
            // Only a null value is skipped here. A SID that is not registered still throws when it
            // is looked up.
            if (_datas[sid] == null)
                return;

            _datas[sid].clear();
        }

        public void ClearAllInUIData()
        {
            foreach (KeyValuePair<SID, BaseUIData> v in _datas)
            {
                v.Value.clear();
            }
        }

        /// <summary>
        /// reset is kept apart from clear; Clear below calls only the clear path.
        /// </summary>
        public void ResetAllInUIData()
        {
            foreach (KeyValuePair<SID, BaseUIData> v in _datas)
            {
                v.Value.reset();
            }
        }


        public void Clear()
        {
            ClearAllInUIData();
        }
    }
}
