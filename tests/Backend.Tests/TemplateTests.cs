/*
 * Tests the schema template calls: create, append, prune, set on a path, create series from a set
 * template, query, unset and drop, and their refusals. CreateTemplate gives each template the
 * measurements s (INT32) and t (TEXT). Query fills Measurement only when one is given, so other
 * query types send it unset.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Xunit;

public class TemplateTests
{
  private static async Task CreateTemplate(TestServer server, string name)
  {
    TestServer.Ok(await server.Client.createSchemaTemplate(new TSCreateSchemaTemplateReq(server.SessionId, name,
      new List<string> { "s", "t" }, new List<TSDataType> { TSDataType.INT32, TSDataType.TEXT })));
  }

  private static async Task<TSQueryTemplateResp> Query(TestServer server, string name, TemplateQueryType type, string measurement = null)
  {
    var req = new TSQueryTemplateReq(server.SessionId, name, type);
    // Assigning the field marks it as set in the Thrift request, so it is done only for a given
    // measurement.
    if (measurement != null)
    {
      req.Measurement = measurement;
    }
    return await server.Client.querySchemaTemplate(req);
  }

  [Fact]
  public async Task SeriesAreCreatedFromTheNearestTemplate()
  {
    using var server = new TestServer();
    var client = server.Client;
    var id = server.SessionId;
    TestServer.Ok(await client.setStorageGroup(id, "root.sg"));
    await CreateTemplate(server, "t1");
    TestServer.Ok(await client.setSchemaTemplate(new TSSetSchemaTemplateReq(id, "t1", "root.sg")));
    // root.sg.a.b lies under root.sg, so it gets t1's measurements s and t.
    TestServer.Ok(await client.createTimeseriesUsingSchemaTemplate(new TCreateTimeseriesUsingSchemaTemplateReq(id, new List<string> { "root.sg.a.b" })));
    var columns = await client.fetchMetadata(new TSFetchMetadataReq(id, "ALL_COLUMNS") { ColumnPath = "root.sg" });
    Assert.Equal(new List<string> { "root.sg.a.b.s", "root.sg.a.b.t" }, columns.ColumnsList);
    var type = await client.fetchMetadata(new TSFetchMetadataReq(id, "COLUMN") { ColumnPath = "root.sg.a.b.t" });
    // The series takes its data type from the template: t is TEXT.
    Assert.Equal(TSDataType.TEXT, type.DataType);
    // The list mixes a new device with root.sg.a.b, which already has its series; the call gives
    // ALREADY_EXIST.
    TestServer.Refused(TSStatusCode.ALREADY_EXIST, await client.createTimeseriesUsingSchemaTemplate(new TCreateTimeseriesUsingSchemaTemplateReq(id,
      new List<string> { "root.sg.c", "root.sg.a.b" })));
    // No template is set on or above root.other.
    TestServer.Refused(TSStatusCode.NOT_EXIST, await client.createTimeseriesUsingSchemaTemplate(new TCreateTimeseriesUsingSchemaTemplateReq(id,
      new List<string> { "root.other.d" })));
  }

  [Fact]
  public async Task TemplateIsQueriedAfterAppendAndPrune()
  {
    using var server = new TestServer();
    var client = server.Client;
    var id = server.SessionId;
    await CreateTemplate(server, "t1");
    await CreateTemplate(server, "t0");
    // After adding a and removing s, t1 holds a and t, hence the count of 2.
    TestServer.Ok(await client.appendSchemaTemplate(new TSAppendSchemaTemplateReq(id, "t1", new List<string> { "a" }, new List<TSDataType> { TSDataType.FLOAT })));
    TestServer.Ok(await client.pruneSchemaTemplate(new TSPruneSchemaTemplateReq(id, "t1", "s")));
    TestServer.Ok(await client.setSchemaTemplate(new TSSetSchemaTemplateReq(id, "t1", "root.x")));
    // Set on root.x first, but the listing below gives root.w first, so the results come back
    // sorted.
    TestServer.Ok(await client.setSchemaTemplate(new TSSetSchemaTemplateReq(id, "t1", "root.w")));
    Assert.Equal(2, (await Query(server, "t1", TemplateQueryType.COUNT_MEASUREMENTS)).Count);
    Assert.True((await Query(server, "t1", TemplateQueryType.IS_MEASUREMENT, "a")).Result);
    Assert.False((await Query(server, "t1", TemplateQueryType.IS_MEASUREMENT, "s")).Result);
    // Measurement names are listed sorted: "a", then "t".
    Assert.Equal(new List<string> { "a", "t" }, (await Query(server, "t1", TemplateQueryType.SHOW_MEASUREMENTS)).Measurements);
    // SHOW_TEMPLATES takes no template name and lists every template, sorted.
    Assert.Equal(new List<string> { "t0", "t1" }, (await Query(server, "", TemplateQueryType.SHOW_TEMPLATES)).Measurements);
    Assert.Equal(new List<string> { "root.w", "root.x" }, (await Query(server, "t1", TemplateQueryType.SHOW_SET_TEMPLATES)).Measurements);
    // Appending a measurement that exists is refused.
    TestServer.Refused(TSStatusCode.ALREADY_EXIST, await client.appendSchemaTemplate(new TSAppendSchemaTemplateReq(id, "t1",
      new List<string> { "t" }, new List<TSDataType> { TSDataType.TEXT })));
    // s was already pruned.
    TestServer.Refused(TSStatusCode.NOT_EXIST, await client.pruneSchemaTemplate(new TSPruneSchemaTemplateReq(id, "t1", "s")));
    TestServer.Refused(TSStatusCode.NOT_EXIST, (await Query(server, "none", TemplateQueryType.COUNT_MEASUREMENTS)).Status);
  }

  [Fact]
  public async Task TemplateRulesRefuse()
  {
    using var server = new TestServer();
    var client = server.Client;
    var id = server.SessionId;
    await CreateTemplate(server, "t1");
    // A repeated name is refused even with empty lists.
    TestServer.Refused(TSStatusCode.ALREADY_EXIST, await client.createSchemaTemplate(new TSCreateSchemaTemplateReq(id, "t1", new List<string>(), new List<TSDataType>())));
    // One measurement with no data types is refused.
    TestServer.Refused(TSStatusCode.ILLEGAL_PARAMETER, await client.createSchemaTemplate(new TSCreateSchemaTemplateReq(id, "t2",
      new List<string> { "s" }, new List<TSDataType>())));
    TestServer.Ok(await client.setSchemaTemplate(new TSSetSchemaTemplateReq(id, "t1", "root.sg")));
    // Setting the same template on the same path twice is refused.
    TestServer.Refused(TSStatusCode.ALREADY_EXIST, await client.setSchemaTemplate(new TSSetSchemaTemplateReq(id, "t1", "root.sg")));
    // A template still set on a path cannot be dropped.
    TestServer.Refused(TSStatusCode.ILLEGAL_PARAMETER, await client.dropSchemaTemplate(new TSDropSchemaTemplateReq(id, "t1")));
    // Unsetting from a path where the template was never set gives NOT_EXIST.
    TestServer.Refused(TSStatusCode.NOT_EXIST, await client.unsetSchemaTemplate(new TSUnsetSchemaTemplateReq(id, "root.other", "t1")));
    TestServer.Ok(await client.unsetSchemaTemplate(new TSUnsetSchemaTemplateReq(id, "root.sg", "t1")));
    // Once unset, the drop succeeds; a second drop gives NOT_EXIST.
    TestServer.Ok(await client.dropSchemaTemplate(new TSDropSchemaTemplateReq(id, "t1")));
    TestServer.Refused(TSStatusCode.NOT_EXIST, await client.dropSchemaTemplate(new TSDropSchemaTemplateReq(id, "t1")));
    // A dropped template can no longer be set.
    TestServer.Refused(TSStatusCode.NOT_EXIST, await client.setSchemaTemplate(new TSSetSchemaTemplateReq(id, "t1", "root.sg")));
  }
}
