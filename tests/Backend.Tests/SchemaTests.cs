using System.Collections.Generic;
using System.Threading.Tasks;
using Xunit;

public class SchemaTests
{
  /// <summary>
  /// ALL_COLUMNS lists the full paths of every series under the given path.
  /// </summary>
  private static async Task<List<string>> AllColumns(TestServer server, string path) =>
    (await server.Client.fetchMetadata(new TSFetchMetadataReq(server.SessionId, "ALL_COLUMNS") { ColumnPath = path })).ColumnsList;

  [Fact]
  public async Task DatabasesAreCreatedAndDeletedWithTheirSeries()
  {
    using var server = new TestServer();
    var client = server.Client;
    TestServer.Ok(await client.setStorageGroup(server.SessionId, "root.a"));
    TestServer.Ok(await client.setStorageGroup(server.SessionId, "root.b"));
    TestServer.Ok(await client.createTimeseries(new TSCreateTimeseriesReq(server.SessionId, "root.a.d.s", TSDataType.INT32)));
    TestServer.Ok(await client.createTimeseries(new TSCreateTimeseriesReq(server.SessionId, "root.b.d.s", TSDataType.INT32)));
    // Deleting a database takes its series with it and leaves the other databases as they were.
    TestServer.Ok(await client.deleteStorageGroups(server.SessionId, new List<string> { "root.a" }));
    Assert.Equal(new List<string> { "root.b.d.s" }, await AllColumns(server, "root"));
    // Once root.a is gone, no series may be created under it.
    TestServer.Refused(TSStatusCode.NOT_EXIST, await client.createTimeseries(new TSCreateTimeseriesReq(server.SessionId, "root.a.d.s", TSDataType.INT32)));
  }

  [Fact]
  public async Task TimeseriesAreCreatedOneAlignedAndSeveral()
  {
    using var server = new TestServer();
    var client = server.Client;
    TestServer.Ok(await client.setStorageGroup(server.SessionId, "root.sg"));
    TestServer.Ok(await client.createTimeseries(new TSCreateTimeseriesReq(server.SessionId, "root.sg.d1.s", TSDataType.FLOAT)));
    TestServer.Ok(await client.createAlignedTimeseries(new TSCreateAlignedTimeseriesReq(server.SessionId, "root.sg.d2",
      new List<string> { "x", "y" }, new List<TSDataType> { TSDataType.INT64, TSDataType.TEXT })));
    // One call may create series on several devices, including a device that already has series.
    TestServer.Ok(await client.createMultiTimeseries(new TSCreateMultiTimeseriesReq(server.SessionId,
      new List<string> { "root.sg.d3.b", "root.sg.d1.t" }, new List<TSDataType> { TSDataType.BOOLEAN, TSDataType.DOUBLE })));
    Assert.Equal(new List<string> { "root.sg.d1.s", "root.sg.d1.t" }, await AllColumns(server, "root.sg.d1"));
    // The five series are d1.s, d1.t, d2.x, d2.y and d3.b.
    Assert.Equal(5, (await AllColumns(server, "root.sg")).Count);
    var column = await client.fetchMetadata(new TSFetchMetadataReq(server.SessionId, "COLUMN") { ColumnPath = "root.sg.d2.y" });
    Assert.Equal(TSDataType.TEXT, column.DataType);
    TestServer.Refused(TSStatusCode.ALREADY_EXIST, await client.createTimeseries(new TSCreateTimeseriesReq(server.SessionId, "root.sg.d1.s", TSDataType.FLOAT)));
    TestServer.Refused(TSStatusCode.NOT_EXIST, (await client.fetchMetadata(new TSFetchMetadataReq(server.SessionId, "COLUMN") { ColumnPath = "root.sg.d9.s" })).Status);
    // CHILD_PATHS without a ColumnPath is refused.
    TestServer.Refused(TSStatusCode.ILLEGAL_PARAMETER, (await client.fetchMetadata(new TSFetchMetadataReq(server.SessionId, "CHILD_PATHS"))).Status);
  }

  [Fact]
  public async Task TimeseriesAreDeleted()
  {
    using var server = new TestServer();
    await server.CreateSeriesOfEveryType();
    TestServer.Ok(await server.Client.deleteTimeseries(server.SessionId, new List<string> { "root.sg.d.int32", "root.sg.d.text" }));
    // The four series left are expected in name order.
    Assert.Equal(new List<string> { "root.sg.d.boolean", "root.sg.d.double", "root.sg.d.float", "root.sg.d.int64" }, await AllColumns(server, "root.sg"));
  }

  [Fact]
  public async Task SchemaRulesRefuseWithoutChangingAnything()
  {
    using var server = new TestServer();
    var client = server.Client;
    await server.CreateSeriesOfEveryType();
    // A database inside an existing database is refused just as a duplicate is.
    TestServer.Refused(TSStatusCode.ALREADY_EXIST, await client.setStorageGroup(server.SessionId, "root.sg.inner"));
    TestServer.Refused(TSStatusCode.ALREADY_EXIST, await client.setStorageGroup(server.SessionId, "root.sg"));
    // A database must sit under root.
    TestServer.Refused(TSStatusCode.ILLEGAL_PARAMETER, await client.setStorageGroup(server.SessionId, "top.sg"));
    // A series outside every database is refused with NOT_EXIST.
    TestServer.Refused(TSStatusCode.NOT_EXIST, await client.createTimeseries(new TSCreateTimeseriesReq(server.SessionId, "root.other.d.s", TSDataType.INT32)));
    // Two paths with one type are refused.
    TestServer.Refused(TSStatusCode.ILLEGAL_PARAMETER, await client.createMultiTimeseries(new TSCreateMultiTimeseriesReq(server.SessionId,
      new List<string> { "root.sg.e.a", "root.sg.e.b" }, new List<TSDataType> { TSDataType.INT32 })));
    // One taken name refuses the whole aligned call, so "new" is not created either.
    TestServer.Refused(TSStatusCode.ALREADY_EXIST, await client.createAlignedTimeseries(new TSCreateAlignedTimeseriesReq(server.SessionId, "root.sg.d",
      new List<string> { "new", "int32" }, new List<TSDataType> { TSDataType.INT32, TSDataType.INT32 })));
    // One unknown path in a delete refuses it all, so int32 stays.
    TestServer.Refused(TSStatusCode.NOT_EXIST, await client.deleteTimeseries(server.SessionId, new List<string> { "root.sg.d.int32", "root.sg.d.none" }));
    // The same holds for databases: root.sg survives.
    TestServer.Refused(TSStatusCode.NOT_EXIST, await client.deleteStorageGroups(server.SessionId, new List<string> { "root.sg", "root.none" }));
    // All six series of CreateSeriesOfEveryType remain after every refusal above.
    Assert.Equal(6, (await AllColumns(server, "root")).Count);
    // An id that is not an open session gives NOT_LOGIN.
    TestServer.Refused(TSStatusCode.NOT_LOGIN, await client.setStorageGroup(server.SessionId + 1, "root.x"));
  }

  [Fact]
  public async Task WritesAreCheckedWholeBeforeAnyPointIsStored()
  {
    using var server = new TestServer();
    var client = server.Client;
    await server.CreateSeriesOfEveryType();
    var id = server.SessionId;
    var wrongType = new List<byte> { (byte)TSDataType.INT32 };
    wrongType.AddRange(TestServer.Bytes(TSDataType.INT32, 1));
    // The type byte says INT32, but the series is INT64.
    TestServer.Refused(TSStatusCode.ILLEGAL_PARAMETER, await client.insertRecord(new TSInsertRecordReq(id, "root.sg.d", new List<string> { "int64" }, wrongType.ToArray(), 1)));
    // The type byte is followed by too few value bytes.
    TestServer.Refused(TSStatusCode.ILLEGAL_PARAMETER, await client.insertRecord(new TSInsertRecordReq(id, "root.sg.d", new List<string> { "int32" }, new byte[] { 1, 0 }, 1)));
    // "x" does not parse as a double, and the valid "1" for int32 must not be stored either.
    TestServer.Refused(TSStatusCode.ILLEGAL_PARAMETER, await client.insertStringRecord(new TSInsertStringRecordReq(id, "root.sg.d",
      new List<string> { "int32", "double" }, new List<string> { "1", "x" }, 1)));
    TestServer.Refused(TSStatusCode.ILLEGAL_PARAMETER, await client.insertStringRecord(new TSInsertStringRecordReq(id, "root.sg.d",
      new List<string> { "int32", "double" }, new List<string> { "1" }, 1)));
    TestServer.Refused(TSStatusCode.NOT_EXIST, await client.insertStringRecord(new TSInsertStringRecordReq(id, "root.sg.d",
      new List<string> { "int32", "none" }, new List<string> { "1", "2" }, 1)));
    // The values cover one row, but the times and the row count say two.
    TestServer.Refused(TSStatusCode.ILLEGAL_PARAMETER, await client.insertTablet(new TSInsertTabletReq(id, "root.sg.d", new List<string> { "int32" },
      TestServer.Bytes(TSDataType.INT32, 1), TestServer.Bytes(TSDataType.INT64, 1L, 2L), new List<TSDataType> { TSDataType.INT32 }, 2)));
    // One device with empty lists of measurements, values and times is refused.
    TestServer.Refused(TSStatusCode.ILLEGAL_PARAMETER, await client.insertTablets(new TSInsertTabletsReq(id, new List<string> { "root.sg.d" },
      new List<List<string>>(), new List<byte[]>(), new List<byte[]>(), new List<List<TSDataType>>(), new List<int>())));
    var count = await client.executeAggregationQueryV2(new TSAggregationQueryReq(id, new List<string> { "root.sg.d.int32" },
      new List<TAggregationType> { TAggregationType.COUNT }));
    // A count of 0 shows that no refused write stored a partial point.
    Assert.Equal(0L, TestServer.Rows(count.QueryDataSet, count.DataTypeList)[0].Cells[0]);
  }
}
