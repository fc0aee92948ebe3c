/*
 * Routes incoming Thrift calls to handler methods. The constructor binds each public method named
 * name_ProcessAsync into processMap_ under the key name. ProcessAsync reads one message header and
 * runs the bound method with the message's sequence id and both protocols. If no method is bound
 * to that name, it replies with an UnknownMethod exception instead.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using Thrift;
using Thrift.Protocol;
using Thrift.Protocol.Entities;
using Thrift.Protocol.Utilities;

public partial class IClientRPCService {

  public partial class AsyncProcessor
  {
    private readonly IAsync _iAsync;
    private readonly ILogger<AsyncProcessor> _logger;

    protected delegate Task ProcessFunction(int seqid, TProtocol iprot, TProtocol oprot, CancellationToken cancellationToken);
    protected Dictionary<string, ProcessFunction> processMap_ = new Dictionary<string, ProcessFunction>();

    public AsyncProcessor(IAsync iAsync, ILogger<AsyncProcessor> logger = null)
    {
      _iAsync = iAsync ?? throw new ArgumentNullException(nameof(iAsync));
      _logger = logger;
      foreach (var method in GetType().GetMethods())
      {
        if (method.Name.EndsWith("_ProcessAsync"))
        {
          // For example, openSession_ProcessAsync is keyed openSession; a method whose signature
          // differs from ProcessFunction makes CreateDelegate throw, and a later method with the
          // same key replaces an earlier one.
          processMap_[method.Name[..^"_ProcessAsync".Length]] = method.CreateDelegate<ProcessFunction>(this);
        }
      }
    }

    public async Task<bool> ProcessAsync(TProtocol iprot, TProtocol oprot, CancellationToken cancellationToken)
    {
      try
      {
        var msg = await iprot.ReadMessageBeginAsync(cancellationToken);
        if (processMap_.TryGetValue(msg.Name, out var fn))
        {
          await fn(msg.SeqID, iprot, oprot, cancellationToken);
          return true;
        }
        // The unknown call's arguments are skipped as one struct so the input stays aligned for
        // the next message, and the exception reply reuses the caller's sequence id.
        await TProtocolUtil.SkipAsync(iprot, TType.Struct, cancellationToken);
        await iprot.ReadMessageEndAsync(cancellationToken);
        var x = new TApplicationException(TApplicationException.ExceptionType.UnknownMethod, "Invalid method name: '" + msg.Name + "'");
        await oprot.WriteMessageBeginAsync(new TMessage(msg.Name, TMessageType.Exception, msg.SeqID), cancellationToken);
        await x.WriteAsync(oprot, cancellationToken);
        await oprot.WriteMessageEndAsync(cancellationToken);
        await oprot.Transport.FlushAsync(cancellationToken);
        return true;
      }
      catch (System.IO.IOException)
      {
        // Only IOException is turned into false; any other exception propagates to the caller.
        return false;
      }
    }
  }
}
