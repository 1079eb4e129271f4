/*
 * Declares ZIP option enums for compression method, test stage, test strategy, Zip64 use and
 * update mode, plus storage and data-source interfaces that hand out streams.
 */
using System.IO;
using System.Security.Cryptography;
using ICSharpCode.SharpZipLib.Checksums;
using ICSharpCode.SharpZipLib.Core;

namespace ICSharpCode.SharpZipLib.Zip
{
    /// <summary>
    /// Values are explicit numeric method codes rather than sequential indexes, so Stored is 0 and
    /// Deflated is 8.
    /// </summary>
    public enum CompressionMethod
    {
        Stored = 0,
        Deflated = 8,
        Deflate64 = 9,
        BZip2 = 11,
        WinZipAES = 99,
    }
    public enum TestOperation
    {
        Initialising,
        EntryHeader,
        EntryData,
        EntryComplete,
        MiscellaneousTests,
        Complete,
    }
    public enum TestStrategy
    {
        FindFirstError,
        FindAllErrors,
    }
    public enum UseZip64
    {
        Off,
        On,
        Dynamic,
    }
    public enum FileUpdateMode
    {
        Safe,
        Direct,
    }
    /// <summary>
    /// Storage supplies streams for a temporary output, its final form, temporary copies and direct
    /// updates, and UpdateMode reports whether Safe or Direct updating applies.
    /// </summary>
    public interface IArchiveStorage
    {
        FileUpdateMode UpdateMode { get; }
        Stream GetTemporaryOutput();
        Stream ConvertTemporaryToFinal();
        Stream MakeTemporaryCopy(Stream stream);
        Stream OpenForDirectUpdate(Stream stream);
        void Dispose();
    }
    public interface IDynamicDataSource
    {
        Stream GetSource(ZipEntry entry, string name);
    }
    public interface IStaticDataSource
    {
        Stream GetSource();
    }
}
