/*
 * Declares a data manager contract for saving, loading, clearing and setup from text and a
 * version, plus a Region enum whose Start equals JP.
 */
namespace DataBase
{
    public interface IManagerBase {
        string DatabaseName { get; }

        int MasterVersion { get; }

        void Save();

        bool Load();

        void Clear();

        void LocalSetup();

        bool Setup(string text, int version);

        void DumpLog();

        void DeleteFile();
    }

    public enum Region
    {
        Start = JP,
        JP = 1,
        Kind
    }
}
