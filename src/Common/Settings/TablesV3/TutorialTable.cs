/*
 * Defines the tutorial table, with lazily loaded operation, talking-set, talking-string and
 * battle-setting subtables, each fetched from TableManager on first access. The tutorial row ids
 * are cached as strings and exposed as a count. GetBattlePlayers turns battle-setting rows into
 * player records for tutorial battles.
 */
using Common.Players;
using Engine.TableV3;
using Newtonsoft.Json;
using UniLinq;

namespace Common.Settings.TablesV3
{
    public class TutorialTable : TableBase<TutorialTable.Row>
    {
        private OperationTable _operation;
        public OperationTable Operation
        { get { return _operation = (_operation ?? (OperationTable)TableManager.GetTable("#tutorial#operation")); } }

        private TalkingSetTable _talkingSet;
        public TalkingSetTable TalkingSet
        { get { return _talkingSet = (_talkingSet ?? (TalkingSetTable)TableManager.GetTable("#tutorial#talking_set")); } }

        private StringTalkingTable _stringTalking;
        public StringTalkingTable StringTalking
        { get { return _stringTalking = (_stringTalking ?? (StringTalkingTable)TableManager.GetTable("#tutorial#string_talking")); } }

        private BattleSettingTable _battleSetting;
        public BattleSettingTable BattleSetting
        { get { return _battleSetting = (_battleSetting ?? (BattleSettingTable)TableManager.GetTable("#tutorial#battle_setting")); } }


        private string[] _keys = null;
        /// <summary>
        /// Built once from PBSettingsV3.Tutorial and not refreshed; TotalKeysNum reports its
        /// length.
        /// </summary>
        private string[] TutorialKyes
        {
            get { return _keys ?? (_keys = PBSettingsV3.Tutorial.Select(row => row.Id.ToString()).ToArray()); }
        }

        public int TotalKeysNum
        { get { return TutorialKyes.Length; } }

        /// <summary>
        /// Builds one ThirdPersonDB from each battle-setting row's Data, with an empty string as
        /// the first argument. Output order matches the ids passed in, and no ids give an empty
        /// array.
        /// </summary>
        public PlayerDB[] GetBattlePlayers(params int[] tableIds)
        {
            PlayerDB[] players = new PlayerDB[tableIds.Length];
            for (int i = 0; i < players.Length; i++)
            {
                Json data = BattleSetting[tableIds[i]].Data;
                PlayerDB player = new ThirdPersonDB(string.Empty, data);
                players[i] = player;
            }
            return players;
        }

        public class Row : TableRowBase
        {
            [JsonName(0)]
            public override int Id { get; set; }
            [JsonName(1)]
            public Json Type { get; set; }
            [JsonName(2)]
            public Json Content { get; set; }
        }

        public class OperationTable : TableBase<OperationTable.Row>
        {
            public class Row : TableRowBase
            {
                [JsonName(0)]
                public override int Id { get; set; }
                [JsonName(1)]
                public Json Type { get; set; }
                [JsonName(2)]
                public Json Content { get; set; }
            }
        }
        public class TalkingSetTable : TableBase<TalkingSetTable.Row>
        {
            public class Row : TableRowBase
            {
                [JsonName(0)]
                public override int Id { get; set; }
                [JsonName(1)]
                public Json Msg { get; set; }
            }
        }
        public class StringTalkingTable : TableBase<StringTalkingTable.Row>
        {
            public class Row : TableRowBase
            {
                [JsonName(0)]
                public override int Id { get; set; }
                [JsonName(1)]
                public string Msg { get; set; }
            }
        }
        /// <summary>
        /// Each row holds the JSON used to construct a tutorial battle player.
        /// </summary>
        public class BattleSettingTable : TableBase<BattleSettingTable.Row>
        {
            public class Row : TableRowBase
            {
                [JsonName(0)]
                public override int Id { get; set; }
                [JsonName(1)]
                public Json Data { get; set; }
            }
        }
    }
}
