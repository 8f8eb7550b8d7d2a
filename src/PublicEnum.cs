public enum GameDifficulty    //游戏难度
{
    Low,          //难度低
    High          //难度高
}

public enum AttributeType  //游戏角色属性
{
    Speed, //速度
    Power, //动力
    HP,    //生命
    None,  //没有类型
}
