/*
 * Dispatches fifteen incoming Thrift calls on the server side, one handler per remote method. Each
 * handler decodes that method's argument struct from the input protocol and passes its fields to
 * the matching method of the shared _iAsync implementation. It then writes the result struct as a
 * Reply message, or a generic InternalError TApplicationException as an Exception message, under
 * the same method name and seqid. The handlers expect the message header to have been read
 * already, and they read the rest of the request before writing anything. Only the _iAsync and
 * _logger fields are shared between handlers.
 */
using System;
using Microsoft.Extensions.Logging;

public partial class IClientRPCService {
  public partial class AsyncProcessor : Thrift.Processor.ITAsyncProcessor {
    /// <summary>
    /// Handles one requestStatementId call; seqid is the client's sequence number and is written
    /// back unchanged in the response header, so the client can pair this response with its
    /// request.
    /// </summary>
    public async System.Threading.Tasks.Task requestStatementId_ProcessAsync(int seqid, Thrift.Protocol.TProtocol iprot, Thrift.Protocol.TProtocol oprot, System.Threading.CancellationToken cancellationToken)
    {
      InternalStructs.requestStatementIdArgs args = new InternalStructs.requestStatementIdArgs();
      // The header (name, type, seqid) was already consumed by the caller, so this starts at the
      // argument struct; reading the whole struct keeps the stream aligned even for fields the
      // handler ignores.
      await args.ReadAsync(iprot, cancellationToken);
      // The inbound message is closed before any output is produced, so the request is fully
      // consumed whether the call below succeeds or throws.
      await iprot.ReadMessageEndAsync(cancellationToken);
      // Created outside the try, but it is written only on the success path; on failure the client
      // receives an exception message instead of this struct.
      InternalStructs.requestStatementIdResult result = new InternalStructs.requestStatementIdResult();
      try {
        // Only the session id from the request is passed on; whatever the implementation returns
        // becomes the reply's success value.
        result.Success = await _iAsync.requestStatementIdAsync(args.SessionId, cancellationToken);
        // The Reply header is written only after the implementation returns, so when the
        // implementation throws, no part of a Reply is on the wire yet and the catch block can
        // start an Exception message in its place.
        await oprot.WriteMessageBeginAsync(new Thrift.Protocol.Entities.TMessage("requestStatementId", Thrift.Protocol.Entities.TMessageType.Reply, seqid), cancellationToken); 
        await result.WriteAsync(oprot, cancellationToken);
      } catch (Thrift.Transport.TTransportException) {
        // Transport failures are rethrown untouched: the connection itself is the problem, so no
        // error reply is attempted, and the closing WriteMessageEnd and Flush below are skipped as
        // the exception leaves the method.
        throw;
      } catch (Exception ex) {
        // Uses the runtime type, so for a plain AsyncProcessor and an exception whose Message is
        // "boom" this builds "Error occurred in IClientRPCService+AsyncProcessor: boom", the plus
        // sign being how .NET names nested types.
        string errorMessage = "Error occurred in " + GetType().FullName + ": " + ex.Message;
        // The logger is optional; with one, the exception object goes along so its stack trace is
        // logged, while the console fallback prints only the one-line message.
        if (_logger != null)
        {
          _logger.LogError(ex, errorMessage);
        }
        else
        {
          Console.Error.WriteLine(errorMessage);
        }
        // The client learns only that an internal error occurred, with the fixed text " Internal
        // error." including its leading space; the real exception message stays in the server log.
        Thrift.TApplicationException x = new Thrift.TApplicationException(Thrift.TApplicationException.ExceptionType.InternalError," Internal error.");
        // Same method name and seqid as a successful reply, but with the Exception message type,
        // which tells the client to decode an application exception instead of a result struct.
        await oprot.WriteMessageBeginAsync(new Thrift.Protocol.Entities.TMessage("requestStatementId", Thrift.Protocol.Entities.TMessageType.Exception, seqid), cancellationToken);
        await x.WriteAsync(oprot, cancellationToken);
      }
      // Reached on both the success path and the handled-error path, closing whichever message was
      // begun inside the try or catch.
      await oprot.WriteMessageEndAsync(cancellationToken);
      // Pushes the buffered response bytes out to the client; without the flush, a buffering
      // transport could hold the reply back and the client would keep waiting.
      await oprot.Transport.FlushAsync(cancellationToken);
    }
    
    /// <summary>
    /// Handles createSchemaTemplate the same way; the string "createSchemaTemplate" in both headers
    /// must equal the name the client sent, or the client cannot match the response.
    /// </summary>
    public async System.Threading.Tasks.Task createSchemaTemplate_ProcessAsync(int seqid, Thrift.Protocol.TProtocol iprot, Thrift.Protocol.TProtocol oprot, System.Threading.CancellationToken cancellationToken)
    {
      InternalStructs.createSchemaTemplateArgs args = new InternalStructs.createSchemaTemplateArgs();
      await args.ReadAsync(iprot, cancellationToken);
      await iprot.ReadMessageEndAsync(cancellationToken);
      InternalStructs.createSchemaTemplateResult result = new InternalStructs.createSchemaTemplateResult();
      try {
        // The request object is passed through whole, without inspection; validating its contents
        // is left to the implementation.
        result.Success = await _iAsync.createSchemaTemplateAsync(args.Req, cancellationToken);
        // Per Thrift, the reply header carries the method name, the Reply type and the original
        // seqid.
        await oprot.WriteMessageBeginAsync(new Thrift.Protocol.Entities.TMessage("createSchemaTemplate", Thrift.Protocol.Entities.TMessageType.Reply, seqid), cancellationToken); 
        await result.WriteAsync(oprot, cancellationToken);
      } catch (Thrift.Transport.TTransportException) {
        // Rethrown so the caller sees the broken connection; any other exception type, including
        // an OperationCanceledException raised through the token, falls into the catch below.
        throw;
      } catch (Exception ex) {
        string errorMessage = "Error occurred in " + GetType().FullName + ": " + ex.Message;
        if (_logger != null)
        {
          _logger.LogError(ex, errorMessage);
        }
        else
        {
          Console.Error.WriteLine(errorMessage);
        }
        // A new exception object is built for each failure; it carries only the InternalError type
        // and the fixed text, never the caught exception.
        Thrift.TApplicationException x = new Thrift.TApplicationException(Thrift.TApplicationException.ExceptionType.InternalError," Internal error.");
        await oprot.WriteMessageBeginAsync(new Thrift.Protocol.Entities.TMessage("createSchemaTemplate", Thrift.Protocol.Entities.TMessageType.Exception, seqid), cancellationToken);
        await x.WriteAsync(oprot, cancellationToken);
      }
      await oprot.WriteMessageEndAsync(cancellationToken);
      await oprot.Transport.FlushAsync(cancellationToken);
    }
    
    /// <summary>
    /// Handles appendSchemaTemplate; the decode, call, reply and flush steps are identical to
    /// createSchemaTemplate, and only the argument and result structs and the method name differ.
    /// </summary>
    public async System.Threading.Tasks.Task appendSchemaTemplate_ProcessAsync(int seqid, Thrift.Protocol.TProtocol iprot, Thrift.Protocol.TProtocol oprot, System.Threading.CancellationToken cancellationToken)
    {
      InternalStructs.appendSchemaTemplateArgs args = new InternalStructs.appendSchemaTemplateArgs();
      await args.ReadAsync(iprot, cancellationToken);
      await iprot.ReadMessageEndAsync(cancellationToken);
      InternalStructs.appendSchemaTemplateResult result = new InternalStructs.appendSchemaTemplateResult();
      try {
        // As with the other template calls, the single Req field of the argument struct is the
        // only input forwarded.
        result.Success = await _iAsync.appendSchemaTemplateAsync(args.Req, cancellationToken);
        await oprot.WriteMessageBeginAsync(new Thrift.Protocol.Entities.TMessage("appendSchemaTemplate", Thrift.Protocol.Entities.TMessageType.Reply, seqid), cancellationToken); 
        await result.WriteAsync(oprot, cancellationToken);
      } catch (Thrift.Transport.TTransportException) {
        throw;
      } catch (Exception ex) {
        // The text is composed once, before the branch, so the logger and the console fallback
        // report identical wording.
        string errorMessage = "Error occurred in " + GetType().FullName + ": " + ex.Message;
        if (_logger != null)
        {
          _logger.LogError(ex, errorMessage);
        }
        else
        {
          Console.Error.WriteLine(errorMessage);
        }
        Thrift.TApplicationException x = new Thrift.TApplicationException(Thrift.TApplicationException.ExceptionType.InternalError," Internal error.");
        await oprot.WriteMessageBeginAsync(new Thrift.Protocol.Entities.TMessage("appendSchemaTemplate", Thrift.Protocol.Entities.TMessageType.Exception, seqid), cancellationToken);
        await x.WriteAsync(oprot, cancellationToken);
      }
      await oprot.WriteMessageEndAsync(cancellationToken);
      await oprot.Transport.FlushAsync(cancellationToken);
    }
    
    /// <summary>
    /// Handles pruneSchemaTemplate; like every handler here it awaits each protocol step in order,
    /// because Thrift messages on one protocol must be written sequentially.
    /// </summary>
    public async System.Threading.Tasks.Task pruneSchemaTemplate_ProcessAsync(int seqid, Thrift.Protocol.TProtocol iprot, Thrift.Protocol.TProtocol oprot, System.Threading.CancellationToken cancellationToken)
    {
      InternalStructs.pruneSchemaTemplateArgs args = new InternalStructs.pruneSchemaTemplateArgs();
      await args.ReadAsync(iprot, cancellationToken);
      await iprot.ReadMessageEndAsync(cancellationToken);
      InternalStructs.pruneSchemaTemplateResult result = new InternalStructs.pruneSchemaTemplateResult();
      try {
        // Whatever the implementation returns, null included, is stored as the success value and
        // serialized as is.
        result.Success = await _iAsync.pruneSchemaTemplateAsync(args.Req, cancellationToken);
        await oprot.WriteMessageBeginAsync(new Thrift.Protocol.Entities.TMessage("pruneSchemaTemplate", Thrift.Protocol.Entities.TMessageType.Reply, seqid), cancellationToken); 
        await result.WriteAsync(oprot, cancellationToken);
      } catch (Thrift.Transport.TTransportException) {
        throw;
      } catch (Exception ex) {
        string errorMessage = "Error occurred in " + GetType().FullName + ": " + ex.Message;
        if (_logger != null)
        {
          _logger.LogError(ex, errorMessage);
        }
        else
        {
          Console.Error.WriteLine(errorMessage);
        }
        // The Exception-type header replaces the Reply header, which was never written on this
        // path.
        Thrift.TApplicationException x = new Thrift.TApplicationException(Thrift.TApplicationException.ExceptionType.InternalError," Internal error.");
        await oprot.WriteMessageBeginAsync(new Thrift.Protocol.Entities.TMessage("pruneSchemaTemplate", Thrift.Protocol.Entities.TMessageType.Exception, seqid), cancellationToken);
        await x.WriteAsync(oprot, cancellationToken);
      }
      await oprot.WriteMessageEndAsync(cancellationToken);
      await oprot.Transport.FlushAsync(cancellationToken);
    }
    
    /// <summary>
    /// Handles querySchemaTemplate, forwarding its Req and replying with the returned value.
    /// </summary>
    public async System.Threading.Tasks.Task querySchemaTemplate_ProcessAsync(int seqid, Thrift.Protocol.TProtocol iprot, Thrift.Protocol.TProtocol oprot, System.Threading.CancellationToken cancellationToken)
    {
      InternalStructs.querySchemaTemplateArgs args = new InternalStructs.querySchemaTemplateArgs();
      await args.ReadAsync(iprot, cancellationToken);
      await iprot.ReadMessageEndAsync(cancellationToken);
      InternalStructs.querySchemaTemplateResult result = new InternalStructs.querySchemaTemplateResult();
      try {
        // Cancellation is handed on to the implementation; if it surfaces as an
        // OperationCanceledException, that is not a transport exception, so it is logged and
        // reported to the client as an internal error.
        result.Success = await _iAsync.querySchemaTemplateAsync(args.Req, cancellationToken);
        await oprot.WriteMessageBeginAsync(new Thrift.Protocol.Entities.TMessage("querySchemaTemplate", Thrift.Protocol.Entities.TMessageType.Reply, seqid), cancellationToken); 
        await result.WriteAsync(oprot, cancellationToken);
      } catch (Thrift.Transport.TTransportException) {
        throw;
      } catch (Exception ex) {
        string errorMessage = "Error occurred in " + GetType().FullName + ": " + ex.Message;
        if (_logger != null)
        {
          _logger.LogError(ex, errorMessage);
        }
        else
        {
          // Used only when no logger was supplied, so errors are never silently dropped.
          Console.Error.WriteLine(errorMessage);
        }
        Thrift.TApplicationException x = new Thrift.TApplicationException(Thrift.TApplicationException.ExceptionType.InternalError," Internal error.");
        await oprot.WriteMessageBeginAsync(new Thrift.Protocol.Entities.TMessage("querySchemaTemplate", Thrift.Protocol.Entities.TMessageType.Exception, seqid), cancellationToken);
        await x.WriteAsync(oprot, cancellationToken);
      }
      await oprot.WriteMessageEndAsync(cancellationToken);
      await oprot.Transport.FlushAsync(cancellationToken);
    }
    
    /// <summary>
    /// Handles showConfigurationTemplate, which takes no arguments from the request.
    /// </summary>
    public async System.Threading.Tasks.Task showConfigurationTemplate_ProcessAsync(int seqid, Thrift.Protocol.TProtocol iprot, Thrift.Protocol.TProtocol oprot, System.Threading.CancellationToken cancellationToken)
    {
      InternalStructs.showConfigurationTemplateArgs args = new InternalStructs.showConfigurationTemplateArgs();
      // The argument struct is still read even though none of its fields are used: the struct's
      // bytes, at least its stop field, must be consumed so the next read from iprot starts at the
      // right place.
      await args.ReadAsync(iprot, cancellationToken);
      await iprot.ReadMessageEndAsync(cancellationToken);
      InternalStructs.showConfigurationTemplateResult result = new InternalStructs.showConfigurationTemplateResult();
      try {
        // No request data is forwarded; only the cancellation token goes to the implementation.
        result.Success = await _iAsync.showConfigurationTemplateAsync(cancellationToken);
        await oprot.WriteMessageBeginAsync(new Thrift.Protocol.Entities.TMessage("showConfigurationTemplate", Thrift.Protocol.Entities.TMessageType.Reply, seqid), cancellationToken); 
        await result.WriteAsync(oprot, cancellationToken);
      } catch (Thrift.Transport.TTransportException) {
        throw;
      } catch (Exception ex) {
        string errorMessage = "Error occurred in " + GetType().FullName + ": " + ex.Message;
        if (_logger != null)
        {
          _logger.LogError(ex, errorMessage);
        }
        else
        {
          Console.Error.WriteLine(errorMessage);
        }
        Thrift.TApplicationException x = new Thrift.TApplicationException(Thrift.TApplicationException.ExceptionType.InternalError," Internal error.");
        await oprot.WriteMessageBeginAsync(new Thrift.Protocol.Entities.TMessage("showConfigurationTemplate", Thrift.Protocol.Entities.TMessageType.Exception, seqid), cancellationToken);
        await x.WriteAsync(oprot, cancellationToken);
      }
      await oprot.WriteMessageEndAsync(cancellationToken);
      await oprot.Transport.FlushAsync(cancellationToken);
    }
    
    /// <summary>
    /// Handles showConfiguration, which targets a node chosen by the client.
    /// </summary>
    public async System.Threading.Tasks.Task showConfiguration_ProcessAsync(int seqid, Thrift.Protocol.TProtocol iprot, Thrift.Protocol.TProtocol oprot, System.Threading.CancellationToken cancellationToken)
    {
      InternalStructs.showConfigurationArgs args = new InternalStructs.showConfigurationArgs();
      await args.ReadAsync(iprot, cancellationToken);
      await iprot.ReadMessageEndAsync(cancellationToken);
      InternalStructs.showConfigurationResult result = new InternalStructs.showConfigurationResult();
      try {
        // The NodeId field is forwarded as decoded; any range or existence check is up to the
        // implementation.
        result.Success = await _iAsync.showConfigurationAsync(args.NodeId, cancellationToken);
        await oprot.WriteMessageBeginAsync(new Thrift.Protocol.Entities.TMessage("showConfiguration", Thrift.Protocol.Entities.TMessageType.Reply, seqid), cancellationToken); 
        await result.WriteAsync(oprot, cancellationToken);
      } catch (Thrift.Transport.TTransportException) {
        throw;
      } catch (Exception ex) {
        string errorMessage = "Error occurred in " + GetType().FullName + ": " + ex.Message;
        if (_logger != null)
        {
          // Logged at error level together with the exception before the generic reply is written,
          // so the log entry exists even if writing the reply then fails.
          _logger.LogError(ex, errorMessage);
        }
        else
        {
          Console.Error.WriteLine(errorMessage);
        }
        Thrift.TApplicationException x = new Thrift.TApplicationException(Thrift.TApplicationException.ExceptionType.InternalError," Internal error.");
        await oprot.WriteMessageBeginAsync(new Thrift.Protocol.Entities.TMessage("showConfiguration", Thrift.Protocol.Entities.TMessageType.Exception, seqid), cancellationToken);
        await x.WriteAsync(oprot, cancellationToken);
      }
      await oprot.WriteMessageEndAsync(cancellationToken);
      await oprot.Transport.FlushAsync(cancellationToken);
    }
    
    /// <summary>
    /// Handles setSchemaTemplate; the flow matches the other template handlers, with its own
    /// argument and result structs.
    /// </summary>
    public async System.Threading.Tasks.Task setSchemaTemplate_ProcessAsync(int seqid, Thrift.Protocol.TProtocol iprot, Thrift.Protocol.TProtocol oprot, System.Threading.CancellationToken cancellationToken)
    {
      InternalStructs.setSchemaTemplateArgs args = new InternalStructs.setSchemaTemplateArgs();
      await args.ReadAsync(iprot, cancellationToken);
      await iprot.ReadMessageEndAsync(cancellationToken);
      InternalStructs.setSchemaTemplateResult result = new InternalStructs.setSchemaTemplateResult();
      try {
        // The request is forwarded whole as Req; the reply's success value is whatever the
        // implementation returns.
        result.Success = await _iAsync.setSchemaTemplateAsync(args.Req, cancellationToken);
        await oprot.WriteMessageBeginAsync(new Thrift.Protocol.Entities.TMessage("setSchemaTemplate", Thrift.Protocol.Entities.TMessageType.Reply, seqid), cancellationToken); 
        await result.WriteAsync(oprot, cancellationToken);
      } catch (Thrift.Transport.TTransportException) {
        throw;
      } catch (Exception ex) {
        string errorMessage = "Error occurred in " + GetType().FullName + ": " + ex.Message;
        if (_logger != null)
        {
          _logger.LogError(ex, errorMessage);
        }
        else
        {
          Console.Error.WriteLine(errorMessage);
        }
        Thrift.TApplicationException x = new Thrift.TApplicationException(Thrift.TApplicationException.ExceptionType.InternalError," Internal error.");
        // Uses the same method name string as the Reply header above; both copies must change
        // together if the method is renamed.
        await oprot.WriteMessageBeginAsync(new Thrift.Protocol.Entities.TMessage("setSchemaTemplate", Thrift.Protocol.Entities.TMessageType.Exception, seqid), cancellationToken);
        await x.WriteAsync(oprot, cancellationToken);
      }
      await oprot.WriteMessageEndAsync(cancellationToken);
      await oprot.Transport.FlushAsync(cancellationToken);
    }
    
    /// <summary>
    /// Handles unsetSchemaTemplate, mirroring setSchemaTemplate with its own structs and method
    /// name.
    /// </summary>
    public async System.Threading.Tasks.Task unsetSchemaTemplate_ProcessAsync(int seqid, Thrift.Protocol.TProtocol iprot, Thrift.Protocol.TProtocol oprot, System.Threading.CancellationToken cancellationToken)
    {
      InternalStructs.unsetSchemaTemplateArgs args = new InternalStructs.unsetSchemaTemplateArgs();
      await args.ReadAsync(iprot, cancellationToken);
      await iprot.ReadMessageEndAsync(cancellationToken);
      InternalStructs.unsetSchemaTemplateResult result = new InternalStructs.unsetSchemaTemplateResult();
      try {
        // Only Req is taken from the decoded arguments; it reaches the implementation unchanged.
        result.Success = await _iAsync.unsetSchemaTemplateAsync(args.Req, cancellationToken);
        await oprot.WriteMessageBeginAsync(new Thrift.Protocol.Entities.TMessage("unsetSchemaTemplate", Thrift.Protocol.Entities.TMessageType.Reply, seqid), cancellationToken); 
        await result.WriteAsync(oprot, cancellationToken);
      } catch (Thrift.Transport.TTransportException) {
        throw;
      } catch (Exception ex) {
        string errorMessage = "Error occurred in " + GetType().FullName + ": " + ex.Message;
        if (_logger != null)
        {
          _logger.LogError(ex, errorMessage);
        }
        else
        {
          Console.Error.WriteLine(errorMessage);
        }
        Thrift.TApplicationException x = new Thrift.TApplicationException(Thrift.TApplicationException.ExceptionType.InternalError," Internal error.");
        await oprot.WriteMessageBeginAsync(new Thrift.Protocol.Entities.TMessage("unsetSchemaTemplate", Thrift.Protocol.Entities.TMessageType.Exception, seqid), cancellationToken);
        await x.WriteAsync(oprot, cancellationToken);
      }
      await oprot.WriteMessageEndAsync(cancellationToken);
      await oprot.Transport.FlushAsync(cancellationToken);
    }
    
    /// <summary>
    /// Handles dropSchemaTemplate with the same read, call, reply and flush order as the other
    /// handlers.
    /// </summary>
    public async System.Threading.Tasks.Task dropSchemaTemplate_ProcessAsync(int seqid, Thrift.Protocol.TProtocol iprot, Thrift.Protocol.TProtocol oprot, System.Threading.CancellationToken cancellationToken)
    {
      InternalStructs.dropSchemaTemplateArgs args = new InternalStructs.dropSchemaTemplateArgs();
      await args.ReadAsync(iprot, cancellationToken);
      await iprot.ReadMessageEndAsync(cancellationToken);
      InternalStructs.dropSchemaTemplateResult result = new InternalStructs.dropSchemaTemplateResult();
      try {
        // The implementation's returned value becomes the success field that the result struct
        // serializes below.
        result.Success = await _iAsync.dropSchemaTemplateAsync(args.Req, cancellationToken);
        await oprot.WriteMessageBeginAsync(new Thrift.Protocol.Entities.TMessage("dropSchemaTemplate", Thrift.Protocol.Entities.TMessageType.Reply, seqid), cancellationToken); 
        await result.WriteAsync(oprot, cancellationToken);
      } catch (Thrift.Transport.TTransportException) {
        throw;
      } catch (Exception ex) {
        string errorMessage = "Error occurred in " + GetType().FullName + ": " + ex.Message;
        if (_logger != null)
        {
          _logger.LogError(ex, errorMessage);
        }
        else
        {
          Console.Error.WriteLine(errorMessage);
        }
        Thrift.TApplicationException x = new Thrift.TApplicationException(Thrift.TApplicationException.ExceptionType.InternalError," Internal error.");
        await oprot.WriteMessageBeginAsync(new Thrift.Protocol.Entities.TMessage("dropSchemaTemplate", Thrift.Protocol.Entities.TMessageType.Exception, seqid), cancellationToken);
        await x.WriteAsync(oprot, cancellationToken);
      }
      await oprot.WriteMessageEndAsync(cancellationToken);
      await oprot.Transport.FlushAsync(cancellationToken);
    }
    
    /// <summary>
    /// Handles createTimeseriesUsingSchemaTemplate; apart from its longer method name, the flow is
    /// the same as the other template handlers.
    /// </summary>
    public async System.Threading.Tasks.Task createTimeseriesUsingSchemaTemplate_ProcessAsync(int seqid, Thrift.Protocol.TProtocol iprot, Thrift.Protocol.TProtocol oprot, System.Threading.CancellationToken cancellationToken)
    {
      InternalStructs.createTimeseriesUsingSchemaTemplateArgs args = new InternalStructs.createTimeseriesUsingSchemaTemplateArgs();
      await args.ReadAsync(iprot, cancellationToken);
      await iprot.ReadMessageEndAsync(cancellationToken);
      InternalStructs.createTimeseriesUsingSchemaTemplateResult result = new InternalStructs.createTimeseriesUsingSchemaTemplateResult();
      try {
        // The request struct is forwarded as decoded; the call is not retried here on failure.
        result.Success = await _iAsync.createTimeseriesUsingSchemaTemplateAsync(args.Req, cancellationToken);
        // The header's name string is the full method name, which the client uses to recognize
        // this reply.
        await oprot.WriteMessageBeginAsync(new Thrift.Protocol.Entities.TMessage("createTimeseriesUsingSchemaTemplate", Thrift.Protocol.Entities.TMessageType.Reply, seqid), cancellationToken); 
        await result.WriteAsync(oprot, cancellationToken);
      } catch (Thrift.Transport.TTransportException) {
        throw;
      } catch (Exception ex) {
        string errorMessage = "Error occurred in " + GetType().FullName + ": " + ex.Message;
        if (_logger != null)
        {
          _logger.LogError(ex, errorMessage);
        }
        else
        {
          Console.Error.WriteLine(errorMessage);
        }
        Thrift.TApplicationException x = new Thrift.TApplicationException(Thrift.TApplicationException.ExceptionType.InternalError," Internal error.");
        await oprot.WriteMessageBeginAsync(new Thrift.Protocol.Entities.TMessage("createTimeseriesUsingSchemaTemplate", Thrift.Protocol.Entities.TMessageType.Exception, seqid), cancellationToken);
        await x.WriteAsync(oprot, cancellationToken);
      }
      await oprot.WriteMessageEndAsync(cancellationToken);
      await oprot.Transport.FlushAsync(cancellationToken);
    }
    
    /// <summary>
    /// Handles handshake, forwarding the client-supplied Info field.
    /// </summary>
    public async System.Threading.Tasks.Task handshake_ProcessAsync(int seqid, Thrift.Protocol.TProtocol iprot, Thrift.Protocol.TProtocol oprot, System.Threading.CancellationToken cancellationToken)
    {
      InternalStructs.handshakeArgs args = new InternalStructs.handshakeArgs();
      await args.ReadAsync(iprot, cancellationToken);
      await iprot.ReadMessageEndAsync(cancellationToken);
      InternalStructs.handshakeResult result = new InternalStructs.handshakeResult();
      try {
        // The implementation's result is sent back as the reply's success value; a throw here
        // produces the generic internal-error response instead.
        result.Success = await _iAsync.handshakeAsync(args.Info, cancellationToken);
        await oprot.WriteMessageBeginAsync(new Thrift.Protocol.Entities.TMessage("handshake", Thrift.Protocol.Entities.TMessageType.Reply, seqid), cancellationToken); 
        await result.WriteAsync(oprot, cancellationToken);
      } catch (Thrift.Transport.TTransportException) {
        throw;
      } catch (Exception ex) {
        string errorMessage = "Error occurred in " + GetType().FullName + ": " + ex.Message;
        if (_logger != null)
        {
          _logger.LogError(ex, errorMessage);
        }
        else
        {
          Console.Error.WriteLine(errorMessage);
        }
        Thrift.TApplicationException x = new Thrift.TApplicationException(Thrift.TApplicationException.ExceptionType.InternalError," Internal error.");
        await oprot.WriteMessageBeginAsync(new Thrift.Protocol.Entities.TMessage("handshake", Thrift.Protocol.Entities.TMessageType.Exception, seqid), cancellationToken);
        await x.WriteAsync(oprot, cancellationToken);
      }
      await oprot.WriteMessageEndAsync(cancellationToken);
      await oprot.Transport.FlushAsync(cancellationToken);
    }
    
    /// <summary>
    /// Handles sendPipeData, which carries a single buffer argument.
    /// </summary>
    public async System.Threading.Tasks.Task sendPipeData_ProcessAsync(int seqid, Thrift.Protocol.TProtocol iprot, Thrift.Protocol.TProtocol oprot, System.Threading.CancellationToken cancellationToken)
    {
      InternalStructs.sendPipeDataArgs args = new InternalStructs.sendPipeDataArgs();
      await args.ReadAsync(iprot, cancellationToken);
      await iprot.ReadMessageEndAsync(cancellationToken);
      InternalStructs.sendPipeDataResult result = new InternalStructs.sendPipeDataResult();
      try {
        // Buff is forwarded as decoded from the request; this handler does not look at its length
        // or contents.
        result.Success = await _iAsync.sendPipeDataAsync(args.Buff, cancellationToken);
        await oprot.WriteMessageBeginAsync(new Thrift.Protocol.Entities.TMessage("sendPipeData", Thrift.Protocol.Entities.TMessageType.Reply, seqid), cancellationToken); 
        await result.WriteAsync(oprot, cancellationToken);
      } catch (Thrift.Transport.TTransportException) {
        throw;
      } catch (Exception ex) {
        string errorMessage = "Error occurred in " + GetType().FullName + ": " + ex.Message;
        if (_logger != null)
        {
          _logger.LogError(ex, errorMessage);
        }
        else
        {
          Console.Error.WriteLine(errorMessage);
        }
        Thrift.TApplicationException x = new Thrift.TApplicationException(Thrift.TApplicationException.ExceptionType.InternalError," Internal error.");
        await oprot.WriteMessageBeginAsync(new Thrift.Protocol.Entities.TMessage("sendPipeData", Thrift.Protocol.Entities.TMessageType.Exception, seqid), cancellationToken);
        await x.WriteAsync(oprot, cancellationToken);
      }
      await oprot.WriteMessageEndAsync(cancellationToken);
      await oprot.Transport.FlushAsync(cancellationToken);
    }
    
    /// <summary>
    /// Handles sendFile, the only handler here that forwards two argument fields.
    /// </summary>
    public async System.Threading.Tasks.Task sendFile_ProcessAsync(int seqid, Thrift.Protocol.TProtocol iprot, Thrift.Protocol.TProtocol oprot, System.Threading.CancellationToken cancellationToken)
    {
      InternalStructs.sendFileArgs args = new InternalStructs.sendFileArgs();
      await args.ReadAsync(iprot, cancellationToken);
      await iprot.ReadMessageEndAsync(cancellationToken);
      InternalStructs.sendFileResult result = new InternalStructs.sendFileResult();
      try {
        // MetaInfo and Buff go to the implementation in that order, matching the parameter order
        // of sendFileAsync.
        result.Success = await _iAsync.sendFileAsync(args.MetaInfo, args.Buff, cancellationToken);
        await oprot.WriteMessageBeginAsync(new Thrift.Protocol.Entities.TMessage("sendFile", Thrift.Protocol.Entities.TMessageType.Reply, seqid), cancellationToken); 
        await result.WriteAsync(oprot, cancellationToken);
      } catch (Thrift.Transport.TTransportException) {
        throw;
      } catch (Exception ex) {
        string errorMessage = "Error occurred in " + GetType().FullName + ": " + ex.Message;
        if (_logger != null)
        {
          // The exception object goes to the logger; only the composed text reaches the console
          // fallback.
          _logger.LogError(ex, errorMessage);
        }
        else
        {
          Console.Error.WriteLine(errorMessage);
        }
        Thrift.TApplicationException x = new Thrift.TApplicationException(Thrift.TApplicationException.ExceptionType.InternalError," Internal error.");
        await oprot.WriteMessageBeginAsync(new Thrift.Protocol.Entities.TMessage("sendFile", Thrift.Protocol.Entities.TMessageType.Exception, seqid), cancellationToken);
        await x.WriteAsync(oprot, cancellationToken);
      }
      await oprot.WriteMessageEndAsync(cancellationToken);
      await oprot.Transport.FlushAsync(cancellationToken);
    }
    
    /// <summary>
    /// Handles pipeTransfer, forwarding its Req field and replying with the returned value.
    /// </summary>
    public async System.Threading.Tasks.Task pipeTransfer_ProcessAsync(int seqid, Thrift.Protocol.TProtocol iprot, Thrift.Protocol.TProtocol oprot, System.Threading.CancellationToken cancellationToken)
    {
      InternalStructs.pipeTransferArgs args = new InternalStructs.pipeTransferArgs();
      await args.ReadAsync(iprot, cancellationToken);
      await iprot.ReadMessageEndAsync(cancellationToken);
      InternalStructs.pipeTransferResult result = new InternalStructs.pipeTransferResult();
      try {
        // A throw from the implementation here leaves nothing written to oprot yet, so the catch
        // can still send a complete Exception message.
        result.Success = await _iAsync.pipeTransferAsync(args.Req, cancellationToken);
        await oprot.WriteMessageBeginAsync(new Thrift.Protocol.Entities.TMessage("pipeTransfer", Thrift.Protocol.Entities.TMessageType.Reply, seqid), cancellationToken); 
        await result.WriteAsync(oprot, cancellationToken);
      } catch (Thrift.Transport.TTransportException) {
        throw;
      } catch (Exception ex) {
        string errorMessage = "Error occurred in " + GetType().FullName + ": " + ex.Message;
        if (_logger != null)
        {
          _logger.LogError(ex, errorMessage);
        }
        else
        {
          Console.Error.WriteLine(errorMessage);
        }
        Thrift.TApplicationException x = new Thrift.TApplicationException(Thrift.TApplicationException.ExceptionType.InternalError," Internal error.");
        await oprot.WriteMessageBeginAsync(new Thrift.Protocol.Entities.TMessage("pipeTransfer", Thrift.Protocol.Entities.TMessageType.Exception, seqid), cancellationToken);
        await x.WriteAsync(oprot, cancellationToken);
      }
      // Closes the reply or exception message started in the try or catch block; skipped only when
      // a transport exception was rethrown.
      await oprot.WriteMessageEndAsync(cancellationToken);
      // The flush ends each handler, so every call's response is sent before the handler's task
      // completes.
      await oprot.Transport.FlushAsync(cancellationToken);
    }
    
  }
  
}
