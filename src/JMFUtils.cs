/*
 * Points at the level's GameManager and WinningConditions, set by their Awake.
 */
public static class JMFUtils
{
    public static GameManager gm;
    public static WinningConditions wc;
}
