/*
 * Holds the six batch slots shown on screen, one WorkOrderNotify for each of the first to the
 * sixth batch. The constructor creates all six, so none is null unless a caller replaces one
 * through its public setter. Dispose does not free the slots; it blanks each one back to empty
 * fields and OrderState "0", so the same objects stay bound and can be reused.
 */
using System;

namespace AutoWeighingSystem.WindowClass
{
    public class WoSchedule : IDisposable
    {

        /// <summary>
        /// 第一盤
        /// </summary>
        public WorkOrderNotify WorkOrderNotify_01 { get; set; }
        /// <summary>
        /// 第二盤
        /// </summary>
        public WorkOrderNotify WorkOrderNotify_02 { get; set; }
        /// <summary>
        /// 第三盤
        /// </summary>
        public WorkOrderNotify WorkOrderNotify_03 { get; set; }
        /// <summary>
        /// 第四盤
        /// </summary>
        public WorkOrderNotify WorkOrderNotify_04 { get; set; }
        /// <summary>
        /// 第五盤
        /// </summary>
        public WorkOrderNotify WorkOrderNotify_05 { get; set; }
        /// <summary>
        /// 第六盤
        /// </summary>
        public WorkOrderNotify WorkOrderNotify_06 { get; set; }

        public WoSchedule()
        {
            this.WorkOrderNotify_01 = new WorkOrderNotify();
            this.WorkOrderNotify_02 = new WorkOrderNotify();
            this.WorkOrderNotify_03 = new WorkOrderNotify();
            this.WorkOrderNotify_04 = new WorkOrderNotify();
            this.WorkOrderNotify_05 = new WorkOrderNotify();
            this.WorkOrderNotify_06 = new WorkOrderNotify();
        }

        /// <summary>
        /// Clears each slot in place instead of discarding it, so bindings to the slots keep
        /// working; a slot set to null would throw here.
        /// </summary>
        public void Dispose()
        {
            this.WorkOrderNotify_01.Dispose();
            this.WorkOrderNotify_02.Dispose();
            this.WorkOrderNotify_03.Dispose();
            this.WorkOrderNotify_04.Dispose();
            this.WorkOrderNotify_05.Dispose();
            this.WorkOrderNotify_06.Dispose();
        }
    }
}
