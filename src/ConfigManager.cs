/*
 * Keeps a singleton list of Config objects, and SaveConfig only appends to it, duplicates
 * included.
 */
using UnityEngine;
using System.Collections.Generic;

public class ConfigManager : LMMonoSignleton<ConfigManager>
{
    public List<Config>         mConfigList     = new List<Config>();

    public ConfigManager()
    { 

    }

    public void SaveConfig(Config config)
    {
        mConfigList.Add(config);
    }

}
