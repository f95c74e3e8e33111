/*
 * Holds static game settings as plain fields rather than constants, so any code may reassign them.
 */
using UnityEngine;


 public class GameDefine
{
    public static bool IsBattlePass;
    public static int MAX_G_LEVEL = 9;
    public static int TEAM_NUMBER = 5;
    public static int BATTLE_TEAM_NUMBER = 6;
}
