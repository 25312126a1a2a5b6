/*
 * Holds one formula's GUID, code, name, version and group number together with a machine code and
 * a process code, all as text.
 */
using System;

namespace AutoScale.Model
{
    /// <summary>
    /// 配方
    /// </summary>
    public class FormulaModel
    {
        public string GUID { get; set; }
        public string FormulaCode { get; set; }
        public string FormulaName { get; set; }
        public string FormulaVersion { get; set; }
        public string FormulaGroupNo { get; set; }
        public string MachineCode { get; set; }
        public string ProcCode { get; set; }
    }
}
