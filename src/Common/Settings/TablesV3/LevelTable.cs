/*
 * Serves level-indexed numbers from a JSON-backed table, where each row holds one integer for each
 * level from 1 to 340, plus two linked tables used when a level unlocks. The LevelTable helpers
 * each pick a row by a fixed id and read one level's column through Row.Value, which yields -1
 * when the column is absent. Rows 1 to 9 are per-born experience thresholds, and GetLevelByExp
 * scans them upward to turn an experience total into a level. The unlock table and the string
 * table are fetched from TableManager on first use and then cached. An unlock row maps a level to
 * an id and to talk lists whose message ids resolve through the string table.
 */
using System;
using System.Collections.Generic;
using Engine.TableV3;

namespace Common.Settings.TablesV3
{
    /// <summary>
    /// Rows are read by numeric id (`this[id]`), and each public getter is tied to a specific id:
    /// 1–9 for born experience, 10–13, 23 and 24 for the user getters, 25–27 for chip steps and 30
    /// for the enhance ratio. Changing row ids in the data means changing these constants too.
    /// </summary>
    public class LevelTable : TableBase<LevelTable.Row>
    {
        /// <summary>
        /// Backing field for LevelUnlock. It stays null until the property is first read.
        /// </summary>
        private LevelUnlockTable _levelUnlock;
        /// <summary>
        /// Fetched on first read and stored in the field, so later reads skip TableManager. If
        /// GetTable yields null, the field stays null and the next read looks the table up again.
        /// The explicit cast throws if the registered table under this key is not a
        /// LevelUnlockTable.
        /// </summary>
        public LevelUnlockTable LevelUnlock => _levelUnlock ?? (_levelUnlock = (LevelUnlockTable)TableManager.GetTable("#level#level_unlock" ));
        /// <summary>
        /// Backing field for StringLevelUnlock, filled on first read the same way as _levelUnlock.
        /// </summary>
        private StringLevelUnlockTable _stringLevelUnlock;
        /// <summary>
        /// Same lazy pattern as LevelUnlock, keyed by the string-unlock table name. GetTalks
        /// reaches this table through PBSettingsV3.Level rather than through its own enclosing
        /// instance.
        /// </summary>
        public StringLevelUnlockTable StringLevelUnlock => _stringLevelUnlock ?? (_stringLevelUnlock = (StringLevelUnlockTable)TableManager.GetTable("#level#string_level_unlock"));

        /// <summary>
        /// Returns the highest level whose threshold in the born row is at or below exp, starting
        /// the search at startLv and never going above the born's cap. For example, with thresholds
        /// level1=0, level2=100, level3=250, a cap of 3, exp=120 and startLv=1: levels 1 and 2
        /// pass, level 3 (250) exceeds 120, so the result is 2. With exp=300 the loop finishes and
        /// the cap, 3, is returned.
        /// </summary>
        public int GetLevelByExp(int born, int exp, int startLv = 1)
        {
            // The upper bound comes from the fixed settings for this born, not from the 340
            // columns of the row. Levels past this cap are never checked.
            var bornLvMax = PBSettingsV3.Fixed.GetMaxBornLevel(born);

            // A start level already beyond the cap is clamped to the cap without reading any
            // thresholds.
            if (startLv > bornLvMax)
                return bornLvMax;

            // Thresholds are assumed to rise with level. The scan stops at the first threshold
            // that exceeds exp, so a dip later in the row is never seen.
            for (var lv = startLv; lv <= bornLvMax; lv++)
            {
                var needExp = GetExp(born, lv);
                // GetExp yields -1 for a missing column or a born outside 1–9. Since -1 never
                // exceeds a non-negative exp, such a level counts as reached.
                if (GetExp(born, lv) > exp)
                {
                    // If even startLv's threshold exceeds exp, the result is startLv itself rather
                    // than a lower level. In every other case it is the level just before the
                    // first one that is out of reach.
                    return lv <= startLv ? startLv : lv - 1;
                }
            }

            // Every threshold up to the cap was at or below exp, so the born's maximum level is
            // the answer.
            return bornLvMax;
        }

        /// <summary>
        /// Reads the experience threshold for a level from the row whose id equals born. Valid
        /// borns are 1 through 9. Anything else is logged and yields -1, the same sentinel
        /// Row.Value gives for a missing column.
        /// </summary>
        public int GetExp(int born, int level)
        {
            // This guard keeps born from reaching rows 10 and above, which hold user and chip data
            // rather than experience.
            if (born > 9 || born < 1)
            {
                DebugEx.LogError("G超出範圍 : ", born);
                return -1;
            }

            // For example, born 3 and level 5 read column level_5 of row 3.
            return this[born].Value(level);
        }

        /// <summary>
        /// Returns how much experience separates levelA from levelB for one born: GetExp(levelB)
        /// minus GetExp(levelA). With thresholds 100 at level 2 and 250 at level 3, a call with
        /// levelA=2 and levelB=3 gives 150. Swapping the levels gives -150, because the order is
        /// not normalised.
        /// </summary>
        public int GetLevelAToBExp(int born, int levelA, int levelB)
        {
            // Unlike GetExp, an out-of-range born returns 0 here, so callers see no difference
            // rather than a -1 sentinel.
            if (born > 9 || born < 1)
            {
                DebugEx.LogError("G超出範圍 : ", born);
                return 0;
            }

            // A level with no column makes GetExp return -1, and that -1 then enters the
            // subtraction as if it were a threshold.
            int levelAexp = GetExp(born, levelA);
            int levelBexp = GetExp(born, levelB);
            return (levelBexp - levelAexp);
        }


        /// <summary>
        /// Reads row 10 at the given level, but never past the level cap held in fixed setting 48.
        /// </summary>
        public int GetUserExp(int level)
        {
            // The fixed setting's value is truncated to int to act as a level number. For example,
            // with a cap of 50, level 60 reads row 10 at level 50 and level 30 reads it at level
            // 30.
            var LevelCanUp = (int)PBSettingsV3.Fixed[48].Value;

            // Levels at or above the cap all read the cap's column, so the returned value stops
            // growing once the cap is reached.
            if (level >= LevelCanUp)
                return this[10].Value(LevelCanUp);

            return this[10].Value(level);
        }

        /// <summary>
        /// Reads row 11 at the given level. There is no cap or range check, so a level with no
        /// column gives -1.
        /// </summary>
        public int GetUserStamina(int level)
        {
            return this[11].Value(level);
        }

        /// <summary>
        /// Reads row 12 at the given level, with no cap. A missing column gives -1.
        /// </summary>
        public int GetUserCardSlot(int level)
        {
            return this[12].Value(level);
        }

        /// <summary>
        /// Reads row 13 at the given level, with no cap. A missing column gives -1.
        /// </summary>
        public int GetUserMaxFriend(int level)
        {
            return this[13].Value(level);
        }

        /// <summary>
        /// Reads row 23 at the given level. The row ids used here are not contiguous with 10–13, so
        /// each one must match the data.
        /// </summary>
        public int GetUserInternalMax(int level)
        {
            return this[23].Value(level);
        }

        /// <summary>
        /// Reads row 24 at the given level. This id sits just below the chip-step rows 25–27 used
        /// by GetArmyChipByLvStep.
        /// </summary>
        public int GetUserOfficePointMax(int level)
        {
            return this[24].Value(level);
        }

        /// <summary>
        /// 取得兵傑突破要用的碎片數
        /// </summary>
        /// <param name="nStep">第幾次突破</param>
        /// <param name="nLV">當前Level</param>
        public int GetArmyChipByLvStep(int nStep, int nLV)
        {
            // Only steps 1, 2 and 3 have rows. Any other step is logged and returns -1 before any
            // row is read.
            if (nStep <= 0 || nStep > 3)
            {
                DebugEx.LogError("Error 部隊強化碎片錯誤 帶入無效的Step & LV");
                return -1;
            }

            // A level of 0 returns -1 without logging. Negative levels are not caught here and go
            // on to the lookup.
            if (nLV == 0)
            {
                return -1;
            }

            // The step picks the row: step 1 reads row 25, step 2 reads row 26 and step 3 reads
            // row 27. Adding a fourth step would need both a row 28 in the data and a wider guard
            // above.
            int nRowId = 24 + nStep;
            return this[nRowId].Value(nLV);
        }

        /// <summary>
        /// Row 30 stores the ratio scaled by 1000 as an integer. A stored 1500 becomes 1.5f. A
        /// missing column comes through as -1, which becomes -0.001f.
        /// </summary>
        public float GetEnhanceCostRatio(int level)
        {
            return this[30].Value(level) * 0.001f;
        }

        /// <summary>
        /// One table row. It has an id, a name value and a type value, then one integer column for
        /// each level. Level N sits at JSON index N + 2, so Level1 is index 3 and Level340 is index
        /// 342.
        /// </summary>
        public class Row : TableRowBase
        {
            /// <summary>
            /// Index 0 is the row id that the table's numeric indexer and the getters above (1–9,
            /// 10–13, 23, 24, 25–27, 30) refer to.
            /// </summary>
            [JsonName(0)] public override int Id { get; set; } //id
            [JsonName(1)] public int Name { get; set; }
            [JsonName(2)] public int Type { get; set; }
            /// <summary>
            /// The LevelN properties are mapped by position. Inserting a column in the data shifts
            /// every level after it.
            /// </summary>
            [JsonName(3)] public int Level1 { get; set; } //Level1
            [JsonName(4)] public int Level2 { get; set; } //Level2
            [JsonName(5)] public int Level3 { get; set; } //Level3
            [JsonName(6)] public int Level4 { get; set; } //Level4
            [JsonName(7)] public int Level5 { get; set; } //Level5
            [JsonName(8)] public int Level6 { get; set; } //Level6
            [JsonName(9)] public int Level7 { get; set; } //Level7
            [JsonName(10)] public int Level8 { get; set; } //Level8
            [JsonName(11)] public int Level9 { get; set; } //Level9
            [JsonName(12)] public int Level10 { get; set; } //Level10
            [JsonName(13)] public int Level11 { get; set; } //Level11
            [JsonName(14)] public int Level12 { get; set; } //Level12
            [JsonName(15)] public int Level13 { get; set; } //Level13
            [JsonName(16)] public int Level14 { get; set; } //Level14
            [JsonName(17)] public int Level15 { get; set; } //Level15
            [JsonName(18)] public int Level16 { get; set; } //Level16
            [JsonName(19)] public int Level17 { get; set; } //Level17
            [JsonName(20)] public int Level18 { get; set; } //Level18
            [JsonName(21)] public int Level19 { get; set; } //Level19
            [JsonName(22)] public int Level20 { get; set; } //Level20
            [JsonName(23)] public int Level21 { get; set; } //Level21
            [JsonName(24)] public int Level22 { get; set; } //Level22
            [JsonName(25)] public int Level23 { get; set; } //Level23
            [JsonName(26)] public int Level24 { get; set; } //Level24
            [JsonName(27)] public int Level25 { get; set; } //Level25
            [JsonName(28)] public int Level26 { get; set; } //Level26
            [JsonName(29)] public int Level27 { get; set; } //Level27
            [JsonName(30)] public int Level28 { get; set; } //Level28
            [JsonName(31)] public int Level29 { get; set; } //Level29
            [JsonName(32)] public int Level30 { get; set; } //Level30
            [JsonName(33)] public int Level31 { get; set; } //Level31
            [JsonName(34)] public int Level32 { get; set; } //Level32
            [JsonName(35)] public int Level33 { get; set; } //Level33
            [JsonName(36)] public int Level34 { get; set; } //Level34
            [JsonName(37)] public int Level35 { get; set; } //Level35
            [JsonName(38)] public int Level36 { get; set; } //Level36
            [JsonName(39)] public int Level37 { get; set; } //Level37
            [JsonName(40)] public int Level38 { get; set; } //Level38
            [JsonName(41)] public int Level39 { get; set; } //Level39
            [JsonName(42)] public int Level40 { get; set; } //Level40
            [JsonName(43)] public int Level41 { get; set; } //Level41
            [JsonName(44)] public int Level42 { get; set; } //Level42
            [JsonName(45)] public int Level43 { get; set; } //Level43
            [JsonName(46)] public int Level44 { get; set; } //Level44
            [JsonName(47)] public int Level45 { get; set; } //Level45
            [JsonName(48)] public int Level46 { get; set; } //Level46
            [JsonName(49)] public int Level47 { get; set; } //Level47
            [JsonName(50)] public int Level48 { get; set; } //Level48
            [JsonName(51)] public int Level49 { get; set; } //Level49
            [JsonName(52)] public int Level50 { get; set; } //Level50
            [JsonName(53)] public int Level51 { get; set; } //Level51
            [JsonName(54)] public int Level52 { get; set; } //Level52
            [JsonName(55)] public int Level53 { get; set; } //Level53
            [JsonName(56)] public int Level54 { get; set; } //Level54
            [JsonName(57)] public int Level55 { get; set; } //Level55
            [JsonName(58)] public int Level56 { get; set; } //Level56
            [JsonName(59)] public int Level57 { get; set; } //Level57
            [JsonName(60)] public int Level58 { get; set; } //Level58
            [JsonName(61)] public int Level59 { get; set; } //Level59
            [JsonName(62)] public int Level60 { get; set; } //Level60
            [JsonName(63)] public int Level61 { get; set; } //Level61
            [JsonName(64)] public int Level62 { get; set; } //Level62
            [JsonName(65)] public int Level63 { get; set; } //Level63
            [JsonName(66)] public int Level64 { get; set; } //Level64
            [JsonName(67)] public int Level65 { get; set; } //Level65
            [JsonName(68)] public int Level66 { get; set; } //Level66
            [JsonName(69)] public int Level67 { get; set; } //Level67
            [JsonName(70)] public int Level68 { get; set; } //Level68
            [JsonName(71)] public int Level69 { get; set; } //Level69
            [JsonName(72)] public int Level70 { get; set; } //Level70
            [JsonName(73)] public int Level71 { get; set; } //Level71
            [JsonName(74)] public int Level72 { get; set; } //Level72
            [JsonName(75)] public int Level73 { get; set; } //Level73
            [JsonName(76)] public int Level74 { get; set; } //Level74
            [JsonName(77)] public int Level75 { get; set; } //Level75
            [JsonName(78)] public int Level76 { get; set; } //Level76
            [JsonName(79)] public int Level77 { get; set; } //Level77
            [JsonName(80)] public int Level78 { get; set; } //Level78
            [JsonName(81)] public int Level79 { get; set; } //Level79
            [JsonName(82)] public int Level80 { get; set; } //Level80
            [JsonName(83)] public int Level81 { get; set; } //Level81
            [JsonName(84)] public int Level82 { get; set; } //Level82
            [JsonName(85)] public int Level83 { get; set; } //Level83
            [JsonName(86)] public int Level84 { get; set; } //Level84
            [JsonName(87)] public int Level85 { get; set; } //Level85
            [JsonName(88)] public int Level86 { get; set; } //Level86
            [JsonName(89)] public int Level87 { get; set; } //Level87
            [JsonName(90)] public int Level88 { get; set; } //Level88
            [JsonName(91)] public int Level89 { get; set; } //Level89
            [JsonName(92)] public int Level90 { get; set; } //Level90
            [JsonName(93)] public int Level91 { get; set; } //Level91
            [JsonName(94)] public int Level92 { get; set; } //Level92
            [JsonName(95)] public int Level93 { get; set; } //Level93
            [JsonName(96)] public int Level94 { get; set; } //Level94
            [JsonName(97)] public int Level95 { get; set; } //Level95
            [JsonName(98)] public int Level96 { get; set; } //Level96
            [JsonName(99)] public int Level97 { get; set; } //Level97
            [JsonName(100)] public int Level98 { get; set; } //Level98
            [JsonName(101)] public int Level99 { get; set; } //Level99
            [JsonName(102)] public int Level100 { get; set; } //Level100
            [JsonName(103)] public int Level101 { get; set; } //Level101
            [JsonName(104)] public int Level102 { get; set; } //Level102
            [JsonName(105)] public int Level103 { get; set; } //Level103
            [JsonName(106)] public int Level104 { get; set; } //Level104
            [JsonName(107)] public int Level105 { get; set; } //Level105
            [JsonName(108)] public int Level106 { get; set; } //Level106
            [JsonName(109)] public int Level107 { get; set; } //Level107
            [JsonName(110)] public int Level108 { get; set; } //Level108
            [JsonName(111)] public int Level109 { get; set; } //Level109
            [JsonName(112)] public int Level110 { get; set; } //Level110
            [JsonName(113)] public int Level111 { get; set; } //Level111
            [JsonName(114)] public int Level112 { get; set; } //Level112
            [JsonName(115)] public int Level113 { get; set; } //Level113
            [JsonName(116)] public int Level114 { get; set; } //Level114
            [JsonName(117)] public int Level115 { get; set; } //Level115
            [JsonName(118)] public int Level116 { get; set; } //Level116
            [JsonName(119)] public int Level117 { get; set; } //Level117
            [JsonName(120)] public int Level118 { get; set; } //Level118
            [JsonName(121)] public int Level119 { get; set; } //Level119
            [JsonName(122)] public int Level120 { get; set; } //Level120
            [JsonName(123)] public int Level121 { get; set; } //Level121
            [JsonName(124)] public int Level122 { get; set; } //Level122
            [JsonName(125)] public int Level123 { get; set; } //Level123
            [JsonName(126)] public int Level124 { get; set; } //Level124
            [JsonName(127)] public int Level125 { get; set; } //Level125
            [JsonName(128)] public int Level126 { get; set; } //Level126
            [JsonName(129)] public int Level127 { get; set; } //Level127
            [JsonName(130)] public int Level128 { get; set; } //Level128
            [JsonName(131)] public int Level129 { get; set; } //Level129
            [JsonName(132)] public int Level130 { get; set; } //Level130
            [JsonName(133)] public int Level131 { get; set; } //Level131
            [JsonName(134)] public int Level132 { get; set; } //Level132
            [JsonName(135)] public int Level133 { get; set; } //Level133
            [JsonName(136)] public int Level134 { get; set; } //Level134
            [JsonName(137)] public int Level135 { get; set; } //Level135
            [JsonName(138)] public int Level136 { get; set; } //Level136
            [JsonName(139)] public int Level137 { get; set; } //Level137
            [JsonName(140)] public int Level138 { get; set; } //Level138
            [JsonName(141)] public int Level139 { get; set; } //Level139
            [JsonName(142)] public int Level140 { get; set; } //Level140
            [JsonName(143)] public int Level141 { get; set; } //Level141
            [JsonName(144)] public int Level142 { get; set; } //Level142
            [JsonName(145)] public int Level143 { get; set; } //Level143
            [JsonName(146)] public int Level144 { get; set; } //Level144
            [JsonName(147)] public int Level145 { get; set; } //Level145
            [JsonName(148)] public int Level146 { get; set; } //Level146
            [JsonName(149)] public int Level147 { get; set; } //Level147
            [JsonName(150)] public int Level148 { get; set; } //Level148
            [JsonName(151)] public int Level149 { get; set; } //Level149
            [JsonName(152)] public int Level150 { get; set; } //Level150
            [JsonName(153)] public int Level151 { get; set; } //Level151
            [JsonName(154)] public int Level152 { get; set; } //Level152
            [JsonName(155)] public int Level153 { get; set; } //Level153
            [JsonName(156)] public int Level154 { get; set; } //Level154
            [JsonName(157)] public int Level155 { get; set; } //Level155
            [JsonName(158)] public int Level156 { get; set; } //Level156
            [JsonName(159)] public int Level157 { get; set; } //Level157
            [JsonName(160)] public int Level158 { get; set; } //Level158
            [JsonName(161)] public int Level159 { get; set; } //Level159
            [JsonName(162)] public int Level160 { get; set; } //Level160
            [JsonName(163)] public int Level161 { get; set; } //Level161
            [JsonName(164)] public int Level162 { get; set; } //Level162
            [JsonName(165)] public int Level163 { get; set; } //Level163
            [JsonName(166)] public int Level164 { get; set; } //Level164
            [JsonName(167)] public int Level165 { get; set; } //Level165
            [JsonName(168)] public int Level166 { get; set; } //Level166
            [JsonName(169)] public int Level167 { get; set; } //Level167
            [JsonName(170)] public int Level168 { get; set; } //Level168
            [JsonName(171)] public int Level169 { get; set; } //Level169
            [JsonName(172)] public int Level170 { get; set; } //Level170
            [JsonName(173)] public int Level171 { get; set; } //Level171
            [JsonName(174)] public int Level172 { get; set; } //Level172
            [JsonName(175)] public int Level173 { get; set; } //Level173
            [JsonName(176)] public int Level174 { get; set; } //Level174
            [JsonName(177)] public int Level175 { get; set; } //Level175
            [JsonName(178)] public int Level176 { get; set; } //Level176
            [JsonName(179)] public int Level177 { get; set; } //Level177
            [JsonName(180)] public int Level178 { get; set; } //Level178
            [JsonName(181)] public int Level179 { get; set; } //Level179
            [JsonName(182)] public int Level180 { get; set; } //Level180
            [JsonName(183)] public int Level181 { get; set; } //Level181
            [JsonName(184)] public int Level182 { get; set; } //Level182
            [JsonName(185)] public int Level183 { get; set; } //Level183
            [JsonName(186)] public int Level184 { get; set; } //Level184
            [JsonName(187)] public int Level185 { get; set; } //Level185
            [JsonName(188)] public int Level186 { get; set; } //Level186
            [JsonName(189)] public int Level187 { get; set; } //Level187
            [JsonName(190)] public int Level188 { get; set; } //Level188
            [JsonName(191)] public int Level189 { get; set; } //Level189
            [JsonName(192)] public int Level190 { get; set; } //Level190
            [JsonName(193)] public int Level191 { get; set; } //Level191
            [JsonName(194)] public int Level192 { get; set; } //Level192
            [JsonName(195)] public int Level193 { get; set; } //Level193
            [JsonName(196)] public int Level194 { get; set; } //Level194
            [JsonName(197)] public int Level195 { get; set; } //Level195
            [JsonName(198)] public int Level196 { get; set; } //Level196
            [JsonName(199)] public int Level197 { get; set; } //Level197
            [JsonName(200)] public int Level198 { get; set; } //Level198
            [JsonName(201)] public int Level199 { get; set; } //Level199
            [JsonName(202)] public int Level200 { get; set; } //Level200
            [JsonName(203)] public int Level201 { get; set; } //Level201
            [JsonName(204)] public int Level202 { get; set; } //Level202
            [JsonName(205)] public int Level203 { get; set; } //Level203
            [JsonName(206)] public int Level204 { get; set; } //Level204
            [JsonName(207)] public int Level205 { get; set; } //Level205
            [JsonName(208)] public int Level206 { get; set; } //Level206
            [JsonName(209)] public int Level207 { get; set; } //Level207
            [JsonName(210)] public int Level208 { get; set; } //Level208
            [JsonName(211)] public int Level209 { get; set; } //Level209
            [JsonName(212)] public int Level210 { get; set; } //Level210
            [JsonName(213)] public int Level211 { get; set; } //Level211
            [JsonName(214)] public int Level212 { get; set; } //Level212
            [JsonName(215)] public int Level213 { get; set; } //Level213
            [JsonName(216)] public int Level214 { get; set; } //Level214
            [JsonName(217)] public int Level215 { get; set; } //Level215
            [JsonName(218)] public int Level216 { get; set; } //Level216
            [JsonName(219)] public int Level217 { get; set; } //Level217
            [JsonName(220)] public int Level218 { get; set; } //Level218
            [JsonName(221)] public int Level219 { get; set; } //Level219
            [JsonName(222)] public int Level220 { get; set; } //Level220
            [JsonName(223)] public int Level221 { get; set; } //Level221
            [JsonName(224)] public int Level222 { get; set; } //Level222
            [JsonName(225)] public int Level223 { get; set; } //Level223
            [JsonName(226)] public int Level224 { get; set; } //Level224
            [JsonName(227)] public int Level225 { get; set; } //Level225
            [JsonName(228)] public int Level226 { get; set; } //Level226
            [JsonName(229)] public int Level227 { get; set; } //Level227
            [JsonName(230)] public int Level228 { get; set; } //Level228
            [JsonName(231)] public int Level229 { get; set; } //Level229
            [JsonName(232)] public int Level230 { get; set; } //Level230
            [JsonName(233)] public int Level231 { get; set; } //Level231
            [JsonName(234)] public int Level232 { get; set; } //Level232
            [JsonName(235)] public int Level233 { get; set; } //Level233
            [JsonName(236)] public int Level234 { get; set; } //Level234
            [JsonName(237)] public int Level235 { get; set; } //Level235
            [JsonName(238)] public int Level236 { get; set; } //Level236
            [JsonName(239)] public int Level237 { get; set; } //Level237
            [JsonName(240)] public int Level238 { get; set; } //Level238
            [JsonName(241)] public int Level239 { get; set; } //Level239
            [JsonName(242)] public int Level240 { get; set; } //Level240
            [JsonName(243)] public int Level241 { get; set; } //Level241
            [JsonName(244)] public int Level242 { get; set; } //Level242
            [JsonName(245)] public int Level243 { get; set; } //Level243
            [JsonName(246)] public int Level244 { get; set; } //Level244
            [JsonName(247)] public int Level245 { get; set; } //Level245
            [JsonName(248)] public int Level246 { get; set; } //Level246
            [JsonName(249)] public int Level247 { get; set; } //Level247
            [JsonName(250)] public int Level248 { get; set; } //Level248
            [JsonName(251)] public int Level249 { get; set; } //Level249
            [JsonName(252)] public int Level250 { get; set; } //Level250
            [JsonName(253)] public int Level251 { get; set; } //Level251
            [JsonName(254)] public int Level252 { get; set; } //Level252
            [JsonName(255)] public int Level253 { get; set; } //Level253
            [JsonName(256)] public int Level254 { get; set; } //Level254
            [JsonName(257)] public int Level255 { get; set; } //Level255
            [JsonName(258)] public int Level256 { get; set; } //Level256
            [JsonName(259)] public int Level257 { get; set; } //Level257
            [JsonName(260)] public int Level258 { get; set; } //Level258
            [JsonName(261)] public int Level259 { get; set; } //Level259
            [JsonName(262)] public int Level260 { get; set; } //Level260
            [JsonName(263)] public int Level261 { get; set; } //Level261
            [JsonName(264)] public int Level262 { get; set; } //Level262
            [JsonName(265)] public int Level263 { get; set; } //Level263
            [JsonName(266)] public int Level264 { get; set; } //Level264
            [JsonName(267)] public int Level265 { get; set; } //Level265
            [JsonName(268)] public int Level266 { get; set; } //Level266
            [JsonName(269)] public int Level267 { get; set; } //Level267
            [JsonName(270)] public int Level268 { get; set; } //Level268
            [JsonName(271)] public int Level269 { get; set; } //Level269
            [JsonName(272)] public int Level270 { get; set; } //Level270
            [JsonName(273)] public int Level271 { get; set; } //Level271
            [JsonName(274)] public int Level272 { get; set; } //Level272
            [JsonName(275)] public int Level273 { get; set; } //Level273
            [JsonName(276)] public int Level274 { get; set; } //Level274
            [JsonName(277)] public int Level275 { get; set; } //Level275
            [JsonName(278)] public int Level276 { get; set; } //Level276
            [JsonName(279)] public int Level277 { get; set; } //Level277
            [JsonName(280)] public int Level278 { get; set; } //Level278
            [JsonName(281)] public int Level279 { get; set; } //Level279
            [JsonName(282)] public int Level280 { get; set; } //Level280
            [JsonName(283)] public int Level281 { get; set; } //Level281
            [JsonName(284)] public int Level282 { get; set; } //Level282
            [JsonName(285)] public int Level283 { get; set; } //Level283
            [JsonName(286)] public int Level284 { get; set; } //Level284
            [JsonName(287)] public int Level285 { get; set; } //Level285
            [JsonName(288)] public int Level286 { get; set; } //Level286
            [JsonName(289)] public int Level287 { get; set; } //Level287
            [JsonName(290)] public int Level288 { get; set; } //Level288
            [JsonName(291)] public int Level289 { get; set; } //Level289
            [JsonName(292)] public int Level290 { get; set; } //Level290
            [JsonName(293)] public int Level291 { get; set; } //Level291
            [JsonName(294)] public int Level292 { get; set; } //Level292
            [JsonName(295)] public int Level293 { get; set; } //Level293
            [JsonName(296)] public int Level294 { get; set; } //Level294
            [JsonName(297)] public int Level295 { get; set; } //Level295
            [JsonName(298)] public int Level296 { get; set; } //Level296
            [JsonName(299)] public int Level297 { get; set; } //Level297
            [JsonName(300)] public int Level298 { get; set; } //Level298
            [JsonName(301)] public int Level299 { get; set; } //Level299
            [JsonName(302)] public int Level300 { get; set; } //Level300
            [JsonName(303)] public int Level301 { get; set; } //Level301
            [JsonName(304)] public int Level302 { get; set; } //Level302
            [JsonName(305)] public int Level303 { get; set; } //Level303
            [JsonName(306)] public int Level304 { get; set; } //Level304
            [JsonName(307)] public int Level305 { get; set; } //Level305
            [JsonName(308)] public int Level306 { get; set; } //Level306
            [JsonName(309)] public int Level307 { get; set; } //Level307
            [JsonName(310)] public int Level308 { get; set; } //Level308
            [JsonName(311)] public int Level309 { get; set; } //Level309
            [JsonName(312)] public int Level310 { get; set; } //Level310
            [JsonName(313)] public int Level311 { get; set; } //Level311
            [JsonName(314)] public int Level312 { get; set; } //Level312
            [JsonName(315)] public int Level313 { get; set; } //Level313
            [JsonName(316)] public int Level314 { get; set; } //Level314
            [JsonName(317)] public int Level315 { get; set; } //Level315
            [JsonName(318)] public int Level316 { get; set; } //Level316
            [JsonName(319)] public int Level317 { get; set; } //Level317
            [JsonName(320)] public int Level318 { get; set; } //Level318
            [JsonName(321)] public int Level319 { get; set; } //Level319
            [JsonName(322)] public int Level320 { get; set; } //Level320
            [JsonName(323)] public int Level321 { get; set; } //Level321
            [JsonName(324)] public int Level322 { get; set; } //Level322
            [JsonName(325)] public int Level323 { get; set; } //Level323
            [JsonName(326)] public int Level324 { get; set; } //Level324
            [JsonName(327)] public int Level325 { get; set; } //Level325
            [JsonName(328)] public int Level326 { get; set; } //Level326
            [JsonName(329)] public int Level327 { get; set; } //Level327
            [JsonName(330)] public int Level328 { get; set; } //Level328
            [JsonName(331)] public int Level329 { get; set; } //Level329
            [JsonName(332)] public int Level330 { get; set; } //Level330
            [JsonName(333)] public int Level331 { get; set; } //Level331
            [JsonName(334)] public int Level332 { get; set; } //Level332
            [JsonName(335)] public int Level333 { get; set; } //Level333
            [JsonName(336)] public int Level334 { get; set; } //Level334
            [JsonName(337)] public int Level335 { get; set; } //Level335
            [JsonName(338)] public int Level336 { get; set; } //Level336
            [JsonName(339)] public int Level337 { get; set; } //Level337
            [JsonName(340)] public int Level338 { get; set; } //Level338
            [JsonName(341)] public int Level339 { get; set; } //Level339
            /// <summary>
            /// Highest level column declared. The getters do not enforce this limit themselves, and
            /// Value builds a key for any level it is given.
            /// </summary>
            [JsonName(342)] public int Level340 { get; set; } //Level340

            /// <summary>
            /// Reads a level's column by string key rather than through the LevelN properties. The
            /// key is "level_" followed by the number, so level 7 looks up "level_7". A null result
            /// becomes -1, and this is the sentinel all the LevelTable getters pass through.
            /// </summary>
            public int Value(int level)
            {
                var _value = this["level_" + level];
                // A non-null entry is cast straight to int. The stored value is expected to be
                // numeric.
                return _value == null ? -1 : (int)_value;
            }
        }
        /// <summary>
        /// Maps levels to unlock entries. Each entry carries talk lists whose message ids point
        /// into StringLevelUnlockTable.
        /// </summary>
        public class LevelUnlockTable : TableBase<LevelUnlockTable.Row>
        {
            /// <summary>
            /// Linear scan in Rows order. The first row whose Level matches wins, so for duplicate
            /// levels only the earliest id is returned. When no row matches, the result is 0, which
            /// callers must treat as "no unlock" and not as a real id.
            /// </summary>
            public int TryGetUnLockId(int level)
            {
                foreach (var row in Rows)
                {
                    if (row.Level == level)
                        return row.Id;
                }
                return 0;
            }
            
            public class Row : TableRowBase
            {
                /// <summary>
                /// Unlock entry id, the value that TryGetUnLockId hands back for a matching level.
                /// </summary>
                [JsonName(0)] public override int Id { get; set; }
                /// <summary>
                /// The level this entry unlocks at. TryGetUnLockId compares against it by exact
                /// equality.
                /// </summary>
                [JsonName(1)] public int Level { get; set; }
                [JsonName(2)] public int FileVersion { get; set; }
                /// <summary>
                /// Raw JSON holding the talk lists. Each item's value is a list of numeric message
                /// ids resolved in GetTalks.
                /// </summary>
                [JsonName(3)] public Json TalkList { get; set; }

                /// <summary>
                /// Turns TalkList into one string array per item, in TalkList order. Each array
                /// holds the messages for that item's ids in their original order. For example, an
                /// item with ids [5, 8] becomes [Msg of string row 5, Msg of string row 8]. An
                /// empty TalkList gives an empty list.
                /// </summary>
                public List<string[]> GetTalks()
                {
                    List<string[]> list = new List<string[]>();
                    foreach (var item in TalkList)
                    {
                        var content = item.Value;
                        // The array is sized from the item's element count, so every id in the
                        // item fills exactly one slot.
                        var l = new string[content.Count];
                        for (int i = 0; i < l.Length; i++)
                        {
                            // Each id is cast to int and looked up in the string table reached
                            // through PBSettingsV3.Level, which triggers that table's lazy fetch
                            // on first use. The message text comes from the Msg of the row found.
                            l[i] = PBSettingsV3.Level.StringLevelUnlock[(int)content[i]].Msg;
                        }
                        list.Add(l);
                    }

                    return list;
                }
            }
        }

        /// <summary>
        /// Id-to-text table that backs the message ids stored in unlock talk lists.
        /// </summary>
        public class StringLevelUnlockTable : TableBase<StringLevelUnlockTable.Row>
        {
            public class Row : TableRowBase
            {
                /// <summary>
                /// Message id, matching the numbers listed in LevelUnlockTable.Row.TalkList.
                /// </summary>
                [JsonName(0)] public override int Id { get; set; }
                /// <summary>
                /// Message text that GetTalks copies into its output arrays.
                /// </summary>
                [JsonName(1)] public string Msg { get; set; }
            }
        }
    }
}
