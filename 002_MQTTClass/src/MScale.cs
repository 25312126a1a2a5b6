/*
 * Serializable data holder for one scale: its number, its list of formula detail rows and its
 * ScaleStateEnum state. ListFormulaDetails stays null until assigned, and Dispose does nothing.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;

namespace MQTTClass
{
    [Serializable]
    public class MScale : IDisposable
    {
        /// <summary>
        /// 秤编号
        /// </summary>
        public int ScaleNo { get; set; }
        /// <summary>
        /// 配方详情
        /// </summary>
        public List<MFormulaDetail> ListFormulaDetails { get; set; }
        /// <summary>
        /// 秤状态
        /// </summary>
        public ScaleStateEnum ScaleState { get; set; }
        public void Dispose()
        {
        }
    }
}
