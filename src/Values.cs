/*
 * Converts single values between objects and the wire's binary layout. Write appends one value of
 * a given type to a stream. ValueReader walks a byte array and decodes values in order. Parse and
 * Format convert to and from invariant-culture text.
 */
using System;
using System.Buffers.Binary;
using System.Globalization;
using System.IO;
using System.Text;

// The binary value formats of the wire: big-endian, TEXT as a 4-byte length then UTF-8.
public static class Values
{
  public static void Write(Stream stream, TSDataType type, object value)
  {
    // Eight bytes hold the widest value, and 4-byte types write only the first half; INT32 1
    // becomes 00 00 00 01.
    Span<byte> buffer = stackalloc byte[8];
    switch (type)
    {
      case TSDataType.BOOLEAN: stream.WriteByte((bool)value ? (byte)1 : (byte)0); return;
      case TSDataType.INT32: BinaryPrimitives.WriteInt32BigEndian(buffer, (int)value); stream.Write(buffer[..4]); return;
      case TSDataType.INT64: BinaryPrimitives.WriteInt64BigEndian(buffer, (long)value); stream.Write(buffer); return;
      case TSDataType.FLOAT: BinaryPrimitives.WriteSingleBigEndian(buffer, (float)value); stream.Write(buffer[..4]); return;
      case TSDataType.DOUBLE: BinaryPrimitives.WriteDoubleBigEndian(buffer, (double)value); stream.Write(buffer); return;
      // Every type not listed above is written as text, so value must be a string or the cast
      // throws; "hi" becomes 00 00 00 02 68 69.
      default:
        var text = Encoding.UTF8.GetBytes((string)value);
        BinaryPrimitives.WriteInt32BigEndian(buffer, text.Length);
        stream.Write(buffer[..4]);
        stream.Write(text);
        return;
    }
  }

  // A string value as the series' type, invariant culture.
  public static object Parse(string text, TSDataType type) => type switch
  {
    TSDataType.BOOLEAN => (object)bool.Parse(text),
    TSDataType.INT32 => int.Parse(text, CultureInfo.InvariantCulture),
    TSDataType.INT64 => long.Parse(text, CultureInfo.InvariantCulture),
    TSDataType.FLOAT => float.Parse(text, CultureInfo.InvariantCulture),
    TSDataType.DOUBLE => double.Parse(text, CultureInfo.InvariantCulture),
    _ => text,
  };

  /// <summary>
  /// Booleans are special-cased because Convert.ToString gives True and False, while lowercase true
  /// and false are produced here.
  /// </summary>
  public static string Format(object value) => value is bool b ? (b ? "true" : "false") : Convert.ToString(value, CultureInfo.InvariantCulture);
}

public class ValueReader
{
  private readonly byte[] _buffer;
  private int _position;

  public ValueReader(byte[] buffer)
  {
    // A null buffer is treated as empty, so the first read throws FormatException rather than a
    // null reference error.
    _buffer = buffer ?? Array.Empty<byte>();
  }

  private ReadOnlySpan<byte> Take(int count)
  {
    // Rejects a negative count, such as a corrupt TEXT length prefix, and any read past the end;
    // on failure the position does not move.
    if (count < 0 || _position + count > _buffer.Length)
    {
      throw new FormatException("value buffer too short at byte " + _position);
    }
    _position += count;
    return _buffer.AsSpan(_position - count, count);
  }

  public TSDataType ReadType() => (TSDataType)Take(1)[0];

  /// <summary>
  /// ReadType casts its byte without checking, so an unknown type code fails only here; TEXT first
  /// reads its 4-byte length, then that many UTF-8 bytes.
  /// </summary>
  public object Read(TSDataType type) => type switch
  {
    TSDataType.BOOLEAN => (object)(Take(1)[0] != 0),
    TSDataType.INT32 => BinaryPrimitives.ReadInt32BigEndian(Take(4)),
    TSDataType.INT64 => BinaryPrimitives.ReadInt64BigEndian(Take(8)),
    TSDataType.FLOAT => BinaryPrimitives.ReadSingleBigEndian(Take(4)),
    TSDataType.DOUBLE => BinaryPrimitives.ReadDoubleBigEndian(Take(8)),
    TSDataType.TEXT => Encoding.UTF8.GetString(Take(BinaryPrimitives.ReadInt32BigEndian(Take(4)))),
    _ => throw new FormatException("unknown data type " + type),
  };
}
