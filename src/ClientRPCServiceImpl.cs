/*
 * Implements the client RPC service entirely in memory, with sessions, schema and data shared
 * across every client. Almost every handler goes through Answer, which takes the lock, resolves
 * the session, and turns a StatusException, FormatException or OverflowException into a failed
 * response of the call's own type. Run is the variant for calls that answer only a status. A
 * session is opened first and its id passed to every later call; it holds the time zone, a
 * statement-id counter and the open query results.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

// Serves IClientRPCService: all state in memory, one lock guarding it.
public partial class ClientRPCServiceImpl : IClientRPCService.IAsync
{
  /// <summary>
  /// Per-client state, created by openSessionAsync and dropped by closeSessionAsync together with
  /// its open queries.
  /// </summary>
  private class Session
  {
    public string ZoneId;
    public long LastStatementId;
    public Dictionary<long, ResultSet> Queries = new Dictionary<long, ResultSet>();
  }

  /// <summary>
  /// Carries the status a refused call answers with. Answer catches it and hands Status to the
  /// failed callback.
  /// </summary>
  private class StatusException : Exception
  {
    public readonly TSStatus Status;

    public StatusException(TSStatus status) : base(status.Message)
    {
      Status = status;
    }
  }

  private static readonly string Version = typeof(ClientRPCServiceImpl).Assembly.GetName().Version.ToString();

  /// <summary>
  /// Every handler that goes through Answer or Run enters this lock, so those calls run one at a
  /// time.
  /// </summary>
  private readonly object _lock = new object();
  private readonly Dictionary<string, string> _settings;
  private readonly Dictionary<long, Session> _sessions = new Dictionary<long, Session>();
  private long _lastSessionId;

  public ClientRPCServiceImpl(Dictionary<string, string> settings)
  {
    _settings = settings;
  }

  private static TSStatus Ok() => new TSStatus((int)TSStatusCode.SUCCESS_STATUS);

  private static StatusException Fail(TSStatusCode code, string message) =>
    new StatusException(new TSStatus((int)code) { Message = message });

  // Runs body under the lock with the caller's session (none when sessionId is null);
  // a refused call answers failed(status).
  private Task<T> Answer<T>(long? sessionId, Func<Session, T> body, Func<TSStatus, T> failed)
  {
    // Work runs synchronously inside the lock, and the result is wrapped with Task.FromResult.
    // Exceptions of other types pass through to the caller.
    lock (_lock)
    {
      try
      {
        Session session = null;
        // A null sessionId skips the lookup and gives body a null session; only openSessionAsync
        // passes null.
        if (sessionId != null && !_sessions.TryGetValue(sessionId.Value, out session))
        {
          throw Fail(TSStatusCode.NOT_LOGIN, "unknown session id " + sessionId);
        }
        return Task.FromResult(body(session));
      }
      catch (StatusException ex)
      {
        return Task.FromResult(failed(ex.Status));
      }
      catch (Exception ex) when (ex is FormatException || ex is OverflowException)
      {
        return Task.FromResult(failed(Fail(TSStatusCode.ILLEGAL_PARAMETER, ex.Message).Status));
      }
    }
  }

  private Task<TSStatus> Run(long? sessionId, Action<Session> body) =>
    Answer(sessionId, session => { body(session); return Ok(); }, status => status);

  private static string CheckZone(string zoneId)
  {
    try
    {
      // Returns the system's own id for the zone, so the stored id is always one
      // FindSystemTimeZoneById accepts.
      return TimeZoneInfo.FindSystemTimeZoneById(zoneId).Id;
    }
    catch (Exception ex) when (ex is TimeZoneNotFoundException || ex is InvalidTimeZoneException)
    {
      throw Fail(TSStatusCode.ILLEGAL_PARAMETER, "unknown time zone " + zoneId);
    }
  }

  public Task<TSOpenSessionResp> openSessionAsync(TSOpenSessionReq req, CancellationToken cancellationToken = default) =>
    Answer(null, _ =>
    {
      if (string.IsNullOrEmpty(req.Username))
      {
        throw Fail(TSStatusCode.ILLEGAL_PARAMETER, "a user name is needed");
      }
      // Without a zoneId the server's local zone is used; either way CheckZone normalises it.
      var session = new Session { ZoneId = CheckZone(req.__isset.zoneId ? req.ZoneId : TimeZoneInfo.Local.Id) };
      _sessions[++_lastSessionId] = session;
      return new TSOpenSessionResp(Ok()) { SessionId = _lastSessionId };
    }, status => new TSOpenSessionResp(status));

  /// <summary>
  /// Run looks the session up first, so an unknown id answers NOT_LOGIN. Removing the session also
  /// drops its open query results.
  /// </summary>
  public Task<TSStatus> closeSessionAsync(TSCloseSessionReq req, CancellationToken cancellationToken = default) =>
    Run(req.SessionId, _ => _sessions.Remove(req.SessionId));

  public Task<long> requestStatementIdAsync(long sessionId, CancellationToken cancellationToken = default)
  {
    lock (_lock)
    {
      // A per-session counter, so the first id a session gets is 1. It runs under the lock
      // directly rather than through Answer.
      return Task.FromResult(++_sessions[sessionId].LastStatementId);
    }
  }

  public Task<TSGetTimeZoneResp> getTimeZoneAsync(long sessionId, CancellationToken cancellationToken = default) =>
    Answer(sessionId, session => new TSGetTimeZoneResp(Ok(), session.ZoneId), status => new TSGetTimeZoneResp(status, ""));

  public Task<TSStatus> setTimeZoneAsync(TSSetTimeZoneReq req, CancellationToken cancellationToken = default) =>
    Run(req.SessionId, session => session.ZoneId = CheckZone(req.TimeZone));

  /// <summary>
  /// Reports the assembly version, every TAggregationType name and "ms". It reads no shared state
  /// and takes no lock.
  /// </summary>
  public Task<ServerProperties> getPropertiesAsync(CancellationToken cancellationToken = default) =>
    Task.FromResult(new ServerProperties(Version, Enum.GetNames<TAggregationType>().ToList(), "ms"));

  public Task<TShowConfigurationTemplateResp> showConfigurationTemplateAsync(CancellationToken cancellationToken = default)
  {
    var content = new StringBuilder();
    foreach (var setting in Program.Settings)
    {
      // Each setting becomes a comment line with its description, followed by key=default.
      content.Append("# ").Append(setting.About).Append('\n').Append(setting.Key).Append('=').Append(setting.Default).Append('\n');
    }
    return Task.FromResult(new TShowConfigurationTemplateResp(Ok()) { Content = content.ToString() });
  }

  public Task<TShowConfigurationResp> showConfigurationAsync(int nodeId, CancellationToken cancellationToken = default)
  {
    // Only node id 0 is answered.
    if (nodeId != 0)
    {
      return Task.FromResult(new TShowConfigurationResp(Fail(TSStatusCode.ILLEGAL_PARAMETER, "unknown node id " + nodeId).Status));
    }
    // Current values, looked up in _settings by each key listed in Program.Settings.
    var content = string.Concat(Program.Settings.Select(setting => setting.Key + "=" + _settings[setting.Key] + "\n"));
    return Task.FromResult(new TShowConfigurationResp(Ok()) { Content = content });
  }
}
