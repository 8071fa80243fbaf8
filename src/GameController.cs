/*
 * Plain singleton, not a component, created on the first GetGameController call. It holds shared
 * game state: star counts for the game and the current level, a play range, movie flags and a list
 * of recorded PlayerMovieData.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameController
{
    private static GameController instance = null;

    public bool isCreateStars = false;

    public float PlayRange = 1f;

    public bool isMovie = false;
    public bool isMe = false;

    public int StarsNumber = 0;
    public int CurStarsNumber = 0;

    public int LevelStarsNumber = 0;
    public int LevelCurStarsNumber = 0;

    public List<PlayerMovieData> actionTimeRec = new List<PlayerMovieData>();

    public static GameController GetGameController()
    {
        if(instance == null)
        {
            instance = new GameController();
        }
        return instance;
    }
}
