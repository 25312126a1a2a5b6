/*
 * Carries a production line number as a single settable string property.
 */
namespace AutoWeighingSystem.Business.CustomModel
{
    public class CallSelectModel
    {
        /// <summary>
        /// 产线号
        /// </summary>
        public string LineNo { get; set; }
    }
}
