/*
 * Keeps each query's whole result in memory as a ResultSet and hands it to the client page by
 * page. Query handlers build a ResultSet from the timeseries store: raw rows, latest points,
 * one-row aggregations or fixed-width time windows. Open then registers it in the session under a
 * fresh id and returns the first page. Later fetch calls page through the same ResultSet by
 * advancing its Next cursor, and close or cancel removes it from the session. Each page is encoded
 * as one time buffer plus, per column, a value buffer and a null bitmap.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

// Queries and their result sets, handed out in pages under a query id.
public partial class ClientRPCServiceImpl
{
  /// <summary>
  /// One query's rows, built in full. Columns and Types run in parallel, and each row's Cells has
  /// one entry per column, null where that column has no value.
  /// </summary>
  private class ResultSet
  {
    public List<string> Columns;
    public List<TSDataType> Types;
    public List<(long Time, object[] Cells)> Rows;
    public bool IgnoreTimeStamp;
    /// <summary>
    /// Index of the first row not yet sent. Page moves it forward, and MoreData is Next &lt;
    /// Rows.Count.
    /// </summary>
    public int Next;
    /// <summary>
    /// Statement id the query was opened under. closeOperationAsync matches on it to close every
    /// query of one statement.
    /// </summary>
    public long? StatementId;
  }

  /// <summary>
  /// Query ids come from this one counter, so they are unique across all sessions even though each
  /// session keeps its own query map.
  /// </summary>
  private long _lastQueryId;

  private static TSExecuteStatementResp Failed(TSStatus status) => new TSExecuteStatementResp(status);

  // fetchSize is 0 when the request leaves it unset: all rows.
  private TSExecuteStatementResp Open(Session session, ResultSet result, int fetchSize, long? statementId)
  {
    // The result is registered before paging, so a first page that leaves rows behind can be
    // continued with the returned QueryId. Object initialisers assign in order, so MoreData below
    // is computed after Page has advanced Next. For example, 25 rows with fetchSize 10 send rows
    // 0-9 and report MoreData true.
    result.StatementId = statementId;
    session.Queries[++_lastQueryId] = result;
    return new TSExecuteStatementResp(Ok())
    {
      QueryId = _lastQueryId,
      Columns = result.Columns,
      DataTypeList = result.Types,
      QueryDataSet = Page(result, fetchSize),
      MoreData = result.Next < result.Rows.Count,
      IgnoreTimeStamp = result.IgnoreTimeStamp,
    };
  }

  // The next fetchSize rows (all when fetchSize <= 0).
  private static TSQueryDataSet Page(ResultSet result, int fetchSize)
  {
    // Takes up to fetchSize rows from the cursor. With fetchSize 0 or below, or when fewer rows
    // remain, it takes all that are left, and a finished set gives an empty page.
    var left = result.Rows.Count - result.Next;
    var rows = result.Rows.GetRange(result.Next, fetchSize > 0 ? Math.Min(fetchSize, left) : left);
    result.Next += rows.Count;
    var time = new MemoryStream();
    rows.ForEach(row => Values.Write(time, TSDataType.INT64, row.Time));
    var valueList = new List<byte[]>();
    var bitmapList = new List<byte[]>();
    for (int column = 0; column < result.Columns.Count; column++)
    {
      var values = new MemoryStream();
      // One bit per row, most significant bit first, set for non-null cells; null cells write
      // nothing to the value buffer. For 10 rows the bitmap is (10+7)/8 = 2 bytes: row 0 is bit
      // 0x80 of byte 0 and row 9 is bit 0x40 of byte 1.
      var bitmap = new byte[(rows.Count + 7) / 8];
      for (int row = 0; row < rows.Count; row++)
      {
        if (rows[row].Cells[column] != null)
        {
          bitmap[row / 8] |= (byte)(0x80 >> (row % 8));
          Values.Write(values, result.Types[column], rows[row].Cells[column]);
        }
      }
      valueList.Add(values.ToArray());
      bitmapList.Add(bitmap);
    }
    return new TSQueryDataSet(time.ToArray(), valueList, bitmapList);
  }

  private ResultSet RawData(List<string> paths, long startTime, long endTime)
  {
    // SeriesOf throws NOT_EXIST for any unknown path before any row is built.
    var series = paths.Select(SeriesOf).ToList();
    // Union of all point times in [startTime, endTime) across the series, sorted and without
    // duplicates, so each distinct time gets one row.
    var times = new SortedSet<long>(series.SelectMany(s => s.Points.Keys.Where(time => time >= startTime && time < endTime)));
    // Each row has one cell per path, null where that series has no point at the row's time.
    return new ResultSet
    {
      Columns = paths,
      Types = series.Select(s => s.Type).ToList(),
      Rows = times.Select(time => (time, series.Select(s => s.Points.GetValueOrDefault(time)).ToArray())).ToList(),
    };
  }

  private ResultSet LastData(IEnumerable<string> paths, long fromTime)
  {
    var rows = new List<(long, object[])>();
    foreach (var path in paths)
    {
      var series = SeriesOf(path);
      // Points is sorted by time, so the last entry is the newest point. The Count check is needed
      // because an empty series yields a default pair with Key 0.
      var last = series.Points.LastOrDefault();
      if (series.Points.Count > 0 && last.Key >= fromTime)
      {
        // One text row per path that has a point at or after fromTime, stamped with that point's
        // time; paths without one are left out.
        rows.Add((last.Key, new object[] { path, Values.Format(last.Value), series.Type.ToString() }));
      }
    }
    return new ResultSet
    {
      Columns = new List<string> { "Timeseries", "Value", "DataType" },
      Types = Enumerable.Repeat(TSDataType.TEXT, 3).ToList(),
      Rows = rows,
    };
  }

  private static TSDataType AggregationType(TAggregationType aggregation, TSDataType type)
  {
    // Sets the result column type. Counts and times are INT64, AVG and SUM are DOUBLE, and first,
    // last, max and min values keep the series type. For example, AVG over INT32 gives DOUBLE,
    // MAX_VALUE over FLOAT gives FLOAT, and SUM over TEXT is refused.
    switch (aggregation)
    {
      case TAggregationType.COUNT:
      case TAggregationType.MAX_TIME:
      case TAggregationType.MIN_TIME:
        return TSDataType.INT64;
      case TAggregationType.FIRST_VALUE:
      case TAggregationType.LAST_VALUE:
        return type;
      case TAggregationType.AVG:
      case TAggregationType.SUM:
      case TAggregationType.MAX_VALUE:
      case TAggregationType.MIN_VALUE:
        if (type == TSDataType.BOOLEAN || type == TSDataType.TEXT)
        {
          throw Fail(TSStatusCode.ILLEGAL_PARAMETER, aggregation + " does not apply to " + type);
        }
        return aggregation == TAggregationType.AVG || aggregation == TAggregationType.SUM ? TSDataType.DOUBLE : type;
      default:
        throw Fail(TSStatusCode.ILLEGAL_PARAMETER, "unknown aggregation " + aggregation);
    }
  }

  // The aggregation over the points in [startTime, endTime); null when there are none (COUNT: 0).
  private static object Aggregate(TAggregationType aggregation, Series series, long startTime, long endTime)
  {
    // Points come out in time order, so index 0 is the earliest point in the range and ^1 the
    // latest.
    var points = series.Points.Where(point => point.Key >= startTime && point.Key < endTime).ToList();
    if (aggregation == TAggregationType.COUNT)
    {
      // COUNT answers 0 over an empty range instead of null.
      return (long)points.Count;
    }
    if (points.Count == 0)
    {
      return null;
    }
    return aggregation switch
    {
      TAggregationType.AVG => points.Average(point => Convert.ToDouble(point.Value)),
      TAggregationType.SUM => points.Sum(point => Convert.ToDouble(point.Value)),
      TAggregationType.FIRST_VALUE => points[0].Value,
      TAggregationType.LAST_VALUE => points[^1].Value,
      TAggregationType.MAX_TIME => points[^1].Key,
      TAggregationType.MIN_TIME => points[0].Key,
      TAggregationType.MAX_VALUE => points.Max(point => point.Value),
      _ => points.Min(point => point.Value),
    };
  }

  /// <summary>
  /// The column name is the lower-case aggregation around the path; AVG on root.sg.d.s gives
  /// avg(root.sg.d.s).
  /// </summary>
  private static string AggregationColumn(TAggregationType aggregation, string path) =>
    aggregation.ToString().ToLowerInvariant() + "(" + path + ")";

  /// <summary>
  /// An unset statement id is stored as null, so closing by statement id never matches this query.
  /// </summary>
  public Task<TSExecuteStatementResp> executeRawDataQueryV2Async(TSRawDataQueryReq req, CancellationToken cancellationToken = default) =>
    Answer(req.SessionId, session => Open(session, RawData(req.Paths, req.StartTime, req.EndTime),
      req.FetchSize, req.__isset.statementId ? req.StatementId : null), Failed);

  public Task<TSExecuteStatementResp> executeLastDataQueryV2Async(TSLastDataQueryReq req, CancellationToken cancellationToken = default) =>
    Answer(req.SessionId, session => Open(session, LastData(req.Paths, req.Time),
      req.FetchSize, req.__isset.statementId ? req.StatementId : null), Failed);

  /// <summary>
  /// Every sensor is joined to the device id. long.MinValue as fromTime keeps the latest point of
  /// every non-empty series.
  /// </summary>
  public Task<TSExecuteStatementResp> executeFastLastDataQueryForOneDeviceV2Async(TSFastLastDataQueryForOneDeviceReq req, CancellationToken cancellationToken = default) =>
    Answer(req.SessionId, session => Open(session, LastData(req.Sensors.Select(sensor => req.DeviceId + "." + sensor), long.MinValue),
      req.FetchSize, req.__isset.statementId ? req.StatementId : null), Failed);

  public Task<TSExecuteStatementResp> executeAggregationQueryV2Async(TSAggregationQueryReq req, CancellationToken cancellationToken = default) =>
    Answer(req.SessionId, session =>
    {
      // Paths and Aggregations pair up by index.
      SameLength(req.Paths.Count, req.Aggregations.Count);
      // Unset bounds widen to the whole long range.
      var startTime = req.__isset.startTime ? req.StartTime : long.MinValue;
      var endTime = req.__isset.endTime ? req.EndTime : long.MaxValue;
      var series = req.Paths.Select(SeriesOf).ToList();
      // Types is assigned before Rows, so a refused aggregation and type pair fails in
      // AggregationType before any aggregating. The single row has time 0, which IgnoreTimeStamp
      // tells the client to disregard.
      var result = new ResultSet
      {
        Columns = req.Paths.Select((path, i) => AggregationColumn(req.Aggregations[i], path)).ToList(),
        Types = series.Select((s, i) => AggregationType(req.Aggregations[i], s.Type)).ToList(),
        Rows = new List<(long, object[])> { (0, series.Select((s, i) => Aggregate(req.Aggregations[i], s, startTime, endTime)).ToArray()) },
        IgnoreTimeStamp = true,
      };
      return Open(session, result, req.FetchSize, req.__isset.statementId ? req.StatementId : null);
    }, Failed);

  public Task<TSExecuteStatementResp> executeGroupByQueryIntervalQueryAsync(TSGroupByQueryIntervalReq req, CancellationToken cancellationToken = default) =>
    Answer(req.SessionId, session =>
    {
      // A zero or negative interval would make the window loop below never end.
      if (req.Interval <= 0)
      {
        throw Fail(TSStatusCode.ILLEGAL_PARAMETER, "interval must be positive: " + req.Interval);
      }
      var path = req.Device + "." + req.Measurement;
      var series = SeriesOf(path);
      var rows = new List<(long, object[])>();
      // Windows are [start, start+Interval), with the last one cut at EndTime. For example,
      // StartTime 0, EndTime 25 and Interval 10 give rows at 0, 10 and 20, the last covering [20,
      // 25). Every window gets a row, holding null (or 0 for COUNT) when empty.
      for (var start = req.StartTime; start < req.EndTime; start += req.Interval)
      {
        rows.Add((start, new[] { Aggregate(req.AggregationType, series, start, Math.Min(start + req.Interval, req.EndTime)) }));
      }
      var result = new ResultSet
      {
        Columns = new List<string> { AggregationColumn(req.AggregationType, path) },
        Types = new List<TSDataType> { AggregationType(req.AggregationType, series.Type) },
        Rows = rows,
      };
      return Open(session, result, req.FetchSize, req.__isset.statementId ? req.StatementId : null);
    }, Failed);

  private Task<TSFetchResultsResp> Fetch(TSFetchResultsReq req) =>
    Answer(req.SessionId, session =>
    {
      // Query ids are looked up in the caller's session only, so another session's id gives
      // NOT_EXIST.
      if (!session.Queries.TryGetValue(req.QueryId, out var result))
      {
        throw Fail(TSStatusCode.NOT_EXIST, "query " + req.QueryId + " does not exist");
      }
      // Next is saved before paging. The second constructor argument is then true only when this
      // fetch returned at least one row.
      var next = result.Next;
      var dataSet = Page(result, req.FetchSize);
      return new TSFetchResultsResp(Ok(), result.Next > next) { QueryDataSet = dataSet, MoreData = result.Next < result.Rows.Count };
    }, status => new TSFetchResultsResp(status, false));

  public Task<TSFetchResultsResp> fetchResultsAsync(TSFetchResultsReq req, CancellationToken cancellationToken = default) => Fetch(req);

  public Task<TSFetchResultsResp> fetchResultsV2Async(TSFetchResultsReq req, CancellationToken cancellationToken = default) => Fetch(req);

  public Task<TSStatus> closeOperationAsync(TSCloseOperationReq req, CancellationToken cancellationToken = default) =>
    Run(req.SessionId, session =>
    {
      // With a query id, only that query is closed. Otherwise every query of the session opened
      // under the given statement id is closed; with neither id set, the list is empty and the
      // call fails.
      var queryIds = req.__isset.queryId ? new List<long> { req.QueryId }
        : session.Queries.Where(query => req.__isset.statementId && query.Value.StatementId == req.StatementId).Select(query => query.Key).ToList();
      // All stops at the first id that is not in the session.
      if (queryIds.Count == 0 || !queryIds.All(session.Queries.Remove))
      {
        throw Fail(TSStatusCode.NOT_EXIST, "no such query");
      }
    });

  public Task<TSStatus> cancelOperationAsync(TSCancelOperationReq req, CancellationToken cancellationToken = default) =>
    Run(req.SessionId, session =>
    {
      // Results are built in full when opened, so cancelling only discards the stored set, just as
      // closing one query id does.
      if (!session.Queries.Remove(req.QueryId))
      {
        throw Fail(TSStatusCode.NOT_EXIST, "query " + req.QueryId + " does not exist");
      }
    });
}
