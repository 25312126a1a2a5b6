/*
 * Barcode scan states numbered 0–2; not scanning is the default value.
 */
namespace AutoWeighingSystem.Business.CustomModel
{
    public enum BarcodeScanStateEnum
    {
        NotScanning = 0,
        ScanComplete = 1,
        WaitScanning = 2
    }
}
