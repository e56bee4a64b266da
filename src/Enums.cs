/*
 * The game's enumerations. Camp and Enemy of Chacter double as the layer values of
 * CharacterBase.mylayer.
 */
public enum shopItems { Coins20000, Coins50000, Coins250000, Coins1200000, Life3, Life8, Life20, Life50 }

public enum ItemsEnum { ItemsGodsFinger, ItemsHeartOfAngel, ItemsBugle, ItemsSpartansouls, ItemsBoulder, bsc, Life, LifeMax }

public enum Chacter
{
    Peasants, Swordsmen, Pikemen, Archers, ArmouredSwordsmen, EagleWarrior, FeudalKnights, RoyalGuards,
    RoyalKnights, SergeantSwordsmen, Warlock, Wizards, Camp, Coins, Enemy, EGate, ENboss1, ENK
}

public enum CStates { Idle, Win, Die }

public enum UpgradeMenuenum { Army, Camp, Items }
