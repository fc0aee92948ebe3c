/*
 * Tests the query calls against a server seeded by ServerWithPoints: raw data aligned by time,
 * last values, aggregations, group-by windows, paging with fetchResults, closing and cancelling
 * queries, and refusals. Each test builds its own TestServer and disposes it at the end. Rows
 * asserts success before decoding, so a failed query shows its status code rather than a decoding
 * error.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xunit;

public class QueryTests
{
  /// <summary>
  /// Paths("int32", "text") gives "root.sg.d.int32" and "root.sg.d.text".
  /// </summary>
  private static List<string> Paths(params string[] measurements) => measurements.Select(m => "root.sg.d." + m).ToList();

  private static List<(long Time, object[] Cells)> Rows(TSExecuteStatementResp resp)
  {
    TestServer.Ok(resp.Status);
    return TestServer.Rows(resp.QueryDataSet, resp.DataTypeList);
  }

  // int32 at 1, 2, 3 by insertRecord, insertStringRecord and insertTablet (replacing 99 at 3); text at 2 and 4 by insertTablets.
  private static async Task<TestServer> ServerWithPoints()
  {
    var server = new TestServer();
    var client = server.Client;
    var id = server.SessionId;
    // The series are named after the lowercased type names, such as int32, int64, double and text.
    await server.CreateSeriesOfEveryType();
    // The value buffer of insertRecord starts with the type byte, followed by the value.
    var record = new List<byte> { (byte)TSDataType.INT32 };
    record.AddRange(TestServer.Bytes(TSDataType.INT32, 10));
    TestServer.Ok(await client.insertRecord(new TSInsertRecordReq(id, "root.sg.d", new List<string> { "int32" }, record.ToArray(), 1)));
    // The 99 at time 3 is overwritten by the tablet below.
    foreach (var (value, time) in new[] { ("20", 2L), ("99", 3L) })
    {
      TestServer.Ok(await client.insertStringRecord(new TSInsertStringRecordReq(id, "root.sg.d", new List<string> { "int32" }, new List<string> { value }, time)));
    }
    // One row: time 3, value 30.
    TestServer.Ok(await client.insertTablet(new TSInsertTabletReq(id, "root.sg.d", new List<string> { "int32" },
      TestServer.Bytes(TSDataType.INT32, 30), TestServer.Bytes(TSDataType.INT64, 3L), new List<TSDataType> { TSDataType.INT32 }, 1)));
    // One tablet of two rows on text: "two" at 2 and "four" at 4.
    TestServer.Ok(await client.insertTablets(new TSInsertTabletsReq(id, new List<string> { "root.sg.d" }, new List<List<string>> { new List<string> { "text" } },
      new List<byte[]> { TestServer.Bytes(TSDataType.TEXT, "two", "four") }, new List<byte[]> { TestServer.Bytes(TSDataType.INT64, 2L, 4L) },
      new List<List<TSDataType>> { new List<TSDataType> { TSDataType.TEXT } }, new List<int> { 2 })));
    return server;
  }

  [Fact]
  public async Task RawDataIsAlignedByTimeWithNulls()
  {
    using var server = await ServerWithPoints();
    // A start of 2 leaves out the int32 point at time 1.
    var resp = await server.Client.executeRawDataQueryV2(new TSRawDataQueryReq(server.SessionId, Paths("int32", "text"), 2, 5));
    Assert.Equal(Paths("int32", "text"), resp.Columns);
    var rows = Rows(resp);
    // Row times are the union of both columns' times.
    Assert.Equal(new long[] { 2, 3, 4 }, rows.Select(row => row.Time));
    Assert.Equal(new object[] { 20, "two" }, rows[0].Cells);
    // A cell is null where its series has no point at that row's time.
    Assert.Equal(new object[] { 30, null }, rows[1].Cells);
    Assert.Equal(new object[] { null, "four" }, rows[2].Cells);
    Assert.False(resp.MoreData);
    Assert.Equal(10, Rows(await server.Client.executeRawDataQueryV2(new TSRawDataQueryReq(server.SessionId, Paths("int32"), 0, 2)))[0].Cells[0]);
  }

  [Fact]
  public async Task LastValuesAreReadFromATimeOn()
  {
    using var server = await ServerWithPoints();
    // With times from 4 on, int32 (last at 3) and double (no points) give no row, which leaves
    // only text at 4.
    var resp = await server.Client.executeLastDataQueryV2(new TSLastDataQueryReq(server.SessionId, Paths("text", "int32", "double"), 4));
    // The columns are fixed header names, and each row describes one series.
    Assert.Equal(new List<string> { "Timeseries", "Value", "DataType" }, resp.Columns);
    var rows = Rows(resp);
    Assert.Single(rows);
    Assert.Equal(4L, rows[0].Time);
    Assert.Equal(new object[] { "root.sg.d.text", "four", "TEXT" }, rows[0].Cells);
    var fast = Rows(await server.Client.executeFastLastDataQueryForOneDeviceV2(new TSFastLastDataQueryForOneDeviceReq(server.SessionId, "root.sg.d",
      new List<string> { "int32", "text" })));
    // The fast form takes no time bound and gives value cells as strings, so int32's 30 reads
    // "30".
    Assert.Equal(new[] { (3L, "30"), (4L, "four") }, fast.Select(row => (row.Time, (string)row.Cells[1])));
  }

  [Fact]
  public async Task AggregationsCoverTheRange()
  {
    using var server = await ServerWithPoints();
    // Every aggregation is run on int32 from time 2, so only 20 at 2 and 30 at 3 count.
    var aggregations = System.Enum.GetValues<TAggregationType>().ToList();
    var resp = await server.Client.executeAggregationQueryV2(new TSAggregationQueryReq(server.SessionId,
      aggregations.ConvertAll(_ => "root.sg.d.int32"), aggregations) { StartTime = 2 });
    Assert.Equal("count(root.sg.d.int32)", resp.Columns[0]);
    Assert.True(resp.IgnoreTimeStamp);
    Assert.Equal(new[] { TSDataType.INT64, TSDataType.DOUBLE, TSDataType.DOUBLE, TSDataType.INT32, TSDataType.INT32,
      TSDataType.INT64, TSDataType.INT64, TSDataType.INT32, TSDataType.INT32 }, resp.DataTypeList);
    var row = Rows(resp).Single();
    // With IgnoreTimeStamp set, the single row carries time 0.
    Assert.Equal(0, row.Time);
    // With 20 at 2 and 30 at 3: 2 points, mean 25.0, sum 50.0, values 20 and 30, times 3 and 2,
    // then 30 and 20.
    Assert.Equal(new object[] { 2L, 25.0, 50.0, 20, 30, 3L, 2L, 30, 20 }, row.Cells);
    // An EndTime of 4 leaves out "four" at 4, so the count is 1 and the first value is "two".
    var first = Rows(await server.Client.executeAggregationQueryV2(new TSAggregationQueryReq(server.SessionId,
      Paths("text", "text"), new List<TAggregationType> { TAggregationType.FIRST_VALUE, TAggregationType.COUNT }) { EndTime = 4 })).Single();
    Assert.Equal(new object[] { "two", 1L }, first.Cells);
  }

  [Fact]
  public async Task GroupByGivesOneRowPerWindow()
  {
    using var server = await ServerWithPoints();
    // SUM over 0 to 5 in steps of 2: window 0 holds 10, window 2 holds 20+30=50, window 4 holds
    // nothing.
    var resp = await server.Client.executeGroupByQueryIntervalQuery(new TSGroupByQueryIntervalReq(server.SessionId, "root.sg.d", "int32",
      TAggregationType.SUM, 0, 5, 2));
    Assert.Equal(new List<string> { "sum(root.sg.d.int32)" }, resp.Columns);
    var rows = Rows(resp);
    Assert.Equal(new long[] { 0, 2, 4 }, rows.Select(row => row.Time));
    // Sums come back as doubles, and an empty window gives null.
    Assert.Equal(new object[] { 10.0, 50.0, null }, rows.Select(row => row.Cells[0]));
    // COUNT over 3 to 7 in steps of 3: the window at 3 holds 30 and the window at 6 is empty.
    // COUNT gives 0 there, not null.
    var count = Rows(await server.Client.executeGroupByQueryIntervalQuery(new TSGroupByQueryIntervalReq(server.SessionId, "root.sg.d", "int32",
      TAggregationType.COUNT, 3, 7, 3)));
    Assert.Equal(new object[] { 1L, 0L }, count.Select(row => row.Cells[0]));
  }

  [Fact]
  public async Task PagesAreFetchedToTheEnd()
  {
    using var server = await ServerWithPoints();
    var client = server.Client;
    // With FetchSize 3 and four row times (1 to 4), the first page stops at 3 and MoreData is set.
    var resp = await client.executeRawDataQueryV2(new TSRawDataQueryReq(server.SessionId, Paths("int32", "text"), 0, 10) { FetchSize = 3 });
    Assert.True(resp.MoreData);
    Assert.Equal(new long[] { 1, 2, 3 }, Rows(resp).Select(row => row.Time));
    var next = await client.fetchResults(new TSFetchResultsReq(server.SessionId, resp.QueryId, 3));
    Assert.True(next.HasResultSet);
    Assert.False(next.MoreData);
    // Decoded with the first response's types, since the fetch response carries no type list.
    var last = TestServer.Rows(next.QueryDataSet, resp.DataTypeList).Single();
    Assert.Equal(4L, last.Time);
    Assert.Equal(new object[] { null, "four" }, last.Cells);
    // Fetching past the end returns no result set rather than an error.
    var end = await client.fetchResultsV2(new TSFetchResultsReq(server.SessionId, resp.QueryId, 3));
    Assert.False(end.HasResultSet);
    Assert.False(end.MoreData);
  }

  [Fact]
  public async Task ClosedAndCancelledQueriesAreGone()
  {
    using var server = await ServerWithPoints();
    var client = server.Client;
    var id = server.SessionId;
    // Two queries share StatementId 7; the one at 214 has none.
    var byStatement = await client.executeRawDataQueryV2(new TSRawDataQueryReq(id, Paths("int32"), 0, 10) { FetchSize = 1, StatementId = 7 });
    var byId = await client.executeLastDataQueryV2(new TSLastDataQueryReq(id, Paths("int32"), 0) { StatementId = 7 });
    var cancelled = await client.executeRawDataQueryV2(new TSRawDataQueryReq(id, Paths("int32"), 0, 10) { FetchSize = 1 });
    TestServer.Ok(await client.closeOperation(new TSCloseOperationReq(id) { QueryId = byId.QueryId }));
    // Closing by statement id removes byStatement; byId was already closed by its QueryId.
    TestServer.Ok(await client.closeOperation(new TSCloseOperationReq(id) { StatementId = 7 }));
    TestServer.Ok(await client.cancelOperation(new TSCancelOperationReq(id, cancelled.QueryId)));
    foreach (var query in new[] { byStatement, byId, cancelled })
    {
      // All three queries are gone, so fetching any of them gives NOT_EXIST.
      TestServer.Refused(TSStatusCode.NOT_EXIST, (await client.fetchResults(new TSFetchResultsReq(id, query.QueryId, 1))).Status);
    }
    TestServer.Refused(TSStatusCode.NOT_EXIST, await client.cancelOperation(new TSCancelOperationReq(id, cancelled.QueryId)));
    // Statement 7 has no queries left, so closing it again gives NOT_EXIST.
    TestServer.Refused(TSStatusCode.NOT_EXIST, await client.closeOperation(new TSCloseOperationReq(id) { StatementId = 7 }));
  }

  [Fact]
  public async Task QueryRulesRefuse()
  {
    using var server = await ServerWithPoints();
    var client = server.Client;
    var id = server.SessionId;
    // One unknown series fails the whole query.
    TestServer.Refused(TSStatusCode.NOT_EXIST, (await client.executeRawDataQueryV2(new TSRawDataQueryReq(id, Paths("int32", "none"), 0, 10))).Status);
    TestServer.Refused(TSStatusCode.NOT_EXIST, (await client.executeLastDataQueryV2(new TSLastDataQueryReq(id, Paths("none"), 0))).Status);
    // AVG over a text series is refused.
    TestServer.Refused(TSStatusCode.ILLEGAL_PARAMETER, (await client.executeAggregationQueryV2(new TSAggregationQueryReq(id,
      Paths("text"), new List<TAggregationType> { TAggregationType.AVG }))).Status);
    // Two paths with a single aggregation are refused.
    TestServer.Refused(TSStatusCode.ILLEGAL_PARAMETER, (await client.executeAggregationQueryV2(new TSAggregationQueryReq(id,
      Paths("int32", "int64"), new List<TAggregationType> { TAggregationType.SUM }))).Status);
    // An interval of 0 is refused.
    TestServer.Refused(TSStatusCode.ILLEGAL_PARAMETER, (await client.executeGroupByQueryIntervalQuery(new TSGroupByQueryIntervalReq(id, "root.sg.d", "int32",
      TAggregationType.COUNT, 0, 10, 0))).Status);
    // int64 has no points: MAX_VALUE gives null while COUNT gives 0.
    var empty = Rows(await client.executeAggregationQueryV2(new TSAggregationQueryReq(id, Paths("int64", "int64"),
      new List<TAggregationType> { TAggregationType.MAX_VALUE, TAggregationType.COUNT }))).Single();
    Assert.Equal(new object[] { null, 0L }, empty.Cells);
  }
}
