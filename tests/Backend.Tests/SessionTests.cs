/*
 * Tests session handling: opening, statement ids, closing and use after close, time zones, server
 * properties, configuration text, an answer to an unknown method on the wire, and the generated
 * list comparison helpers. Each test uses the session that TestServer opens, and some open a
 * second session on the same server.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Thrift;
using Xunit;

public class SessionTests
{
  [Fact]
  public async Task SessionIsOpenedUsedAndClosed()
  {
    using var server = new TestServer();
    var client = server.Client;
    var second = await client.openSession(new TSOpenSessionReq("user") { ZoneId = "UTC" });
    TestServer.Ok(second.Status);
    // Session ids count up from the one TestServer opened.
    Assert.Equal(server.SessionId + 1, second.SessionId);
    // Statement ids are per session, starting at 1.
    Assert.Equal(1, await client.requestStatementId(second.SessionId));
    Assert.Equal(2, await client.requestStatementId(second.SessionId));
    TestServer.Ok(await client.closeSession(new TSCloseSessionReq(second.SessionId)));

    // Calls whose reply carries a status report NOT_LOGIN for a closed session.
    TestServer.Refused(TSStatusCode.NOT_LOGIN, (await client.getTimeZone(second.SessionId)).Status);
    TestServer.Refused(TSStatusCode.NOT_LOGIN, await client.closeSession(new TSCloseSessionReq(second.SessionId)));
    // requestStatementId returns a bare number with no status, so its failure arrives as a Thrift
    // InternalError exception.
    var error = await Assert.ThrowsAsync<TApplicationException>(() => client.requestStatementId(second.SessionId));
    Assert.Equal(TApplicationException.ExceptionType.InternalError, error.Type);
    // An empty user name is refused.
    TestServer.Refused(TSStatusCode.ILLEGAL_PARAMETER, (await client.openSession(new TSOpenSessionReq(""))).Status);
  }

  [Fact]
  public async Task TimeZoneIsSetAndReadBack()
  {
    using var server = new TestServer();
    TestServer.Ok(await server.Client.setTimeZone(new TSSetTimeZoneReq(server.SessionId, "Asia/Tokyo")));
    Assert.Equal("Asia/Tokyo", (await server.Client.getTimeZone(server.SessionId)).TimeZone);
    TestServer.Refused(TSStatusCode.ILLEGAL_PARAMETER, await server.Client.setTimeZone(new TSSetTimeZoneReq(server.SessionId, "Nowhere/Else")));
    // An unknown zone is refused on open as well as on setTimeZone.
    TestServer.Refused(TSStatusCode.ILLEGAL_PARAMETER, (await server.Client.openSession(new TSOpenSessionReq("user") { ZoneId = "Nowhere/Else" })).Status);
  }

  [Fact]
  public async Task PropertiesNameTheVersionAndAggregations()
  {
    using var server = new TestServer();
    var properties = await server.Client.getProperties();
    Assert.Equal(typeof(Program).Assembly.GetName().Version.ToString(), properties.Version);
    // All aggregation names, in the enum's order.
    Assert.Equal(Enum.GetNames<TAggregationType>(), properties.SupportedTimeAggregationOperations);
    Assert.Equal("ms", properties.TimestampPrecision);
  }

  [Fact]
  public async Task ConfigurationShowsTemplateAndNodeZero()
  {
    using var server = new TestServer();
    var template = await server.Client.showConfigurationTemplate();
    TestServer.Ok(template.Status);
    // The template gives each key a comment line and its default value.
    Assert.Contains("# the port the server listens on\nrpc_port=6667\n", template.Content);
    Assert.Contains("sync_dir=sync\n", template.Content);
    var configuration = await server.Client.showConfiguration(0);
    // Node 0 shows the running settings as key=value lines: rpc_port, then sync_dir.
    Assert.Equal("rpc_port=" + server.Port + "\nsync_dir=" + server.SyncDir + "\n", configuration.Content);
    // Any node id other than 0 is refused.
    TestServer.Refused(TSStatusCode.ILLEGAL_PARAMETER, (await server.Client.showConfiguration(1)).Status);
    // An unknown setting key throws while the settings are read.
    Assert.Throws<ArgumentException>(() => Program.ReadSettings(new[] { "no_such_key=1" }));
  }

  [Fact]
  public async Task UnknownMethodIsAnsweredWithUnknownMethod()
  {
    using var server = new TestServer();
    var client = server.Connect();
    // A call to a method the client lacks is written by hand: a message header and an empty
    // argument struct.
    await client.OutputProtocol.WriteMessageBeginAsync(new Thrift.Protocol.Entities.TMessage("noSuchMethod", Thrift.Protocol.Entities.TMessageType.Call, 1));
    await client.OutputProtocol.WriteStructBeginAsync(new Thrift.Protocol.Entities.TStruct("args"));
    await client.OutputProtocol.WriteFieldStopAsync();
    await client.OutputProtocol.WriteStructEndAsync();
    await client.OutputProtocol.WriteMessageEndAsync();
    await client.OutputProtocol.Transport.FlushAsync(default);
    // The server answers with an Exception message rather than closing the connection.
    var message = await client.InputProtocol.ReadMessageBeginAsync();
    Assert.Equal(Thrift.Protocol.Entities.TMessageType.Exception, message.Type);
    var error = await TApplicationException.ReadAsync(client.InputProtocol, default);
    Assert.Equal(TApplicationException.ExceptionType.UnknownMethod, error.Type);
    // The connection still serves known calls after it.
    TestServer.Ok((await client.getTimeZone(server.SessionId + 0)).Status);
  }

  [Fact]
  public void ExtensionsCompareAndHashListsByContent()
  {
    var list = new List<string> { "a", "b" };
    var same = new List<string> { "a", "b" };
    // Lists compare element by element in order, so a reordered list is unequal.
    Assert.True(clientExtensions.Equals(list, same));
    Assert.False(clientExtensions.Equals(list, new List<string> { "b", "a" }));
    Assert.Equal(clientExtensions.GetHashCode(list), clientExtensions.GetHashCode(same));
    // Elements are compared by content, so two TSStatus objects with code 200 are equal.
    Assert.True(commonExtensions.Equals(new List<TSStatus> { new TSStatus(200) }, new List<TSStatus> { new TSStatus(200) }));
    Assert.False(commonExtensions.Equals(new List<TSStatus> { new TSStatus(200) }, new List<TSStatus> { new TSStatus(301) }));
  }
}
