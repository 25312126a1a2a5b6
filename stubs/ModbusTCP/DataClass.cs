// Stand-in for the data tables of the outside Modbus TCP server library (ModbusTCP.DTC) that 006 calls.
using System.ComponentModel;

namespace ModbusTCP.DTC.DataClass
{
    public enum DataType
    {
        BOOL,
        INT,
        DINT,
        REAL,
        BLANK,
        ASCII
    }

    /// <summary>
    /// One mapped point. IOAddress is the 0-based Modbus address in decimal. INT, BOOL, BLANK and
    /// ASCII (two characters) take one register; DINT and REAL take two, high word first.
    /// </summary>
    public class IOModel
    {
        public string IOAddress { get; set; }
        public string Title { get; set; }
        public DataType ValueDataType { get; set; }
        public bool BitValue { get; set; }
        public short Int16Value { get; set; }
        public int IntValue { get; set; }
        public float FloatValue { get; set; }
        public string StringValue { get; set; }
    }

    /// <summary>
    /// The tables the server answers from: FC01 coils, FC02 inputs, FC03 holding and FC04 input registers.
    /// </summary>
    public static class RealTimeValueClass
    {
        public static BindingList<IOModel> blCoilStatus = new BindingList<IOModel>();
        public static BindingList<IOModel> blInputStatus = new BindingList<IOModel>();
        public static BindingList<IOModel> blHoldingReg = new BindingList<IOModel>();
        public static BindingList<IOModel> blInputReg = new BindingList<IOModel>();
    }
}
