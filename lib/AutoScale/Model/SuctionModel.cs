/*
 * Maps a bucket, given by area, bucket number, PLC bucket number and group, to its material and to
 * integer screw, blower and scale type numbers.
 */
using System;

namespace AutoScale.Model
{
    /// <summary>
    /// 吸料（风机供料）料桶
    /// </summary>
    public class SuctionModel
    {
        public int AreaNo { get; set; }
        public int BucketNo { get; set; }
        public int PlcBucketNo { get; set; }
        public int BucketGroup { get; set; }
        public string MaterialNo { get; set; }
        public int ScrewNo { get; set; }
        public int BlowerNo { get; set; }
        public int ScaleType { get; set; }
    }
}
