/*
 * Declares the enums shared by the game for ads, colliders, messaging, obstacles, SDK mode,
 * tutorials and overlap handling; only ShowAdvertisingCode gives its members explicit values.
 */
using UnityEngine;

//广告类型
[HideInInspector]
public enum ADType
{
    NORMAL_1,
    NORMAL_2,
    NATIVE_1,
    NATIVE_2,
    NATIVE_MUL
}

//碰撞体类型
public enum ColliderTypeChoices
{
    Polygon_Collider,
    Edge_Collider
}

//消息监听模式
public enum MessengerMode
{
    DONT_REQUIRE_LISTENER,
    REQUIRE_LISTENER
}

//障碍物形状
public enum ObstacleShape
{
    None,
    Square,
    Circle,
    Polygon,
    Custom
}

//障碍物类型
public enum ObstacleType
{
    Green,
    Yellow,
    Normal
}

//SDK类型
public enum SDKType
{
    NORMAL,
    DEMO,
    AD
}

//广告展示方式
public enum ShowAdvertisingCode
{
    /// <summary>
    /// Values start at 1, so the default value 0 matches no member.
    /// </summary>
    _BANNER = 1,
    _CHAPING = 2,
    _SHIPIN = 3
}

//教程类型
public enum TutorialType
{
    Auto,
    Manual
}

//重叠处理方式
public enum overlapHandlingChoices
{
    Follow_The_Edge,
    Cut_After_Collision,
    None
}
