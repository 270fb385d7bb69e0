/*
 * Gives a star rating and a completion result for the current level number in CurrentGameData.
 * Levels 1, 2, 5 and 8 are judged on rematesFalhados, where fewer is better; levels 3, 4, 6, 7, 9
 * and 10 are judged on rematesDefendidos, where more is better. Each completion threshold equals
 * that level's one-star threshold, so isLevelCompleted is true exactly when NumberOfStars is above
 * 0. Level numbers outside 1 to 10 give 0 stars and false.
 */
using UnityEngine;

public class LevelChecker : MonoBehaviour
{
	public CurrentGameData currentGameData;
	
	public int NumberOfStars()
	{
		switch (currentGameData.nivel)
		{
			case 1:
				// Level 1: 0 misses give 3 stars, exactly 1 gives 2, 2 or 3 give 1, and 4 or more
				// fall through to 0.
				if(currentGameData.rematesFalhados == 0)
				{
					return 3;
				}
				else  if(currentGameData.rematesFalhados <= 1)
				{
					return 2;
				}
				else if(currentGameData.rematesFalhados <= 3)
				{
					return 1;
				}
				break;
			case 2:
				if(currentGameData.rematesFalhados == 0)
				{
					return 3;
				}
				else  if(currentGameData.rematesFalhados <= 2)
				{
					return 2;
				}
				else if(currentGameData.rematesFalhados <= 5)
				{
					return 1;
				}
				break;
			case 3:
				// Level 3: with 45 saves the 60 test fails and the 40 test passes, so 2 stars.
				if(currentGameData.rematesDefendidos >= 60)
				{
					return 3;
				}
				else  if(currentGameData.rematesDefendidos >= 40)
				{
					return 2;
				}
				else if(currentGameData.rematesDefendidos >= 20)
				{
					return 1;
				}
				break;
			case 4:
				if(currentGameData.rematesDefendidos >= 60)
				{
					return 3;
				}
				else  if(currentGameData.rematesDefendidos >= 40)
				{
					return 2;
				}
				else if(currentGameData.rematesDefendidos >= 20)
				{
					return 1;
				}
				break;
			case 5:
				if(currentGameData.rematesFalhados == 0)
				{
					return 3;
				}
				// Plain if rather than else if here gives the same result, because the branch
				// before it returns.
				if(currentGameData.rematesFalhados <= 2)
				{
					return 2;
				}
				else if(currentGameData.rematesFalhados <= 4)
				{
					return 1;
				}
				break;
			case 6:
				if(currentGameData.rematesDefendidos >= 70)
				{
					return 3;
				}
				else  if(currentGameData.rematesDefendidos >= 50)
				{
					return 2;
				}
				else if(currentGameData.rematesDefendidos >= 30)
				{
					return 1;
				}
				break;
			case 7:
				if(currentGameData.rematesDefendidos >= 70)
				{
					return 3;
				}
				else  if(currentGameData.rematesDefendidos >= 50)
				{
					return 2;
				}
				else if(currentGameData.rematesDefendidos >= 30)
				{
					return 1;
				}
				break;
			case 8:
				if(currentGameData.rematesFalhados == 0)
				{
					return 3;
				}
				else  if(currentGameData.rematesFalhados <= 2)
				{
					return 2;
				}
				else if(currentGameData.rematesFalhados <= 3)
				{
					return 1;
				}
				break;
			case 9:
				// Level 9 uses its own bands of 50, 40 and 25 saves.
				if(currentGameData.rematesDefendidos >= 50)
				{
					return 3;
				}
				else  if(currentGameData.rematesDefendidos >= 40)
				{
					return 2;
				}
				else if(currentGameData.rematesDefendidos >= 25)
				{
					return 1;
				}
				break;
			case 10:
				if(currentGameData.rematesDefendidos >= 70)
				{
					return 3;
				}
				else  if(currentGameData.rematesDefendidos >= 45)
				{
					return 2;
				}
				else if(currentGameData.rematesDefendidos >= 30)
				{
					return 1;
				}
				break;
			
		}
		// Reached when the level number is not handled or the result falls below that level's
		// lowest band.
		return 0;
	}
	
	/// <summary>
	/// The thresholds here must stay equal to the one-star thresholds in NumberOfStars, or a level
	/// could pass with 0 stars or fail with stars.
	/// </summary>
	public bool isLevelCompleted()
	{
		switch (currentGameData.nivel)
		{
			case 1:
				if(currentGameData.rematesFalhados <= 3)
				{
					return true;
				}
				break;
			case 2:
				if(currentGameData.rematesFalhados <= 5)
				{
					return true;
				}
				break;
			case 3:
				if(currentGameData.rematesDefendidos >= 20)
				{
					return true;
				}
				break;
			case 4:
				if(currentGameData.rematesDefendidos >= 20)
				{
					return true;
				}
				break;
			case 5:
				if(currentGameData.rematesFalhados <= 4)
				{
					return true;
				}
				break;
			case 6:
				if(currentGameData.rematesDefendidos >= 30)
				{
					return true;
				}
				break;
			case 7:
				if(currentGameData.rematesDefendidos >= 30)
				{
					return true;
				}
				break;
			case 8:
				if(currentGameData.rematesFalhados <= 3)
				{
					return true;
				}
				break;
			case 9:
				if(currentGameData.rematesDefendidos >= 25)
				{
					return true;
				}
				break;
			case 10:
				if(currentGameData.rematesDefendidos >= 30)
				{
					return true;
				}
				break;
				
		}
		return false;
	}
}
