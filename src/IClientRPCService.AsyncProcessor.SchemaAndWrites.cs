/*
 * Server-side handlers for a group of Thrift RPC calls: each one decodes a single request's
 * argument struct from the input protocol, hands its fields to the _iAsync service implementation,
 * and encodes the outcome on the output protocol. Every handler runs the same sequence: read the
 * arguments, read the message end, call the service, write a Reply message holding the result
 * struct, then end the message and flush the transport. A failure other than a transport error is
 * logged and answered with an InternalError application exception carrying the same method name
 * and sequence id. The handlers share only _iAsync and _logger. The caller must already have
 * consumed the message header, so only the argument struct and message end remain on iprot.
 */
using System;

using Thrift;
using Thrift.Collections;
using System.Threading.Tasks;

using Microsoft.Extensions.Logging;

using Thrift.Protocol;
using Thrift.Protocol.Entities;
using Thrift.Protocol.Utilities;
using Thrift.Transport;
using Thrift.Transport.Client;
using Thrift.Processor;


public partial class IClientRPCService {

  public partial class AsyncProcessor : ITAsyncProcessor
  {
    /// <summary>
    /// Handles one cancelOperation call; seqid is the client's sequence number and is echoed in
    /// whichever message is written back, so the client can pair this reply with its request.
    /// </summary>
    public async Task cancelOperation_ProcessAsync(int seqid, TProtocol iprot, TProtocol oprot, System.Threading.CancellationToken cancellationToken)
    {
      var args = new InternalStructs.cancelOperationArgs();
      // Decoding happens before the try block, so a malformed or truncated argument struct throws
      // straight to the caller and no reply or error message is written for it.
      await args.ReadAsync(iprot, cancellationToken);
      // Consuming the message end leaves iprot positioned at the next incoming message; skipping
      // it would desynchronise every later call on the same connection.
      await iprot.ReadMessageEndAsync(cancellationToken);
      // The result struct is filled only on the success path; on failure it is discarded and never
      // written.
      var result = new InternalStructs.cancelOperationResult();

      try
      {
        // args.Req is forwarded without any check here, so a missing or invalid request shows up
        // only if the service throws, which the general catch below turns into an error reply.
        result.Success = await _iAsync.cancelOperationAsync(args.Req, cancellationToken);
        // The message name must match the string the client sent, and it is written twice in this
        // method (reply and exception); renaming the call means changing both.
        await oprot.WriteMessageBeginAsync(new TMessage("cancelOperation", TMessageType.Reply, seqid), cancellationToken); 
        await result.WriteAsync(oprot, cancellationToken);
      }
      catch (TTransportException)
      {
        // A transport failure propagates unchanged, which also skips the message end and flush
        // below, since the connection can no longer carry a reply.
        throw;
      }
      catch (Exception ex)
      {
        // GetType().FullName names the processor's runtime type, not the RPC, so the log line
        // identifies the call only through the exception itself. A cancellation raised inside the
        // try also lands here and is reported like any other failure.
        string errorMessage = $"Error occurred in {GetType().FullName}: {ex.Message}";
        if (_logger != null)
        {
            _logger.LogError(ex, errorMessage);
        }
        else
        {
            Console.Error.WriteLine(errorMessage);
        }

        // The client receives only this fixed text and error type; the original exception message
        // stays in the local log.
        TApplicationException x = new TApplicationException(TApplicationException.ExceptionType.InternalError," Internal error.");
        await oprot.WriteMessageBeginAsync(new TMessage("cancelOperation", TMessageType.Exception, seqid), cancellationToken); 
        await x.WriteAsync(oprot, cancellationToken);
      }

      // Shared by both the reply and the exception path, so each completed call writes exactly one
      // closed message.
      await oprot.WriteMessageEndAsync(cancellationToken);
      // Flushing pushes the buffered message onto the wire; without it the client could wait on a
      // reply that is still sitting in the transport buffer.
      await oprot.Transport.FlushAsync(cancellationToken);
    }

    /// <summary>
    /// Same read-call-reply sequence as cancelOperation, forwarding the decoded request struct to
    /// closeOperationAsync and returning its result under the name closeOperation.
    /// </summary>
    public async Task closeOperation_ProcessAsync(int seqid, TProtocol iprot, TProtocol oprot, System.Threading.CancellationToken cancellationToken)
    {
      var args = new InternalStructs.closeOperationArgs();
      await args.ReadAsync(iprot, cancellationToken);
      await iprot.ReadMessageEndAsync(cancellationToken);
      var result = new InternalStructs.closeOperationResult();

      try
      {
        // If closeOperationAsync throws, nothing from the reply path has been written yet, so the
        // catch can start a fresh exception message.
        result.Success = await _iAsync.closeOperationAsync(args.Req, cancellationToken);
        await oprot.WriteMessageBeginAsync(new TMessage("closeOperation", TMessageType.Reply, seqid), cancellationToken); 
        await result.WriteAsync(oprot, cancellationToken);
      }
      catch (TTransportException)
      {
        throw;
      }
      catch (Exception ex)
      {
        string errorMessage = $"Error occurred in {GetType().FullName}: {ex.Message}";
        if (_logger != null)
        {
            _logger.LogError(ex, errorMessage);
        }
        else
        {
            Console.Error.WriteLine(errorMessage);
        }

        TApplicationException x = new TApplicationException(TApplicationException.ExceptionType.InternalError," Internal error.");
        await oprot.WriteMessageBeginAsync(new TMessage("closeOperation", TMessageType.Exception, seqid), cancellationToken); 
        await x.WriteAsync(oprot, cancellationToken);
      }

      await oprot.WriteMessageEndAsync(cancellationToken);
      await oprot.Transport.FlushAsync(cancellationToken);
    }

    /// <summary>
    /// Unlike the request-struct handlers, this one forwards a single scalar field, args.SessionId,
    /// as the only service argument.
    /// </summary>
    public async Task getTimeZone_ProcessAsync(int seqid, TProtocol iprot, TProtocol oprot, System.Threading.CancellationToken cancellationToken)
    {
      var args = new InternalStructs.getTimeZoneArgs();
      await args.ReadAsync(iprot, cancellationToken);
      await iprot.ReadMessageEndAsync(cancellationToken);
      var result = new InternalStructs.getTimeZoneResult();

      try
      {
        // Whatever value the SessionId field holds after decoding is passed through unvalidated;
        // any rejection has to come from the service.
        result.Success = await _iAsync.getTimeZoneAsync(args.SessionId, cancellationToken);
        await oprot.WriteMessageBeginAsync(new TMessage("getTimeZone", TMessageType.Reply, seqid), cancellationToken); 
        await result.WriteAsync(oprot, cancellationToken);
      }
      catch (TTransportException)
      {
        throw;
      }
      catch (Exception ex)
      {
        string errorMessage = $"Error occurred in {GetType().FullName}: {ex.Message}";
        if (_logger != null)
        {
            _logger.LogError(ex, errorMessage);
        }
        else
        {
            Console.Error.WriteLine(errorMessage);
        }

        TApplicationException x = new TApplicationException(TApplicationException.ExceptionType.InternalError," Internal error.");
        await oprot.WriteMessageBeginAsync(new TMessage("getTimeZone", TMessageType.Exception, seqid), cancellationToken); 
        await x.WriteAsync(oprot, cancellationToken);
      }

      await oprot.WriteMessageEndAsync(cancellationToken);
      await oprot.Transport.FlushAsync(cancellationToken);
    }

    /// <summary>
    /// Forwards the decoded request struct to setTimeZoneAsync; the reply carries only the
    /// service's return value in result.Success.
    /// </summary>
    public async Task setTimeZone_ProcessAsync(int seqid, TProtocol iprot, TProtocol oprot, System.Threading.CancellationToken cancellationToken)
    {
      var args = new InternalStructs.setTimeZoneArgs();
      await args.ReadAsync(iprot, cancellationToken);
      await iprot.ReadMessageEndAsync(cancellationToken);
      var result = new InternalStructs.setTimeZoneResult();

      try
      {
        // The service return value becomes the payload of the Reply message; the request struct is
        // not echoed back.
        result.Success = await _iAsync.setTimeZoneAsync(args.Req, cancellationToken);
        await oprot.WriteMessageBeginAsync(new TMessage("setTimeZone", TMessageType.Reply, seqid), cancellationToken); 
        await result.WriteAsync(oprot, cancellationToken);
      }
      catch (TTransportException)
      {
        throw;
      }
      catch (Exception ex)
      {
        string errorMessage = $"Error occurred in {GetType().FullName}: {ex.Message}";
        if (_logger != null)
        {
            _logger.LogError(ex, errorMessage);
        }
        else
        {
            Console.Error.WriteLine(errorMessage);
        }

        TApplicationException x = new TApplicationException(TApplicationException.ExceptionType.InternalError," Internal error.");
        await oprot.WriteMessageBeginAsync(new TMessage("setTimeZone", TMessageType.Exception, seqid), cancellationToken); 
        await x.WriteAsync(oprot, cancellationToken);
      }

      await oprot.WriteMessageEndAsync(cancellationToken);
      await oprot.Transport.FlushAsync(cancellationToken);
    }

    /// <summary>
    /// The call carries no parameters, yet the empty argument struct is still read so that its
    /// field stop marker is consumed before the message end.
    /// </summary>
    public async Task getProperties_ProcessAsync(int seqid, TProtocol iprot, TProtocol oprot, System.Threading.CancellationToken cancellationToken)
    {
      var args = new InternalStructs.getPropertiesArgs();
      await args.ReadAsync(iprot, cancellationToken);
      await iprot.ReadMessageEndAsync(cancellationToken);
      var result = new InternalStructs.getPropertiesResult();

      try
      {
        // No field of args is used, because getPropertiesAsync takes only the cancellation token.
        result.Success = await _iAsync.getPropertiesAsync(cancellationToken);
        await oprot.WriteMessageBeginAsync(new TMessage("getProperties", TMessageType.Reply, seqid), cancellationToken); 
        await result.WriteAsync(oprot, cancellationToken);
      }
      catch (TTransportException)
      {
        throw;
      }
      catch (Exception ex)
      {
        string errorMessage = $"Error occurred in {GetType().FullName}: {ex.Message}";
        if (_logger != null)
        {
            _logger.LogError(ex, errorMessage);
        }
        else
        {
            Console.Error.WriteLine(errorMessage);
        }

        TApplicationException x = new TApplicationException(TApplicationException.ExceptionType.InternalError," Internal error.");
        await oprot.WriteMessageBeginAsync(new TMessage("getProperties", TMessageType.Exception, seqid), cancellationToken); 
        await x.WriteAsync(oprot, cancellationToken);
      }

      await oprot.WriteMessageEndAsync(cancellationToken);
      await oprot.Transport.FlushAsync(cancellationToken);
    }

    /// <summary>
    /// Takes two separate fields rather than one request struct, and passes them positionally as
    /// session id then storage group.
    /// </summary>
    public async Task setStorageGroup_ProcessAsync(int seqid, TProtocol iprot, TProtocol oprot, System.Threading.CancellationToken cancellationToken)
    {
      var args = new InternalStructs.setStorageGroupArgs();
      await args.ReadAsync(iprot, cancellationToken);
      await iprot.ReadMessageEndAsync(cancellationToken);
      var result = new InternalStructs.setStorageGroupResult();

      try
      {
        // The argument order must match the service signature; swapping SessionId and StorageGroup
        // here would compile only if their types agreed, and would silently misroute values if
        // they did.
        result.Success = await _iAsync.setStorageGroupAsync(args.SessionId, args.StorageGroup, cancellationToken);
        await oprot.WriteMessageBeginAsync(new TMessage("setStorageGroup", TMessageType.Reply, seqid), cancellationToken); 
        await result.WriteAsync(oprot, cancellationToken);
      }
      catch (TTransportException)
      {
        throw;
      }
      catch (Exception ex)
      {
        string errorMessage = $"Error occurred in {GetType().FullName}: {ex.Message}";
        if (_logger != null)
        {
            _logger.LogError(ex, errorMessage);
        }
        else
        {
            Console.Error.WriteLine(errorMessage);
        }

        TApplicationException x = new TApplicationException(TApplicationException.ExceptionType.InternalError," Internal error.");
        await oprot.WriteMessageBeginAsync(new TMessage("setStorageGroup", TMessageType.Exception, seqid), cancellationToken); 
        await x.WriteAsync(oprot, cancellationToken);
      }

      await oprot.WriteMessageEndAsync(cancellationToken);
      await oprot.Transport.FlushAsync(cancellationToken);
    }

    /// <summary>
    /// Forwards the decoded request struct to createTimeseriesAsync and answers under the name
    /// createTimeseries with the same seqid.
    /// </summary>
    public async Task createTimeseries_ProcessAsync(int seqid, TProtocol iprot, TProtocol oprot, System.Threading.CancellationToken cancellationToken)
    {
      var args = new InternalStructs.createTimeseriesArgs();
      await args.ReadAsync(iprot, cancellationToken);
      await iprot.ReadMessageEndAsync(cancellationToken);
      var result = new InternalStructs.createTimeseriesResult();

      try
      {
        // A service exception here is logged and returned to the client as InternalError, not as a
        // typed error struct.
        result.Success = await _iAsync.createTimeseriesAsync(args.Req, cancellationToken);
        await oprot.WriteMessageBeginAsync(new TMessage("createTimeseries", TMessageType.Reply, seqid), cancellationToken); 
        await result.WriteAsync(oprot, cancellationToken);
      }
      catch (TTransportException)
      {
        throw;
      }
      catch (Exception ex)
      {
        string errorMessage = $"Error occurred in {GetType().FullName}: {ex.Message}";
        if (_logger != null)
        {
            _logger.LogError(ex, errorMessage);
        }
        else
        {
            Console.Error.WriteLine(errorMessage);
        }

        TApplicationException x = new TApplicationException(TApplicationException.ExceptionType.InternalError," Internal error.");
        await oprot.WriteMessageBeginAsync(new TMessage("createTimeseries", TMessageType.Exception, seqid), cancellationToken); 
        await x.WriteAsync(oprot, cancellationToken);
      }

      await oprot.WriteMessageEndAsync(cancellationToken);
      await oprot.Transport.FlushAsync(cancellationToken);
    }

    /// <summary>
    /// Same sequence as createTimeseries but routed to createAlignedTimeseriesAsync, with its own
    /// argument and result struct types.
    /// </summary>
    public async Task createAlignedTimeseries_ProcessAsync(int seqid, TProtocol iprot, TProtocol oprot, System.Threading.CancellationToken cancellationToken)
    {
      var args = new InternalStructs.createAlignedTimeseriesArgs();
      await args.ReadAsync(iprot, cancellationToken);
      await iprot.ReadMessageEndAsync(cancellationToken);
      var result = new InternalStructs.createAlignedTimeseriesResult();

      try
      {
        result.Success = await _iAsync.createAlignedTimeseriesAsync(args.Req, cancellationToken);
        // The reply header is written only after the service call returns, so a failed call never
        // leaves a half-started Reply ahead of the exception message.
        await oprot.WriteMessageBeginAsync(new TMessage("createAlignedTimeseries", TMessageType.Reply, seqid), cancellationToken); 
        await result.WriteAsync(oprot, cancellationToken);
      }
      catch (TTransportException)
      {
        throw;
      }
      catch (Exception ex)
      {
        string errorMessage = $"Error occurred in {GetType().FullName}: {ex.Message}";
        if (_logger != null)
        {
            _logger.LogError(ex, errorMessage);
        }
        else
        {
            Console.Error.WriteLine(errorMessage);
        }

        TApplicationException x = new TApplicationException(TApplicationException.ExceptionType.InternalError," Internal error.");
        await oprot.WriteMessageBeginAsync(new TMessage("createAlignedTimeseries", TMessageType.Exception, seqid), cancellationToken); 
        await x.WriteAsync(oprot, cancellationToken);
      }

      await oprot.WriteMessageEndAsync(cancellationToken);
      await oprot.Transport.FlushAsync(cancellationToken);
    }

    /// <summary>
    /// Routes a single request struct to createMultiTimeseriesAsync; whatever number of series it
    /// describes is handled by the service, not here.
    /// </summary>
    public async Task createMultiTimeseries_ProcessAsync(int seqid, TProtocol iprot, TProtocol oprot, System.Threading.CancellationToken cancellationToken)
    {
      var args = new InternalStructs.createMultiTimeseriesArgs();
      await args.ReadAsync(iprot, cancellationToken);
      await iprot.ReadMessageEndAsync(cancellationToken);
      var result = new InternalStructs.createMultiTimeseriesResult();

      try
      {
        result.Success = await _iAsync.createMultiTimeseriesAsync(args.Req, cancellationToken);
        // Reply and exception messages both reuse the incoming seqid, which is the only link the
        // client has between request and response.
        await oprot.WriteMessageBeginAsync(new TMessage("createMultiTimeseries", TMessageType.Reply, seqid), cancellationToken); 
        await result.WriteAsync(oprot, cancellationToken);
      }
      catch (TTransportException)
      {
        throw;
      }
      catch (Exception ex)
      {
        string errorMessage = $"Error occurred in {GetType().FullName}: {ex.Message}";
        if (_logger != null)
        {
            _logger.LogError(ex, errorMessage);
        }
        else
        {
            Console.Error.WriteLine(errorMessage);
        }

        TApplicationException x = new TApplicationException(TApplicationException.ExceptionType.InternalError," Internal error.");
        await oprot.WriteMessageBeginAsync(new TMessage("createMultiTimeseries", TMessageType.Exception, seqid), cancellationToken); 
        await x.WriteAsync(oprot, cancellationToken);
      }

      await oprot.WriteMessageEndAsync(cancellationToken);
      await oprot.Transport.FlushAsync(cancellationToken);
    }

    /// <summary>
    /// Forwards two fields, SessionId and Path, positionally to deleteTimeseriesAsync.
    /// </summary>
    public async Task deleteTimeseries_ProcessAsync(int seqid, TProtocol iprot, TProtocol oprot, System.Threading.CancellationToken cancellationToken)
    {
      var args = new InternalStructs.deleteTimeseriesArgs();
      await args.ReadAsync(iprot, cancellationToken);
      await iprot.ReadMessageEndAsync(cancellationToken);
      var result = new InternalStructs.deleteTimeseriesResult();

      try
      {
        // Path is passed exactly as decoded; an empty or absent value reaches the service
        // unchanged.
        result.Success = await _iAsync.deleteTimeseriesAsync(args.SessionId, args.Path, cancellationToken);
        await oprot.WriteMessageBeginAsync(new TMessage("deleteTimeseries", TMessageType.Reply, seqid), cancellationToken); 
        await result.WriteAsync(oprot, cancellationToken);
      }
      catch (TTransportException)
      {
        throw;
      }
      catch (Exception ex)
      {
        string errorMessage = $"Error occurred in {GetType().FullName}: {ex.Message}";
        if (_logger != null)
        {
            _logger.LogError(ex, errorMessage);
        }
        else
        {
            Console.Error.WriteLine(errorMessage);
        }

        TApplicationException x = new TApplicationException(TApplicationException.ExceptionType.InternalError," Internal error.");
        await oprot.WriteMessageBeginAsync(new TMessage("deleteTimeseries", TMessageType.Exception, seqid), cancellationToken); 
        await x.WriteAsync(oprot, cancellationToken);
      }

      await oprot.WriteMessageEndAsync(cancellationToken);
      await oprot.Transport.FlushAsync(cancellationToken);
    }

    /// <summary>
    /// Mirrors setStorageGroup's two-field shape, forwarding SessionId and StorageGroup to
    /// deleteStorageGroupsAsync.
    /// </summary>
    public async Task deleteStorageGroups_ProcessAsync(int seqid, TProtocol iprot, TProtocol oprot, System.Threading.CancellationToken cancellationToken)
    {
      var args = new InternalStructs.deleteStorageGroupsArgs();
      await args.ReadAsync(iprot, cancellationToken);
      await iprot.ReadMessageEndAsync(cancellationToken);
      var result = new InternalStructs.deleteStorageGroupsResult();

      try
      {
        // The same field-order rule as setStorageGroup holds: session id first, then the storage
        // group value.
        result.Success = await _iAsync.deleteStorageGroupsAsync(args.SessionId, args.StorageGroup, cancellationToken);
        await oprot.WriteMessageBeginAsync(new TMessage("deleteStorageGroups", TMessageType.Reply, seqid), cancellationToken); 
        await result.WriteAsync(oprot, cancellationToken);
      }
      catch (TTransportException)
      {
        throw;
      }
      catch (Exception ex)
      {
        string errorMessage = $"Error occurred in {GetType().FullName}: {ex.Message}";
        if (_logger != null)
        {
            _logger.LogError(ex, errorMessage);
        }
        else
        {
            Console.Error.WriteLine(errorMessage);
        }

        TApplicationException x = new TApplicationException(TApplicationException.ExceptionType.InternalError," Internal error.");
        await oprot.WriteMessageBeginAsync(new TMessage("deleteStorageGroups", TMessageType.Exception, seqid), cancellationToken); 
        await x.WriteAsync(oprot, cancellationToken);
      }

      await oprot.WriteMessageEndAsync(cancellationToken);
      await oprot.Transport.FlushAsync(cancellationToken);
    }

    /// <summary>
    /// Forwards one decoded record request to insertRecordAsync and returns the service result
    /// under the name insertRecord.
    /// </summary>
    public async Task insertRecord_ProcessAsync(int seqid, TProtocol iprot, TProtocol oprot, System.Threading.CancellationToken cancellationToken)
    {
      var args = new InternalStructs.insertRecordArgs();
      await args.ReadAsync(iprot, cancellationToken);
      await iprot.ReadMessageEndAsync(cancellationToken);
      var result = new InternalStructs.insertRecordResult();

      try
      {
        // Any exception the service raises, including a cancellation, turns into an InternalError
        // reply, so the client cannot tell a failed insert from another internal failure by the
        // error type.
        result.Success = await _iAsync.insertRecordAsync(args.Req, cancellationToken);
        await oprot.WriteMessageBeginAsync(new TMessage("insertRecord", TMessageType.Reply, seqid), cancellationToken); 
        await result.WriteAsync(oprot, cancellationToken);
      }
      catch (TTransportException)
      {
        throw;
      }
      catch (Exception ex)
      {
        string errorMessage = $"Error occurred in {GetType().FullName}: {ex.Message}";
        if (_logger != null)
        {
            _logger.LogError(ex, errorMessage);
        }
        else
        {
            Console.Error.WriteLine(errorMessage);
        }

        TApplicationException x = new TApplicationException(TApplicationException.ExceptionType.InternalError," Internal error.");
        await oprot.WriteMessageBeginAsync(new TMessage("insertRecord", TMessageType.Exception, seqid), cancellationToken); 
        await x.WriteAsync(oprot, cancellationToken);
      }

      await oprot.WriteMessageEndAsync(cancellationToken);
      await oprot.Transport.FlushAsync(cancellationToken);
    }

    /// <summary>
    /// Same flow as insertRecord but with its own argument and result struct types, routed to
    /// insertStringRecordAsync.
    /// </summary>
    public async Task insertStringRecord_ProcessAsync(int seqid, TProtocol iprot, TProtocol oprot, System.Threading.CancellationToken cancellationToken)
    {
      var args = new InternalStructs.insertStringRecordArgs();
      await args.ReadAsync(iprot, cancellationToken);
      await iprot.ReadMessageEndAsync(cancellationToken);
      var result = new InternalStructs.insertStringRecordResult();

      try
      {
        // Decoding of the request contents happens inside args.ReadAsync, so by this point the
        // struct is fully materialised in memory.
        result.Success = await _iAsync.insertStringRecordAsync(args.Req, cancellationToken);
        await oprot.WriteMessageBeginAsync(new TMessage("insertStringRecord", TMessageType.Reply, seqid), cancellationToken); 
        await result.WriteAsync(oprot, cancellationToken);
      }
      catch (TTransportException)
      {
        throw;
      }
      catch (Exception ex)
      {
        string errorMessage = $"Error occurred in {GetType().FullName}: {ex.Message}";
        if (_logger != null)
        {
            _logger.LogError(ex, errorMessage);
        }
        else
        {
            Console.Error.WriteLine(errorMessage);
        }

        TApplicationException x = new TApplicationException(TApplicationException.ExceptionType.InternalError," Internal error.");
        await oprot.WriteMessageBeginAsync(new TMessage("insertStringRecord", TMessageType.Exception, seqid), cancellationToken); 
        await x.WriteAsync(oprot, cancellationToken);
      }

      await oprot.WriteMessageEndAsync(cancellationToken);
      await oprot.Transport.FlushAsync(cancellationToken);
    }

    /// <summary>
    /// Forwards a single tablet request to insertTabletAsync; the whole tablet has already been
    /// decoded from iprot before the service is called.
    /// </summary>
    public async Task insertTablet_ProcessAsync(int seqid, TProtocol iprot, TProtocol oprot, System.Threading.CancellationToken cancellationToken)
    {
      var args = new InternalStructs.insertTabletArgs();
      await args.ReadAsync(iprot, cancellationToken);
      await iprot.ReadMessageEndAsync(cancellationToken);
      var result = new InternalStructs.insertTabletResult();

      try
      {
        // A large request is held entirely in args for the duration of the call, since decoding
        // finished before this line.
        result.Success = await _iAsync.insertTabletAsync(args.Req, cancellationToken);
        await oprot.WriteMessageBeginAsync(new TMessage("insertTablet", TMessageType.Reply, seqid), cancellationToken); 
        await result.WriteAsync(oprot, cancellationToken);
      }
      catch (TTransportException)
      {
        throw;
      }
      catch (Exception ex)
      {
        string errorMessage = $"Error occurred in {GetType().FullName}: {ex.Message}";
        if (_logger != null)
        {
            _logger.LogError(ex, errorMessage);
        }
        else
        {
            Console.Error.WriteLine(errorMessage);
        }

        TApplicationException x = new TApplicationException(TApplicationException.ExceptionType.InternalError," Internal error.");
        await oprot.WriteMessageBeginAsync(new TMessage("insertTablet", TMessageType.Exception, seqid), cancellationToken); 
        await x.WriteAsync(oprot, cancellationToken);
      }

      await oprot.WriteMessageEndAsync(cancellationToken);
      await oprot.Transport.FlushAsync(cancellationToken);
    }

    /// <summary>
    /// Batch counterpart of insertTablet, passing one request struct to insertTabletsAsync and
    /// replying under the name insertTablets.
    /// </summary>
    public async Task insertTablets_ProcessAsync(int seqid, TProtocol iprot, TProtocol oprot, System.Threading.CancellationToken cancellationToken)
    {
      var args = new InternalStructs.insertTabletsArgs();
      await args.ReadAsync(iprot, cancellationToken);
      await iprot.ReadMessageEndAsync(cancellationToken);
      var result = new InternalStructs.insertTabletsResult();

      try
      {
        // The batch succeeds or fails as one call from this handler's point of view: a single
        // Reply or a single exception message is written.
        result.Success = await _iAsync.insertTabletsAsync(args.Req, cancellationToken);
        await oprot.WriteMessageBeginAsync(new TMessage("insertTablets", TMessageType.Reply, seqid), cancellationToken); 
        await result.WriteAsync(oprot, cancellationToken);
      }
      catch (TTransportException)
      {
        throw;
      }
      catch (Exception ex)
      {
        string errorMessage = $"Error occurred in {GetType().FullName}: {ex.Message}";
        if (_logger != null)
        {
            _logger.LogError(ex, errorMessage);
        }
        else
        {
            Console.Error.WriteLine(errorMessage);
        }

        // As in every handler here, a fresh application exception is built per failure, so no
        // error state carries over between calls.
        TApplicationException x = new TApplicationException(TApplicationException.ExceptionType.InternalError," Internal error.");
        await oprot.WriteMessageBeginAsync(new TMessage("insertTablets", TMessageType.Exception, seqid), cancellationToken); 
        await x.WriteAsync(oprot, cancellationToken);
      }

      await oprot.WriteMessageEndAsync(cancellationToken);
      await oprot.Transport.FlushAsync(cancellationToken);
    }
  }
}
