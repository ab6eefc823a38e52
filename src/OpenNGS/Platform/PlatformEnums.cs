/*
 * Sign-in channels, verification kinds and server result codes, each member carrying a
 * System.ComponentModel Description attribute with a Chinese label that reflection can read for
 * display.
 */
using System.ComponentModel;

namespace OpenNGS.Platform
{
    public enum AuthChannelType
    {
        [Description("velrira登录")]
        Milator = 0,
        [Description("steam登录")]
        Steam = 1,
        [Description("epic登录")]
        Epic = 2,
    }

    public enum AuthVerificationType
    {
        [Description("Token验证")]
        Token = 0,
        [Description("票据验证")]
        Bill = 1,
    }

    /// <summary>
    /// Success is 0, and each later code names one failure, such as a missing account, progress
    /// entry, achievement, actor or gift.
    /// </summary>
    public enum ResultCode
    {
        [Description("响应成功")]
        Success = 0,
        [Description("账户不存在")]
        UNull = 1,
        [Description("解锁进度不存在")]
        ProgNull = 2,
        [Description("解锁进度重复")]
        ProgRepeat = 3,
        [Description("成就不存在")]
        AchNull = 4,
        [Description("成就已达成")]
        AchRepeat = 5,
        [Description("演员不存在")]
        ActorNull = 6,
        [Description("演员未解锁")]
        ActRntnlckt = 7,
        [Description("票数不足")]
        TicketDef = 8,
        [Description("礼物不存在")]
        GiftNull = 9,
        [Description("游玩次数已达上限")]
        RepeatPlay = 10,
    }
}
