/*
 * Declares the delegate shapes for scan progress, completed files, directory and file failures,
 * and per-directory or per-file processing, plus interfaces that transform file or directory names
 * and test names against a filter.
 */
namespace ICSharpCode.SharpZipLib.Core
{
    public delegate void ProgressHandler(object sender, ProgressEventArgs e);
    public delegate void CompletedFileHandler(object sender, ScanEventArgs e);
    public delegate void DirectoryFailureHandler(object sender, ScanFailureEventArgs e);
    public delegate void FileFailureHandler(object sender, ScanFailureEventArgs e);
    public delegate void ProcessDirectoryHandler(object sender, DirectoryEventArgs e);
    public delegate void ProcessFileHandler(object sender, ScanEventArgs e);
    public interface INameTransform
    {
        string TransformFile(string name);
        string TransformDirectory(string name);
    }
    public interface IScanFilter
    {
        bool IsMatch(string name);
    }
}
