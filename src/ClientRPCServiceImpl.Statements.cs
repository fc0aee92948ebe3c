/*
 * Accepts a small text statement language and maps each form onto the same helpers the RPC
 * handlers use. Execute tries SELECT first, then CREATE DATABASE, CREATE TIMESERIES and INSERT,
 * each matched by an anchored, case-insensitive regex; anything else is refused. The query and
 * update flags decide which of the two groups a given entry point may run. A SELECT opens a paged
 * result in the same way as the raw data query.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;

// Statements: each form runs the same code as its RPC twin.
public partial class ClientRPCServiceImpl
{
  /// <summary>
  /// Matches dot-separated word segments such as root.sg.d, with no quoting or wildcards.
  /// </summary>
  private const string PathPattern = @"\w+(?:\.\w+)*";
  private const RegexOptions StatementOptions = RegexOptions.IgnoreCase | RegexOptions.Singleline;

  private static readonly Regex CreateDatabase = new Regex(@"^\s*CREATE\s+DATABASE\s+(?<path>" + PathPattern + @")\s*$", StatementOptions);
  private static readonly Regex CreateTimeseries = new Regex(
    @"^\s*CREATE\s+TIMESERIES\s+(?<path>" + PathPattern + @")\s+WITH\s+DATATYPE\s*=\s*(?<type>[A-Za-z]\w*)\s*$", StatementOptions);
  private static readonly Regex Insert = new Regex(
    @"^\s*INSERT\s+INTO\s+(?<device>" + PathPattern + @")\s*\(\s*timestamp\s*,(?<measurements>[^)]*)\)\s*VALUES\s*\((?<values>.*)\)\s*$", StatementOptions);
  /// <summary>
  /// The WHERE clause is optional but needs both bounds. The start is inclusive and the end
  /// exclusive, as in RawData.
  /// </summary>
  private static readonly Regex Select = new Regex(
    @"^\s*SELECT\s+(?<measurements>.+?)\s+FROM\s+(?<device>" + PathPattern + @")(?:\s+WHERE\s+time\s*>=\s*(?<start>-?\d+)\s+AND\s+time\s*<\s*(?<end>-?\d+))?\s*$", StatementOptions);
  /// <summary>
  /// Splits the VALUES list. A quoted string is one token even with commas inside; anything else
  /// runs to the next comma.
  /// </summary>
  private static readonly Regex InsertValue = new Regex(@"'[^']*'|""[^""]*""|[^,\s][^,]*");

  private TSExecuteStatementResp Execute(Session session, TSExecuteStatementReq req, bool query, bool update)
  {
    var select = Select.Match(req.Statement);
    // A SELECT needs query; every other statement needs update.
    if (select.Success ? !query : !update)
    {
      throw Fail(TSStatusCode.EXECUTE_STATEMENT_ERROR, "not a " + (query ? "query" : "non-query") + " statement: " + req.Statement);
    }
    if (select.Success)
    {
      var device = select.Groups["device"].Value;
      // For example, SELECT s1, s2 FROM root.sg.d reads root.sg.d.s1 and root.sg.d.s2.
      var paths = select.Groups["measurements"].Value.Split(',').Select(measurement => device + "." + measurement.Trim()).ToList();
      var bounded = select.Groups["start"].Success;
      var result = RawData(paths, bounded ? long.Parse(select.Groups["start"].Value) : long.MinValue,
        bounded ? long.Parse(select.Groups["end"].Value) : long.MaxValue);
      return Open(session, result, req.FetchSize, req.__isset.statementId ? req.StatementId : null);
    }
    Match match;
    if ((match = CreateDatabase.Match(req.Statement)).Success)
    {
      SetStorageGroup(match.Groups["path"].Value);
    }
    else if ((match = CreateTimeseries.Match(req.Statement)).Success)
    {
      // The type group must start with a letter, which keeps out numeric text that Enum.TryParse
      // would accept. Names match ignoring case.
      if (!Enum.TryParse<TSDataType>(match.Groups["type"].Value, true, out var type))
      {
        throw Fail(TSStatusCode.ILLEGAL_PARAMETER, "unknown data type " + match.Groups["type"].Value);
      }
      CreateSeries(new[] { match.Groups["path"].Value }, new[] { type });
    }
    else if ((match = Insert.Match(req.Statement)).Success)
    {
      var device = match.Groups["device"].Value;
      var measurements = match.Groups["measurements"].Value.Split(',').Select(measurement => measurement.Trim()).ToList();
      var values = InsertValue.Matches(match.Groups["values"].Value).Select(value => value.Value.Trim()).ToList();
      // The first value is the timestamp, so there is one more value than measurements.
      SameLength(measurements.Count + 1, values.Count);
      for (int i = 0; i < measurements.Count; i++)
      {
        var value = values[i + 1];
        // A quoted value is allowed only for a TEXT series and loses its outer quotes, so 'a,b'
        // becomes a,b. Unquoted values are parsed by the series type in StringPoints.
        if (value.Length >= 2 && (value[0] == '\'' || value[0] == '"'))
        {
          var path = device + "." + measurements[i];
          SameType(TSDataType.TEXT, SeriesOf(path), path);
          values[i + 1] = value[1..^1];
        }
      }
      // A non-numeric timestamp fails long.Parse and becomes ILLEGAL_PARAMETER.
      Store(StringPoints(device, measurements, values.Skip(1).ToList(), long.Parse(values[0])));
    }
    else
    {
      throw Fail(TSStatusCode.EXECUTE_STATEMENT_ERROR, "unsupported statement: " + req.Statement);
    }
    return new TSExecuteStatementResp(Ok());
  }

  public Task<TSExecuteStatementResp> executeStatementAsync(TSExecuteStatementReq req, CancellationToken cancellationToken = default) =>
    Answer(req.SessionId, session => Execute(session, req, true, true), Failed);

  public Task<TSExecuteStatementResp> executeStatementV2Async(TSExecuteStatementReq req, CancellationToken cancellationToken = default) =>
    Answer(req.SessionId, session => Execute(session, req, true, true), Failed);

  public Task<TSExecuteStatementResp> executeQueryStatementAsync(TSExecuteStatementReq req, CancellationToken cancellationToken = default) =>
    Answer(req.SessionId, session => Execute(session, req, true, false), Failed);

  public Task<TSExecuteStatementResp> executeUpdateStatementAsync(TSExecuteStatementReq req, CancellationToken cancellationToken = default) =>
    Answer(req.SessionId, session => Execute(session, req, false, true), Failed);

  // Runs non-queries in order, stopping at the first failure.
  public Task<TSExecuteStatementResp> executeBatchStatementAsync(TSExecuteBatchStatementReq req, CancellationToken cancellationToken = default) =>
    Answer(req.SessionId, session =>
    {
      // Each statement changes state as soon as it runs, so statements before a failing one stay
      // applied. A SELECT in the batch fails because query is false.
      req.Statements.ForEach(statement => Execute(session, new TSExecuteStatementReq(req.SessionId, statement), false, true));
      return new TSExecuteStatementResp(Ok());
    }, Failed);
}
