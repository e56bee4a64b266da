/*
 * The battle's roster and result. initBattle starts the result at zero, with MaxNumT signed for
 * MaxNum and the level, as waveDonetit checks it.
 */
using System.Collections.Generic;

public static class BattleManager
{
    public static List<Chacter> InbattleChacter = new List<Chacter>();

    public static void initBattle()
    {
        Global.MaxNum = 0;
        Global.MaxNumT = Global.Items_getMd5(Global.MaxNum.ToString(), Global.LevelNow.ToString());
    }
}
