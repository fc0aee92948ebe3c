/*
 * Decodes call arguments from a Thrift protocol and encodes replies to it. Args runs the struct
 * read loop for every call and hands each field header to a subclass's ReadFieldAsync. That method
 * either consumes the value and returns true, or returns false so the loop skips it. Result<T>
 * writes the reply struct with the success value as field 0. The empty classes at the end only
 * give each call its own named args and result type, built on these few shapes. Reads and writes
 * both raise the protocol's recursion depth for one struct and lower it in a finally block.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Thrift.Protocol;
using Thrift.Protocol.Entities;
using Thrift.Protocol.Utilities;

public partial class IClientRPCService {

  /// <summary>
  /// Only a container for the nested types; it holds no state of its own.
  /// </summary>
  public class InternalStructs
  {
    // Read side of every <method>Args: fields the subclass does not take are skipped.
    public abstract class Args
    {
      /// <summary>
      /// Subclasses must either read the field's whole value and return true, or read nothing and
      /// return false, because on false ReadAsync skips the value by its wire type.
      /// </summary>
      protected abstract Task<bool> ReadFieldAsync(TField field, TProtocol iprot, CancellationToken cancellationToken);

      /// <summary>
      /// Fields may arrive in any order; a field that is never sent leaves its property at the
      /// default (null or 0), and a field sent twice ends with the later value.
      /// </summary>
      public async Task ReadAsync(TProtocol iprot, CancellationToken cancellationToken)
      {
        // The matching decrement sits in finally, so a read that throws partway still restores the
        // depth for later messages on this protocol.
        iprot.IncrementRecursionDepth();
        try
        {
          await iprot.ReadStructBeginAsync(cancellationToken);
          while (true)
          {
            var field = await iprot.ReadFieldBeginAsync(cancellationToken);
            // A Stop header carries no value and has no field end, which is why the loop breaks
            // before ReadFieldEndAsync.
            if (field.Type == TType.Stop)
            {
              break;
            }
            if (!await ReadFieldAsync(field, iprot, cancellationToken))
            {
              // A field with an expected id but the wrong type also lands here, since subclasses
              // check id and type together; field 1 sent as I32 to SessionIdArgs is skipped and
              // SessionId stays 0.
              await TProtocolUtil.SkipAsync(iprot, field.Type, cancellationToken);
            }
            await iprot.ReadFieldEndAsync(cancellationToken);
          }
          await iprot.ReadStructEndAsync(cancellationToken);
        }
        finally
        {
          iprot.DecrementRecursionDepth();
        }
      }

      /// <summary>
      /// Builds an empty struct and lets it read itself, so nested structs are decoded by their own
      /// ReadAsync.
      /// </summary>
      protected static async Task<T> ReadStructAsync<T>(TProtocol iprot, CancellationToken cancellationToken) where T : TBase, new()
      {
        var value = new T();
        await value.ReadAsync(iprot, cancellationToken);
        return value;
      }

      /// <summary>
      /// Reads a list header and then exactly Count strings; the capacity comes from the header, so
      /// a negative count makes the List constructor throw ArgumentOutOfRangeException.
      /// </summary>
      protected static async Task<List<string>> ReadStringListAsync(TProtocol iprot, CancellationToken cancellationToken)
      {
        var list = await iprot.ReadListBeginAsync(cancellationToken);
        var values = new List<string>(list.Count);
        for (int i = 0; i < list.Count; i++)
        {
          values.Add(await iprot.ReadStringAsync(cancellationToken));
        }
        await iprot.ReadListEndAsync(cancellationToken);
        return values;
      }
    }

    /// <summary>
    /// Used by calls with no parameters: every field is reported as unread, so ReadAsync skips it
    /// and only consumes the struct.
    /// </summary>
    public class NoArgs : Args
    {
      protected override Task<bool> ReadFieldAsync(TField field, TProtocol iprot, CancellationToken cancellationToken) => Task.FromResult(false);
    }

    /// <summary>
    /// Shape for calls that take one request struct, which must arrive as field 1 of type Struct;
    /// otherwise Req stays null.
    /// </summary>
    public class ReqArgs<T> : Args where T : TBase, new()
    {
      public T Req { get; set; }

      protected override async Task<bool> ReadFieldAsync(TField field, TProtocol iprot, CancellationToken cancellationToken)
      {
        if (field.ID != 1 || field.Type != TType.Struct) return false;
        Req = await ReadStructAsync<T>(iprot, cancellationToken);
        return true;
      }
    }

    /// <summary>
    /// Shape for calls whose first parameter is a session id in field 1 as an I64; subclasses
    /// handle field 2 and pass every other field on to this method.
    /// </summary>
    public class SessionIdArgs : Args
    {
      public long SessionId { get; set; }

      protected override async Task<bool> ReadFieldAsync(TField field, TProtocol iprot, CancellationToken cancellationToken)
      {
        if (field.ID != 1 || field.Type != TType.I64) return false;
        SessionId = await iprot.ReadI64Async(cancellationToken);
        return true;
      }
    }

    // Write side of every <method>Result: success is field 0.
    public class Result<T>
    {
      /// <summary>
      /// Only a TBase struct or a long is written; any other type, or a null struct, produces no
      /// success field.
      /// </summary>
      public T Success { get; set; }

      /// <summary>
      /// Writes Success as field 0 under the struct name of the runtime type, such as
      /// getTimeZoneResult. A null struct yields an empty struct holding only the stop marker. A
      /// long is always written, so requestStatementIdResult sends 0 if Success was never set.
      /// </summary>
      public async Task WriteAsync(TProtocol oprot, CancellationToken cancellationToken)
      {
        oprot.IncrementRecursionDepth();
        try
        {
          await oprot.WriteStructBeginAsync(new TStruct(GetType().Name), cancellationToken);
          // Tested before long so a struct result goes out as type Struct; a null Success fails
          // both tests.
          if (Success is TBase success)
          {
            await oprot.WriteFieldBeginAsync(new TField("success", TType.Struct, 0), cancellationToken);
            await success.WriteAsync(oprot, cancellationToken);
            await oprot.WriteFieldEndAsync(cancellationToken);
          }
          else if (Success is long id)
          {
            await oprot.WriteFieldBeginAsync(new TField("success", TType.I64, 0), cancellationToken);
            await oprot.WriteI64Async(id, cancellationToken);
            await oprot.WriteFieldEndAsync(cancellationToken);
          }
          await oprot.WriteFieldStopAsync(cancellationToken);
          await oprot.WriteStructEndAsync(cancellationToken);
        }
        finally
        {
          oprot.DecrementRecursionDepth();
        }
      }
    }

    /// <summary>
    /// These two take only the session id, and the two after them take nothing.
    /// </summary>
    public class requestStatementIdArgs : SessionIdArgs {}
    public class getTimeZoneArgs : SessionIdArgs {}
    public class getPropertiesArgs : NoArgs {}
    public class showConfigurationTemplateArgs : NoArgs {}

    /// <summary>
    /// Same pattern as SessionIdArgs but with a 32-bit node id, so an I64 sent in field 1 is
    /// skipped and NodeId stays 0.
    /// </summary>
    public class showConfigurationArgs : Args
    {
      public int NodeId { get; set; }

      protected override async Task<bool> ReadFieldAsync(TField field, TProtocol iprot, CancellationToken cancellationToken)
      {
        if (field.ID != 1 || field.Type != TType.I32) return false;
        NodeId = await iprot.ReadI32Async(cancellationToken);
        return true;
      }
    }

    public class setStorageGroupArgs : SessionIdArgs
    {
      public string StorageGroup { get; set; }

      protected override async Task<bool> ReadFieldAsync(TField field, TProtocol iprot, CancellationToken cancellationToken)
      {
        // Anything other than a string in field 2 goes to the base, which still accepts field 1 as
        // the session id and returns false for the rest.
        if (field.ID != 2 || field.Type != TType.String) return await base.ReadFieldAsync(field, iprot, cancellationToken);
        StorageGroup = await iprot.ReadStringAsync(cancellationToken);
        return true;
      }
    }

    public class deleteTimeseriesArgs : SessionIdArgs
    {
      public List<string> Path { get; set; }

      protected override async Task<bool> ReadFieldAsync(TField field, TProtocol iprot, CancellationToken cancellationToken)
      {
        if (field.ID != 2 || field.Type != TType.List) return await base.ReadFieldAsync(field, iprot, cancellationToken);
        // An empty list on the wire gives an empty, non-null Path; only an absent field 2 leaves
        // it null.
        Path = await ReadStringListAsync(iprot, cancellationToken);
        return true;
      }
    }

    public class deleteStorageGroupsArgs : SessionIdArgs
    {
      public List<string> StorageGroup { get; set; }

      protected override async Task<bool> ReadFieldAsync(TField field, TProtocol iprot, CancellationToken cancellationToken)
      {
        if (field.ID != 2 || field.Type != TType.List) return await base.ReadFieldAsync(field, iprot, cancellationToken);
        StorageGroup = await ReadStringListAsync(iprot, cancellationToken);
        return true;
      }
    }

    /// <summary>
    /// Reads the identity struct from field 1 the same way ReqArgs does, but exposes it as Info
    /// instead of Req.
    /// </summary>
    public class handshakeArgs : Args
    {
      public TSyncIdentityInfo Info { get; set; }

      protected override async Task<bool> ReadFieldAsync(TField field, TProtocol iprot, CancellationToken cancellationToken)
      {
        if (field.ID != 1 || field.Type != TType.Struct) return false;
        Info = await ReadStructAsync<TSyncIdentityInfo>(iprot, cancellationToken);
        return true;
      }
    }

    public class sendPipeDataArgs : Args
    {
      public byte[] Buff { get; set; }

      protected override async Task<bool> ReadFieldAsync(TField field, TProtocol iprot, CancellationToken cancellationToken)
      {
        // Thrift carries binary data under the String wire type, so the check is for String, while
        // ReadBinaryAsync returns the raw bytes without text decoding.
        if (field.ID != 1 || field.Type != TType.String) return false;
        Buff = await iprot.ReadBinaryAsync(cancellationToken);
        return true;
      }
    }

    public class sendFileArgs : Args
    {
      public TSyncTransportMetaInfo MetaInfo { get; set; }
      public byte[] Buff { get; set; }

      /// <summary>
      /// Accepts the meta struct in field 1 and the bytes in field 2, in either order; a missing
      /// one leaves its property null.
      /// </summary>
      protected override async Task<bool> ReadFieldAsync(TField field, TProtocol iprot, CancellationToken cancellationToken)
      {
        if (field.ID == 1 && field.Type == TType.Struct)
        {
          MetaInfo = await ReadStructAsync<TSyncTransportMetaInfo>(iprot, cancellationToken);
        }
        else if (field.ID == 2 && field.Type == TType.String)
        {
          Buff = await iprot.ReadBinaryAsync(cancellationToken);
        }
        else
        {
          return false;
        }
        return true;
      }
    }

    /// <summary>
    /// Each of these reads one request struct from field 1; calls that share a request type still
    /// get their own class name.
    /// </summary>
    public class executeQueryStatementArgs : ReqArgs<TSExecuteStatementReq> {}
    public class executeUpdateStatementArgs : ReqArgs<TSExecuteStatementReq> {}
    public class executeStatementArgs : ReqArgs<TSExecuteStatementReq> {}
    public class executeStatementV2Args : ReqArgs<TSExecuteStatementReq> {}
    public class executeBatchStatementArgs : ReqArgs<TSExecuteBatchStatementReq> {}
    public class executeRawDataQueryV2Args : ReqArgs<TSRawDataQueryReq> {}
    public class executeLastDataQueryV2Args : ReqArgs<TSLastDataQueryReq> {}
    public class executeFastLastDataQueryForOneDeviceV2Args : ReqArgs<TSFastLastDataQueryForOneDeviceReq> {}
    public class executeAggregationQueryV2Args : ReqArgs<TSAggregationQueryReq> {}
    public class executeGroupByQueryIntervalQueryArgs : ReqArgs<TSGroupByQueryIntervalReq> {}
    public class fetchResultsArgs : ReqArgs<TSFetchResultsReq> {}
    public class fetchResultsV2Args : ReqArgs<TSFetchResultsReq> {}
    public class openSessionArgs : ReqArgs<TSOpenSessionReq> {}
    public class closeSessionArgs : ReqArgs<TSCloseSessionReq> {}
    public class fetchMetadataArgs : ReqArgs<TSFetchMetadataReq> {}
    public class cancelOperationArgs : ReqArgs<TSCancelOperationReq> {}
    public class closeOperationArgs : ReqArgs<TSCloseOperationReq> {}
    public class setTimeZoneArgs : ReqArgs<TSSetTimeZoneReq> {}
    public class createTimeseriesArgs : ReqArgs<TSCreateTimeseriesReq> {}
    public class createAlignedTimeseriesArgs : ReqArgs<TSCreateAlignedTimeseriesReq> {}
    public class createMultiTimeseriesArgs : ReqArgs<TSCreateMultiTimeseriesReq> {}
    public class insertRecordArgs : ReqArgs<TSInsertRecordReq> {}
    public class insertStringRecordArgs : ReqArgs<TSInsertStringRecordReq> {}
    public class insertTabletArgs : ReqArgs<TSInsertTabletReq> {}
    public class insertTabletsArgs : ReqArgs<TSInsertTabletsReq> {}
    public class createSchemaTemplateArgs : ReqArgs<TSCreateSchemaTemplateReq> {}
    public class appendSchemaTemplateArgs : ReqArgs<TSAppendSchemaTemplateReq> {}
    public class pruneSchemaTemplateArgs : ReqArgs<TSPruneSchemaTemplateReq> {}
    public class querySchemaTemplateArgs : ReqArgs<TSQueryTemplateReq> {}
    public class setSchemaTemplateArgs : ReqArgs<TSSetSchemaTemplateReq> {}
    public class unsetSchemaTemplateArgs : ReqArgs<TSUnsetSchemaTemplateReq> {}
    public class dropSchemaTemplateArgs : ReqArgs<TSDropSchemaTemplateReq> {}
    public class createTimeseriesUsingSchemaTemplateArgs : ReqArgs<TCreateTimeseriesUsingSchemaTemplateReq> {}
    public class pipeTransferArgs : ReqArgs<TPipeTransferReq> {}

    /// <summary>
    /// Each result writes its value as field 0, and the class name becomes the struct name passed
    /// to WriteStructBeginAsync.
    /// </summary>
    public class executeQueryStatementResult : Result<TSExecuteStatementResp> {}
    public class executeUpdateStatementResult : Result<TSExecuteStatementResp> {}
    public class executeStatementResult : Result<TSExecuteStatementResp> {}
    public class executeStatementV2Result : Result<TSExecuteStatementResp> {}
    public class executeBatchStatementResult : Result<TSExecuteStatementResp> {}
    public class executeRawDataQueryV2Result : Result<TSExecuteStatementResp> {}
    public class executeLastDataQueryV2Result : Result<TSExecuteStatementResp> {}
    public class executeFastLastDataQueryForOneDeviceV2Result : Result<TSExecuteStatementResp> {}
    public class executeAggregationQueryV2Result : Result<TSExecuteStatementResp> {}
    public class executeGroupByQueryIntervalQueryResult : Result<TSExecuteStatementResp> {}
    public class fetchResultsResult : Result<TSFetchResultsResp> {}
    public class fetchResultsV2Result : Result<TSFetchResultsResp> {}
    public class openSessionResult : Result<TSOpenSessionResp> {}
    public class closeSessionResult : Result<TSStatus> {}
    public class fetchMetadataResult : Result<TSFetchMetadataResp> {}
    public class cancelOperationResult : Result<TSStatus> {}
    public class closeOperationResult : Result<TSStatus> {}
    public class getTimeZoneResult : Result<TSGetTimeZoneResp> {}
    public class setTimeZoneResult : Result<TSStatus> {}
    public class getPropertiesResult : Result<ServerProperties> {}
    public class setStorageGroupResult : Result<TSStatus> {}
    public class createTimeseriesResult : Result<TSStatus> {}
    public class createAlignedTimeseriesResult : Result<TSStatus> {}
    public class createMultiTimeseriesResult : Result<TSStatus> {}
    public class deleteTimeseriesResult : Result<TSStatus> {}
    public class deleteStorageGroupsResult : Result<TSStatus> {}
    public class insertRecordResult : Result<TSStatus> {}
    public class insertStringRecordResult : Result<TSStatus> {}
    public class insertTabletResult : Result<TSStatus> {}
    public class insertTabletsResult : Result<TSStatus> {}
    /// <summary>
    /// The one result whose Success is a value type, so it takes the I64 branch of WriteAsync.
    /// </summary>
    public class requestStatementIdResult : Result<long> {}
    public class createSchemaTemplateResult : Result<TSStatus> {}
    public class appendSchemaTemplateResult : Result<TSStatus> {}
    public class pruneSchemaTemplateResult : Result<TSStatus> {}
    public class querySchemaTemplateResult : Result<TSQueryTemplateResp> {}
    public class showConfigurationTemplateResult : Result<TShowConfigurationTemplateResp> {}
    public class showConfigurationResult : Result<TShowConfigurationResp> {}
    public class setSchemaTemplateResult : Result<TSStatus> {}
    public class unsetSchemaTemplateResult : Result<TSStatus> {}
    public class dropSchemaTemplateResult : Result<TSStatus> {}
    public class createTimeseriesUsingSchemaTemplateResult : Result<TSStatus> {}
    public class handshakeResult : Result<TSStatus> {}
    public class sendPipeDataResult : Result<TSStatus> {}
    public class sendFileResult : Result<TSStatus> {}
    public class pipeTransferResult : Result<TPipeTransferResp> {}
  }
}
