namespace AutoWeighingSystem.Business.Common.SystemClass
{
    /// <summary>
    /// Each value is a fixed menu code, so renumbering or reusing a number would change which
    /// function an existing code selects.
    /// </summary>
    public enum MenuEnum
    {
        Exit = 0,//退出系统
        MaterialAndBucket = 1,//原材料和胶皮桶绑定
        WoBatchChanged = 2,//工单胶料批次起始值录入
        StartPacking = 3,//开始小料称量
        TankNoChanged = 4,//料罐查看
        WorkingParameterChanged = 5,//工艺参数查看
        SystemConfig = 6,//系统设定
        FactoryConfig = 7,//硫化机配置
        HelixFillRun = 8,//手动开关
        SuctionSetting = 9,//吸附设定
        SystemConfig2 = 10,//密炼机配置
        ScaleCalibration = 11,//计量斗设置
        FactoryScrewConfig = 12,//螺杆配置
        FoolProofing = 13,//防呆校验
        ChannalTankChanged = 14,//辅机料罐配置
        FactoryFeedingConfig = 15,//喂料机配置
    }
}
