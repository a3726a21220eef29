/*
 * Stores deserialized game tables keyed by row type. LoadData reads a protobuf TextAsset from
 * Resources, takes its mSzDataList property and stores it under typeof(U), and GetData<T> returns
 * that entry as a List<T>. Init also initialises the localisation and sound singletons.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Reflection;
using System.IO;
using ProtoBuf;

public class GameRes : LMMonoSignleton<GameRes>
{
    private Dictionary<Type, System.Object> mGameResDataBase = new Dictionary<Type, System.Object>();

    public GameRes()
    { }

    public static void Init() {
        GameRes.GetInstance().Initlize();
    }

    private void Initlize()
    {
        LMMonoSignleton<LocManager>.GetInstance().Initlize();
        LMMonoSignleton<SoundManager>.GetInstance().Initlize();
    }

    /// <summary>
    /// 读取里边的数据
    /// </summary>
    public void LoadData<T, U>(string strTableName, bool mergeSameKey = false)
    {
        TextAsset asset = Resources.Load(strTableName) as TextAsset;
        if (asset != null)
        {
            byte[] buffer = asset.bytes;
            MemoryStream rootStream = new MemoryStream(buffer);
            T table = ProtoBuf.Serializer.Deserialize<T>(rootStream);
            // T must expose a public mSzDataList property, or info is null and GetValue throws.
            PropertyInfo info = typeof(T).GetProperty("mSzDataList");
            object szDataList = info.GetValue(table, new object[] { });

            //判断合并key
            if (mGameResDataBase.ContainsKey(typeof(U)) && mergeSameKey)
            {
                List<U> dataList = null;
                System.Object gameDataBase = null;
                 List<U> getList = szDataList as List<U>;
                if (mGameResDataBase.TryGetValue(typeof(U), out gameDataBase))
                {
                    dataList = gameDataBase as List<U>;
                    if (dataList != null)
                    {
                        dataList.AddRange(getList);
                    }
                }
            }
            else 
            {
                mGameResDataBase[typeof(U)] = szDataList;
            }
        }
        else
        {
            Debug.LogWarning("LoadData " + strTableName + " Error !!!  Please Check FileName!!!");
        }

    }

    public List<T> GetData<T>()
    {
        // Returns null both when nothing was loaded for T and when the stored object is not a
        // List<T>.
        if (mGameResDataBase.ContainsKey(typeof(T)))
        {
            return mGameResDataBase[typeof(T)] as List<T>;
        }
        return null;
    }
}
