/*
 * Logs failed logical assumptions through Unity's error log without throwing.
 */
using System.Diagnostics;
using UnityEngine;

/// <summary>
/// @brief 断言，做逻辑假设验证
/// </summary>
public class Assertion
{
    /// <summary>
    /// Returns condi unchanged; on false it logs msg1 formatted with msg2 as {0}, unless msg1 is
    /// empty.
    /// </summary>
    public static bool Check(bool condi, string msg1 = "", object msg2 = null)
    {
        if (condi == false)
        {
            if (string.IsNullOrEmpty(msg1) == false)
            {
                UnityEngine.Debug.LogError(string.Format(msg1, msg2));
            }
        }
        return condi;
    }
    public static void Fail()
    {
        UnityEngine.Debug.LogError("Fatal error!");
    }
}
