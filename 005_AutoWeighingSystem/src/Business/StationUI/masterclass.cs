/*
 * Declares an empty MasterClass and CallSelect, which carries only a LineNo string.
 */
using AutoScale.Model.AWS;
using System.Windows;
using System.Windows.Controls;

namespace AutoWeighingSystem.Business.StationUI
{
    public class MasterClass
    {

    }

    public class CallSelect
    {
        public string LineNo { get; set; }
    }
}
