// Hidden values: the program reads its own strings from this table by number. The table's values
// are hidden and not decoded, so every read returns "".
// Its callers (UTIL/TLog, UTIL/THerlperLogger, CorpusCDA/Model/TAttachmentDTO) import
// GarnoVio.CorpusCDA.Model for it.
namespace GarnoVio.CorpusCDA.Model
{
    public static class EncodedStrings
    {
        public static string Get(int nId)
        {
            return "";
        }
    }
}
