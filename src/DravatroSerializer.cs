/*
 * Writes and reads one value of type T through a BinaryWriter or BinaryReader for int, bool, float
 * and string; any other T throws NotSupportedException. Write picks the case by the boxed value's
 * runtime type, except string, which goes by T so that a null still matches. Read picks by T and
 * unboxes the result back to T.
 */
using System;
using System.IO;

namespace DravatroSerialization
{
    /// <summary>
    /// Reads and writes the values the save files hold, one type at a time, in the binary
    /// reader's and writer's own encoding.
    /// </summary>
    public static class DravatroSerializer<T>
    {
        public static void Write(BinaryWriter ao_Writer, T ao_Value)
        {
            // Boxing lets one generic method reach the writer's typed overloads. A null string is
            // saved as an empty one, so it reads back as "" and not null.
            object lo_Value = ao_Value;
            if (lo_Value is int) ao_Writer.Write((int)lo_Value);
            else if (lo_Value is bool) ao_Writer.Write((bool)lo_Value);
            else if (lo_Value is float) ao_Writer.Write((float)lo_Value);
            else if (typeof(T) == typeof(string)) ao_Writer.Write((string)lo_Value ?? string.Empty);
            else throw new NotSupportedException("DravatroSerializer: " + typeof(T));
        }

        public static void Read(BinaryReader ao_Reader, ref T ao_Value)
        {
            object lo_Value;
            if (typeof(T) == typeof(int)) lo_Value = ao_Reader.ReadInt32();
            else if (typeof(T) == typeof(bool)) lo_Value = ao_Reader.ReadBoolean();
            else if (typeof(T) == typeof(float)) lo_Value = ao_Reader.ReadSingle();
            else if (typeof(T) == typeof(string)) lo_Value = ao_Reader.ReadString();
            else throw new NotSupportedException("DravatroSerializer: " + typeof(T));
            ao_Value = (T)lo_Value;
        }
    }
}
