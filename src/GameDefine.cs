/// <summary>
/// Holds game-wide constants: the number of player and AI car types, the round time, reward
/// factors, the attribute count and level cap, the fuel time bonus, the HP count and the distance.
/// </summary>
public class GameDefine
{
    //汽车类型的数量
    public const int CarCount = 7;

    //ai汽车类型的数量
    public const int AiCarCount = 3;

    public const float GameTime = 75;

    //Gold
    public const float reward_Low = 1.5f;

    public const float reward_High = 2f;

    //Attribute
    public const int AttributeCount = 3;

    //oil time increase
    public const int OilTime = 20;

    //Attribute
    public const int LevelMax = 8;

    //HP
    public const int HpCount = 5;

    //Distance
    public const float Distance = 1000 + 100;
}
