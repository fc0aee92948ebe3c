/*
 * Runs the server in process for one test, on a loopback port found by binding port 0, and opens
 * one session on it. It offers helpers to encode wire values, decode result data sets, create a
 * series of every type and check statuses. Dispose cancels serving and deletes the per-instance
 * sync folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using Thrift;
using Thrift.Protocol;
using Thrift.Transport;
using Thrift.Transport.Client;
using Xunit;

// The real server on a free loopback port, called with the client generated from the IDL.
public sealed class TestServer : IDisposable
{
  public readonly IClientRPCService.Client Client;
  public readonly long SessionId;
  /// <summary>
  /// A fresh temp folder per instance, so servers in separate tests keep their sync files apart.
  /// </summary>
  public readonly string SyncDir = Path.Combine(Path.GetTempPath(), "sync-" + Guid.NewGuid().ToString("N"));
  public readonly int Port;
  private readonly CancellationTokenSource _stop = new CancellationTokenSource();

  public TestServer()
  {
    // Port 0 lets the system pick a free port; the listener is stopped so the server can bind it.
    var listener = new TcpListener(IPAddress.Loopback, 0);
    listener.Start();
    Port = ((IPEndPoint)listener.LocalEndpoint).Port;
    listener.Stop();
    var server = Program.BuildServer(Program.ReadSettings(new[] { "rpc_port=" + Port, "sync_dir=" + SyncDir }));
    // Not awaited; serving goes on until Dispose cancels _stop.
    _ = server.ServeAsync(_stop.Token);
    Client = Connect();
    // The constructor cannot await, so it blocks on the open call.
    SessionId = Client.openSession(new TSOpenSessionReq("test")).Result.SessionId;
  }

  public IClientRPCService.Client Connect()
  {
    // Framed transport with the binary protocol; Connect also gives tests extra connections to the
    // same server.
    var transport = new TFramedTransport(new TSocketTransport("localhost", Port, new TConfiguration()));
    return new IClientRPCService.Client(new TBinaryProtocol(transport));
  }

  // Values in the wire's binary format, one after another.
  public static byte[] Bytes(TSDataType type, params object[] values)
  {
    var stream = new MemoryStream();
    foreach (var value in values)
    {
      Values.Write(stream, type, value);
    }
    return stream.ToArray();
  }

  // The rows of a result data set: time and cells, null where the bitmap says so.
  public static List<(long Time, object[] Cells)> Rows(TSQueryDataSet dataSet, List<TSDataType> types)
  {
    var times = new ValueReader(dataSet.Time);
    var rows = new List<(long, object[])>();
    // Each time takes 8 bytes, so 24 bytes give 3 rows.
    for (int row = 0; row < dataSet.Time.Length / 8; row++)
    {
      rows.Add(((long)times.Read(TSDataType.INT64), new object[types.Count]));
    }
    for (int column = 0; column < types.Count; column++)
    {
      var values = new ValueReader(dataSet.ValueList[column]);
      for (int row = 0; row < rows.Count; row++)
      {
        // One bit per row, high bit first: row 9 tests byte 1 with mask 0x40. The value list holds
        // only non-null values, so a column's reader advances only where the bit is set.
        if ((dataSet.BitmapList[column][row / 8] & (0x80 >> (row % 8))) != 0)
        {
          rows[row].Item2[column] = values.Read(types[column]);
        }
      }
    }
    return rows;
  }

  // A database root.sg with series root.sg.d.<type> of every type.
  public async Task CreateSeriesOfEveryType()
  {
    Ok(await Client.setStorageGroup(SessionId, "root.sg"));
    // Every TSDataType value in one aligned device, each series named after its lowercased type
    // name.
    var types = new List<TSDataType>((TSDataType[])Enum.GetValues(typeof(TSDataType)));
    Ok(await Client.createAlignedTimeseries(new TSCreateAlignedTimeseriesReq(SessionId, "root.sg.d", types.ConvertAll(type => type.ToString().ToLower()), types)));
  }

  /// <summary>
  /// 200 means success; on failure, the assertion message shows the code and the message.
  /// </summary>
  public static void Ok(TSStatus status) => Assert.True(status.Code == 200, status.Code + " " + status.Message);

  /// <summary>
  /// Only the code is compared; the message is ignored.
  /// </summary>
  public static void Refused(TSStatusCode code, TSStatus status) => Assert.Equal((int)code, status.Code);

  public void Dispose()
  {
    _stop.Cancel();
    // The folder may not exist, so it is checked before the recursive delete.
    if (Directory.Exists(SyncDir))
    {
      Directory.Delete(SyncDir, true);
    }
  }
}
