namespace AutoWeighingSystem.Business.CustomModel
{
    public class WeighingModel
    {
        /// <summary>
        /// 下位机地址
        /// </summary>
        public string IO_Address { get; set; }
        /// <summary>
        /// 下位机值是否设定完成
        /// </summary>
        public bool ISWeighing { get; set; }
        /// <summary>
        /// 下位机值
        /// </summary>
        public string Weighing { get; set; }
    }
}
