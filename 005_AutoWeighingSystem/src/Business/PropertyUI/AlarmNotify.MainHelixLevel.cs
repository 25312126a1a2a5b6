/*
 * Converts boolean alarm flags for main-helix high current (06–12), main-helix low current (01–12)
 * and deputy-helix high current (01–04) into entries in the shared
 * SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm registry. Every setter reacts only to a
 * change of value. A rising edge adds an entry with text looked up from application resources and
 * invokes the AddMachineAlarm callback once with the matching resource code. A falling edge
 * removes that entry. After either edge the setter records the flag's name in ImportantMassage,
 * and only then stores the new value in its backing field.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.IO.Ports;
using AutoWeighingSystem.Business.Common;


namespace AutoWeighingSystem.Business.PropertyUI
{
    public partial class AlarmNotify : INotifyPropertyChanged
    {
        //搅拌主电机高电流
        #region 搅拌主电机高电流
        public bool TheMainHelixHighLevel_06
        {
            // Returns the cached flag, which changes only at the end of the setter below, after
            // the registry work has run.
            get { return _TheMainHelixHighLevel_06; }
            set
            {
                // Only edges are processed: writing the value already held returns here without
                // touching the registry or firing the callback, so a caller can write the current
                // state as often as it likes.
                if (_TheMainHelixHighLevel_06 == value)
                    return;
                {
                    // A true value raises the alarm and false clears it.
                    if (value == true)
                    {
                        // If the key is already present, nothing is added and AddMachineAlarm is
                        // not invoked, so an entry placed there by another writer is not announced
                        // a second time.
                        if (!SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("TheMainHelixHighLevel_06"))
                        {
                            // Resource A425 must be found through Application.Current, because
                            // FindResource throws when the key is missing. In that case neither
                            // the callback nor the field assignment runs, so the next true write
                            // retries the whole branch.
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Add("TheMainHelixHighLevel_06", Application.Current.FindResource("A425").ToString());
                            // The callback is optional: with no subscriber the alarm is still
                            // registered in ImportantAlarm. The callback receives the resource
                            // code while the registry stores the resolved text, so the two
                            // consumers see different forms of the same alarm.
                            if (AddMachineAlarm != null)
                                AddMachineAlarm("1", "A425");
                        }
                    }
                    else
                    {
                        // Clearing removes the entry under the same literal key, even if something
                        // other than this setter added it. When the key is absent, nothing
                        // happens.
                        if (SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("TheMainHelixHighLevel_06"))
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Remove("TheMainHelixHighLevel_06");

                    }
                    // This runs on both edges and before the backing field is written. Anything
                    // triggered by this assignment would still read the previous value from this
                    // property's getter.
                    SystemClass.RealTimeValue.MachineAlarm.ImportantMassage = "TheMainHelixHighLevel_06";
                    // Stored last. These setters raise no PropertyChanged event themselves, so
                    // bindings to this property are not notified by the setter.
                    _TheMainHelixHighLevel_06 = value;
                } 
            }
        }


        /// <summary>
        /// The resource code advances by one per index, so _07 maps to A426 (A425 for _06 plus
        /// one). The key string has to stay identical in the ContainsKey, Add and Remove calls, or
        /// a cleared alarm would leave its entry behind.
        /// </summary>
        public bool TheMainHelixHighLevel_07
        {
            get { return _TheMainHelixHighLevel_07; }
            set
            {
                if (_TheMainHelixHighLevel_07 == value)
                    return;
                {
                    if (value == true)
                    {
                        // A true edge that follows a false one re-adds the entry and fires the
                        // callback again, because the false branch removed the key in between.
                        if (!SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("TheMainHelixHighLevel_07"))
                        {
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Add("TheMainHelixHighLevel_07", Application.Current.FindResource("A426").ToString());
                            if (AddMachineAlarm != null)
                                AddMachineAlarm("1", "A426");
                        }
                    }
                    else
                    {
                        // The guard makes a false edge a no-op when the entry was already cleared
                        // elsewhere, instead of attempting a second removal.
                        if (SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("TheMainHelixHighLevel_07"))
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Remove("TheMainHelixHighLevel_07");

                    }
                    SystemClass.RealTimeValue.MachineAlarm.ImportantMassage = "TheMainHelixHighLevel_07";
                    _TheMainHelixHighLevel_07 = value;
                } 
            }
        }


        /// <summary>
        /// _08 maps to A427. The registry key is a string literal, not derived from the property
        /// name, so renaming the property leaves the key unchanged.
        /// </summary>
        public bool TheMainHelixHighLevel_08
        {
            get { return _TheMainHelixHighLevel_08; }
            set
            {
                if (_TheMainHelixHighLevel_08 == value)
                    return;
                {
                    if (value == true)
                    {
                        if (!SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("TheMainHelixHighLevel_08"))
                        {
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Add("TheMainHelixHighLevel_08", Application.Current.FindResource("A427").ToString());
                            if (AddMachineAlarm != null)
                                AddMachineAlarm("1", "A427");
                        }
                    }
                    else
                    {
                        if (SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("TheMainHelixHighLevel_08"))
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Remove("TheMainHelixHighLevel_08");

                    }
                    // The same string is written whether the flag rose or fell, so
                    // ImportantMassage tells which flag changed last, not in which direction.
                    SystemClass.RealTimeValue.MachineAlarm.ImportantMassage = "TheMainHelixHighLevel_08";
                    _TheMainHelixHighLevel_08 = value;
                } 
            }
        }


        /// <summary>
        /// _09 maps to A428. Writing false while the flag is already false returns at the equality
        /// check, so no removal is attempted for an alarm that was never raised through this
        /// setter.
        /// </summary>
        public bool TheMainHelixHighLevel_09
        {
            get { return _TheMainHelixHighLevel_09; }
            set
            {
                if (_TheMainHelixHighLevel_09 == value)
                    return;
                {
                    if (value == true)
                    {
                        if (!SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("TheMainHelixHighLevel_09"))
                        {
                            // The text is resolved once, when the alarm rises, and stored as a
                            // string. A later change of resources does not alter an entry already
                            // sitting in ImportantAlarm.
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Add("TheMainHelixHighLevel_09", Application.Current.FindResource("A428").ToString());
                            if (AddMachineAlarm != null)
                                AddMachineAlarm("1", "A428");
                        }
                    }
                    else
                    {
                        if (SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("TheMainHelixHighLevel_09"))
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Remove("TheMainHelixHighLevel_09");

                    }
                    // Because this also runs on the false edge, clearing _09 overwrites whatever
                    // name the most recently raised alarm had written here.
                    SystemClass.RealTimeValue.MachineAlarm.ImportantMassage = "TheMainHelixHighLevel_09";
                    _TheMainHelixHighLevel_09 = value;
                } 
            }
        }


        /// <summary>
        /// _10 maps to A429, that is A425 + (10 − 6).
        /// </summary>
        public bool TheMainHelixHighLevel_10
        {
            get { return _TheMainHelixHighLevel_10; }
            set
            {
                if (_TheMainHelixHighLevel_10 == value)
                    return;
                {
                    if (value == true)
                    {
                        if (!SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("TheMainHelixHighLevel_10"))
                        {
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Add("TheMainHelixHighLevel_10", Application.Current.FindResource("A429").ToString());
                            // The first argument is always the literal "1" for every flag in this
                            // file. Only the second argument distinguishes the alarms.
                            if (AddMachineAlarm != null)
                                AddMachineAlarm("1", "A429");
                        }
                    }
                    else
                    {
                        if (SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("TheMainHelixHighLevel_10"))
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Remove("TheMainHelixHighLevel_10");

                    }
                    SystemClass.RealTimeValue.MachineAlarm.ImportantMassage = "TheMainHelixHighLevel_10";
                    _TheMainHelixHighLevel_10 = value;
                } 
            }
        }


        /// <summary>
        /// _11 maps to A430.
        /// </summary>
        public bool TheMainHelixHighLevel_11
        {
            get { return _TheMainHelixHighLevel_11; }
            set
            {
                if (_TheMainHelixHighLevel_11 == value)
                    return;
                {
                    if (value == true)
                    {
                        if (!SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("TheMainHelixHighLevel_11"))
                        {
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Add("TheMainHelixHighLevel_11", Application.Current.FindResource("A430").ToString());
                            if (AddMachineAlarm != null)
                                AddMachineAlarm("1", "A430");
                        }
                    }
                    else
                    {
                        // A false write removes only this flag's key. Other active entries in
                        // ImportantAlarm are left untouched.
                        if (SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("TheMainHelixHighLevel_11"))
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Remove("TheMainHelixHighLevel_11");

                    }
                    SystemClass.RealTimeValue.MachineAlarm.ImportantMassage = "TheMainHelixHighLevel_11";
                    _TheMainHelixHighLevel_11 = value;
                } 
            }
        }


        /// <summary>
        /// This is the last high-current flag. _12 maps to A431, which closes the range A425–A431
        /// covering indexes 06 to 12, seven flags in all.
        /// </summary>
        public bool TheMainHelixHighLevel_12
        {
            get { return _TheMainHelixHighLevel_12; }
            set
            {
                if (_TheMainHelixHighLevel_12 == value)
                    return;
                {
                    if (value == true)
                    {
                        if (!SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("TheMainHelixHighLevel_12"))
                        {
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Add("TheMainHelixHighLevel_12", Application.Current.FindResource("A431").ToString());
                            if (AddMachineAlarm != null)
                                AddMachineAlarm("1", "A431");
                        }
                    }
                    else
                    {
                        if (SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("TheMainHelixHighLevel_12"))
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Remove("TheMainHelixHighLevel_12");

                    }
                    SystemClass.RealTimeValue.MachineAlarm.ImportantMassage = "TheMainHelixHighLevel_12";
                    // If AddMachineAlarm throws after the Add, the entry stays registered while
                    // the getter still returns false. The next true write then skips both the Add
                    // and the callback, because the key exists, and only stores the value.
                    _TheMainHelixHighLevel_12 = value;
                } 
            }
        }
        #endregion

        //搅拌主电机低电流
        #region 搅拌主电机低电流
        public bool TheMainHelixLowLevel_01
        {
            // Low-current flags start at index 01 and continue the code sequence from the
            // high-current group: _01 maps to A432, one past A431.
            get { return _TheMainHelixLowLevel_01; }
            set
            {
                if (_TheMainHelixLowLevel_01 == value)
                    return;
                {
                    if (value == true)
                    {
                        if (!SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("TheMainHelixLowLevel_01"))
                        {
                            // Indexes 01 to 12 map to A432 through A443, so each code is A431 plus
                            // the index. For _01 that gives A432.
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Add("TheMainHelixLowLevel_01", Application.Current.FindResource("A432").ToString());
                            if (AddMachineAlarm != null)
                                AddMachineAlarm("1", "A432");
                        }
                    }
                    else
                    {
                        if (SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("TheMainHelixLowLevel_01"))
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Remove("TheMainHelixLowLevel_01");

                    }
                    // The property name is used both as the ImportantAlarm key and as the
                    // ImportantMassage value, which the setter ignores.
                    SystemClass.RealTimeValue.MachineAlarm.ImportantMassage = "TheMainHelixLowLevel_01";
                    _TheMainHelixLowLevel_01 = value;
                } 
            }
        }


        public bool TheMainHelixLowLevel_02
        {
            // _02 maps to A433 (A431 + 2).
            get { return _TheMainHelixLowLevel_02; }
            set
            {
                if (_TheMainHelixLowLevel_02 == value)
                    return;
                {
                    if (value == true)
                    {
                        if (!SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("TheMainHelixLowLevel_02"))
                        {
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Add("TheMainHelixLowLevel_02", Application.Current.FindResource("A433").ToString());
                            if (AddMachineAlarm != null)
                                AddMachineAlarm("1", "A433");
                        }
                    }
                    else
                    {
                        if (SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("TheMainHelixLowLevel_02"))
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Remove("TheMainHelixLowLevel_02");

                    }
                    // Written on both edges. For example, a true write followed by a false write
                    // leaves ImportantMassage at "TheMainHelixLowLevel_02" both times, and only
                    // the registry contents differ.
                    SystemClass.RealTimeValue.MachineAlarm.ImportantMassage = "TheMainHelixLowLevel_02";
                    _TheMainHelixLowLevel_02 = value;
                } 
            }
        }


        /// <summary>
        /// _03 maps to A434.
        /// </summary>
        public bool TheMainHelixLowLevel_03
        {
            get { return _TheMainHelixLowLevel_03; }
            set
            {
                if (_TheMainHelixLowLevel_03 == value)
                    return;
                {
                    if (value == true)
                    {
                        // This key differs from its high-current counterpart only by Low versus
                        // High, so the high and low alarms for the same index can both be present
                        // in ImportantAlarm at once.
                        if (!SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("TheMainHelixLowLevel_03"))
                        {
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Add("TheMainHelixLowLevel_03", Application.Current.FindResource("A434").ToString());
                            if (AddMachineAlarm != null)
                                AddMachineAlarm("1", "A434");
                        }
                    }
                    else
                    {
                        if (SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("TheMainHelixLowLevel_03"))
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Remove("TheMainHelixLowLevel_03");

                    }
                    SystemClass.RealTimeValue.MachineAlarm.ImportantMassage = "TheMainHelixLowLevel_03";
                    _TheMainHelixLowLevel_03 = value;
                } 
            }
        }


        /// <summary>
        /// _04 maps to A435.
        /// </summary>
        public bool TheMainHelixLowLevel_04
        {
            get { return _TheMainHelixLowLevel_04; }
            set
            {
                if (_TheMainHelixLowLevel_04 == value)
                    return;
                {
                    if (value == true)
                    {
                        if (!SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("TheMainHelixLowLevel_04"))
                        {
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Add("TheMainHelixLowLevel_04", Application.Current.FindResource("A435").ToString());
                            if (AddMachineAlarm != null)
                                AddMachineAlarm("1", "A435");
                        }
                    }
                    else
                    {
                        if (SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("TheMainHelixLowLevel_04"))
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Remove("TheMainHelixLowLevel_04");

                    }
                    SystemClass.RealTimeValue.MachineAlarm.ImportantMassage = "TheMainHelixLowLevel_04";
                    // Until this line runs, the getter reports the old state even though the
                    // registry already reflects the new one.
                    _TheMainHelixLowLevel_04 = value;
                } 
            }
        }


        /// <summary>
        /// _05 maps to A436, that is A431 + 5.
        /// </summary>
        public bool TheMainHelixLowLevel_05
        {
            get { return _TheMainHelixLowLevel_05; }
            set
            {
                if (_TheMainHelixLowLevel_05 == value)
                    return;
                {
                    if (value == true)
                    {
                        if (!SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("TheMainHelixLowLevel_05"))
                        {
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Add("TheMainHelixLowLevel_05", Application.Current.FindResource("A436").ToString());
                            if (AddMachineAlarm != null)
                                AddMachineAlarm("1", "A436");
                        }
                    }
                    else
                    {
                        if (SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("TheMainHelixLowLevel_05"))
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Remove("TheMainHelixLowLevel_05");

                    }
                    SystemClass.RealTimeValue.MachineAlarm.ImportantMassage = "TheMainHelixLowLevel_05";
                    _TheMainHelixLowLevel_05 = value;
                } 
            }
        }


        /// <summary>
        /// _06 maps to A437. Index 06 also exists in the high-current group, where it maps to A425,
        /// so a code can be worked out from an index only together with its group.
        /// </summary>
        public bool TheMainHelixLowLevel_06
        {
            get { return _TheMainHelixLowLevel_06; }
            set
            {
                if (_TheMainHelixLowLevel_06 == value)
                    return;
                {
                    if (value == true)
                    {
                        if (!SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("TheMainHelixLowLevel_06"))
                        {
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Add("TheMainHelixLowLevel_06", Application.Current.FindResource("A437").ToString());
                            if (AddMachineAlarm != null)
                                AddMachineAlarm("1", "A437");
                        }
                    }
                    else
                    {
                        if (SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("TheMainHelixLowLevel_06"))
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Remove("TheMainHelixLowLevel_06");

                    }
                    SystemClass.RealTimeValue.MachineAlarm.ImportantMassage = "TheMainHelixLowLevel_06";
                    _TheMainHelixLowLevel_06 = value;
                } 
            }
        }


        /// <summary>
        /// _07 maps to A438.
        /// </summary>
        public bool TheMainHelixLowLevel_07
        {
            get { return _TheMainHelixLowLevel_07; }
            set
            {
                if (_TheMainHelixLowLevel_07 == value)
                    return;
                {
                    if (value == true)
                    {
                        if (!SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("TheMainHelixLowLevel_07"))
                        {
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Add("TheMainHelixLowLevel_07", Application.Current.FindResource("A438").ToString());
                            if (AddMachineAlarm != null)
                                AddMachineAlarm("1", "A438");
                        }
                    }
                    else
                    {
                        if (SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("TheMainHelixLowLevel_07"))
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Remove("TheMainHelixLowLevel_07");

                    }
                    SystemClass.RealTimeValue.MachineAlarm.ImportantMassage = "TheMainHelixLowLevel_07";
                    _TheMainHelixLowLevel_07 = value;
                } 
            }
        }


        /// <summary>
        /// _08 maps to A439.
        /// </summary>
        public bool TheMainHelixLowLevel_08
        {
            get { return _TheMainHelixLowLevel_08; }
            set
            {
                if (_TheMainHelixLowLevel_08 == value)
                    return;
                {
                    if (value == true)
                    {
                        if (!SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("TheMainHelixLowLevel_08"))
                        {
                            // A439 must be findable through Application.Current when this flag
                            // first rises. Otherwise FindResource throws out of the setter before
                            // the callback runs.
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Add("TheMainHelixLowLevel_08", Application.Current.FindResource("A439").ToString());
                            if (AddMachineAlarm != null)
                                AddMachineAlarm("1", "A439");
                        }
                    }
                    else
                    {
                        if (SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("TheMainHelixLowLevel_08"))
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Remove("TheMainHelixLowLevel_08");

                    }
                    SystemClass.RealTimeValue.MachineAlarm.ImportantMassage = "TheMainHelixLowLevel_08";
                    _TheMainHelixLowLevel_08 = value;
                } 
            }
        }


        /// <summary>
        /// _09 maps to A440.
        /// </summary>
        public bool TheMainHelixLowLevel_09
        {
            get { return _TheMainHelixLowLevel_09; }
            set
            {
                if (_TheMainHelixLowLevel_09 == value)
                    return;
                {
                    if (value == true)
                    {
                        if (!SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("TheMainHelixLowLevel_09"))
                        {
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Add("TheMainHelixLowLevel_09", Application.Current.FindResource("A440").ToString());
                            if (AddMachineAlarm != null)
                                AddMachineAlarm("1", "A440");
                        }
                    }
                    else
                    {
                        if (SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("TheMainHelixLowLevel_09"))
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Remove("TheMainHelixLowLevel_09");

                    }
                    SystemClass.RealTimeValue.MachineAlarm.ImportantMassage = "TheMainHelixLowLevel_09";
                    _TheMainHelixLowLevel_09 = value;
                } 
            }
        }


        /// <summary>
        /// _10 maps to A441.
        /// </summary>
        public bool TheMainHelixLowLevel_10
        {
            get { return _TheMainHelixLowLevel_10; }
            set
            {
                if (_TheMainHelixLowLevel_10 == value)
                    return;
                {
                    if (value == true)
                    {
                        if (!SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("TheMainHelixLowLevel_10"))
                        {
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Add("TheMainHelixLowLevel_10", Application.Current.FindResource("A441").ToString());
                            if (AddMachineAlarm != null)
                                AddMachineAlarm("1", "A441");
                        }
                    }
                    else
                    {
                        if (SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("TheMainHelixLowLevel_10"))
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Remove("TheMainHelixLowLevel_10");

                    }
                    SystemClass.RealTimeValue.MachineAlarm.ImportantMassage = "TheMainHelixLowLevel_10";
                    _TheMainHelixLowLevel_10 = value;
                } 
            }
        }


        /// <summary>
        /// _11 maps to A442.
        /// </summary>
        public bool TheMainHelixLowLevel_11
        {
            get { return _TheMainHelixLowLevel_11; }
            set
            {
                if (_TheMainHelixLowLevel_11 == value)
                    return;
                {
                    if (value == true)
                    {
                        if (!SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("TheMainHelixLowLevel_11"))
                        {
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Add("TheMainHelixLowLevel_11", Application.Current.FindResource("A442").ToString());
                            if (AddMachineAlarm != null)
                                AddMachineAlarm("1", "A442");
                        }
                    }
                    else
                    {
                        if (SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("TheMainHelixLowLevel_11"))
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Remove("TheMainHelixLowLevel_11");

                    }
                    SystemClass.RealTimeValue.MachineAlarm.ImportantMassage = "TheMainHelixLowLevel_11";
                    _TheMainHelixLowLevel_11 = value;
                } 
            }
        }


        /// <summary>
        /// _12 maps to A443, the last code of the low-current group.
        /// </summary>
        public bool TheMainHelixLowLevel_12
        {
            get { return _TheMainHelixLowLevel_12; }
            set
            {
                if (_TheMainHelixLowLevel_12 == value)
                    return;
                {
                    if (value == true)
                    {
                        if (!SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("TheMainHelixLowLevel_12"))
                        {
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Add("TheMainHelixLowLevel_12", Application.Current.FindResource("A443").ToString());
                            if (AddMachineAlarm != null)
                                AddMachineAlarm("1", "A443");
                        }
                    }
                    else
                    {
                        if (SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("TheMainHelixLowLevel_12"))
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Remove("TheMainHelixLowLevel_12");

                    }
                    SystemClass.RealTimeValue.MachineAlarm.ImportantMassage = "TheMainHelixLowLevel_12";
                    _TheMainHelixLowLevel_12 = value;
                } 
            }
        }
        #endregion

        //斜搅拌高电流
        #region 斜搅拌高电流

        public bool TheDeputyHelixHighLevel_01
        {
            // Deputy-helix high-current flags use a separate block. Indexes 01 to 04 map to A460
            // through A463, that is A459 plus the index, so codes A444 to A459 do not appear in
            // this file.
            get { return _TheDeputyHelixHighLevel_01; }
            set
            {
                if (_TheDeputyHelixHighLevel_01 == value)
                    return;
                {
                    if (value == true)
                    {
                        if (!SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("TheDeputyHelixHighLevel_01"))
                        {
                            // For _01 the code is A460. The text stored in the registry and the
                            // code passed to the callback come from the same resource key.
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Add("TheDeputyHelixHighLevel_01", Application.Current.FindResource("A460").ToString());
                            if (AddMachineAlarm != null)
                                AddMachineAlarm("1", "A460");
                        }
                    }
                    else
                    {
                        if (SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("TheDeputyHelixHighLevel_01"))
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Remove("TheDeputyHelixHighLevel_01");

                    }
                    SystemClass.RealTimeValue.MachineAlarm.ImportantMassage = "TheDeputyHelixHighLevel_01";
                    // Only after this assignment does the getter report the new state.
                    _TheDeputyHelixHighLevel_01 = value;
                } 
            }
        }


        public bool TheDeputyHelixHighLevel_02
        {
            // _02 maps to A461.
            get { return _TheDeputyHelixHighLevel_02; }
            set
            {
                if (_TheDeputyHelixHighLevel_02 == value)
                    return;
                {
                    if (value == true)
                    {
                        if (!SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("TheDeputyHelixHighLevel_02"))
                        {
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Add("TheDeputyHelixHighLevel_02", Application.Current.FindResource("A461").ToString());
                            if (AddMachineAlarm != null)
                                AddMachineAlarm("1", "A461");
                        }
                    }
                    else
                    {
                        if (SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("TheDeputyHelixHighLevel_02"))
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Remove("TheDeputyHelixHighLevel_02");

                    }
                    SystemClass.RealTimeValue.MachineAlarm.ImportantMassage = "TheDeputyHelixHighLevel_02";
                    _TheDeputyHelixHighLevel_02 = value;
                } 
            }
        }


        public bool TheDeputyHelixHighLevel_03
        {
            // _03 maps to A462.
            get { return _TheDeputyHelixHighLevel_03; }
            set
            {
                if (_TheDeputyHelixHighLevel_03 == value)
                    return;
                {
                    if (value == true)
                    {
                        if (!SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("TheDeputyHelixHighLevel_03"))
                        {
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Add("TheDeputyHelixHighLevel_03", Application.Current.FindResource("A462").ToString());
                            if (AddMachineAlarm != null)
                                AddMachineAlarm("1", "A462");
                        }
                    }
                    else
                    {
                        if (SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("TheDeputyHelixHighLevel_03"))
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Remove("TheDeputyHelixHighLevel_03");

                    }
                    SystemClass.RealTimeValue.MachineAlarm.ImportantMassage = "TheDeputyHelixHighLevel_03";
                    _TheDeputyHelixHighLevel_03 = value;
                } 
            }
        }


        public bool TheDeputyHelixHighLevel_04
        {
            // _04 maps to A463, the last flag in the file. Its setter follows the same edge
            // handling, callback and ImportantMassage order as all the others.
            get { return _TheDeputyHelixHighLevel_04; }
            set
            {
                if (_TheDeputyHelixHighLevel_04 == value)
                    return;
                {
                    if (value == true)
                    {
                        if (!SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("TheDeputyHelixHighLevel_04"))
                        {
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Add("TheDeputyHelixHighLevel_04", Application.Current.FindResource("A463").ToString());
                            if (AddMachineAlarm != null)
                                AddMachineAlarm("1", "A463");
                        }
                    }
                    else
                    {
                        if (SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("TheDeputyHelixHighLevel_04"))
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Remove("TheDeputyHelixHighLevel_04");

                    }
                    SystemClass.RealTimeValue.MachineAlarm.ImportantMassage = "TheDeputyHelixHighLevel_04";
                    // As in every setter here, the field is written last, so during the
                    // ImportantMassage assignment the getter still returns the previous state.
                    _TheDeputyHelixHighLevel_04 = value;
                } 
            }
        }

        #endregion
    }
}
