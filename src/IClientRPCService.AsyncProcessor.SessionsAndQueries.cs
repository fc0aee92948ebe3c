/*
 * Serves one group of remote calls on the server side. Each handler reads the request arguments
 * from the input protocol, passes the single request object to the matching method of the async
 * service held in _iAsync, and writes either a Reply or an Exception message to the output
 * protocol. Every handler keeps the same order: read the arguments, finish the incoming message,
 * call the service, write the header and body, then end the message and flush. Transport failures
 * escape to the caller unchanged, while any other failure is logged and turned into a generic
 * internal-error reply. The handlers use no shared state beyond _iAsync and _logger.
 */
using System;
using System.Buffers;
using System.Collections.Concurrent;
using Microsoft.Extensions.Logging;
using System.Threading;
using System.Threading.Tasks;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Protocol.Entities;
using Thrift.Protocol.Utilities;
using Thrift.Transport;
using Thrift.Transport.Client;
using Thrift.Transport.Server;


public partial class IClientRPCService {

  public partial class AsyncProcessor : Thrift.Processor.ITAsyncProcessor
  {
    /// <summary>
    /// Handles one executeStatementV2 call whose message header was read before this method runs,
    /// since the sequence id arrives as seqid. It must consume the rest of that message from iprot
    /// and answer on oprot.
    /// </summary>
    public async System.Threading.Tasks.Task executeStatementV2_ProcessAsync(int seqid, TProtocol iprot, TProtocol oprot, CancellationToken cancellationToken)
    {
      // A fresh args struct per call, so no field from an earlier request on the same connection
      // can carry into this one.
      InternalStructs.executeStatementV2Args args = new InternalStructs.executeStatementV2Args();
      // Reads the argument fields from the input stream. This sits outside the try, so a malformed
      // or truncated request throws straight to the caller and no reply is written.
      await args.ReadAsync(iprot, cancellationToken);
      // Consumes the end of the incoming message before anything is written, which leaves the
      // input stream positioned at the start of the next message on this connection.
      await iprot.ReadMessageEndAsync(cancellationToken);
      // Created before the try so that the success path can fill and write this same instance;
      // Success stays unset unless the service call returns.
      InternalStructs.executeStatementV2Result result = new InternalStructs.executeStatementV2Result();
      try
      {
         // The reply header is written only after the service call returns. If the call throws,
         // nothing for this seqid has been written yet, so the catch can still send a clean
         // Exception message instead.
         result.Success = await _iAsync.executeStatementV2Async(args.Req, cancellationToken); 
        // Echoes the request's method name and seqid so the client can pair this reply with its
        // pending call; for example, a request sent with seqid 7 gets a Reply tagged 7.
        await oprot.WriteMessageBeginAsync(new TMessage("executeStatementV2", TMessageType.Reply, seqid), cancellationToken); 
        await result.WriteAsync(oprot, cancellationToken);
      } 
      catch (TTransportException)
      {
        // A transport failure means the connection itself is broken, so no reply is attempted. The
        // bare throw keeps the original stack trace, and the message end and flush at the bottom
        // are skipped.
        throw;
      }
      catch (Exception ex)
      {
        // GetType() gives the runtime type, so a subclass of this processor is named here rather
        // than the declaring class; with no subclass and no namespace, an exception with message
        // "boom" gives "Error occurred in IClientRPCService+AsyncProcessor: boom".
        string errorMessage = "Error occurred in " + GetType().FullName + ": " + ex.Message;
        // _logger may be null; the fallback prints only the text to standard error, without the
        // stack trace that the logger receives through ex.
        if (_logger != null)
        {
          _logger.LogError(ex, errorMessage);
        }
        else
        {
          Console.Error.WriteLine(errorMessage);
        }
        // The client sees only InternalError with a fixed text, whatever the service threw, so the
        // real exception message stays in the server log.
        TApplicationException x = new TApplicationException(TApplicationException.ExceptionType.InternalError," Internal error.");
        // Uses the Exception message type under the same name and seqid, which tells the client to
        // read an application exception body instead of the result struct.
        await oprot.WriteMessageBeginAsync(new TMessage("executeStatementV2", TMessageType.Exception, seqid), cancellationToken);
        await x.WriteAsync(oprot, cancellationToken);
      }
      // Runs on both the reply path and the exception path, closing whichever message was begun
      // above.
      await oprot.WriteMessageEndAsync(cancellationToken);
      // Flushing pushes the buffered response onto the wire; without it a buffering transport
      // could hold the bytes and the client would keep waiting.
      await oprot.Transport.FlushAsync(cancellationToken);
    }

    /// <summary>
    /// Handles executeRawDataQueryV2 with the same read, call and reply order as every other
    /// handler here; only the struct types, the service method and the message name differ.
    /// </summary>
    public async System.Threading.Tasks.Task executeRawDataQueryV2_ProcessAsync(int seqid, TProtocol iprot, TProtocol oprot, CancellationToken cancellationToken)
    {
      InternalStructs.executeRawDataQueryV2Args args = new InternalStructs.executeRawDataQueryV2Args();
      // The argument fields must be fully parsed before ReadMessageEndAsync, because the protocol
      // reads strictly in stream order; swapping the two calls would misread the input.
      await args.ReadAsync(iprot, cancellationToken);
      await iprot.ReadMessageEndAsync(cancellationToken);
      InternalStructs.executeRawDataQueryV2Result result = new InternalStructs.executeRawDataQueryV2Result();
      try
      {
         // An OperationCanceledException raised when cancellationToken fires is not a
         // TTransportException, so it takes the general catch path like any other service failure.
         result.Success = await _iAsync.executeRawDataQueryV2Async(args.Req, cancellationToken); 
        // The name literal appears in both the Reply and the Exception header, so renaming this
        // call means changing both places.
        await oprot.WriteMessageBeginAsync(new TMessage("executeRawDataQueryV2", TMessageType.Reply, seqid), cancellationToken); 
        await result.WriteAsync(oprot, cancellationToken);
      } 
      catch (TTransportException)
      {
        // This clause must stay before catch (Exception); otherwise transport errors would be
        // swallowed into an error reply on a connection that cannot carry it.
        throw;
      }
      catch (Exception ex)
      {
        string errorMessage = "Error occurred in " + GetType().FullName + ": " + ex.Message;
        if (_logger != null)
        {
          _logger.LogError(ex, errorMessage);
        }
        else
        {
          Console.Error.WriteLine(errorMessage);
        }
        // The error body is built fresh per failure and carries no reference to ex, so nothing of
        // the service's exception type or text reaches the wire.
        TApplicationException x = new TApplicationException(TApplicationException.ExceptionType.InternalError," Internal error.");
        await oprot.WriteMessageBeginAsync(new TMessage("executeRawDataQueryV2", TMessageType.Exception, seqid), cancellationToken);
        await x.WriteAsync(oprot, cancellationToken);
      }
      await oprot.WriteMessageEndAsync(cancellationToken);
      // Ends the exchange for this seqid; the dispatcher can then read the next request from
      // iprot.
      await oprot.Transport.FlushAsync(cancellationToken);
    }

    /// <summary>
    /// Handles executeLastDataQueryV2; args.Req is handed to the service exactly as it was read,
    /// with no checks in this layer.
    /// </summary>
    public async System.Threading.Tasks.Task executeLastDataQueryV2_ProcessAsync(int seqid, TProtocol iprot, TProtocol oprot, CancellationToken cancellationToken)
    {
      InternalStructs.executeLastDataQueryV2Args args = new InternalStructs.executeLastDataQueryV2Args();
      await args.ReadAsync(iprot, cancellationToken);
      await iprot.ReadMessageEndAsync(cancellationToken);
      InternalStructs.executeLastDataQueryV2Result result = new InternalStructs.executeLastDataQueryV2Result();
      try
      {
         // Success carries the service's return value and is the only result field set here, so
         // service-level failures reach the client only as InternalError.
         result.Success = await _iAsync.executeLastDataQueryV2Async(args.Req, cancellationToken); 
        await oprot.WriteMessageBeginAsync(new TMessage("executeLastDataQueryV2", TMessageType.Reply, seqid), cancellationToken); 
        await result.WriteAsync(oprot, cancellationToken);
      } 
      catch (TTransportException)
      {
        // Rethrown unchanged so the caller, not this handler, decides what to do with the broken
        // connection.
        throw;
      }
      catch (Exception ex)
      {
        string errorMessage = "Error occurred in " + GetType().FullName + ": " + ex.Message;
        if (_logger != null)
        {
          _logger.LogError(ex, errorMessage);
        }
        else
        {
          Console.Error.WriteLine(errorMessage);
        }
        // The exception type is always InternalError in this handler, whichever exception was
        // caught.
        TApplicationException x = new TApplicationException(TApplicationException.ExceptionType.InternalError," Internal error.");
        await oprot.WriteMessageBeginAsync(new TMessage("executeLastDataQueryV2", TMessageType.Exception, seqid), cancellationToken);
        await x.WriteAsync(oprot, cancellationToken);
      }
      await oprot.WriteMessageEndAsync(cancellationToken);
      await oprot.Transport.FlushAsync(cancellationToken);
    }

    /// <summary>
    /// Handles executeFastLastDataQueryForOneDeviceV2 along the same path as the other handlers in
    /// this class.
    /// </summary>
    public async System.Threading.Tasks.Task executeFastLastDataQueryForOneDeviceV2_ProcessAsync(int seqid, TProtocol iprot, TProtocol oprot, CancellationToken cancellationToken)
    {
      InternalStructs.executeFastLastDataQueryForOneDeviceV2Args args = new InternalStructs.executeFastLastDataQueryForOneDeviceV2Args();
      await args.ReadAsync(iprot, cancellationToken);
      await iprot.ReadMessageEndAsync(cancellationToken);
      InternalStructs.executeFastLastDataQueryForOneDeviceV2Result result = new InternalStructs.executeFastLastDataQueryForOneDeviceV2Result();
      try
      {
         // cancellationToken is passed to the service call and to every read, write and flush, so
         // cancelling it can stop the exchange at any awaited step.
         result.Success = await _iAsync.executeFastLastDataQueryForOneDeviceV2Async(args.Req, cancellationToken); 
        await oprot.WriteMessageBeginAsync(new TMessage("executeFastLastDataQueryForOneDeviceV2", TMessageType.Reply, seqid), cancellationToken); 
        await result.WriteAsync(oprot, cancellationToken);
      } 
      catch (TTransportException)
      {
        throw;
      }
      catch (Exception ex)
      {
        string errorMessage = "Error occurred in " + GetType().FullName + ": " + ex.Message;
        if (_logger != null)
        {
          // The exception object goes to the logger as its own argument, which keeps the stack
          // trace available to log sinks.
          _logger.LogError(ex, errorMessage);
        }
        else
        {
          Console.Error.WriteLine(errorMessage);
        }
        TApplicationException x = new TApplicationException(TApplicationException.ExceptionType.InternalError," Internal error.");
        await oprot.WriteMessageBeginAsync(new TMessage("executeFastLastDataQueryForOneDeviceV2", TMessageType.Exception, seqid), cancellationToken);
        await x.WriteAsync(oprot, cancellationToken);
      }
      await oprot.WriteMessageEndAsync(cancellationToken);
      // Reached only if no TTransportException was thrown above; a transport error skips this
      // flush entirely.
      await oprot.Transport.FlushAsync(cancellationToken);
    }

    /// <summary>
    /// Handles executeAggregationQueryV2; like the other handlers it keeps no state between calls,
    /// so several calls can run concurrently if the service allows it.
    /// </summary>
    public async System.Threading.Tasks.Task executeAggregationQueryV2_ProcessAsync(int seqid, TProtocol iprot, TProtocol oprot, CancellationToken cancellationToken)
    {
      InternalStructs.executeAggregationQueryV2Args args = new InternalStructs.executeAggregationQueryV2Args();
      await args.ReadAsync(iprot, cancellationToken);
      await iprot.ReadMessageEndAsync(cancellationToken);
      InternalStructs.executeAggregationQueryV2Result result = new InternalStructs.executeAggregationQueryV2Result();
      try
      {
         // The await suspends this handler until the service finishes; no bytes of the reply exist
         // before that point.
         result.Success = await _iAsync.executeAggregationQueryV2Async(args.Req, cancellationToken); 
        await oprot.WriteMessageBeginAsync(new TMessage("executeAggregationQueryV2", TMessageType.Reply, seqid), cancellationToken); 
        await result.WriteAsync(oprot, cancellationToken);
      } 
      catch (TTransportException)
      {
        throw;
      }
      catch (Exception ex)
      {
        string errorMessage = "Error occurred in " + GetType().FullName + ": " + ex.Message;
        if (_logger != null)
        {
          _logger.LogError(ex, errorMessage);
        }
        else
        {
          Console.Error.WriteLine(errorMessage);
        }
        // Replaces the caught exception with a protocol-level error object that the client side
        // can decode.
        TApplicationException x = new TApplicationException(TApplicationException.ExceptionType.InternalError," Internal error.");
        await oprot.WriteMessageBeginAsync(new TMessage("executeAggregationQueryV2", TMessageType.Exception, seqid), cancellationToken);
        await x.WriteAsync(oprot, cancellationToken);
      }
      await oprot.WriteMessageEndAsync(cancellationToken);
      await oprot.Transport.FlushAsync(cancellationToken);
    }

    /// <summary>
    /// Handles executeGroupByQueryIntervalQuery with the same read, call and reply order as the
    /// other handlers.
    /// </summary>
    public async System.Threading.Tasks.Task executeGroupByQueryIntervalQuery_ProcessAsync(int seqid, TProtocol iprot, TProtocol oprot, CancellationToken cancellationToken)
    {
      InternalStructs.executeGroupByQueryIntervalQueryArgs args = new InternalStructs.executeGroupByQueryIntervalQueryArgs();
      await args.ReadAsync(iprot, cancellationToken);
      await iprot.ReadMessageEndAsync(cancellationToken);
      InternalStructs.executeGroupByQueryIntervalQueryResult result = new InternalStructs.executeGroupByQueryIntervalQueryResult();
      try
      {
         // If the service returns without throwing, its result is sent as is; this layer adds no
         // checks on the returned value.
         result.Success = await _iAsync.executeGroupByQueryIntervalQueryAsync(args.Req, cancellationToken); 
        await oprot.WriteMessageBeginAsync(new TMessage("executeGroupByQueryIntervalQuery", TMessageType.Reply, seqid), cancellationToken); 
        await result.WriteAsync(oprot, cancellationToken);
      } 
      catch (TTransportException)
      {
        throw;
      }
      catch (Exception ex)
      {
        string errorMessage = "Error occurred in " + GetType().FullName + ": " + ex.Message;
        if (_logger != null)
        {
          _logger.LogError(ex, errorMessage);
        }
        else
        {
          Console.Error.WriteLine(errorMessage);
        }
        TApplicationException x = new TApplicationException(TApplicationException.ExceptionType.InternalError," Internal error.");
        await oprot.WriteMessageBeginAsync(new TMessage("executeGroupByQueryIntervalQuery", TMessageType.Exception, seqid), cancellationToken);
        await x.WriteAsync(oprot, cancellationToken);
      }
      // Closes the Reply or Exception message begun above so the client can find where the
      // response ends.
      await oprot.WriteMessageEndAsync(cancellationToken);
      await oprot.Transport.FlushAsync(cancellationToken);
    }

    /// <summary>
    /// Handles fetchResultsV2, answering each request under the seqid it arrived with.
    /// </summary>
    public async System.Threading.Tasks.Task fetchResultsV2_ProcessAsync(int seqid, TProtocol iprot, TProtocol oprot, CancellationToken cancellationToken)
    {
      InternalStructs.fetchResultsV2Args args = new InternalStructs.fetchResultsV2Args();
      await args.ReadAsync(iprot, cancellationToken);
      await iprot.ReadMessageEndAsync(cancellationToken);
      InternalStructs.fetchResultsV2Result result = new InternalStructs.fetchResultsV2Result();
      try
      {
         // A failure here leaves Success unset, and the result struct is then never written; the
         // client gets the Exception message instead.
         result.Success = await _iAsync.fetchResultsV2Async(args.Req, cancellationToken); 
        await oprot.WriteMessageBeginAsync(new TMessage("fetchResultsV2", TMessageType.Reply, seqid), cancellationToken); 
        await result.WriteAsync(oprot, cancellationToken);
      } 
      catch (TTransportException)
      {
        throw;
      }
      catch (Exception ex)
      {
        string errorMessage = "Error occurred in " + GetType().FullName + ": " + ex.Message;
        if (_logger != null)
        {
          _logger.LogError(ex, errorMessage);
        }
        else
        {
          Console.Error.WriteLine(errorMessage);
        }
        // The same generic error is sent for every kind of failure, so the client cannot tell one
        // service failure from another by this reply.
        TApplicationException x = new TApplicationException(TApplicationException.ExceptionType.InternalError," Internal error.");
        await oprot.WriteMessageBeginAsync(new TMessage("fetchResultsV2", TMessageType.Exception, seqid), cancellationToken);
        await x.WriteAsync(oprot, cancellationToken);
      }
      await oprot.WriteMessageEndAsync(cancellationToken);
      await oprot.Transport.FlushAsync(cancellationToken);
    }

    /// <summary>
    /// Handles openSession; the request goes to the service unchanged, and nothing is checked or
    /// stored in this layer.
    /// </summary>
    public async System.Threading.Tasks.Task openSession_ProcessAsync(int seqid, TProtocol iprot, TProtocol oprot, CancellationToken cancellationToken)
    {
      InternalStructs.openSessionArgs args = new InternalStructs.openSessionArgs();
      await args.ReadAsync(iprot, cancellationToken);
      await iprot.ReadMessageEndAsync(cancellationToken);
      InternalStructs.openSessionResult result = new InternalStructs.openSessionResult();
      try
      {
         // Whatever the service returns is copied into the result for the reply; this handler
         // keeps no reference to it afterwards.
         result.Success = await _iAsync.openSessionAsync(args.Req, cancellationToken); 
        await oprot.WriteMessageBeginAsync(new TMessage("openSession", TMessageType.Reply, seqid), cancellationToken); 
        await result.WriteAsync(oprot, cancellationToken);
      } 
      catch (TTransportException)
      {
        throw;
      }
      catch (Exception ex)
      {
        string errorMessage = "Error occurred in " + GetType().FullName + ": " + ex.Message;
        if (_logger != null)
        {
          _logger.LogError(ex, errorMessage);
        }
        else
        {
          // Standard error is used only when no logger is configured, so log output goes to
          // exactly one of the two places.
          Console.Error.WriteLine(errorMessage);
        }
        TApplicationException x = new TApplicationException(TApplicationException.ExceptionType.InternalError," Internal error.");
        await oprot.WriteMessageBeginAsync(new TMessage("openSession", TMessageType.Exception, seqid), cancellationToken);
        await x.WriteAsync(oprot, cancellationToken);
      }
      await oprot.WriteMessageEndAsync(cancellationToken);
      await oprot.Transport.FlushAsync(cancellationToken);
    }

    /// <summary>
    /// Handles closeSession with the same read, call and reply order as the other handlers.
    /// </summary>
    public async System.Threading.Tasks.Task closeSession_ProcessAsync(int seqid, TProtocol iprot, TProtocol oprot, CancellationToken cancellationToken)
    {
      InternalStructs.closeSessionArgs args = new InternalStructs.closeSessionArgs();
      await args.ReadAsync(iprot, cancellationToken);
      await iprot.ReadMessageEndAsync(cancellationToken);
      InternalStructs.closeSessionResult result = new InternalStructs.closeSessionResult();
      try
      {
         // Any exception from the service other than a transport failure still produces a reply,
         // so the client is not left waiting on a closeSession call.
         result.Success = await _iAsync.closeSessionAsync(args.Req, cancellationToken); 
        await oprot.WriteMessageBeginAsync(new TMessage("closeSession", TMessageType.Reply, seqid), cancellationToken); 
        await result.WriteAsync(oprot, cancellationToken);
      } 
      catch (TTransportException)
      {
        throw;
      }
      catch (Exception ex)
      {
        string errorMessage = "Error occurred in " + GetType().FullName + ": " + ex.Message;
        if (_logger != null)
        {
          _logger.LogError(ex, errorMessage);
        }
        else
        {
          Console.Error.WriteLine(errorMessage);
        }
        TApplicationException x = new TApplicationException(TApplicationException.ExceptionType.InternalError," Internal error.");
        await oprot.WriteMessageBeginAsync(new TMessage("closeSession", TMessageType.Exception, seqid), cancellationToken);
        await x.WriteAsync(oprot, cancellationToken);
      }
      await oprot.WriteMessageEndAsync(cancellationToken);
      await oprot.Transport.FlushAsync(cancellationToken);
    }

    /// <summary>
    /// Handles executeStatement using the same order as executeStatementV2 above.
    /// </summary>
    public async System.Threading.Tasks.Task executeStatement_ProcessAsync(int seqid, TProtocol iprot, TProtocol oprot, CancellationToken cancellationToken)
    {
      InternalStructs.executeStatementArgs args = new InternalStructs.executeStatementArgs();
      await args.ReadAsync(iprot, cancellationToken);
      await iprot.ReadMessageEndAsync(cancellationToken);
      InternalStructs.executeStatementResult result = new InternalStructs.executeStatementResult();
      try
      {
         // The request object is the only argument the service receives besides the cancellation
         // token.
         result.Success = await _iAsync.executeStatementAsync(args.Req, cancellationToken); 
        await oprot.WriteMessageBeginAsync(new TMessage("executeStatement", TMessageType.Reply, seqid), cancellationToken); 
        await result.WriteAsync(oprot, cancellationToken);
      } 
      catch (TTransportException)
      {
        throw;
      }
      catch (Exception ex)
      {
        string errorMessage = "Error occurred in " + GetType().FullName + ": " + ex.Message;
        if (_logger != null)
        {
          _logger.LogError(ex, errorMessage);
        }
        else
        {
          Console.Error.WriteLine(errorMessage);
        }
        TApplicationException x = new TApplicationException(TApplicationException.ExceptionType.InternalError," Internal error.");
        await oprot.WriteMessageBeginAsync(new TMessage("executeStatement", TMessageType.Exception, seqid), cancellationToken);
        await x.WriteAsync(oprot, cancellationToken);
      }
      await oprot.WriteMessageEndAsync(cancellationToken);
      await oprot.Transport.FlushAsync(cancellationToken);
    }

    /// <summary>
    /// Handles executeBatchStatement; the batch arrives inside the single request object, and this
    /// handler treats it like any other request.
    /// </summary>
    public async System.Threading.Tasks.Task executeBatchStatement_ProcessAsync(int seqid, TProtocol iprot, TProtocol oprot, CancellationToken cancellationToken)
    {
      InternalStructs.executeBatchStatementArgs args = new InternalStructs.executeBatchStatementArgs();
      await args.ReadAsync(iprot, cancellationToken);
      await iprot.ReadMessageEndAsync(cancellationToken);
      InternalStructs.executeBatchStatementResult result = new InternalStructs.executeBatchStatementResult();
      try
      {
         // A failure anywhere in the batch surfaces here as one exception, and the client gets one
         // InternalError reply for the whole call.
         result.Success = await _iAsync.executeBatchStatementAsync(args.Req, cancellationToken); 
        await oprot.WriteMessageBeginAsync(new TMessage("executeBatchStatement", TMessageType.Reply, seqid), cancellationToken); 
        await result.WriteAsync(oprot, cancellationToken);
      } 
      catch (TTransportException)
      {
        throw;
      }
      catch (Exception ex)
      {
        string errorMessage = "Error occurred in " + GetType().FullName + ": " + ex.Message;
        if (_logger != null)
        {
          _logger.LogError(ex, errorMessage);
        }
        else
        {
          Console.Error.WriteLine(errorMessage);
        }
        TApplicationException x = new TApplicationException(TApplicationException.ExceptionType.InternalError," Internal error.");
        await oprot.WriteMessageBeginAsync(new TMessage("executeBatchStatement", TMessageType.Exception, seqid), cancellationToken);
        await x.WriteAsync(oprot, cancellationToken);
      }
      await oprot.WriteMessageEndAsync(cancellationToken);
      await oprot.Transport.FlushAsync(cancellationToken);
    }

    /// <summary>
    /// Handles executeQueryStatement along the same read, call and reply path.
    /// </summary>
    public async System.Threading.Tasks.Task executeQueryStatement_ProcessAsync(int seqid, TProtocol iprot, TProtocol oprot, CancellationToken cancellationToken)
    {
      InternalStructs.executeQueryStatementArgs args = new InternalStructs.executeQueryStatementArgs();
      await args.ReadAsync(iprot, cancellationToken);
      await iprot.ReadMessageEndAsync(cancellationToken);
      InternalStructs.executeQueryStatementResult result = new InternalStructs.executeQueryStatementResult();
      try
      {
         result.Success = await _iAsync.executeQueryStatementAsync(args.Req, cancellationToken); 
        await oprot.WriteMessageBeginAsync(new TMessage("executeQueryStatement", TMessageType.Reply, seqid), cancellationToken); 
        await result.WriteAsync(oprot, cancellationToken);
      } 
      catch (TTransportException)
      {
        throw;
      }
      catch (Exception ex)
      {
        string errorMessage = "Error occurred in " + GetType().FullName + ": " + ex.Message;
        if (_logger != null)
        {
          _logger.LogError(ex, errorMessage);
        }
        else
        {
          Console.Error.WriteLine(errorMessage);
        }
        TApplicationException x = new TApplicationException(TApplicationException.ExceptionType.InternalError," Internal error.");
        await oprot.WriteMessageBeginAsync(new TMessage("executeQueryStatement", TMessageType.Exception, seqid), cancellationToken);
        await x.WriteAsync(oprot, cancellationToken);
      }
      await oprot.WriteMessageEndAsync(cancellationToken);
      await oprot.Transport.FlushAsync(cancellationToken);
    }

    /// <summary>
    /// Handles executeUpdateStatement along the same read, call and reply path.
    /// </summary>
    public async System.Threading.Tasks.Task executeUpdateStatement_ProcessAsync(int seqid, TProtocol iprot, TProtocol oprot, CancellationToken cancellationToken)
    {
      InternalStructs.executeUpdateStatementArgs args = new InternalStructs.executeUpdateStatementArgs();
      await args.ReadAsync(iprot, cancellationToken);
      await iprot.ReadMessageEndAsync(cancellationToken);
      InternalStructs.executeUpdateStatementResult result = new InternalStructs.executeUpdateStatementResult();
      try
      {
         result.Success = await _iAsync.executeUpdateStatementAsync(args.Req, cancellationToken); 
        await oprot.WriteMessageBeginAsync(new TMessage("executeUpdateStatement", TMessageType.Reply, seqid), cancellationToken); 
        await result.WriteAsync(oprot, cancellationToken);
      } 
      catch (TTransportException)
      {
        throw;
      }
      catch (Exception ex)
      {
        string errorMessage = "Error occurred in " + GetType().FullName + ": " + ex.Message;
        if (_logger != null)
        {
          _logger.LogError(ex, errorMessage);
        }
        else
        {
          Console.Error.WriteLine(errorMessage);
        }
        TApplicationException x = new TApplicationException(TApplicationException.ExceptionType.InternalError," Internal error.");
        await oprot.WriteMessageBeginAsync(new TMessage("executeUpdateStatement", TMessageType.Exception, seqid), cancellationToken);
        await x.WriteAsync(oprot, cancellationToken);
      }
      await oprot.WriteMessageEndAsync(cancellationToken);
      await oprot.Transport.FlushAsync(cancellationToken);
    }

    /// <summary>
    /// Handles fetchResults, the counterpart of fetchResultsV2 above, with the same flow.
    /// </summary>
    public async System.Threading.Tasks.Task fetchResults_ProcessAsync(int seqid, TProtocol iprot, TProtocol oprot, CancellationToken cancellationToken)
    {
      InternalStructs.fetchResultsArgs args = new InternalStructs.fetchResultsArgs();
      await args.ReadAsync(iprot, cancellationToken);
      await iprot.ReadMessageEndAsync(cancellationToken);
      InternalStructs.fetchResultsResult result = new InternalStructs.fetchResultsResult();
      try
      {
         result.Success = await _iAsync.fetchResultsAsync(args.Req, cancellationToken); 
        await oprot.WriteMessageBeginAsync(new TMessage("fetchResults", TMessageType.Reply, seqid), cancellationToken); 
        await result.WriteAsync(oprot, cancellationToken);
      } 
      catch (TTransportException)
      {
        throw;
      }
      catch (Exception ex)
      {
        string errorMessage = "Error occurred in " + GetType().FullName + ": " + ex.Message;
        if (_logger != null)
        {
          _logger.LogError(ex, errorMessage);
        }
        else
        {
          Console.Error.WriteLine(errorMessage);
        }
        TApplicationException x = new TApplicationException(TApplicationException.ExceptionType.InternalError," Internal error.");
        await oprot.WriteMessageBeginAsync(new TMessage("fetchResults", TMessageType.Exception, seqid), cancellationToken);
        await x.WriteAsync(oprot, cancellationToken);
      }
      await oprot.WriteMessageEndAsync(cancellationToken);
      await oprot.Transport.FlushAsync(cancellationToken);
    }

    /// <summary>
    /// Handles fetchMetadata; as in every handler here, the reply is tagged with the incoming
    /// seqid.
    /// </summary>
    public async System.Threading.Tasks.Task fetchMetadata_ProcessAsync(int seqid, TProtocol iprot, TProtocol oprot, CancellationToken cancellationToken)
    {
      InternalStructs.fetchMetadataArgs args = new InternalStructs.fetchMetadataArgs();
      await args.ReadAsync(iprot, cancellationToken);
      await iprot.ReadMessageEndAsync(cancellationToken);
      InternalStructs.fetchMetadataResult result = new InternalStructs.fetchMetadataResult();
      try
      {
         result.Success = await _iAsync.fetchMetadataAsync(args.Req, cancellationToken); 
        await oprot.WriteMessageBeginAsync(new TMessage("fetchMetadata", TMessageType.Reply, seqid), cancellationToken); 
        await result.WriteAsync(oprot, cancellationToken);
      } 
      catch (TTransportException)
      {
        throw;
      }
      catch (Exception ex)
      {
        string errorMessage = "Error occurred in " + GetType().FullName + ": " + ex.Message;
        if (_logger != null)
        {
          _logger.LogError(ex, errorMessage);
        }
        else
        {
          Console.Error.WriteLine(errorMessage);
        }
        TApplicationException x = new TApplicationException(TApplicationException.ExceptionType.InternalError," Internal error.");
        await oprot.WriteMessageBeginAsync(new TMessage("fetchMetadata", TMessageType.Exception, seqid), cancellationToken);
        await x.WriteAsync(oprot, cancellationToken);
      }
      await oprot.WriteMessageEndAsync(cancellationToken);
      // Last step of the exchange; the data only reaches the client once the transport is flushed.
      await oprot.Transport.FlushAsync(cancellationToken);
    }
  }

}
