/*
 * Mixer state payload: three flags for the top ram, the feeding door and the discharge door.
 */
namespace MQTTJsonFormat.MWS
{
    /// <summary>
    /// 密炼机状态（主题 MixerState）
    /// </summary>
    public class MixerState
    {
        public bool TopRamUpEnough { get; set; }
        public bool FeedingDoorOpenEnough { get; set; }
        public bool OpenDischargeDoorEnough { get; set; }
    }
}
