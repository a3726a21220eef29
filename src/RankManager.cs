/*
 * Loads the RK and Flag tables and indexes each by its mID, then hands out copies of the values.
 * Initlize must run first, which GameManager.Init does.
 */
using UnityEngine;
using LMGame;
using System.Collections.Generic;

public class RankManager : LMMonoSignleton<RankManager>
{
    private string mPath = "Export/";
    private Dictionary<int, RKItem> mRKDic = new Dictionary<int, RKItem>();
    private Dictionary<string, FlagItem> mFlagDic = new Dictionary<string,FlagItem>();

    public void Initlize()
    {
        GameRes.GetInstance().LoadData<RK, RKItem>(mPath + "RK",false);
        List<RKItem> RKList = GameRes.GetInstance().GetData<RKItem>();
        if (RKList != null)
        {
            for (int i = 0; i < RKList.Count; i++)
            {
                // A repeated mID keeps only the last row.
                mRKDic[RKList[i].mID] = RKList[i];
            }
        }

        GameRes.GetInstance().LoadData<Flag, FlagItem>(mPath + "Flag",false);
        List<FlagItem> FGList = GameRes.GetInstance().GetData<FlagItem>();
        if (FGList != null)
        {
            for (int i = 0; i < FGList.Count; i++)
            {
                mFlagDic[FGList[i].mID] = FGList[i];
            }
        }
    }

    public List<RKItem> GetRankList()
    {
        // Returns a new list, so callers can change it without touching the dictionary; the order
        // of Dictionary values is not guaranteed.
        return new List<RKItem>(mRKDic.Values);
    }

     public List<FlagItem> GetFlagList()
    {
        return new List<FlagItem>(mFlagDic.Values);
    }
}
