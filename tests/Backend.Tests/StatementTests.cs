/*
 * Tests the statement calls: creating, inserting and selecting with statements, paging a statement
 * query, refusing statements sent to the wrong call or holding bad values, and a batch that stops
 * at its first failing statement. Keywords are accepted in either case, and text values may be in
 * single or double quotes.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xunit;

public class StatementTests
{
  [Fact]
  public async Task StatementsCreateInsertAndSelect()
  {
    using var server = new TestServer();
    var client = server.Client;
    // The keywords are mixed case, and the comma inside 'a, b' stays part of the text value.
    foreach (var statement in new[] { "create database root.sg", "CREATE TIMESERIES root.sg.d.s WITH DATATYPE=INT32",
      "create timeseries root.sg.d.t with datatype=text", "INSERT INTO root.sg.d(timestamp, s, t) VALUES (1, 10, 'a, b')",
      "insert into root.sg.d(timestamp, s) values (2, 20)" })
    {
      TestServer.Ok((await client.executeUpdateStatement(new TSExecuteStatementReq(server.SessionId, statement))).Status);
    }
    // Double quotes are accepted for text values as well.
    TestServer.Ok((await client.executeStatementV2(new TSExecuteStatementReq(server.SessionId, "INSERT INTO root.sg.d(timestamp, t) VALUES (3, \"c\")"))).Status);
    // Three row times (1, 2, 3) with FetchSize 2: two rows on the first page and time 3 on the
    // next.
    var resp = await client.executeQueryStatement(new TSExecuteStatementReq(server.SessionId,
      "SELECT s, t FROM root.sg.d WHERE time >= 1 AND time < 4") { FetchSize = 2 });
    Assert.Equal(new List<string> { "root.sg.d.s", "root.sg.d.t" }, resp.Columns);
    Assert.Equal(new object[] { 10, "a, b" }, TestServer.Rows(resp.QueryDataSet, resp.DataTypeList)[0].Cells);
    var next = await client.fetchResults(new TSFetchResultsReq(server.SessionId, resp.QueryId, 2));
    var last = TestServer.Rows(next.QueryDataSet, resp.DataTypeList).Single();
    Assert.Equal(3L, last.Time);
    // s has no value at 3, so its cell is null.
    Assert.Equal(new object[] { null, "c" }, last.Cells);
    var all = await client.executeStatement(new TSExecuteStatementReq(server.SessionId, "select s from root.sg.d"));
    // Only times 1 and 2 have an s value, so selecting s alone gives 2 rows.
    Assert.Equal(2, TestServer.Rows(all.QueryDataSet, all.DataTypeList).Count);
  }

  [Fact]
  public async Task StatementRulesRefuse()
  {
    using var server = new TestServer();
    var client = server.Client;
    await server.CreateSeriesOfEveryType();
    // Sends the statement through the query call when query is true, or else through the update
    // call.
    async Task<TSStatus> Run(string statement, bool query) => (query
      ? await client.executeQueryStatement(new TSExecuteStatementReq(server.SessionId, statement))
      : await client.executeUpdateStatement(new TSExecuteStatementReq(server.SessionId, statement))).Status;
    // A select through the update call, and an insert through the query call, are both refused.
    TestServer.Refused(TSStatusCode.EXECUTE_STATEMENT_ERROR, await Run("SELECT int32 FROM root.sg.d", false));
    TestServer.Refused(TSStatusCode.EXECUTE_STATEMENT_ERROR, await Run("INSERT INTO root.sg.d(timestamp, int32) VALUES (1, 1)", true));
    // DROP DATABASE is refused with EXECUTE_STATEMENT_ERROR.
    TestServer.Refused(TSStatusCode.EXECUTE_STATEMENT_ERROR, await Run("DROP DATABASE root.sg", false));
    // Text for an int32 series is refused.
    TestServer.Refused(TSStatusCode.ILLEGAL_PARAMETER, await Run("INSERT INTO root.sg.d(timestamp, int32) VALUES (1, 'one')", false));
    // An unknown data type is refused.
    TestServer.Refused(TSStatusCode.ILLEGAL_PARAMETER, await Run("CREATE TIMESERIES root.sg.d.x WITH DATATYPE=DECIMAL", false));
    TestServer.Refused(TSStatusCode.NOT_EXIST, await Run("SELECT none FROM root.sg.d", true));
  }

  [Fact]
  public async Task BatchStopsAtItsFailingStatement()
  {
    using var server = new TestServer();
    var client = server.Client;
    // The third statement repeats the database and fails with ALREADY_EXIST. The fourth is never
    // run, so only root.sg.d.s exists afterwards.
    var resp = await client.executeBatchStatement(new TSExecuteBatchStatementReq(server.SessionId, new List<string> {
      "CREATE DATABASE root.sg", "CREATE TIMESERIES root.sg.d.s WITH DATATYPE=INT64", "CREATE DATABASE root.sg", "CREATE TIMESERIES root.sg.d.t WITH DATATYPE=INT64" }));
    TestServer.Refused(TSStatusCode.ALREADY_EXIST, resp.Status);
    var columns = await client.fetchMetadata(new TSFetchMetadataReq(server.SessionId, "ALL_COLUMNS") { ColumnPath = "root.sg" });
    Assert.Equal(new List<string> { "root.sg.d.s" }, columns.ColumnsList);
    // A query inside a batch is refused.
    TestServer.Refused(TSStatusCode.EXECUTE_STATEMENT_ERROR, (await client.executeBatchStatement(new TSExecuteBatchStatementReq(server.SessionId,
      new List<string> { "SELECT s FROM root.sg.d" }))).Status);
  }
}
