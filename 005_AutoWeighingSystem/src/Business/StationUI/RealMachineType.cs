namespace AutoWeighingSystem.Business.StationUI
{
    /// <summary>
    /// 实时数据采集的机台类型(DataCollectionModel.MachineType)。
    /// 1–3 are the numbers the data-collection code writes for the mixer, mixing and cooling lines;
    /// 4 there is temperature and discharge. 设备状态 and 配料系统 have no number in the code and take the next free ones.
    /// </summary>
    public enum RealMachineType
    {
        密炼机 = 1,
        混炼机 = 2,
        冷炼机 = 3,
        设备状态 = 5,
        配料系统 = 6
    }
}
