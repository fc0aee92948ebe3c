/*
 * Starts the RPC server. Command-line key=value pairs override the defaults in Settings, and the
 * resulting dictionary is given to the service handler. The server then runs with framed transport
 * and binary protocol on rpc_port until Ctrl+C cancels it.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Thrift;
using Thrift.Protocol;
using Thrift.Server;
using Thrift.Transport;
using Thrift.Transport.Server;

public static class Program
{
  // Every setting: key, default, what it is.
  public static readonly (string Key, string Default, string About)[] Settings =
  {
    ("rpc_port", "6667", "the port the server listens on"),
    ("sync_dir", "sync", "the folder that receives files sent by sync pipes"),
  };

  public static Dictionary<string, string> ReadSettings(string[] args)
  {
    var settings = new Dictionary<string, string>();
    foreach (var setting in Settings)
    {
      settings[setting.Key] = setting.Default;
    }
    foreach (var arg in args)
    {
      // Only the first '=' splits, so sync_dir=a=b sets sync_dir to a=b; an argument with no '='
      // or with an unknown key throws, and a key given twice keeps its last value.
      var parts = arg.Split('=', 2);
      if (parts.Length != 2 || !settings.ContainsKey(parts[0]))
      {
        throw new ArgumentException("unknown setting: " + arg);
      }
      settings[parts[0]] = parts[1];
    }
    return settings;
  }

  public static TServer BuildServer(Dictionary<string, string> settings)
  {
    var handler = new ClientRPCServiceImpl(settings);
    var processor = new IClientRPCService.AsyncProcessor(handler);
    // ReadSettings accepts any text, so rpc_port becomes a number only here, where int.Parse
    // throws FormatException on non-numeric input.
    var transport = new TServerSocketTransport(int.Parse(settings["rpc_port"]), new TConfiguration(), 0);
    return new TThreadPoolAsyncServer(processor, transport, new TFramedTransport.Factory(), new TBinaryProtocol.Factory());
  }

  public static int Main(string[] args)
  {
    Dictionary<string, string> settings;
    try
    {
      settings = ReadSettings(args);
    }
    catch (ArgumentException ex)
    {
      Console.Error.WriteLine(ex.Message);
      return 2;
    }
    var server = BuildServer(settings);
    using var stop = new CancellationTokenSource();
    // Setting e.Cancel keeps the process alive after Ctrl+C, so the token can stop the server and
    // Main returns 0.
    Console.CancelKeyPress += (_, e) => { e.Cancel = true; stop.Cancel(); };
    Console.WriteLine("listening on port " + settings["rpc_port"]);
    try
    {
      server.ServeAsync(stop.Token).GetAwaiter().GetResult();
    }
    catch (OperationCanceledException)
    {
    }
    return 0;
  }
}
