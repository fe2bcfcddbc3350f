/*
 * Reads the treasure-hunt table from a tabtoy reader: a row count, then for each row a string, an
 * int and two int lists. Each list carries its own count before its values. The reads must follow
 * the binary's field order, since one read out of step shifts every value after it.
 */
using System.Collections.Generic;

namespace DataBase
{
    /// <summary>
    /// One cell of the treasure-hunt board: the tip shown, the award type and its values.
    /// </summary>
    public class XunBaoConfigDefine
    {
        public string Info = string.Empty;
        public int Type = 0;
        public List<int> Value = new List<int>();
        public List<int> ValueFu = new List<int>();

        public static void Deserialize(XunBaoConfigDefine ins, tabtoy.DataReader reader)
        {
            ins.Info = reader.ReadString();
            ins.Type = reader.ReadInt32();
            DataConfig_XunBaoConfig.ReadList(ins.Value, reader);
            DataConfig_XunBaoConfig.ReadList(ins.ValueFu, reader);
        }
    }

    /// <summary>
    /// The XunBaoConfig table, read from TabtoyDataBaseBin/DataConfig_XunBaoConfig.bytes.
    /// </summary>
    public class DataConfig_XunBaoConfig
    {
        public List<XunBaoConfigDefine> XunBaoConfig = new List<XunBaoConfigDefine>();

        public static void Deserialize(DataConfig_XunBaoConfig ins, tabtoy.DataReader reader)
        {
            int count = reader.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                XunBaoConfigDefine define = new XunBaoConfigDefine();
                XunBaoConfigDefine.Deserialize(define, reader);
                ins.XunBaoConfig.Add(define);
            }
        }

        /// <summary>
        /// Values are appended without clearing the list. A count of 0 leaves the list as it was.
        /// </summary>
        internal static void ReadList(List<int> list, tabtoy.DataReader reader)
        {
            int count = reader.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                list.Add(reader.ReadInt32());
            }
        }
    }
}
