/*
 * Collects shared game constants: arrow unlock thresholds, mission type codes, player model and
 * material name tables, and a parameterless event delegate.
 */
using UnityEngine;


public class GameDefine
{
    /// <summary>
    /// Ball ID each arrow needs, indexed by arrow. PlayerPrefsManager.IsHaveNewArrow compares these
    /// with the highest owned ball ID and uses the same index as the bit in the arrow mask, so a
    /// highest ball ID of 6 unlocks arrows 0, 1 and 2.
    /// </summary>
    public static int[] ArrowUnlocks = new int[]
    {
        0, 3, 5, 8, 12, 17
    };
    /// <summary>
    /// Mission type codes have fixed values so they can be stored as integers. COUNT follows the
    /// last entry and equals 34, the number of codes including INVALID.
    /// </summary>
    public enum MISSIONTYPE
    {
        INVALID = 0,                // 无效
        OFFLINE_TIMES = 1,          // 离线次数
        CLICK_BOUNCE_TIMES = 2,     // 击飞次数
        UPGRADE_BOUNCINES_TIMES = 3,// 升级弹性次数
        UPGRADE_SPEED_TIMES = 4,    // 升级速度次数
        UPGRADE_STRENGTH_TIMES = 5, // 升级力量次数
        LEVEL_UP_TIMES = 6,         // 测试升级
        FLY_DISTANCE = 7,           // 飞行距离
        PERFECT_TIMES = 8,          // 完美击飞次数
        HIT_TRAMP = 9,              // 击中跳床
        COLLECT_COINS = 10,         // 收集金币
        HIT_BALL = 11,              // 碰撞球员
        CROSS_GOALPOSTS = 12,       // 穿过球门
        DESTROY_CAR = 13,           // 毁坏车辆
        HIT_HOUSE = 14,             // 撞击房屋
        HIT_ICE = 15,               // 撞击冰地
        HIT_DESERT = 16,            // 撞击沙漠
        HIT_GRASS = 17,             // 撞击草地
        HIT_FLOWERBED = 18,         // 撞击花圃
        HIT_TELEPHONE = 19,         // 撞击电话亭
        HIT_STREETLIGHT = 20,       // 撞击路灯
        HIT_PLANE = 21,             // 撞击飞机
        HIT_TREE = 22,              // 撞击树
        HIT_WATERTANK = 23,         // 撞击水头
        HIT_CONTAINER   = 24,       // 撞击集装箱
        HIT_WHEEL = 25,             // 撞击车轮
        HIT_chimney = 26,           // 撞击烟囱
        HIT_RADAR = 27,             // 撞击雷达
		HIT_parking = 28,           // 撞击停车棚
		HIT_ICEBLOCK = 29,			// 撞击冰块
		HIT_REMAIN = 30,			// 击中残骸
        ONCE_HIT_TRAMP = 31,		// 一次击中不同跳床次数
        COMPLETE_TUTORIAL = 32,     // 完成新手教程
        UNLOCK_CHARACTER = 33,      // 解锁模型
        COUNT,
    }

    /// <summary>
    /// This array and PlayerMaterialName each hold eight names.
    /// </summary>
    public static string[] PlayerModelName = new string[] { "footBallplayer_01", "footballplayer_nv02", "footBallplayer_jiXiangwu03", "footBallplayer_renzhe", "BlackMenFootbal_Mesh", "footBallplayer_xiaochou", "footBallplayer_nv03_Mesh", "footBallplayer_jiXiangwu02" };

    public static string[] PlayerMaterialName = new string[] { "footBallplayer_01", "footBallplayer_02", "footBallplayer_03", "footBallplayer_04", "footBallplayer_05", "footBallplayer_06", "footBallplayer_07", "footBallplayer_08" };
    

    public delegate void OnDelegateEvent();
		
}
