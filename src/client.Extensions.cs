/*
 * Gives each collection shape used by the client's types a pair of static extension methods,
 * Equals and GetHashCode, that hand the work to Thrift's TCollections helpers so collections are
 * compared and hashed by content. Every Equals overload runs the same three steps: a type test on
 * the other object, a reference-identity shortcut, then the Thrift comparison. Every GetHashCode
 * overload is a one-line forward to the matching Thrift hashing helper. No state is kept or
 * shared, so the methods can be called in any order.
 */
using System.Collections.Generic;

/// <summary>
/// Holds only stateless overloads, one Equals and one GetHashCode per collection type, each pair
/// written to the same pattern.
/// </summary>
public static class clientExtensions
  {
    /// <summary>
    /// The receiver is the dictionary itself, and the other side arrives as object, so it may be
    /// null or of any type.
    /// </summary>
    public static bool Equals( this Dictionary<string, int> instance, object that)
    {
      // The pattern test both filters and casts: a null argument fails it, as does another shape
      // such as a Dictionary<string, string> passed here, and either case returns false before any
      // entry is read.
      if (!(that is Dictionary<string, int> m))  return false;
      // Casting both sides to object pins this to reference identity, so comparing an instance
      // with itself returns true at once without walking its entries.
      if ((object)instance == (object)m)  return true;
      // Only a distinct, non-null collection of the matching type reaches the Thrift helper, which
      // decides equality from the contents.
      return Thrift.Collections.TCollections.Equals(instance, m);
    }
    /// <summary>
    /// Forwards to the hashing counterpart of the helper used by Equals; if one side of the pair
    /// changes, change the other too so equal collections keep equal hashes.
    /// </summary>
    public static int GetHashCode( this Dictionary<string, int> instance)
    {
      return Thrift.Collections.TCollections.GetHashCode(instance);
    }
    public static bool Equals( this Dictionary<string, string> instance, object that)
    {
      if (!(that is Dictionary<string, string> m))  return false;
      if ((object)instance == (object)m)  return true;
      return Thrift.Collections.TCollections.Equals(instance, m);
    }
    public static int GetHashCode( this Dictionary<string, string> instance)
    {
      return Thrift.Collections.TCollections.GetHashCode(instance);
    }
    /// <summary>
    /// The elements are themselves dictionaries, and the whole outer list, inner dictionaries
    /// included, is passed to the Thrift helper in one call.
    /// </summary>
    public static bool Equals( this List<Dictionary<string, string>> instance, object that)
    {
      if (!(that is List<Dictionary<string, string>> m))  return false;
      if ((object)instance == (object)m)  return true;
      return Thrift.Collections.TCollections.Equals(instance, m);
    }
    public static int GetHashCode( this List<Dictionary<string, string>> instance)
    {
      return Thrift.Collections.TCollections.GetHashCode(instance);
    }
    /// <summary>
    /// Same steps for a list of lists of int: List&lt;List&lt;string&gt;&gt; or List&lt;int&gt;
    /// fails the type test here and gives false.
    /// </summary>
    public static bool Equals( this List<List<int>> instance, object that)
    {
      if (!(that is List<List<int>> m))  return false;
      if ((object)instance == (object)m)  return true;
      return Thrift.Collections.TCollections.Equals(instance, m);
    }
    public static int GetHashCode( this List<List<int>> instance)
    {
      return Thrift.Collections.TCollections.GetHashCode(instance);
    }
    public static bool Equals( this List<List<string>> instance, object that)
    {
      if (!(that is List<List<string>> m))  return false;
      if ((object)instance == (object)m)  return true;
      return Thrift.Collections.TCollections.Equals(instance, m);
    }
    public static int GetHashCode( this List<List<string>> instance)
    {
      return Thrift.Collections.TCollections.GetHashCode(instance);
    }
    /// <summary>
    /// Lists of TAggregationType values get the same three-step comparison.
    /// </summary>
    public static bool Equals( this List<TAggregationType> instance, object that)
    {
      if (!(that is List<TAggregationType> m))  return false;
      if ((object)instance == (object)m)  return true;
      return Thrift.Collections.TCollections.Equals(instance, m);
    }
    public static int GetHashCode( this List<TAggregationType> instance)
    {
      return Thrift.Collections.TCollections.GetHashCode(instance);
    }
    public static bool Equals( this List<TSConnectionInfo> instance, object that)
    {
      if (!(that is List<TSConnectionInfo> m))  return false;
      if ((object)instance == (object)m)  return true;
      return Thrift.Collections.TCollections.Equals(instance, m);
    }
    public static int GetHashCode( this List<TSConnectionInfo> instance)
    {
      return Thrift.Collections.TCollections.GetHashCode(instance);
    }
    public static bool Equals( this List<TSStatus> instance, object that)
    {
      if (!(that is List<TSStatus> m))  return false;
      if ((object)instance == (object)m)  return true;
      return Thrift.Collections.TCollections.Equals(instance, m);
    }
    public static int GetHashCode( this List<TSStatus> instance)
    {
      return Thrift.Collections.TCollections.GetHashCode(instance);
    }
    /// <summary>
    /// The byte-array elements are compared however the Thrift helper compares them; this method
    /// adds no handling of its own.
    /// </summary>
    public static bool Equals( this List<byte[]> instance, object that)
    {
      if (!(that is List<byte[]> m))  return false;
      if ((object)instance == (object)m)  return true;
      return Thrift.Collections.TCollections.Equals(instance, m);
    }
    public static int GetHashCode( this List<byte[]> instance)
    {
      return Thrift.Collections.TCollections.GetHashCode(instance);
    }
    public static bool Equals( this List<int> instance, object that)
    {
      if (!(that is List<int> m))  return false;
      if ((object)instance == (object)m)  return true;
      return Thrift.Collections.TCollections.Equals(instance, m);
    }
    public static int GetHashCode( this List<int> instance)
    {
      return Thrift.Collections.TCollections.GetHashCode(instance);
    }
    public static bool Equals( this List<long> instance, object that)
    {
      if (!(that is List<long> m))  return false;
      if ((object)instance == (object)m)  return true;
      return Thrift.Collections.TCollections.Equals(instance, m);
    }
    public static int GetHashCode( this List<long> instance)
    {
      return Thrift.Collections.TCollections.GetHashCode(instance);
    }
    /// <summary>
    /// A List&lt;sbyte&gt; matches only this overload; a List&lt;int&gt; or List&lt;long&gt;
    /// holding the same numbers fails the type test.
    /// </summary>
    public static bool Equals( this List<sbyte> instance, object that)
    {
      if (!(that is List<sbyte> m))  return false;
      if ((object)instance == (object)m)  return true;
      return Thrift.Collections.TCollections.Equals(instance, m);
    }
    public static int GetHashCode( this List<sbyte> instance)
    {
      return Thrift.Collections.TCollections.GetHashCode(instance);
    }
    /// <summary>
    /// Reached last, but it follows the same pattern: false for null or another type, true for the
    /// same instance, otherwise the Thrift helper decides.
    /// </summary>
    public static bool Equals( this List<string> instance, object that)
    {
      if (!(that is List<string> m))  return false;
      if ((object)instance == (object)m)  return true;
      return Thrift.Collections.TCollections.Equals(instance, m);
    }
    /// <summary>
    /// Forwards to the Thrift hashing helper, like every other GetHashCode overload here.
    /// </summary>
    public static int GetHashCode( this List<string> instance)
    {
      return Thrift.Collections.TCollections.GetHashCode(instance);
    }
  }
