/*
 * Looks up team colours and names from two dictionaries filled lazily on first use. Every getter
 * calls InitTeam first, and either guard flag stops a second fill. Ten teams have colours, with
 * Team1 and Team8 both yellow, but only Team0 and Team1 have names. Unknown teams get grey or the
 * fixed fallback name.
 */
using System.Collections.Generic;
using UnityEngine;

public static class TeamTools
{
	private static bool isInit;

	private static Dictionary<TeamEnum, Color> teamColor;

	private static Dictionary<TeamEnum, string> teamName;

	private static void InitTeam()
	{
		if (teamColor != null || isInit)
		{
			return;
		}
		teamColor = new Dictionary<TeamEnum, Color>();
		teamColor.Add(TeamEnum.Team0, Color.blue);
		teamColor.Add(TeamEnum.Team1, Color.yellow);
		teamColor.Add(TeamEnum.Team2, Color.cyan);
		teamColor.Add(TeamEnum.Team3, Color.black);
		teamColor.Add(TeamEnum.Team4, Color.gray);
		teamColor.Add(TeamEnum.Team5, Color.green);
		teamColor.Add(TeamEnum.Team6, Color.red);
		teamColor.Add(TeamEnum.Team7, Color.white);
		teamColor.Add(TeamEnum.Team8, Color.yellow);
		teamColor.Add(TeamEnum.Team9, Color.grey);
		teamName = new Dictionary<TeamEnum, string>();
		teamName.Add(TeamEnum.Team0, "蓝队");
		teamName.Add(TeamEnum.Team1, "黄队");
		isInit = true;
	}

	public static Color GetColorByTeamEnum(TeamEnum team)
	{
		InitTeam();
		if (teamColor.ContainsKey(team))
		{
			return teamColor[team];
		}
		return Color.grey;
	}

	public static string GetNameByTeamEnum(TeamEnum team)
	{
		InitTeam();
		if (teamName.ContainsKey(team))
		{
			return teamName[team];
		}
		return "无名";
	}
}
