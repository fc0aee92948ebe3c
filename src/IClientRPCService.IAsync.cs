/*
 * Lists the calls the processor can serve, one task-returning method per call. The service handler
 * passed to AsyncProcessor implements it, and each method takes the decoded arguments and returns
 * the value that goes back as the reply's success field.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

public partial class IClientRPCService {

  /// <summary>
  /// Each method's token parameter defaults to CancellationToken.None, so a caller that omits it
  /// gets a call that cannot be cancelled.
  /// </summary>
  public interface IAsync
  {
    /// <summary>
    /// The ten execute methods from here on take different request structs, but all of them return
    /// TSExecuteStatementResp.
    /// </summary>
    Task<TSExecuteStatementResp> executeQueryStatementAsync(TSExecuteStatementReq req, CancellationToken cancellationToken = default);
    Task<TSExecuteStatementResp> executeUpdateStatementAsync(TSExecuteStatementReq req, CancellationToken cancellationToken = default);
    Task<TSExecuteStatementResp> executeStatementAsync(TSExecuteStatementReq req, CancellationToken cancellationToken = default);
    Task<TSExecuteStatementResp> executeStatementV2Async(TSExecuteStatementReq req, CancellationToken cancellationToken = default);
    Task<TSExecuteStatementResp> executeBatchStatementAsync(TSExecuteBatchStatementReq req, CancellationToken cancellationToken = default);
    Task<TSExecuteStatementResp> executeRawDataQueryV2Async(TSRawDataQueryReq req, CancellationToken cancellationToken = default);
    Task<TSExecuteStatementResp> executeLastDataQueryV2Async(TSLastDataQueryReq req, CancellationToken cancellationToken = default);
    Task<TSExecuteStatementResp> executeFastLastDataQueryForOneDeviceV2Async(TSFastLastDataQueryForOneDeviceReq req, CancellationToken cancellationToken = default);
    Task<TSExecuteStatementResp> executeAggregationQueryV2Async(TSAggregationQueryReq req, CancellationToken cancellationToken = default);
    Task<TSExecuteStatementResp> executeGroupByQueryIntervalQueryAsync(TSGroupByQueryIntervalReq req, CancellationToken cancellationToken = default);
    /// <summary>
    /// Both fetch variants share one request and one response type, and their args classes read the
    /// request the same way, as struct field 1.
    /// </summary>
    Task<TSFetchResultsResp> fetchResultsAsync(TSFetchResultsReq req, CancellationToken cancellationToken = default);
    Task<TSFetchResultsResp> fetchResultsV2Async(TSFetchResultsReq req, CancellationToken cancellationToken = default);
    Task<TSOpenSessionResp> openSessionAsync(TSOpenSessionReq req, CancellationToken cancellationToken = default);
    /// <summary>
    /// Like many of the calls below, it returns only a TSStatus instead of a dedicated response
    /// struct.
    /// </summary>
    Task<TSStatus> closeSessionAsync(TSCloseSessionReq req, CancellationToken cancellationToken = default);
    Task<TSFetchMetadataResp> fetchMetadataAsync(TSFetchMetadataReq req, CancellationToken cancellationToken = default);
    Task<TSStatus> cancelOperationAsync(TSCancelOperationReq req, CancellationToken cancellationToken = default);
    Task<TSStatus> closeOperationAsync(TSCloseOperationReq req, CancellationToken cancellationToken = default);
    /// <summary>
    /// Takes the session id directly rather than a request struct; getTimeZoneArgs reads it from
    /// field 1 as an I64, and an absent field leaves it 0.
    /// </summary>
    Task<TSGetTimeZoneResp> getTimeZoneAsync(long sessionId, CancellationToken cancellationToken = default);
    Task<TSStatus> setTimeZoneAsync(TSSetTimeZoneReq req, CancellationToken cancellationToken = default);
    /// <summary>
    /// Takes no arguments; getPropertiesArgs skips every field it is sent and only consumes the
    /// struct.
    /// </summary>
    Task<ServerProperties> getPropertiesAsync(CancellationToken cancellationToken = default);
    /// <summary>
    /// setStorageGroupArgs reads the session id from field 1 and the storage group from field 2 as
    /// a string, so either one may be missing and stay at its default.
    /// </summary>
    Task<TSStatus> setStorageGroupAsync(long sessionId, string storageGroup, CancellationToken cancellationToken = default);
    Task<TSStatus> createTimeseriesAsync(TSCreateTimeseriesReq req, CancellationToken cancellationToken = default);
    Task<TSStatus> createAlignedTimeseriesAsync(TSCreateAlignedTimeseriesReq req, CancellationToken cancellationToken = default);
    Task<TSStatus> createMultiTimeseriesAsync(TSCreateMultiTimeseriesReq req, CancellationToken cancellationToken = default);
    /// <summary>
    /// This and the next call read a list of strings from field 2 after the session id in field 1;
    /// an absent list stays null, while an empty list on the wire arrives as an empty list.
    /// </summary>
    Task<TSStatus> deleteTimeseriesAsync(long sessionId, List<string> path, CancellationToken cancellationToken = default);
    Task<TSStatus> deleteStorageGroupsAsync(long sessionId, List<string> storageGroup, CancellationToken cancellationToken = default);
    Task<TSStatus> insertRecordAsync(TSInsertRecordReq req, CancellationToken cancellationToken = default);
    Task<TSStatus> insertStringRecordAsync(TSInsertStringRecordReq req, CancellationToken cancellationToken = default);
    Task<TSStatus> insertTabletAsync(TSInsertTabletReq req, CancellationToken cancellationToken = default);
    Task<TSStatus> insertTabletsAsync(TSInsertTabletsReq req, CancellationToken cancellationToken = default);
    /// <summary>
    /// The one call that returns a bare number; its result class writes the long as an I64 success
    /// field.
    /// </summary>
    Task<long> requestStatementIdAsync(long sessionId, CancellationToken cancellationToken = default);
    Task<TSStatus> createSchemaTemplateAsync(TSCreateSchemaTemplateReq req, CancellationToken cancellationToken = default);
    Task<TSStatus> appendSchemaTemplateAsync(TSAppendSchemaTemplateReq req, CancellationToken cancellationToken = default);
    Task<TSStatus> pruneSchemaTemplateAsync(TSPruneSchemaTemplateReq req, CancellationToken cancellationToken = default);
    Task<TSQueryTemplateResp> querySchemaTemplateAsync(TSQueryTemplateReq req, CancellationToken cancellationToken = default);
    /// <summary>
    /// Like getProperties, takes nothing, and its args class skips all incoming fields.
    /// </summary>
    Task<TShowConfigurationTemplateResp> showConfigurationTemplateAsync(CancellationToken cancellationToken = default);
    /// <summary>
    /// nodeId is read from field 1 as an I32; an I64 in that slot is skipped and leaves it 0.
    /// </summary>
    Task<TShowConfigurationResp> showConfigurationAsync(int nodeId, CancellationToken cancellationToken = default);
    Task<TSStatus> setSchemaTemplateAsync(TSSetSchemaTemplateReq req, CancellationToken cancellationToken = default);
    Task<TSStatus> unsetSchemaTemplateAsync(TSUnsetSchemaTemplateReq req, CancellationToken cancellationToken = default);
    Task<TSStatus> dropSchemaTemplateAsync(TSDropSchemaTemplateReq req, CancellationToken cancellationToken = default);
    Task<TSStatus> createTimeseriesUsingSchemaTemplateAsync(TCreateTimeseriesUsingSchemaTemplateReq req, CancellationToken cancellationToken = default);
    /// <summary>
    /// These three calls read plain fields rather than one request struct: handshake takes an
    /// identity struct in field 1, sendPipeData raw bytes in field 1, and sendFile a meta struct in
    /// field 1 plus bytes in field 2.
    /// </summary>
    Task<TSStatus> handshakeAsync(TSyncIdentityInfo info, CancellationToken cancellationToken = default);
    Task<TSStatus> sendPipeDataAsync(byte[] buff, CancellationToken cancellationToken = default);
    Task<TSStatus> sendFileAsync(TSyncTransportMetaInfo metaInfo, byte[] buff, CancellationToken cancellationToken = default);
    /// <summary>
    /// Takes a single request struct in field 1 and returns TPipeTransferResp rather than a
    /// TSStatus.
    /// </summary>
    Task<TPipeTransferResp> pipeTransferAsync(TPipeTransferReq req, CancellationToken cancellationToken = default);
  }
}
