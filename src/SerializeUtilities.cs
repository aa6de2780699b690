/*
 * Packs a Vector3 into three 16-bit values through FloatCompression, scaled to a range the caller
 * gives. Rotations go through the same path as Euler angles with a range of 360. Writer and reader
 * must use the same maxValue and field order, because the stream carries no marker.
 */
using System.IO;
using UnityEngine;

/// <summary>
/// Serializes and deserializes compressed vectors and quaternions
/// </summary>
public static class SerializeUtilities
{
    public static void SerializeCompressedVector3(BinaryWriter writer, Vector3 vector3, short maxValue)
    {
        for (int i = 0; i < 3; ++i)
        {
            // Each component takes 2 bytes, so a vector takes 6. They are written in x, y, z
            // order, which the reader mirrors.
            short shortToFloat = FloatCompression.FloatToShort(vector3[i], maxValue);
            writer.Write(shortToFloat);
        }
    }

    public static Vector3 DeserializeCompressedVector3(BinaryReader reader, short maxValue)
    {
        Vector3 value = new Vector3();

        for (int i = 0; i < 3; ++i)
        {
            short shortToFloat = reader.ReadInt16();
            value[i] = (FloatCompression.ShortToFloat(shortToFloat, maxValue));           
        }

        return value;        
    }

    public static void SerializeCompressedQuaternion(BinaryWriter writer, Quaternion quaternion)
    {
        // Unity reports Euler angles in 0 to 360, hence the 360 range. Reading them back gives the
        // same rotation up to compression precision, though not necessarily identical quaternion
        // components.
        SerializeCompressedVector3(writer, quaternion.eulerAngles, 360);
    }

    public static Quaternion DeserializeCompressedQuaternion(BinaryReader reader)
    {
        Quaternion newQuatnerion = new Quaternion();
        newQuatnerion.eulerAngles = DeserializeCompressedVector3(reader, 360);
        return newQuatnerion;
    }
}
