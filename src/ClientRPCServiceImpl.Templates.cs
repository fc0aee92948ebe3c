/*
 * Lets named templates describe a set of measurements with their types and be set on prefix paths,
 * then turns them into real timeseries for given devices. _templates maps each name to its
 * measurements, and _mounts maps each prefix path to the one template set there. A device uses the
 * template on itself or on its nearest ancestor path. Creating its series goes through
 * CreateSeries, so the usual database and duplicate checks apply. A template cannot be dropped
 * while set on any path, which keeps every name in _mounts present in _templates.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

// Schema templates: named measurement sets, mounted on prefix paths.
public partial class ClientRPCServiceImpl
{
  private readonly Dictionary<string, SortedDictionary<string, TSDataType>> _templates = new Dictionary<string, SortedDictionary<string, TSDataType>>();
  private readonly Dictionary<string, string> _mounts = new Dictionary<string, string>();

  private SortedDictionary<string, TSDataType> TemplateOf(string name) =>
    _templates.TryGetValue(name, out var template) ? template : throw Fail(TSStatusCode.NOT_EXIST, "template " + name + " does not exist");

  private static void AddMeasurements(SortedDictionary<string, TSDataType> template, List<string> measurements, List<TSDataType> dataTypes)
  {
    SameLength(measurements.Count, dataTypes.Count);
    dataTypes.ForEach(CheckType);
    // Every requested measurement is checked against the template before any is added.
    var taken = measurements.FirstOrDefault(measurement => template.ContainsKey(measurement));
    if (taken != null)
    {
      throw Fail(TSStatusCode.ALREADY_EXIST, "measurement " + taken + " exists already");
    }
    for (int i = 0; i < measurements.Count; i++)
    {
      template[measurements[i]] = dataTypes[i];
    }
  }

  // The template set on the device or its nearest ancestor.
  private SortedDictionary<string, TSDataType> MountedOn(string device)
  {
    // Walks up one level at a time. For root.sg.d1 it tries root.sg.d1, then root.sg, then root,
    // and stops after the last level, which has no dot.
    for (var path = device; ; path = path[..path.LastIndexOf('.')])
    {
      if (_mounts.TryGetValue(path, out var name))
      {
        // The name is always present, since a template set on a path cannot be dropped.
        return _templates[name];
      }
      if (!path.Contains('.'))
      {
        throw Fail(TSStatusCode.NOT_EXIST, "no template is set on " + device);
      }
    }
  }

  public Task<TSStatus> createSchemaTemplateAsync(TSCreateSchemaTemplateReq req, CancellationToken cancellationToken = default) =>
    Run(req.SessionId, _ =>
    {
      // Names are unique. AddMeasurements validates the measurements before the template is
      // stored, so a bad request leaves no empty template behind.
      if (_templates.ContainsKey(req.Name))
      {
        throw Fail(TSStatusCode.ALREADY_EXIST, "template " + req.Name + " exists already");
      }
      var template = new SortedDictionary<string, TSDataType>();
      AddMeasurements(template, req.Measurements, req.DataTypes);
      _templates[req.Name] = template;
    });

  public Task<TSStatus> appendSchemaTemplateAsync(TSAppendSchemaTemplateReq req, CancellationToken cancellationToken = default) =>
    Run(req.SessionId, _ => AddMeasurements(TemplateOf(req.Name), req.Measurements, req.DataTypes));

  public Task<TSStatus> pruneSchemaTemplateAsync(TSPruneSchemaTemplateReq req, CancellationToken cancellationToken = default) =>
    Run(req.SessionId, _ =>
    {
      // Path here names a measurement inside the template.
      if (!TemplateOf(req.Name).Remove(req.Path))
      {
        throw Fail(TSStatusCode.NOT_EXIST, "measurement " + req.Path + " is not in template " + req.Name);
      }
    });

  public Task<TSQueryTemplateResp> querySchemaTemplateAsync(TSQueryTemplateReq req, CancellationToken cancellationToken = default) =>
    Answer(req.SessionId, _ =>
    {
      var resp = new TSQueryTemplateResp(Ok(), req.QueryType);
      // Listing all templates needs no name. Every other query type first requires the named
      // template to exist.
      if (req.QueryType == TemplateQueryType.SHOW_TEMPLATES)
      {
        resp.Measurements = _templates.Keys.Order().ToList();
        return resp;
      }
      var template = TemplateOf(req.Name);
      switch (req.QueryType)
      {
        case TemplateQueryType.COUNT_MEASUREMENTS: resp.Count = template.Count; break;
        // A null Measurement is looked up as an empty name.
        case TemplateQueryType.IS_MEASUREMENT: resp.Result = template.ContainsKey(req.Measurement ?? ""); break;
        case TemplateQueryType.SHOW_MEASUREMENTS: resp.Measurements = template.Keys.ToList(); break;
        // Returns the paths the template is set on, sorted.
        case TemplateQueryType.SHOW_SET_TEMPLATES: resp.Measurements = _mounts.Where(mount => mount.Value == req.Name).Select(mount => mount.Key).Order().ToList(); break;
        default: throw Fail(TSStatusCode.ILLEGAL_PARAMETER, "unknown query type " + req.QueryType);
      }
      return resp;
    }, status => new TSQueryTemplateResp(status, req.QueryType));

  public Task<TSStatus> setSchemaTemplateAsync(TSSetSchemaTemplateReq req, CancellationToken cancellationToken = default) =>
    Run(req.SessionId, _ =>
    {
      // Fails with NOT_EXIST when the template is unknown; the result is not used.
      TemplateOf(req.TemplateName);
      // One template per path. Setting templates on both a path and its ancestor is allowed, and
      // MountedOn then picks the nearer one.
      if (_mounts.ContainsKey(req.PrefixPath))
      {
        throw Fail(TSStatusCode.ALREADY_EXIST, "a template is set on " + req.PrefixPath + " already");
      }
      _mounts[req.PrefixPath] = req.TemplateName;
    });

  public Task<TSStatus> unsetSchemaTemplateAsync(TSUnsetSchemaTemplateReq req, CancellationToken cancellationToken = default) =>
    Run(req.SessionId, _ =>
    {
      // The path must carry exactly the named template.
      if (!_mounts.TryGetValue(req.PrefixPath, out var name) || name != req.TemplateName)
      {
        throw Fail(TSStatusCode.NOT_EXIST, "template " + req.TemplateName + " is not set on " + req.PrefixPath);
      }
      _mounts.Remove(req.PrefixPath);
    });

  public Task<TSStatus> dropSchemaTemplateAsync(TSDropSchemaTemplateReq req, CancellationToken cancellationToken = default) =>
    Run(req.SessionId, _ =>
    {
      TemplateOf(req.TemplateName);
      if (_mounts.ContainsValue(req.TemplateName))
      {
        throw Fail(TSStatusCode.ILLEGAL_PARAMETER, "template " + req.TemplateName + " is still set");
      }
      _templates.Remove(req.TemplateName);
    });

  public Task<TSStatus> createTimeseriesUsingSchemaTemplateAsync(TCreateTimeseriesUsingSchemaTemplateReq req, CancellationToken cancellationToken = default) =>
    Run(req.SessionId, _ =>
    {
      // Each device gets one series per measurement of its template. A template {s1, s2} set on
      // root.sg gives root.sg.d1.s1 and root.sg.d1.s2 for device root.sg.d1. All series go to
      // CreateSeries in one call, so one conflict creates none.
      var series = req.DevicePathList.SelectMany(device => MountedOn(device).Select(measurement => (Path: device + "." + measurement.Key, Type: measurement.Value))).ToList();
      CreateSeries(series.Select(s => s.Path).ToList(), series.Select(s => s.Type).ToList());
    });
}
