/*
 * Serializable chapter settings: pass and lane type, season and climate, an unlock star count,
 * time and distance limits, overtake targets, follow distances and expose time, plus the rival
 * riders, star goals and AI car entries of the race.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// One chapter: Selected copies these values into ApplicationController when its race starts.
/// </summary>
[Serializable]
public class CustomPass
{
	public PassType passType;
	public LaneType laneType;
	public Season season;
	public ClimateName climate;
	public int unlockStar;
	public float lowestSpeed;
	public float leftTime;
	public int leftDistance;
	public int[] everyParts;
	public float extraTimes;
	public int overTake;
	public int contiousOverTake;
	public int rewardCoinsForEveryLevel;
	public float minFollowDistance;
	public float maxFollowDistance;
	public float exposeTime;
	public float refreshLengh;
	public List<AIPlayerInfo> aiPlayerList;
	public List<StarGoal> goalList;
	public List<AiCarConfigInfo> aiCarConfigInfoList;
}
