/*
 * Static game settings. The Key_ strings name PlayerPrefs entries, Init loads the background music
 * switch and both volumes through CommonManager, and ReSet restores the five key-binding
 * characters. Until Init runs the volumes hold 1f; after Init, a missing saved volume gives 0.3f
 * instead. The remaining flags and the quality level keep their initial values, because Init does
 * not read them.
 */
using UnityEngine;

//游戏设置信息
public class GameSet
{
    public static readonly string Key_BGMusic = "key_bgmusic";
    public static readonly string Key_GameMusic = "key_gamemusic";
    public static readonly string Key_BGMusicVolume = "key_bgmusicvolume";
    public static readonly string Key_GameMusicVolume = "key_gamemusicvolume";
    public static readonly string Key_BGMusicOff = "key_bgmusicoff";
    public static readonly string Key_GameMusicOff = "key_gamemusicoff";

    public static bool IsBGMusicOff = false;//默认是开音乐的
    public static bool IsGameMusicOff = false;

    public static int BGMusic = 1;
    public static float GameMusicVolume = 1f;
    public static float BGMusicVolume = 1f;
    public static bool IsOpenEffect = true;
    public static int QualityLevel = 2;

    //开始新游戏是否打开游戏帮助
    public static readonly string Key_IsOpenHelpOnStart = "key_isopenhelponfishgamestarts ";
    public static bool IsOpenHelpOnStart = false;

    public static readonly string Key_GameConfirm = "key_GameConfirm";
    public static readonly string Key_BetAdd = "key_betadd";
    public static readonly string Key_BetSubtract = "key_betsubtract";
    public static readonly string Key_BetNumAdd = "key_betnumadd";
    public static readonly string Key_BetNumSubtract = "key_betnumsubtract";

    /// <summary>
    /// These five defaults are the same characters ReSet writes back, so the two lists have to
    /// change together.
    /// </summary>
    public static char GameConfirmValue = '\r';
    public static char BetAddValue = 'đ';
    public static char BetSubtractValue = 'Ē';
    public static char BetNumAddValue = 'ē';
    public static char BetNumSubtractValue = 'Ĕ';
    /// <summary>
    /// Call this before reading BGMusic or the volumes. Only these three values are loaded, with 1
    /// as the switch default and 0.3f as the volume default.
    /// </summary>
    public static void Init()
    {
        //背景音乐开关
        BGMusic = CommonManager.GetIntPlayerPrefs(Key_BGMusic, 1);

        //游戏内背景音乐大小
        BGMusicVolume = CommonManager.GetFloatPlayerPrefs(Key_BGMusicVolume, 0.3f);

        //游戏内音效大小
        GameMusicVolume = CommonManager.GetFloatPlayerPrefs(Key_GameMusicVolume, 0.3f);
    }

    public static void ReSet()
    {
        GameConfirmValue = '\r';
        BetAddValue = 'đ';
        BetSubtractValue = 'Ē';
        BetNumAddValue = 'ē';
        BetNumSubtractValue = 'Ĕ';
    }
}
