using System.IO;

/// <summary>
/// The symmetric transform of the save files and the server's binary parts: each byte is mixed
/// with a key stream, so that the same call undoes it.
/// </summary>
public static class DataTransform
{
    private const uint KEY_SEED = 0x5EED1234;

    public static void Encrypt(Stream ao_Input, Stream ao_Output)
    {
        Transform(ao_Input, ao_Output);
    }

    /// <summary>
    /// Leaves the output at the start of what it wrote, ready to be read.
    /// </summary>
    public static void Decrypt(Stream ao_Input, Stream ao_Output)
    {
        long ll_Start = ao_Output.CanSeek ? ao_Output.Position : 0;
        Transform(ao_Input, ao_Output);
        if (ao_Output.CanSeek)
        {
            ao_Output.Position = ll_Start;
        }
    }

    private static void Transform(Stream ao_Input, Stream ao_Output)
    {
        uint lu_Key = KEY_SEED;
        byte[] lo_Buffer = new byte[4096];
        int li_Read;
        while ((li_Read = ao_Input.Read(lo_Buffer, 0, lo_Buffer.Length)) > 0)
        {
            for (int i = 0; i < li_Read; i++)
            {
                lu_Key = lu_Key * 1664525 + 1013904223;
                lo_Buffer[i] ^= (byte)(lu_Key >> 24);
            }
            ao_Output.Write(lo_Buffer, 0, li_Read);
        }
        ao_Output.Flush();
    }
}
