using UnityEngine;

public class GlobalDefine
{
    //min speed
    public const int DefaultRunSpeed = 25;

    //additional speed
    public const int DefaultAddSpeed = 5;

    //bolcks width
    public const float PlatformWidth = 7.5f;

    //player max level
    public const int PlayerMaxLevel = 5;

    //player max life
    public const int PlayerMaxLife = 6;

    //slow speed
    public const int SlowRunSpeed = -20;

    //how many block to spawn per time
    public const int PlatformSpawnCount = 1;

    //ui depth length
    public const int UILayerDepth = 100;

    //diamond cost to buy Package
    public const int ItemPackageDiamond = 50;

    //diamond cost to buy novice Package
    public const int NovicePackageDiamond = 50;

    //stage max
    public const int StageMaxCount = 30;

    //pet max level
    public const int PetMaxLevel = 100;

    //buff id
    public const int SprintBuffEffect = 9;
    public const int MultiplyBuffEffect = 0;
    public const int MagnetBuffEffect = 1;

    //exBuff id
    public const int InvincibleBuffEffect = 10;

    //golbalBuff id
    public const int TrampolineBuffEffect = 1;

    //sprint add speed
    public const int SprintAddSpeed = 30;

    //tips show distance
    public const int TipsDistance = 1000;

    //enter king beast Level
    public const int EndlessSpawnBossLevel = 27;

    //relive need diamond
    public const int ReliveNeedDiamond = 20;

    //spawn runner 
    public const int DefaultPlayer = 1;

    // default pet
    public const int DefaultRunner = 1;

    // unique tag
    public const string Tag_RunnerController = "RunnerController";
    public const string Tag_PlaneController = "PlaneController";
    public const string Tag_BuffList = "BuffList";
    public const string Tag_GameCamera = "GameCamera";
    public const string Tag_RunnerAbsorbCollider = "RunnerAbsorbCollider";
    public const string Tag_RunnerCoreCollider = "RunnerCoreCollider";
    public const string Tag_RunnerFiringCollider = "RunnerFiringCollider";
    public const string Tag_PlayerDeadPos = "PlayerDeadPos";

    //powerup radio
    public const int PowerupMinRadio = 30;
}
