include "common.thrift"

enum TSDataType { BOOLEAN = 0, INT32 = 1, INT64 = 2, FLOAT = 3, DOUBLE = 4, TEXT = 5 }

enum TAggregationType { COUNT, AVG, SUM, FIRST_VALUE, LAST_VALUE, MAX_TIME, MIN_TIME, MAX_VALUE, MIN_VALUE }

enum TemplateQueryType { COUNT_MEASUREMENTS, IS_MEASUREMENT, SHOW_MEASUREMENTS, SHOW_TEMPLATES, SHOW_SET_TEMPLATES }

// Named by client.Extensions.cs; used by no call.
struct TSConnectionInfo {}

struct TSQueryDataSet {
  1: required binary time
  2: required list<binary> valueList
  3: required list<binary> bitmapList
}

struct TSOpenSessionReq {
  1: required string username
  2: optional string zoneId
}

struct TSOpenSessionResp {
  1: required common.TSStatus status
  2: optional i64 sessionId
}

struct TSCloseSessionReq {
  1: required i64 sessionId
}

struct TSExecuteStatementReq {
  1: required i64 sessionId
  2: required string statement
  3: optional i64 statementId
  4: optional i32 fetchSize
}

struct TSExecuteBatchStatementReq {
  1: required i64 sessionId
  2: required list<string> statements
}

struct TSExecuteStatementResp {
  1: required common.TSStatus status
  2: optional i64 queryId
  3: optional list<string> columns
  4: optional list<TSDataType> dataTypeList
  5: optional TSQueryDataSet queryDataSet
  6: optional bool moreData
  7: optional bool ignoreTimeStamp
}

struct TSRawDataQueryReq {
  1: required i64 sessionId
  2: required list<string> paths
  3: required i64 startTime
  4: required i64 endTime
  5: optional i32 fetchSize
  6: optional i64 statementId
}

struct TSLastDataQueryReq {
  1: required i64 sessionId
  2: required list<string> paths
  3: required i64 time
  4: optional i32 fetchSize
  5: optional i64 statementId
}

struct TSFastLastDataQueryForOneDeviceReq {
  1: required i64 sessionId
  2: required string deviceId
  3: required list<string> sensors
  4: optional i32 fetchSize
  5: optional i64 statementId
}

struct TSAggregationQueryReq {
  1: required i64 sessionId
  2: required list<string> paths
  3: required list<TAggregationType> aggregations
  4: optional i64 startTime
  5: optional i64 endTime
  6: optional i32 fetchSize
  7: optional i64 statementId
}

struct TSGroupByQueryIntervalReq {
  1: required i64 sessionId
  2: required string device
  3: required string measurement
  4: required TAggregationType aggregationType
  5: required i64 startTime
  6: required i64 endTime
  7: required i64 interval
  8: optional i32 fetchSize
  9: optional i64 statementId
}

struct TSFetchResultsReq {
  1: required i64 sessionId
  2: required i64 queryId
  3: required i32 fetchSize
}

struct TSFetchResultsResp {
  1: required common.TSStatus status
  2: required bool hasResultSet
  3: optional TSQueryDataSet queryDataSet
  4: optional bool moreData
}

struct TSFetchMetadataReq {
  1: required i64 sessionId
  2: required string type
  3: optional string columnPath
}

struct TSFetchMetadataResp {
  1: required common.TSStatus status
  2: optional list<string> columnsList
  3: optional TSDataType dataType
}

struct TSCancelOperationReq {
  1: required i64 sessionId
  2: required i64 queryId
}

struct TSCloseOperationReq {
  1: required i64 sessionId
  2: optional i64 queryId
  3: optional i64 statementId
}

struct TSGetTimeZoneResp {
  1: required common.TSStatus status
  2: required string timeZone
}

struct TSSetTimeZoneReq {
  1: required i64 sessionId
  2: required string timeZone
}

struct ServerProperties {
  1: required string version
  2: required list<string> supportedTimeAggregationOperations
  3: required string timestampPrecision
}

struct TSCreateTimeseriesReq {
  1: required i64 sessionId
  2: required string path
  3: required TSDataType dataType
}

struct TSCreateAlignedTimeseriesReq {
  1: required i64 sessionId
  2: required string prefixPath
  3: required list<string> measurements
  4: required list<TSDataType> dataTypes
}

struct TSCreateMultiTimeseriesReq {
  1: required i64 sessionId
  2: required list<string> paths
  3: required list<TSDataType> dataTypes
}

struct TSInsertRecordReq {
  1: required i64 sessionId
  2: required string prefixPath
  3: required list<string> measurements
  4: required binary values
  5: required i64 timestamp
}

struct TSInsertStringRecordReq {
  1: required i64 sessionId
  2: required string prefixPath
  3: required list<string> measurements
  4: required list<string> values
  5: required i64 timestamp
}

struct TSInsertTabletReq {
  1: required i64 sessionId
  2: required string prefixPath
  3: required list<string> measurements
  4: required binary values
  5: required binary timestamps
  6: required list<TSDataType> types
  7: required i32 size
}

struct TSInsertTabletsReq {
  1: required i64 sessionId
  2: required list<string> prefixPaths
  3: required list<list<string>> measurementsList
  4: required list<binary> valuesList
  5: required list<binary> timestampsList
  6: required list<list<TSDataType>> typesList
  7: required list<i32> sizeList
}

struct TSCreateSchemaTemplateReq {
  1: required i64 sessionId
  2: required string name
  3: required list<string> measurements
  4: required list<TSDataType> dataTypes
}

struct TSAppendSchemaTemplateReq {
  1: required i64 sessionId
  2: required string name
  3: required list<string> measurements
  4: required list<TSDataType> dataTypes
}

struct TSPruneSchemaTemplateReq {
  1: required i64 sessionId
  2: required string name
  3: required string path
}

struct TSQueryTemplateReq {
  1: required i64 sessionId
  2: required string name
  3: required TemplateQueryType queryType
  4: optional string measurement
}

struct TSQueryTemplateResp {
  1: required common.TSStatus status
  2: required TemplateQueryType queryType
  3: optional bool result
  4: optional i32 count
  5: optional list<string> measurements
}

struct TSSetSchemaTemplateReq {
  1: required i64 sessionId
  2: required string templateName
  3: required string prefixPath
}

struct TSUnsetSchemaTemplateReq {
  1: required i64 sessionId
  2: required string prefixPath
  3: required string templateName
}

struct TSDropSchemaTemplateReq {
  1: required i64 sessionId
  2: required string templateName
}

struct TCreateTimeseriesUsingSchemaTemplateReq {
  1: required i64 sessionId
  2: required list<string> devicePathList
}

struct TShowConfigurationTemplateResp {
  1: required common.TSStatus status
  2: optional string content
}

struct TShowConfigurationResp {
  1: required common.TSStatus status
  2: optional string content
}

struct TSyncIdentityInfo {
  1: required string pipeName
  2: required i64 createTime
  3: required string version
}

struct TSyncTransportMetaInfo {
  1: required string fileName
  2: required i64 startIndex
}

struct TPipeTransferReq {
  1: required i8 version
  2: required i16 type
  3: required binary body
}

struct TPipeTransferResp {
  1: required common.TSStatus status
}

service IClientRPCService {
  TSExecuteStatementResp executeQueryStatement(1: TSExecuteStatementReq req)
  TSExecuteStatementResp executeUpdateStatement(1: TSExecuteStatementReq req)
  TSExecuteStatementResp executeStatement(1: TSExecuteStatementReq req)
  TSExecuteStatementResp executeStatementV2(1: TSExecuteStatementReq req)
  TSExecuteStatementResp executeBatchStatement(1: TSExecuteBatchStatementReq req)
  TSExecuteStatementResp executeRawDataQueryV2(1: TSRawDataQueryReq req)
  TSExecuteStatementResp executeLastDataQueryV2(1: TSLastDataQueryReq req)
  TSExecuteStatementResp executeFastLastDataQueryForOneDeviceV2(1: TSFastLastDataQueryForOneDeviceReq req)
  TSExecuteStatementResp executeAggregationQueryV2(1: TSAggregationQueryReq req)
  TSExecuteStatementResp executeGroupByQueryIntervalQuery(1: TSGroupByQueryIntervalReq req)
  TSFetchResultsResp fetchResults(1: TSFetchResultsReq req)
  TSFetchResultsResp fetchResultsV2(1: TSFetchResultsReq req)
  TSOpenSessionResp openSession(1: TSOpenSessionReq req)
  common.TSStatus closeSession(1: TSCloseSessionReq req)
  TSFetchMetadataResp fetchMetadata(1: TSFetchMetadataReq req)
  common.TSStatus cancelOperation(1: TSCancelOperationReq req)
  common.TSStatus closeOperation(1: TSCloseOperationReq req)
  TSGetTimeZoneResp getTimeZone(1: i64 sessionId)
  common.TSStatus setTimeZone(1: TSSetTimeZoneReq req)
  ServerProperties getProperties()
  common.TSStatus setStorageGroup(1: i64 sessionId, 2: string storageGroup)
  common.TSStatus createTimeseries(1: TSCreateTimeseriesReq req)
  common.TSStatus createAlignedTimeseries(1: TSCreateAlignedTimeseriesReq req)
  common.TSStatus createMultiTimeseries(1: TSCreateMultiTimeseriesReq req)
  common.TSStatus deleteTimeseries(1: i64 sessionId, 2: list<string> path)
  common.TSStatus deleteStorageGroups(1: i64 sessionId, 2: list<string> storageGroup)
  common.TSStatus insertRecord(1: TSInsertRecordReq req)
  common.TSStatus insertStringRecord(1: TSInsertStringRecordReq req)
  common.TSStatus insertTablet(1: TSInsertTabletReq req)
  common.TSStatus insertTablets(1: TSInsertTabletsReq req)
  i64 requestStatementId(1: i64 sessionId)
  common.TSStatus createSchemaTemplate(1: TSCreateSchemaTemplateReq req)
  common.TSStatus appendSchemaTemplate(1: TSAppendSchemaTemplateReq req)
  common.TSStatus pruneSchemaTemplate(1: TSPruneSchemaTemplateReq req)
  TSQueryTemplateResp querySchemaTemplate(1: TSQueryTemplateReq req)
  TShowConfigurationTemplateResp showConfigurationTemplate()
  TShowConfigurationResp showConfiguration(1: i32 nodeId)
  common.TSStatus setSchemaTemplate(1: TSSetSchemaTemplateReq req)
  common.TSStatus unsetSchemaTemplate(1: TSUnsetSchemaTemplateReq req)
  common.TSStatus dropSchemaTemplate(1: TSDropSchemaTemplateReq req)
  common.TSStatus createTimeseriesUsingSchemaTemplate(1: TCreateTimeseriesUsingSchemaTemplateReq req)
  common.TSStatus handshake(1: TSyncIdentityInfo info)
  common.TSStatus sendPipeData(1: binary buff)
  common.TSStatus sendFile(1: TSyncTransportMetaInfo metaInfo, 2: binary buff)
  TPipeTransferResp pipeTransfer(1: TPipeTransferReq req)
}
