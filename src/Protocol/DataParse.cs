/*
 * Serializes protocol records by reflection: GetLayout works out, once per type and under a lock,
 * the ordered field list and the packed byte size, and caches them in Layouts. ReadValue and
 * WriteValue walk that layout recursively, sharing a running offset. Each primitive becomes up to
 * eight little-endian bytes through ReadRaw/ReadPrimitive on the way in and ToRaw/WriteRaw on the
 * way out. The public entry points only size buffers, pick the type and start the walk at offset
 * zero, so a field's position is the sum of the sizes before it. ReceiveData and MemCpy are byte
 * helpers for splitting and copying frames.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

/// <summary>
/// Turns the wire structs into bytes and back. The layout is the public instance fields in
/// declaration order (base class first), packed without padding, little-endian: bool and byte take
/// 1 byte, short/ushort/char 2, int/uint/float 4, long/ulong/double 8, an enum its underlying type.
/// An array field takes [MyType(n)] elements (a shorter or null array is written padded with zeros,
/// a longer one is cut); nested structs and classes are laid out in place. Classes work as well as
/// structs. Bytes missing at the end of a received buffer read as zero.
/// </summary>
public static class DataParse
{
    /// <summary>
    /// Per-field entry of a cached layout, pairing the FieldInfo with how ReadValue and WriteValue
    /// should walk it.
    /// </summary>
    class FieldLayout
    {
        public FieldInfo Field;
        public Type ElementType;    //field type, or the element type of an array
        public int Count;           //-1 for a single value, else the MyType length
    }

    /// <summary>
    /// Cached result for one non-primitive type: Fields in wire order, and Size, the sum of their
    /// byte lengths.
    /// </summary>
    class TypeLayout
    {
        public FieldLayout[] Fields;
        public int Size;
    }

    /// <summary>
    /// Filled lazily by GetLayout and only read or written while LayoutLock is held.
    /// </summary>
    static readonly Dictionary<Type, TypeLayout> Layouts = new Dictionary<Type, TypeLayout>();
    static readonly object LayoutLock = new object();

    public static T BytesToStruct<T>(byte[] bytes)
    {
        int offset = 0;
        // A null buffer is treated as empty, so every field comes back zero, or as a zero-filled
        // array.
        return (T)ReadValue(typeof(T), bytes ?? new byte[0], ref offset);
    }

    public static byte[] StructToBytes<T>(T obj)
    {
        // The runtime type is used, so a derived instance passed as its base type still writes its
        // own fields; for a null class the declared type is laid out and the buffer stays all
        // zeros.
        Type type = obj != null ? obj.GetType() : typeof(T);
        // The buffer starts zeroed; WriteValue relies on this when it skips unset array slots or
        // null members by only advancing the offset.
        byte[] buffer = new byte[GetSize(type)];
        int offset = 0;
        WriteValue(type, obj, buffer, ref offset);
        return buffer;
    }

    public static int GetStructLength<T>()
    {
        // For NetMessageHead this is six uints, 24 bytes.
        return GetSize(typeof(T));
    }

    public static int GetStructLength(Type type)
    {
        return GetSize(type);
    }

    /// <summary>
    /// Splits the bytes into whole structs of GetStructLength&lt;T&gt;() bytes each; a shorter rest is
    /// ignored.
    /// </summary>
    public static List<T> ByteListToStructList<T>(byte[] bytes)
    {
        List<T> list = new List<T>();
        int size = GetSize(typeof(T));
        // Checking size guards the division below, since a type with no public fields has size 0.
        if (bytes == null || size <= 0)
        {
            return list;
        }
        // Example: a 58-byte struct over 120 bytes gives 2 items, and the last 4 bytes are
        // dropped.
        int count = bytes.Length / size;
        for (int i = 0; i < count; i++)
        {
            // Each record starts at its own multiple of size, whatever the previous read did to
            // its offset.
            int offset = i * size;
            list.Add((T)ReadValue(typeof(T), bytes, ref offset));
        }
        return list;
    }

    public static void MemCpy(byte[] dst, byte[] src, int dstOff, int srcOff, int len)
    {
        // The arguments are in destination-first order, unlike Array.Copy.
        Array.Copy(src, srcOff, dst, dstOff, len);
    }

    /// <summary>
    /// Returns the first headLen bytes of a frame (zero-padded if the frame is shorter); body gets
    /// the rest.
    /// </summary>
    public static byte[] ReceiveData(byte[] all, out byte[] body, int headLen)
    {
        byte[] head = new byte[headLen];
        int length = all == null ? 0 : all.Length;
        // When all is null the length is 0, so nothing is copied and head only fills the source
        // argument.
        Array.Copy(all ?? head, 0, head, 0, Math.Min(length, headLen));
        // Example with headLen 24: a 30-byte frame gives a 6-byte body; a 10-byte frame leaves
        // head bytes 10 to 23 as zero and gives an empty body.
        body = new byte[Math.Max(0, length - headLen)];
        if (body.Length > 0)
        {
            Array.Copy(all, headLen, body, 0, body.Length);
        }
        return head;
    }

    static int PrimitiveSize(Type type)
    {
        // Enums take the size of their underlying integer type.
        if (type.IsEnum)
        {
            type = Enum.GetUnderlyingType(type);
        }
        if (type == typeof(bool) || type == typeof(byte) || type == typeof(sbyte)) return 1;
        if (type == typeof(short) || type == typeof(ushort) || type == typeof(char)) return 2;
        if (type == typeof(int) || type == typeof(uint) || type == typeof(float)) return 4;
        if (type == typeof(long) || type == typeof(ulong) || type == typeof(double)) return 8;
        // 0 marks a composite type, and callers then fall through to GetLayout.
        return 0;
    }

    static int GetSize(Type type)
    {
        int size = PrimitiveSize(type);
        if (size > 0)
        {
            return size;
        }
        return GetLayout(type).Size;
    }

    static TypeLayout GetLayout(Type type)
    {
        // Monitor locks are reentrant, so the nested GetSize to GetLayout calls for member types
        // below do not deadlock.
        lock (LayoutLock)
        {
            TypeLayout layout;
            if (Layouts.TryGetValue(type, out layout))
            {
                return layout;
            }
            // Unsupported types throw and are not cached, so each later request throws again.
            if (type == typeof(string) || type == typeof(object) || type == typeof(decimal) || type.IsPointer || type.IsArray)
            {
                throw new NotSupportedException("DataParse: " + type + " has no binary layout");
            }

            List<Type> chain = new List<Type>();
            for (Type t = type; t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
            {
                // Inserting at the front puts the root base class first and the requested type
                // last.
                chain.Insert(0, t);
            }
            List<FieldLayout> fields = new List<FieldLayout>();
            int total = 0;
            foreach (Type t in chain)
            {
                // DeclaredOnly keeps each inherited field from being counted once for every level
                // of the chain.
                FieldInfo[] declared = t.GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                // GetFields does not promise an order; sorting by metadata token gives declaration
                // order.
                Array.Sort(declared, (a, b) => a.MetadataToken.CompareTo(b.MetadataToken));
                foreach (FieldInfo field in declared)
                {
                    FieldLayout fl = new FieldLayout();
                    fl.Field = field;
                    if (field.FieldType.IsArray)
                    {
                        MyTypeAttribute attr = (MyTypeAttribute)Attribute.GetCustomAttribute(field, typeof(MyTypeAttribute));
                        if (attr == null || field.FieldType.GetArrayRank() != 1)
                        {
                            throw new NotSupportedException("DataParse: array field " + type.Name + "." + field.Name + " needs [MyType(n)]");
                        }
                        fl.ElementType = field.FieldType.GetElementType();
                        // A negative size becomes a zero-length array. Example: [MyType(50)]
                        // byte[] adds 50 bytes and [MyType(10)] uint[] adds 40.
                        fl.Count = Math.Max(0, attr.Size);
                        total += fl.Count * GetSize(fl.ElementType);
                    }
                    else
                    {
                        fl.ElementType = field.FieldType;
                        fl.Count = -1;
                        total += GetSize(fl.ElementType);
                    }
                    fields.Add(fl);
                }
            }
            layout = new TypeLayout();
            layout.Fields = fields.ToArray();
            layout.Size = total;
            // The type is cached only after it is fully laid out, so a throw leaves no partial
            // entry.
            Layouts[type] = layout;
            return layout;
        }
    }

    static object CreateInstance(Type type)
    {
        if (type.IsValueType)
        {
            return Activator.CreateInstance(type);
        }
        try
        {
            // Passing true allows a non-public parameterless constructor.
            return Activator.CreateInstance(type, true);
        }
        catch (MissingMethodException)
        {
            // With no parameterless constructor, the object is created without running any
            // constructor and without field initializers; the read then sets every public field
            // from the data.
            return RuntimeHelpers.GetUninitializedObject(type);
        }
    }

    static ulong ReadRaw(byte[] data, int offset, int size)
    {
        ulong value = 0;
        for (int i = 0; i < size; i++)
        {
            int index = offset + i;
            // Bytes past the end read as zero. Example: an int at offset 8 of a 10-byte buffer
            // takes bytes 8 and 9 as its low bytes and zero above them.
            if (index >= 0 && index < data.Length)
            {
                value |= (ulong)data[index] << (8 * i);
            }
        }
        return value;
    }

    static void WriteRaw(byte[] buffer, int offset, ulong value, int size)
    {
        for (int i = 0; i < size; i++)
        {
            // Only the low size bytes of value are kept. A negative int sign-extended to
            // 0xFFFFFFFFFFFFFFFF is written as FF FF FF FF.
            buffer[offset + i] = (byte)(value >> (8 * i));
        }
    }

    static object ReadPrimitive(Type type, ulong raw)
    {
        if (type.IsEnum)
        {
            return Enum.ToObject(type, ReadPrimitive(Enum.GetUnderlyingType(type), raw));
        }
        if (type == typeof(bool)) return raw != 0;
        // Narrowing casts keep the low bits, so raw 0xFFFF becomes -1 as a short and 65535 as a
        // ushort.
        if (type == typeof(byte)) return (byte)raw;
        if (type == typeof(sbyte)) return (sbyte)raw;
        if (type == typeof(short)) return (short)raw;
        if (type == typeof(ushort)) return (ushort)raw;
        if (type == typeof(char)) return (char)raw;
        if (type == typeof(int)) return (int)raw;
        if (type == typeof(uint)) return (uint)raw;
        // Reinterprets the bits rather than converting the number.
        if (type == typeof(float)) return BitConverter.Int32BitsToSingle((int)raw);
        if (type == typeof(long)) return (long)raw;
        if (type == typeof(ulong)) return raw;
        if (type == typeof(double)) return BitConverter.Int64BitsToDouble((long)raw);
        throw new NotSupportedException("DataParse: " + type);
    }

    static ulong ToRaw(Type type, object value)
    {
        if (value == null)
        {
            return 0;
        }
        if (type.IsEnum)
        {
            type = Enum.GetUnderlyingType(type);
            // Converts the boxed enum to its underlying integer so the casts below unbox the right
            // type.
            value = Convert.ChangeType(value, type);
        }
        if (type == typeof(bool)) return (bool)value ? 1UL : 0UL;
        if (type == typeof(byte)) return (byte)value;
        // Signed values are sign-extended here; WriteRaw then keeps only the field's width.
        if (type == typeof(sbyte)) return (ulong)(sbyte)value;
        if (type == typeof(short)) return (ulong)(short)value;
        if (type == typeof(ushort)) return (ushort)value;
        if (type == typeof(char)) return (char)value;
        if (type == typeof(int)) return (ulong)(int)value;
        if (type == typeof(uint)) return (uint)value;
        if (type == typeof(float)) return (uint)BitConverter.SingleToInt32Bits((float)value);
        if (type == typeof(long)) return (ulong)(long)value;
        if (type == typeof(ulong)) return (ulong)value;
        if (type == typeof(double)) return (ulong)BitConverter.DoubleToInt64Bits((double)value);
        throw new NotSupportedException("DataParse: " + type);
    }

    static object ReadValue(Type type, byte[] data, ref int offset)
    {
        int size = PrimitiveSize(type);
        if (size > 0)
        {
            object value = ReadPrimitive(type, ReadRaw(data, offset, size));
            offset += size;
            return value;
        }

        TypeLayout layout = GetLayout(type);
        // For a struct this is a box: FieldInfo.SetValue below changes the box, and the caller
        // unboxes the filled copy.
        object obj = CreateInstance(type);
        foreach (FieldLayout fl in layout.Fields)
        {
            // Byte arrays are copied in one block instead of element by element.
            if (fl.Count >= 0 && fl.ElementType == typeof(byte))
            {
                byte[] bytes = new byte[fl.Count];
                if (offset < data.Length)
                {
                    Array.Copy(data, offset, bytes, 0, Math.Min(fl.Count, data.Length - offset));
                }
                // The offset moves by the full declared length even when the data ran short. This
                // keeps later fields at their layout positions, where they then read as zero.
                offset += fl.Count;
                fl.Field.SetValue(obj, bytes);
            }
            else if (fl.Count >= 0)
            {
                Array array = Array.CreateInstance(fl.ElementType, fl.Count);
                for (int i = 0; i < fl.Count; i++)
                {
                    // Each element advances the shared offset by its own size, including nested
                    // structs.
                    array.SetValue(ReadValue(fl.ElementType, data, ref offset), i);
                }
                fl.Field.SetValue(obj, array);
            }
            else
            {
                fl.Field.SetValue(obj, ReadValue(fl.ElementType, data, ref offset));
            }
        }
        return obj;
    }

    static void WriteValue(Type type, object value, byte[] buffer, ref int offset)
    {
        int size = PrimitiveSize(type);
        if (size > 0)
        {
            WriteRaw(buffer, offset, ToRaw(type, value), size);
            offset += size;
            return;
        }

        TypeLayout layout = GetLayout(type);
        if (value == null)
        {
            offset += layout.Size;  //null class: zeros
            return;
        }
        foreach (FieldLayout fl in layout.Fields)
        {
            object fieldValue = fl.Field.GetValue(value);
            if (fl.Count >= 0 && fl.ElementType == typeof(byte))
            {
                // A null array writes nothing, and the zeroed buffer supplies the padding.
                byte[] bytes = fieldValue as byte[];
                if (bytes != null)
                {
                    // A longer array is cut at Count; the offset still moves by exactly Count.
                    Array.Copy(bytes, 0, buffer, offset, Math.Min(fl.Count, bytes.Length));
                }
                offset += fl.Count;
            }
            else if (fl.Count >= 0)
            {
                Array array = fieldValue as Array;
                int elementSize = GetSize(fl.ElementType);
                for (int i = 0; i < fl.Count; i++)
                {
                    if (array != null && i < array.Length)
                    {
                        WriteValue(fl.ElementType, array.GetValue(i), buffer, ref offset);
                    }
                    else
                    {
                        // Missing elements stay zero but still take their slot, so later fields
                        // stay in place.
                        offset += elementSize;
                    }
                }
            }
            else
            {
                // Nested structs and classes recurse with the same offset, so their fields are
                // written in place.
                WriteValue(fl.ElementType, fieldValue, buffer, ref offset);
            }
        }
    }
}
