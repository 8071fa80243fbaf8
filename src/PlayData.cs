/// <summary>
/// 策略调用的数据类型接口 
/// </summary>
public interface PlayData
{
    /// <summary>
    /// 获取正在玩
    /// </summary>
    /// <returns></returns>
    bool GetIsPlay();

    /// <summary>
    /// 获取当前皮肤
    /// </summary>
    /// <returns></returns>
    int GetCurSkin();
}
