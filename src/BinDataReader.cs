/*
 * Loads tabtoy binary config tables from resources and caches the XunBao table. GetDataReader
 * wraps the config bytes in a reader and checks the header. Both getters deserialize into one
 * shared cached object on their first call.
 */
using System.Collections.Generic;

using System.IO;

using tabtoy;

using UnityEngine;

using DataBase;



public class BinDataReader : Singleton<BinDataReader>
{
    /// <summary>
    /// Null until either getter is first called; after that both getters serve this same
    /// deserialized table.
    /// </summary>
    private  DataBase.DataConfig_XunBaoConfig _XunBaoConfig;

    protected override void Init()
    {
    }

    protected override void UnInit()
    {
    }

    tabtoy.DataReader GetDataReader(string dataConfigName)
    {
        MemoryStream ms = new MemoryStream(ResManager.Instance.LoadDataConfig("TabtoyDataBaseBin/" + dataConfigName));
        ms.Position = 0;

        DataReader dr = new DataReader(ms);
        if (false == dr.ReadHeader())
        {
            Debug.LogWarning("#BinDataReader#Combine file corrupted!");
            return null;
        }
        return dr;
    }



    public DataBase.XunBaoConfigDefine GetXunBaoConfigData(int id)
    {
        if (_XunBaoConfig == null)
        {
            _XunBaoConfig = new DataConfig_XunBaoConfig();
            DataConfig_XunBaoConfig.Deserialize(_XunBaoConfig, GetDataReader("DataConfig_XunBaoConfig"));
        }
        // id is a list position, not a key field, so an out-of-range id throws.
        return _XunBaoConfig.XunBaoConfig[id];
    }


    public List<DataBase.XunBaoConfigDefine> GetXunBaoConfigList()
    {

        if (_XunBaoConfig == null)

        {

            _XunBaoConfig = new DataConfig_XunBaoConfig();

            DataConfig_XunBaoConfig.Deserialize(_XunBaoConfig, GetDataReader("DataConfig_XunBaoConfig"));

        }

        return _XunBaoConfig.XunBaoConfig;

    }



}
