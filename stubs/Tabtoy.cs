// Stand-in for the runtime reader of the tabtoy table tool (tabtoy.DataReader), which no registry
// serves. A table file is the 4 bytes "TT01", then the fields in the order the table's generated
// Deserialize reads them: int32 little-endian; a string as its int32 UTF-8 byte length and bytes;
// a list as its int32 count and items.
using System.IO;
using System.Text;

namespace tabtoy
{
    public class DataReader
    {
        readonly BinaryReader m_Reader;

        public DataReader(Stream stream) { m_Reader = new BinaryReader(stream, Encoding.UTF8); }

        public bool ReadHeader() => m_Reader.BaseStream.Length >= 4 && Encoding.ASCII.GetString(m_Reader.ReadBytes(4)) == "TT01";

        public int ReadInt32() => m_Reader.ReadInt32();

        public string ReadString() => Encoding.UTF8.GetString(m_Reader.ReadBytes(m_Reader.ReadInt32()));
    }
}
