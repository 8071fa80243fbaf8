/*
 * Serializable movement frames for JsonUtility, where the short field names become the JSON keys.
 */
using System;
using UnityEngine;

[Serializable]
public class PlayerMovieData
{
    public Vector3 p;                         // 玩家坐标
    public Quaternion a;                 // 玩家角度
    public Vector3 c = Vector3.zero;  //(效果解决卡顿)
}

[Serializable]
public class PlayerMovieDataList
{
    public PlayerMovieData[] d;
}
