/*
 * Tests the sync receiver over the client. A file sent in pieces must arrive whole in
 * SyncDir/pipe-42. Tablets sent by sendPipeData and pipeTransfer must be readable by a raw query.
 * Calls are refused before a handshake, for a wrong version, for names that leave their folder,
 * for an unknown transfer type and for a body that cannot be decoded.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Thrift;
using Thrift.Protocol;
using Thrift.Transport.Client;
using Xunit;

public class SyncTests
{
  /// <summary>
  /// Create time 42 makes the pipe folder "pipe-42"; the version matches the server's own.
  /// </summary>
  private static TSyncIdentityInfo Identity() => new TSyncIdentityInfo("pipe", 42, typeof(Program).Assembly.GetName().Version.ToString());

  // A tablet of root.sg.d.int64 in the binary protocol.
  private static async Task<byte[]> Tablet(long time, long value)
  {
    // Serialized with the binary protocol, which the server decodes the tablet with.
    var transport = new TMemoryBufferTransport(new TConfiguration());
    await new TSInsertTabletReq(0, "root.sg.d", new List<string> { "int64" }, TestServer.Bytes(TSDataType.INT64, value),
      TestServer.Bytes(TSDataType.INT64, time), new List<TSDataType> { TSDataType.INT64 }, 1).WriteAsync(new TBinaryProtocol(transport), default);
    return transport.GetBuffer();
  }

  [Fact]
  public async Task FileArrivesWholeInPieces()
  {
    using var server = new TestServer();
    var client = server.Client;
    TestServer.Ok(await client.handshake(Identity()));
    TestServer.Ok(await client.sendFile(new TSyncTransportMetaInfo("f.tsfile", 0), new byte[] { 1, 2, 3 }));
    // After 3 bytes, start index 2 is refused, and the message names the actual length 3.
    var wrong = await client.sendFile(new TSyncTransportMetaInfo("f.tsfile", 2), new byte[] { 9 });
    TestServer.Refused(TSStatusCode.ILLEGAL_PARAMETER, wrong);
    Assert.Contains("3", wrong.Message);
    TestServer.Ok(await client.sendFile(new TSyncTransportMetaInfo("f.tsfile", 3), new byte[] { 4, 5 }));
    Assert.Equal(new byte[] { 1, 2, 3, 4, 5 }, File.ReadAllBytes(Path.Combine(server.SyncDir, "pipe-42", "f.tsfile")));
  }

  [Fact]
  public async Task TabletsArriveByPipeDataAndPipeTransfer()
  {
    using var server = new TestServer();
    var client = server.Client;
    await server.CreateSeriesOfEveryType();
    TestServer.Ok(await client.handshake(Identity()));
    TestServer.Ok(await client.sendPipeData(await Tablet(1, 100)));
    // Version 1 with type 1 is the only accepted transfer form.
    TestServer.Ok((await client.pipeTransfer(new TPipeTransferReq(1, 1, await Tablet(2, 200)))).Status);
    var resp = await client.executeRawDataQueryV2(new TSRawDataQueryReq(server.SessionId, new List<string> { "root.sg.d.int64" }, 0, 10));
    // Both tablets, at times 1 and 2, are stored in the same series.
    Assert.Equal(new object[] { 100L, 200L }, TestServer.Rows(resp.QueryDataSet, resp.DataTypeList).Select(row => row.Cells[0]));
  }

  [Fact]
  public async Task SyncRulesRefuse()
  {
    using var server = new TestServer();
    var client = server.Client;
    await server.CreateSeriesOfEveryType();
    // No handshake yet, so both calls give NOT_EXIST.
    TestServer.Refused(TSStatusCode.NOT_EXIST, await client.sendPipeData(await Tablet(1, 100)));
    TestServer.Refused(TSStatusCode.NOT_EXIST, await client.sendFile(new TSyncTransportMetaInfo("f", 0), new byte[] { 1 }));
    TestServer.Refused(TSStatusCode.ILLEGAL_PARAMETER, await client.handshake(new TSyncIdentityInfo("pipe", 1, "0.0")));
    // The name "../pipe" would place the folder outside the sync folder.
    TestServer.Refused(TSStatusCode.ILLEGAL_PARAMETER, await client.handshake(new TSyncIdentityInfo("../pipe", 42, Identity().Version)));
    TestServer.Ok(await client.handshake(Identity()));
    TestServer.Refused(TSStatusCode.ILLEGAL_PARAMETER, await client.sendFile(new TSyncTransportMetaInfo("../f", 0), new byte[] { 1 }));
    // Type 2 is refused.
    TestServer.Refused(TSStatusCode.ILLEGAL_PARAMETER, (await client.pipeTransfer(new TPipeTransferReq(1, 2, await Tablet(1, 100)))).Status);
    // Two bytes are not a tablet.
    TestServer.Refused(TSStatusCode.ILLEGAL_PARAMETER, (await client.pipeTransfer(new TPipeTransferReq(1, 1, new byte[] { 1, 2 }))).Status);
  }
}
