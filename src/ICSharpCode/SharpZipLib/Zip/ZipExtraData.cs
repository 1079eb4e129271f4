/*
 * Declares the callback that reports a test status together with a message.
 */
namespace ICSharpCode.SharpZipLib.Zip
{
    public delegate void ZipTestResultHandler(TestStatus status, string message);
}
