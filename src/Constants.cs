/*
 * Sets the packet header layout: a 4-byte length, then a 2-byte protocol type, 6 bytes in all.
 */
using UnityEngine;

//自定义的全局变量类，定义全局变量、常量、枚举等
public class Constants
{
    /// <summary>
    /// 包头四个字节加2个字节的协议类型
    /// </summary>
    public static int HEAD_LEN { get { return HEAD_DATA_LEN + HEAD_TYPE_LEN; } }
    public static int HEAD_DATA_LEN = 4;
    public static int HEAD_TYPE_LEN = 2;
}
