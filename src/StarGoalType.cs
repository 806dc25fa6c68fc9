using UnityEngine;

/// <summary>
/// Nine goals numbered 0 to 8; OverTake is the default value.
/// </summary>
public enum StarGoalType
{
    OverTake,//超车
    ContinueOverTake,//连续超车
    NoCollision,//不碰撞
    HighSpeedTime,//高速驾驶时间
    DesignatedCar,//指定车
    TimeLeft,//剩余时间
    WrongLaneTime,//错道驾驶时间
    SafeTime, //安全驾驶时间
    PerfectFollow,//完美尾随
}
