/*
 * Supplies content-based Equals and GetHashCode extension methods for the collection shapes in the
 * common types, from a quota map keyed by ThrottleType to lists of node locations, files, statuses
 * and connection-test results. Each Equals returns false for an object of another type or null,
 * true for the same instance, and otherwise hands both collections to Thrift's
 * TCollections.Equals; each GetHashCode forwards to TCollections.GetHashCode. Dictionary<string,
 * string>, List<TSStatus> and List<string> also have overloads in clientExtensions with identical
 * bodies.
 */
using System.Collections.Generic;

/// <summary>
/// Stateless like clientExtensions: every member is a static extension method and nothing is stored
/// between calls.
/// </summary>
public static class commonExtensions {
    /// <summary>
    /// The quota map pairs ThrottleType keys with TTimedQuota values, and the key and value
    /// comparison is left to the Thrift helper.
    /// </summary>
    public static bool Equals(this Dictionary<ThrottleType, TTimedQuota> instance, object that)
    {
      // A null argument, or a map with other key or value types, fails this test and yields false.
      if (!(that is Dictionary<ThrottleType, TTimedQuota> m))  return false;
      // Passing the same map as both receiver and argument stops here with true and skips the
      // content walk.
      if ((object)instance == (object)m)  return true;
      // Two distinct maps of the right type are judged by their contents in the Thrift helper.
      return Thrift.Collections.TCollections.Equals(instance, m);
    }
    /// <summary>
    /// Hash of the quota map through Thrift's helper, paired with the Equals just above.
    /// </summary>
    public static int GetHashCode(this Dictionary<ThrottleType, TTimedQuota> instance)
    {
      return Thrift.Collections.TCollections.GetHashCode(instance);
    }
    public static bool Equals(this Dictionary<string, string> instance, object that)
    {
      if (!(that is Dictionary<string, string> m))  return false;
      if ((object)instance == (object)m)  return true;
      return Thrift.Collections.TCollections.Equals(instance, m);
    }
    public static int GetHashCode(this Dictionary<string, string> instance)
    {
      return Thrift.Collections.TCollections.GetHashCode(instance);
    }
    /// <summary>
    /// Config-node location lists take the same type test, identity shortcut and Thrift comparison.
    /// </summary>
    public static bool Equals(this List<TConfigNodeLocation> instance, object that)
    {
      if (!(that is List<TConfigNodeLocation> m))  return false;
      if ((object)instance == (object)m)  return true;
      return Thrift.Collections.TCollections.Equals(instance, m);
    }
    public static int GetHashCode(this List<TConfigNodeLocation> instance)
    {
      return Thrift.Collections.TCollections.GetHashCode(instance);
    }
    public static bool Equals(this List<TDataNodeLocation> instance, object that)
    {
      if (!(that is List<TDataNodeLocation> m))  return false;
      if ((object)instance == (object)m)  return true;
      return Thrift.Collections.TCollections.Equals(instance, m);
    }
    public static int GetHashCode(this List<TDataNodeLocation> instance)
    {
      return Thrift.Collections.TCollections.GetHashCode(instance);
    }
    public static bool Equals(this List<TFile> instance, object that)
    {
      if (!(that is List<TFile> m))  return false;
      if ((object)instance == (object)m)  return true;
      return Thrift.Collections.TCollections.Equals(instance, m);
    }
    public static int GetHashCode(this List<TFile> instance)
    {
      return Thrift.Collections.TCollections.GetHashCode(instance);
    }
    /// <summary>
    /// Matches the List&lt;TSStatus&gt; overload in clientExtensions step for step.
    /// </summary>
    public static bool Equals(this List<TSStatus> instance, object that)
    {
      if (!(that is List<TSStatus> m))  return false;
      if ((object)instance == (object)m)  return true;
      return Thrift.Collections.TCollections.Equals(instance, m);
    }
    public static int GetHashCode(this List<TSStatus> instance)
    {
      return Thrift.Collections.TCollections.GetHashCode(instance);
    }
    public static bool Equals(this List<TTestConnectionResult> instance, object that)
    {
      if (!(that is List<TTestConnectionResult> m))  return false;
      if ((object)instance == (object)m)  return true;
      return Thrift.Collections.TCollections.Equals(instance, m);
    }
    public static int GetHashCode(this List<TTestConnectionResult> instance)
    {
      return Thrift.Collections.TCollections.GetHashCode(instance);
    }
    /// <summary>
    /// The last Equals overload: false for null or another type, true for the same instance,
    /// otherwise the Thrift helper decides.
    /// </summary>
    public static bool Equals(this List<string> instance, object that)
    {
      if (!(that is List<string> m))  return false;
      if ((object)instance == (object)m)  return true;
      return Thrift.Collections.TCollections.Equals(instance, m);
    }
    /// <summary>
    /// Forwards to the Thrift hashing helper, matching the Equals above.
    /// </summary>
    public static int GetHashCode(this List<string> instance)
    {
      return Thrift.Collections.TCollections.GetHashCode(instance);
    }
  }
