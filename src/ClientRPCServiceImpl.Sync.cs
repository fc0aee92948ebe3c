/*
 * Receives data from a sync sender. The handshake checks the sender's version and creates a folder
 * for the pipe under the sync_dir setting, then keeps that folder's path in _pipeDir. sendFile
 * appends pieces of a file inside that folder. sendPipeData and pipeTransfer decode a
 * binary-protocol tablet and store its points. sendFile and sendPipeData refuse with NOT_EXIST
 * until a handshake has set _pipeDir, while pipeTransfer does not check it.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Thrift;
using Thrift.Protocol;
using Thrift.Transport.Client;

// Sync receiver: a pipe shakes hands, then sends files and tablets.
public partial class ClientRPCServiceImpl
{
  /// <summary>
  /// Null until a handshake succeeds; each later handshake replaces it.
  /// </summary>
  private string _pipeDir;

  /// <summary>
  /// Used as a gate: it either returns the folder or throws a NOT_EXIST failure.
  /// </summary>
  private string PipeDir() => _pipeDir ?? throw Fail(TSStatusCode.NOT_EXIST, "no sync handshake");

  // The full path of name inside dir; a name that leads out of dir is refused.
  private static string Inside(string dir, string name)
  {
    // The trailing separator makes the prefix test compare whole folder names. Example: root
    // "/tmp/sync/" with name "../x" gives "/tmp/x", which does not start with the root and is
    // refused.
    var root = Path.TrimEndingDirectorySeparator(Path.GetFullPath(dir)) + Path.DirectorySeparatorChar;
    var path = Path.GetFullPath(Path.Combine(root, name));
    if (!path.StartsWith(root, StringComparison.Ordinal))
    {
      throw Fail(TSStatusCode.ILLEGAL_PARAMETER, name + " leads out of its folder");
    }
    return path;
  }

  // A TSInsertTabletReq in the binary protocol, stored as insertTablet stores it.
  private void InsertPipeTablet(byte[] buff)
  {
    var req = new TSInsertTabletReq();
    try
    {
      // The body runs in a plain lambda, so the async read is waited on here.
      req.ReadAsync(new TBinaryProtocol(new TMemoryBufferTransport(buff, new TConfiguration())), CancellationToken.None).GetAwaiter().GetResult();
    }
    catch (TException ex)
    {
      // Thrift decoding errors reach the caller as ILLEGAL_PARAMETER; two stray bytes are refused
      // this way.
      throw Fail(TSStatusCode.ILLEGAL_PARAMETER, "not a tablet: " + ex.Message);
    }
    Store(TabletPoints(req));
  }

  public Task<TSStatus> handshakeAsync(TSyncIdentityInfo info, CancellationToken cancellationToken = default) =>
    Run(null, _ =>
    {
      // Exact string match, so a sender reporting "0.0" is refused.
      if (info.Version != Version)
      {
        throw Fail(TSStatusCode.ILLEGAL_PARAMETER, "version " + info.Version + " is not " + Version);
      }
      // The folder is named pipe name, dash, create time: "pipe" and 42 give "pipe-42". A name
      // such as "../pipe" is refused by Inside.
      _pipeDir = Directory.CreateDirectory(Inside(_settings["sync_dir"], info.PipeName + "-" + info.CreateTime)).FullName;
    });

  public Task<TSStatus> sendFileAsync(TSyncTransportMetaInfo metaInfo, byte[] buff, CancellationToken cancellationToken = default) =>
    Run(null, _ =>
    {
      var file = Inside(PipeDir(), metaInfo.FileName);
      // A missing file counts as length 0, so the first piece must start at 0. After 3 bytes,
      // start index 2 is refused and 3 is accepted.
      var length = File.Exists(file) ? new FileInfo(file).Length : 0;
      if (metaInfo.StartIndex != length)
      {
        throw Fail(TSStatusCode.ILLEGAL_PARAMETER, "start index " + metaInfo.StartIndex + " is not the file's length " + length);
      }
      // Append creates the file when it is missing and writes after the current end.
      using var stream = new FileStream(file, FileMode.Append);
      stream.Write(buff);
    });

  public Task<TSStatus> sendPipeDataAsync(byte[] buff, CancellationToken cancellationToken = default) =>
    Run(null, _ =>
    {
      // Called only for its throw when no handshake has happened.
      PipeDir();
      InsertPipeTablet(buff);
    });

  public Task<TPipeTransferResp> pipeTransferAsync(TPipeTransferReq req, CancellationToken cancellationToken = default) =>
    Answer(null, _ =>
    {
      // Only version 1 with type 1 is accepted; the body is then read as a tablet.
      if (req.Version != 1 || req.Type != 1)
      {
        throw Fail(TSStatusCode.ILLEGAL_PARAMETER, "unknown pipe transfer version " + req.Version + " or type " + req.Type);
      }
      InsertPipeTablet(req.Body);
      return new TPipeTransferResp(Ok());
    }, status => new TPipeTransferResp(status));
}
