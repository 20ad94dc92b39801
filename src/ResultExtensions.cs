using System;

public static class ResultExtensions
{
    /// <summary>
    /// A number of a server reply (a long or a double once parsed, or any other number) as an int.
    /// </summary>
    public static int ResultToInt(this object ao_Value)
    {
        return Convert.ToInt32(ao_Value is double ? Math.Round((double)ao_Value) : ao_Value);
    }
}
