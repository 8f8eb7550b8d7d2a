namespace ControlOrder
{
    public enum CarOrder
    {
        Turn,     // 旋转
        Power,    // 动力
        Brake,    // 刹车
    }
}
