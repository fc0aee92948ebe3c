/*
 * Holds the schema and the data: a list of databases, and timeseries keyed by full path, each with
 * its type and points sorted by time. Databases must sit under root and may not nest, and a
 * timeseries can only be created under a database. Requests are checked in full before anything
 * changes. Creation validates every path first, and each write handler builds a complete list of
 * points before Store applies them, failing on any unknown path, type mismatch or bad value.
 * Deleting a database removes every series beneath it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

// Databases, timeseries, metadata and writes.
public partial class ClientRPCServiceImpl
{
  /// <summary>
  /// Points maps each time to one value; writing an existing time replaces its value.
  /// </summary>
  private class Series
  {
    public TSDataType Type;
    public SortedDictionary<long, object> Points = new SortedDictionary<long, object>();
  }

  private readonly List<string> _databases = new List<string>();
  /// <summary>
  /// Ordinal ordering keeps Keys in a fixed path order, which fetchMetadataAsync returns as is.
  /// </summary>
  private readonly SortedDictionary<string, Series> _series = new SortedDictionary<string, Series>(StringComparer.Ordinal);

  // Whole path levels: root.sg.d is under root.sg, root.sg2 is not.
  private static bool IsUnder(string path, string prefix) => path.StartsWith(prefix + ".", StringComparison.Ordinal);

  /// <summary>
  /// Shared check for parallel request lists. Any mismatch fails with ILLEGAL_PARAMETER before the
  /// lists are read by index.
  /// </summary>
  private static void SameLength(int count, int other)
  {
    if (count != other)
    {
      throw Fail(TSStatusCode.ILLEGAL_PARAMETER, "lists of different lengths: " + count + " and " + other);
    }
  }

  private static void CheckType(TSDataType type)
  {
    // Enum.IsDefined rejects numbers cast to TSDataType that name no member.
    if (!Enum.IsDefined(type))
    {
      throw Fail(TSStatusCode.ILLEGAL_PARAMETER, "unknown data type " + type);
    }
  }

  private Series SeriesOf(string path) =>
    _series.TryGetValue(path, out var series) ? series : throw Fail(TSStatusCode.NOT_EXIST, "timeseries " + path + " does not exist");

  private void SetStorageGroup(string storageGroup)
  {
    // The name needs at least one level below root, so root itself is refused.
    if (!IsUnder(storageGroup, "root"))
    {
      throw Fail(TSStatusCode.ILLEGAL_PARAMETER, "a database path starts with root.: " + storageGroup);
    }
    // Refuses the same name, an ancestor or a descendant of an existing database. With root.sg
    // present, root.sg.d is refused but root.sg2 is accepted.
    if (_databases.Any(database => database == storageGroup || IsUnder(database, storageGroup) || IsUnder(storageGroup, database)))
    {
      throw Fail(TSStatusCode.ALREADY_EXIST, "database " + storageGroup + " overlaps an existing one");
    }
    _databases.Add(storageGroup);
  }

  // Checks every path before any is created.
  private void CreateSeries(IList<string> paths, IList<TSDataType> types)
  {
    // All paths are checked in a first pass and created in a second, so one bad path creates
    // nothing.
    SameLength(paths.Count, types.Count);
    var seen = new HashSet<string>();
    for (int i = 0; i < paths.Count; i++)
    {
      CheckType(types[i]);
      // A series must lie strictly below a database, so a path equal to a database name fails
      // here.
      if (!_databases.Any(database => IsUnder(paths[i], database)))
      {
        throw Fail(TSStatusCode.NOT_EXIST, "no database holds " + paths[i]);
      }
      // seen catches a path repeated within the same request as well as one stored before.
      if (_series.ContainsKey(paths[i]) || !seen.Add(paths[i]))
      {
        throw Fail(TSStatusCode.ALREADY_EXIST, "timeseries " + paths[i] + " exists already");
      }
    }
    for (int i = 0; i < paths.Count; i++)
    {
      _series[paths[i]] = new Series { Type = types[i] };
    }
  }

  public Task<TSStatus> setStorageGroupAsync(long sessionId, string storageGroup, CancellationToken cancellationToken = default) =>
    Run(sessionId, _ => SetStorageGroup(storageGroup));

  public Task<TSStatus> deleteStorageGroupsAsync(long sessionId, List<string> storageGroup, CancellationToken cancellationToken = default) =>
    Run(sessionId, _ =>
    {
      // Every name is checked before any is removed.
      var unknown = storageGroup.FirstOrDefault(database => !_databases.Contains(database));
      if (unknown != null)
      {
        throw Fail(TSStatusCode.NOT_EXIST, "database " + unknown + " does not exist");
      }
      _databases.RemoveAll(storageGroup.Contains);
      // ToList copies the matching keys before removal, since a SortedDictionary cannot be changed
      // while its keys are enumerated.
      foreach (var path in _series.Keys.Where(path => storageGroup.Any(database => IsUnder(path, database))).ToList())
      {
        _series.Remove(path);
      }
    });

  public Task<TSStatus> createTimeseriesAsync(TSCreateTimeseriesReq req, CancellationToken cancellationToken = default) =>
    Run(req.SessionId, _ => CreateSeries(new[] { req.Path }, new[] { req.DataType }));

  public Task<TSStatus> createAlignedTimeseriesAsync(TSCreateAlignedTimeseriesReq req, CancellationToken cancellationToken = default) =>
    Run(req.SessionId, _ => CreateSeries(req.Measurements.Select(measurement => req.PrefixPath + "." + measurement).ToList(), req.DataTypes));

  public Task<TSStatus> createMultiTimeseriesAsync(TSCreateMultiTimeseriesReq req, CancellationToken cancellationToken = default) =>
    Run(req.SessionId, _ => CreateSeries(req.Paths, req.DataTypes));

  public Task<TSStatus> deleteTimeseriesAsync(long sessionId, List<string> path, CancellationToken cancellationToken = default) =>
    Run(sessionId, _ =>
    {
      // The first pass fails on any unknown path before the second pass removes anything. A path
      // listed twice is removed once.
      path.ForEach(p => SeriesOf(p));
      path.ForEach(p => _series.Remove(p));
    });

  public Task<TSFetchMetadataResp> fetchMetadataAsync(TSFetchMetadataReq req, CancellationToken cancellationToken = default) =>
    Answer(req.SessionId, _ =>
    {
      var resp = new TSFetchMetadataResp(Ok());
      // COLUMN answers one series' type. ALL_COLUMNS answers the series equal to or under
      // ColumnPath, or under root when it is null.
      if (req.Type == "COLUMN")
      {
        resp.DataType = SeriesOf(req.ColumnPath).Type;
      }
      else if (req.Type == "ALL_COLUMNS")
      {
        var prefix = req.ColumnPath ?? "root";
        resp.ColumnsList = _series.Keys.Where(path => path == prefix || IsUnder(path, prefix)).ToList();
      }
      else
      {
        throw Fail(TSStatusCode.ILLEGAL_PARAMETER, "unknown metadata type " + req.Type);
      }
      return resp;
    }, status => new TSFetchMetadataResp(status));

  // Writes: every point of a request is checked before any is stored.
  private static void Store(IEnumerable<(Series Series, long Time, object Value)> points)
  {
    // Callers pass fully built lists, so every check has passed by the time the first value is
    // written.
    foreach (var point in points)
    {
      point.Series.Points[point.Time] = point.Value;
    }
  }

  private static void SameType(TSDataType type, Series series, string path)
  {
    if (type != series.Type)
    {
      throw Fail(TSStatusCode.ILLEGAL_PARAMETER, "a " + type + " value for " + series.Type + " timeseries " + path);
    }
  }

  private List<(Series, long, object)> StringPoints(string prefixPath, List<string> measurements, List<string> values, long timestamp)
  {
    SameLength(measurements.Count, values.Count);
    var points = new List<(Series, long, object)>();
    for (int i = 0; i < measurements.Count; i++)
    {
      var series = SeriesOf(prefixPath + "." + measurements[i]);
      // Each string is parsed as its series' type. A FormatException or OverflowException thrown
      // there becomes ILLEGAL_PARAMETER in Answer.
      points.Add((series, timestamp, Values.Parse(values[i], series.Type)));
    }
    return points;
  }

  private List<(Series, long, object)> TabletPoints(TSInsertTabletReq req)
  {
    SameLength(req.Measurements.Count, req.Types.Count);
    if (req.Size < 0)
    {
      throw Fail(TSStatusCode.ILLEGAL_PARAMETER, "negative tablet size " + req.Size);
    }
    // Timestamps holds Size INT64 values. They are read once and shared by every column.
    var timestamps = new ValueReader(req.Timestamps);
    var times = Enumerable.Range(0, req.Size).Select(_ => (long)timestamps.Read(TSDataType.INT64)).ToList();
    var values = new ValueReader(req.Values);
    var points = new List<(Series, long, object)>();
    for (int column = 0; column < req.Measurements.Count; column++)
    {
      var path = req.PrefixPath + "." + req.Measurements[column];
      var series = SeriesOf(path);
      SameType(req.Types[column], series, path);
      // Values are laid out column by column, Size values per column. AddRange enumerates at once,
      // so reads follow column order: Size 2 with columns a and b reads a@t0, a@t1, b@t0, b@t1.
      points.AddRange(times.Select(time => (series, time, values.Read(series.Type))));
    }
    return points;
  }

  public Task<TSStatus> insertRecordAsync(TSInsertRecordReq req, CancellationToken cancellationToken = default) =>
    Run(req.SessionId, _ =>
    {
      var values = new ValueReader(req.Values);
      var points = new List<(Series, long, object)>();
      foreach (var measurement in req.Measurements)
      {
        var path = req.PrefixPath + "." + measurement;
        var series = SeriesOf(path);
        // Each measurement's value is preceded by its type tag, which must match the series type
        // before the value itself is read.
        SameType(values.ReadType(), series, path);
        points.Add((series, req.Timestamp, values.Read(series.Type)));
      }
      Store(points);
    });

  public Task<TSStatus> insertStringRecordAsync(TSInsertStringRecordReq req, CancellationToken cancellationToken = default) =>
    Run(req.SessionId, _ => Store(StringPoints(req.PrefixPath, req.Measurements, req.Values, req.Timestamp)));

  public Task<TSStatus> insertTabletAsync(TSInsertTabletReq req, CancellationToken cancellationToken = default) =>
    Run(req.SessionId, _ => Store(TabletPoints(req)));

  public Task<TSStatus> insertTabletsAsync(TSInsertTabletsReq req, CancellationToken cancellationToken = default) =>
    Run(req.SessionId, _ =>
    {
      var count = req.PrefixPaths.Count;
      // All five per-tablet lists must be as long as PrefixPaths.
      foreach (var other in new[] { req.MeasurementsList.Count, req.ValuesList.Count, req.TimestampsList.Count, req.TypesList.Count, req.SizeList.Count })
      {
        SameLength(count, other);
      }
      // ToList builds the points of every tablet before Store runs, so one bad tablet stores none
      // of them.
      Store(Enumerable.Range(0, count).SelectMany(i => TabletPoints(new TSInsertTabletReq(req.SessionId, req.PrefixPaths[i],
        req.MeasurementsList[i], req.ValuesList[i], req.TimestampsList[i], req.TypesList[i], req.SizeList[i]))).ToList());
    });
}
