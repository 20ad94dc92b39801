using UnityEngine;

public static class DRAVATRODebug
{
    /// <summary>
    /// Logs the message as an error when the condition is false.
    /// </summary>
    public static void AssertFail(bool i_Condition, string i_Message)
    {
        if (!i_Condition)
        {
            Debug.LogError(i_Message);
        }
    }
}
