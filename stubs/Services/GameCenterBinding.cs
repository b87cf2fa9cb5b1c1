// Stand-in for the Game Center plug-in binding (GameCenterBinding): there is no Game Center account here,
// so resetAchievements only prints that the achievements were reset.
using UnityEngine;

public static class GameCenterBinding
{
	public static void resetAchievements()
	{
		Player.Print("Game Center: achievements reset");
	}
}
