/*
 * Parses the loading screen payload from the server into hero entries, tip strings, and the update
 * and maintenance messages, and keeps the raw Json for SubmitVersion. SetData must run before
 * GetRandIndex. GetRandIndex picks a random hero or tip index and can store the hero pick as
 * DefaultPlayerIndex. Clear leaves all of this in place.
 */
using Common.Players;
using Engine;
using Engine.Utility;
using System.Collections.Generic;

namespace Common.GameDatas
{
    public class LoadingData : IGameDatas
    {
        private Json _data;
        public static string TAB_PLAYER = "player";
        public static string TAB_TIPS = "tips"; 
        public static string TAB_MAINTAIN = "maintain";
        public static string TAB_UPDATE = "update"; 
        public static string TAB_SUBMIT = "submit"; 

        public List<LoadingHero> Heros;
        public List<string> Tips;

        public string UpdateClientMsg;
        public string MaintainMsg;

        public int DefaultPlayerIndex { get; private set; }
       
        /// <summary>
        /// Reads the stored Json, so it needs SetData to have run.
        /// </summary>
        public Json SubmitVersion { get { return _data[TAB_SUBMIT]; } }

        #region Public

        /// <summary>
        /// Clears this data
        /// </summary>
        public void Clear()
        {
            
        }

        /// <summary>
        /// set data from server
        /// </summary>
        /// <param name="data"></param>
        public void SetData(Json data)
        {
            _data = data;
            // The player, tips and submit sections are marked as arrays before they are iterated
            // or read.
            _data[TAB_PLAYER].IsArray = true;
            _data[TAB_TIPS].IsArray = true;
            _data[TAB_SUBMIT].IsArray = true;
            
                                   
            Heros = new List<LoadingHero>();
            Tips = new List<string>();
            
            foreach(var item in _data[TAB_PLAYER])
            {
                // Each player entry is positional: attribute, picture index, version, then name.
                var value = item.Value;
                var herodata = new LoadingHero();
                herodata.Attribute = (PlayerAttribute) value[0].IntValue;
                herodata.PicIndex = (string) value[1];
                herodata.Version = (int) value[2];
                herodata.Name = (string)value[3];
                Heros.Add(herodata);
            }

            foreach(var item in _data[TAB_TIPS])
            {
                Tips.Add((string)item.Value);                  
            }
            
            // The update and maintenance sections are turned into text through Value.ToString().
            UpdateClientMsg = _data[TAB_UPDATE].Value.ToString();
            MaintainMsg = _data[TAB_MAINTAIN].Value.ToString();
        }
        
        
        /// <summary>
        /// get random index
        /// </summary>
        public int GetRandIndex(string tabType = "" , bool setDefault =false)
        {
            var count = 0;
            int randIndex = 0;

            // Returns -1 until SetData has built both lists.
            if(Heros == null || Tips == null)
            {
                return -1;
            }

            // Only the player and tips tabs draw a number. With the default empty tabType, or any
            // other tab, 0 is returned.
            if(tabType == TAB_PLAYER)
            {
                count = Heros.Count;
                randIndex = RandomEx.GetInt(0,count);
                // Only a player pick with setDefault true updates DefaultPlayerIndex.
                if(setDefault)
                    DefaultPlayerIndex = randIndex;

            }else if(tabType == TAB_TIPS)
            {
                count = Tips.Count;
                randIndex = RandomEx.GetInt(0,count);
            }

            return randIndex;
        }

        #endregion  
      
        #region Private       
        #endregion      
             
        #region Nest Class

        /// <summary>
        /// SetData does not set IsLoaded, so it starts false.
        /// </summary>
        public class LoadingHero
        {
            public string Name = string.Empty;
            public PlayerAttribute Attribute;
            public string PicIndex = string.Empty;
            public int Version;
            public bool IsLoaded;
        }

        #endregion
    }

}
