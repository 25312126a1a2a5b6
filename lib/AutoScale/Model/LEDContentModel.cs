/*
 * Describes one board area by UID, its width and height, and the text to show in MaterialContent.
 */
using System;

namespace AutoScale.Model
{
    /// <summary>
    /// LED看板区域内容
    /// </summary>
    public class LEDContentModel
    {
        public int UID { get; set; }
        public int AreaWidth { get; set; }
        public int AreaHeight { get; set; }
        public string MaterialContent { get; set; }
    }
}
