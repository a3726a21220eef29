/*
 * Static Init builds a fresh Actor and loads the rank tables; GetActor then hands out that Actor
 * through the shared instance.
 */
using LMGame;
using UnityEngine;

public class GameManager : LMMonoSignleton<GameManager>
{
    //玩家管理器
    private Actor mActor;
    //当前选择的关
    public static int mLevelFlag = 0;

    public static void Init()
    {
  
        GameManager.GetInstance().Initlize();
        RankManager.GetInstance().Initlize();

    }

    /// <summary>
    /// Returns null until Init has run.
    /// </summary>
    public static Actor GetActor()
    {
        return GameManager.GetInstance().GetMasterActor();
    }

    void Initlize()
    {
        mActor = new Actor();

    }
    
    Actor GetMasterActor()
    {
        return mActor;
    }

}
