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
  public readonly string SyncDir = Path.Combine(Path.GetTempPath(), "sync-" + Guid.NewGuid().ToString("N"));
  public readonly int Port;
  private readonly CancellationTokenSource _stop = new CancellationTokenSource();

  public TestServer()
  {
    var listener = new TcpListener(IPAddress.Loopback, 0);
    listener.Start();
    Port = ((IPEndPoint)listener.LocalEndpoint).Port;
    listener.Stop();
    var server = Program.BuildServer(Program.ReadSettings(new[] { "rpc_port=" + Port, "sync_dir=" + SyncDir }));
    _ = server.ServeAsync(_stop.Token);
    Client = Connect();
    SessionId = Client.openSession(new TSOpenSessionReq("test")).Result.SessionId;
  }

  public IClientRPCService.Client Connect()
  {
    var transport = new TFramedTransport(new TSocketTransport("localhost", Port, new TConfiguration()));
    return new IClientRPCService.Client(new TBinaryProtocol(transport));
  }

  public static void Ok(TSStatus status) => Assert.True(status.Code == 200, status.Code + " " + status.Message);

  public static void Refused(TSStatusCode code, TSStatus status) => Assert.Equal((int)code, status.Code);

  public void Dispose()
  {
    _stop.Cancel();
    if (Directory.Exists(SyncDir))
    {
      Directory.Delete(SyncDir, true);
    }
  }
}
