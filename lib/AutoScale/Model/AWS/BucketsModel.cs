/*
 * Holds one bucket's area number, PLC bucket number, group label and assigned material number as
 * plain settable values.
 */
using System;

namespace AutoScale.Model.AWS
{
    /// <summary>
    /// 料桶
    /// </summary>
    public class BucketsModel
    {
        public int AreaNo { get; set; }
        public int PlcBucketNo { get; set; }
        public string BucketGroup { get; set; }
        public string MaterialNo { get; set; }
    }
}
