/*
 * A scene test that filters a small hard-coded PlayerTest list by camp and Sep with LINQ and logs
 * the names that pass. It shows two equivalent predicates, one taking the whole object and one
 * taking its fields. Both keep a player only if its Camp is in campList and its Sep is in sepList,
 * and Star plays no part.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic; 

    public class TestClassify : MonoBehaviour
    {
        // Use this for initialization
        void Start()
        {
            string[] strings = { "Hello", "wonderful", "LINQ", "beautiful", "World" };


            //做多个条件筛选

            List<PlayerTest> playerTestList = new List<PlayerTest>() {
                                        new PlayerTest("AA", 1, 1, 1),
                                        new PlayerTest("BB", 2, 2, 2),
                                        new PlayerTest("CC", 3, 2, 2),
                                        new PlayerTest("DD", 1, 1, 3),
                                        new PlayerTest("EE", 1, 1, 1),
                                        };

            // With both lists holding 1 and 3, AA (camp 1, Sep 1), DD (camp 1, Sep 3) and EE pass,
            // while BB fails on camp 2 and CC fails on Sep 2.
            List<int> campList = new List<int>() { 1, 3 };
            List<int> sepList = new List<int>() { 1, 3 };
 

            //方式1
            
            var c = playerTestList.Where(player => check(player,campList,sepList));

            //方式2
            var d = playerTestList.Where(PlayerTest => FilterCampAndSep(PlayerTest.Camp, PlayerTest.Sep, campList,sepList));


            // Enumerating d runs the filter and logs AA, DD and EE in list order.
            foreach (PlayerTest playerTest in d)
            { 
                DebugEx.Log(playerTest.Name.ToString());
            }
        }



        /// <summary>
        /// Returns true only when both values are found; an empty list can never match, so it gives
        /// false.
        /// </summary>
        private bool FilterCampAndSep(int campid, int sepid,List<int> campList,List<int> sepList)
        {
            bool campBool = false;
            bool sepBool = false;
            foreach (int i in campList)
            {
                if (campid==i)
                {
                    campBool = true;
                }

            }
            foreach (int i in sepList)
            {
                if (sepid == i)
                {
                    sepBool = true;
                }
            }
            if (campBool)
            {
                if (sepBool)
                {
                    return true;
                }
            }
            return false;
        }

        // Update is called once per frame
        void Update()
        {
            
        }

        /// <summary>
        /// Same test as FilterCampAndSep, but reads Camp and Sep from the player.
        /// </summary>
        private bool check(PlayerTest player, List<int> campList, List<int> sepList)
        {
            bool campBool = false;
            bool sepBool = false;
            foreach (int i in campList)
            {
                if (player.Camp == i)
                {
                    campBool = true;
                }

            }
            foreach (int i in sepList)
            {
                if (player.Sep == i)
                {
                    sepBool = true;
                }
            }
            if (campBool)
            {
                if (sepBool)
                {
                    return true;
                }
            }
            return false;
        }
    }

    public class PlayerTest
    {
        /// <summary>
        /// The third argument is Star, not Sep; Sep comes last.
        /// </summary>
        public PlayerTest(string name, int camp, int star, int sep)
        {
            Camp = camp;
            Star = star;
            Sep = sep;
            Name = name;
        }

        public int Camp { get; set; }
        public int Star { get; set; }
        public int Sep { get; set; }
        public string Name { get; set; }
    }
