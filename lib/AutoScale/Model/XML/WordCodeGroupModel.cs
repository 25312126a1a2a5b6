/*
 * Groups word entries under a GroupName; the list is not created here, so it starts null.
 */
using System;
using System.Collections.Generic;

namespace AutoScale.Model.XML
{
    /// <summary>
    /// 词条分组
    /// </summary>
    public class WordCodeGroupModel
    {
        public string GroupName { get; set; }
        public List<WordCodeModel> ListWordCodeModels { get; set; }
    }
}
