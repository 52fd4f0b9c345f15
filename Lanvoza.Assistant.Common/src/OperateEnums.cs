namespace Lanvoza.Assistant.Common
{
    public enum UserType
    {
        /// <summary>
        /// 所有用户
        /// </summary>
        AllUser = 0,
        /// <summary>
        /// 会员
        /// </summary>
        Member = 1,
        /// <summary>
        /// 代理商
        /// </summary>
        Agent = 2,
    }

    /// <summary>
    /// 用户状态
    /// </summary>
    public enum UserAccountStatus
    {
        /// <summary>
        /// 待审核
        /// </summary>
        ApprovalPending = 0,
        /// <summary>
        /// 已审核
        /// </summary>
        Approved = 1,
        /// <summary>
        /// 已禁用
        /// </summary>
        Banned = 2,
        /// <summary>
        /// 拒绝申请
        /// </summary>
        Disapproved = 3,
        /// <summary>
        /// 所有状态
        /// </summary>
        All = 9999
    }

    /// <summary>
    /// 更新类型
    /// </summary>
    public enum UpdateType
    {
        Stock = 1,
        CostPrice = 2,
        MarketPrice = 3,
        SalePrice = 4,
        Weight = 6,
        Category = 10,
        Upselling = 21,
        Latest = 22,
        Hotsale = 23,
        Recommended = 24,
        SpecialOffer = 25,
    }

    public enum ProductFrom
    {
        Add = 0,
        DownLoad = 1,
        Lanvoza = 2,
        Taobao = 3,
        Paipai = 4,
        Ebay = 5
    }

    public enum UserPointTradeType
    {
        Change = 1,
        Bounty = 2,
    }

    /// <summary>
    /// 账户交易类型
    /// </summary>
    public enum TradeTypes
    {
        NotSet = 0,
        /// <summary>
        /// 客户自助预存款
        /// </summary>
        SelfhelpInpour = 1,
        /// <summary>
        /// 后台手工加款
        /// </summary>
        BackgroundAddmoney = 2,
        /// <summary>
        /// 客户资金结算预存款
        /// </summary>
        SaveAccount = 3,
        /// <summary>
        /// 客户资金结算提取
        /// </summary>
        DrawAccount = 4,
        /// <summary>
        /// 平台手续费
        /// </summary>
        TakePercentage = 5,
        /// <summary>
        /// 消费
        /// </summary>
        Consume = 6,
        /// <summary>
        /// 提现申请
        /// </summary>
        DrawRequest = 7
    }

    /// <summary>
    /// 申请提现状态
    /// </summary>
    public enum BalanceDrawRequestStatus
    {
        NoSet = 0,
        /// <summary>
        /// 处理中
        /// </summary>
        Dealing = 1,
        /// <summary>
        /// 申请成功
        /// </summary>
        Success = 2,
        /// <summary>
        /// 申请失败
        /// </summary>
        Fail = 3
    }


    public enum CategoryType
    {
        MainCategory = 1,
        TwoCategory = 2,
        ThreeCategory = 3
    }

    /// <summary>
    /// 进销存计算类型
    /// </summary>
    public enum ComputerType
    {
        NewData = 1,
        Plus = 2,
        Minus = 3,
        Times = 4,
        Division = 5
    }

}
