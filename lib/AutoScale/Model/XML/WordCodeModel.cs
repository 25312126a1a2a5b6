/*
 * One text entry: a code and a control name, with the text for one language code.
 */
using System;

namespace AutoScale.Model.XML
{
    /// <summary>
    /// 词条
    /// </summary>
    public class WordCodeModel
    {
        public string Code { get; set; }
        public string ControlName { get; set; }
        public string LanguageCode { get; set; }
        public string LanguageText { get; set; }
    }
}
