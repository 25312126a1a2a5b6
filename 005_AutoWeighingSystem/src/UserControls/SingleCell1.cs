namespace AutoWeighingSystem.UserControls
{
    /// <summary>
    /// 单格文字（报警信息栏）：与 UserControls2.SingleCell 相同（uText / xuText）
    /// </summary>
    public class SingleCell1 : UserControls2.SingleCell
    {
    }
}
