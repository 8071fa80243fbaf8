/*
 * The game's level counts, as ConfigController hands them out: MaxLevle normal levels, after
 * which play cycles through the last CFLevel of them; a secret level after every MaxSecret normal
 * levels, MaxSecret secret scenes in all; MaxRace race scenes from 200 on.
 */
[System.Serializable]
public class GameConfig
{
    public int MaxLevle = 30;
    public int CFLevel = 10;
    public int MaxSecret = 5;
    public int MaxRace = 5;
}
