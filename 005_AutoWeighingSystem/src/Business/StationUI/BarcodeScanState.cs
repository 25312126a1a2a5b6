/*
 * Mirrors BarcodeScanStateEnum name for name and value for value.
 */
namespace AutoWeighingSystem.Business.StationUI
{
    public enum BarcodeScanState
    {
        NotScanning = 0,
        ScanComplete = 1,
        WaitScanning = 2
    }
}
