/*
 * Turns bin low-level flags into entries in the shared important-alarm table at
 * SystemClass.RealTimeValue.MachineAlarm. Each boolean property acts only on an edge: its setter
 * does nothing unless the new value differs from its backing field. On a rising edge it adds a
 * localized message to ImportantAlarm under the property's own name and raises AddMachineAlarm; on
 * a falling edge it removes that key. On either edge it then writes its own name into
 * ImportantMassage and only after that stores the new value. Adding a bin means repeating this
 * pattern with a new name and resource key, used consistently throughout the setter.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;

namespace AutoWeighingSystem.Business.PropertyUI
{
    public partial class AlarmNotify : INotifyPropertyChanged
    {
        #region 料仓缺料报警
        /// <summary>
        /// Low-level flag for bin NO_11 of the first group. Its table key is the literal string
        /// "OneAreaLowDataLevel_NO_11" and its text comes from resource A117. The string appears
        /// five times in the setter, and every copy must match the property name.
        /// </summary>
        public bool OneAreaLowDataLevel_NO_11
        {
            // The getter returns only the backing field and never consults ImportantAlarm, so it
            // reports the value this setter last stored, whatever the table holds now.
            get { return _OneAreaLowDataLevel_NO_11; }
            set
            {
                // Writing the same value again is ignored. Writing true ten times in a row adds
                // the entry and raises AddMachineAlarm once, and the table is not touched again
                // until a false arrives.
                if (_OneAreaLowDataLevel_NO_11 != value)
                {
                    // The guard above has already ruled out true-to-true, so reaching this branch
                    // always means a false-to-true change.
                    if (value == true)
                    {
                        // Dictionary.Add throws ArgumentException on a duplicate key, and this
                        // check prevents that. If the key is already present, no text is added and
                        // AddMachineAlarm is not raised for this edge.
                        if (!SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("OneAreaLowDataLevel_NO_11"))
                        {
                            // WPF's FindResource throws when A117 cannot be found. The backing
                            // field is assigned only at the end, so in that case the flag keeps
                            // its old value and the next true write retries the whole add.
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Add("OneAreaLowDataLevel_NO_11", Application.Current.FindResource("A117").ToString());
                            // With no handler attached, the notification is skipped but the table
                            // entry added on the line above remains.
                            if (AddMachineAlarm != null)
                            {
                                // Every setter in this file passes the literal "0" as the first
                                // argument. The second argument is the same resource key whose
                                // text was just stored in the table.
                                AddMachineAlarm("0", "A117");
                            }
                        }
                    }
                    else
                    {
                        // Falling edge. There is no event counterpart to AddMachineAlarm, so
                        // clearing an alarm only removes its table entry.
                        if (SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("OneAreaLowDataLevel_NO_11"))
                        {
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Remove("OneAreaLowDataLevel_NO_11");
                        }
                    }
                    // This runs on both edges, and also when the add was skipped because the key
                    // already existed. It comes after the add or remove, so the table already
                    // holds the new state when the setter rebuilds the summary from it.
                    SystemClass.RealTimeValue.MachineAlarm.ImportantMassage = "OneAreaLowDataLevel_NO_11";
                    // Storing the value last means a throw in any earlier step leaves the flag
                    // unchanged, so the same edge is seen again on the next write.
                    _OneAreaLowDataLevel_NO_11 = value;
                }
            }
        }

        /// <summary>
        /// Same pattern as NO_11, using key "OneAreaLowDataLevel_NO_12" and resource A118.
        /// </summary>
        public bool OneAreaLowDataLevel_NO_12
        {
            get { return _OneAreaLowDataLevel_NO_12; }
            set
            {
                // Writing false while the flag is already false falls through without touching the
                // table, so clearing an alarm that was never raised does nothing.
                if (_OneAreaLowDataLevel_NO_12 != value)
                {
                    if (value == true)
                    {
                        if (!SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("OneAreaLowDataLevel_NO_12"))
                        {
                            // The text is looked up once, when the alarm rises, and stored as a
                            // string. Changing the resource dictionary later does not alter an
                            // entry that is already in the table.
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Add("OneAreaLowDataLevel_NO_12", Application.Current.FindResource("A118").ToString());
                            if (AddMachineAlarm != null)
                            {
                                // The resource key passed here must match the one used for the
                                // table text two lines up, or the event and the table describe
                                // different alarms.
                                AddMachineAlarm("0", "A118");
                            }
                        }
                    }
                    else
                    {
                        if (SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("OneAreaLowDataLevel_NO_12"))
                        {
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Remove("OneAreaLowDataLevel_NO_12");
                        }
                    }
                    // ImportantMassage holds only the last name written. If NO_11 rises and then
                    // NO_12 clears, it ends up as NO_12's key even though NO_11's entry is still
                    // in ImportantAlarm.
                    SystemClass.RealTimeValue.MachineAlarm.ImportantMassage = "OneAreaLowDataLevel_NO_12";
                    // As in every setter here, the flag is stored only after the table and
                    // ImportantMassage have been updated.
                    _OneAreaLowDataLevel_NO_12 = value;
                }
            }
        }
        #endregion

        #region 液体料仓缺料报警
        /// <summary>
        /// 液体料仓缺料--料仓1
        /// </summary>
        public bool OneAreaLiquidLowDataLevel_NO_1
        {
            // Liquid bin 1 uses resource A174. Across this region liquid bin n uses A(173+n), so
            // bin 8 uses A181.
            get { return _OneAreaLiquidLowDataLevel_NO_1; }
            set
            {
                // Same edge guard as the first group: only a change of value reaches the table.
                if (_OneAreaLiquidLowDataLevel_NO_1 != value)
                {
                    if (value == true)
                    {
                        if (!SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("OneAreaLiquidLowDataLevel_NO_1"))
                        {
                            // The key "OneAreaLiquidLowDataLevel_NO_1" differs from every key in
                            // the other two groups, so a liquid alarm and a solid-bin alarm with
                            // the same number can be active together.
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Add("OneAreaLiquidLowDataLevel_NO_1", Application.Current.FindResource("A174").ToString());
                            if (AddMachineAlarm != null)
                            {
                                // Raised only when the entry was actually added, never when the
                                // key was already in the table.
                                AddMachineAlarm("0", "A174");
                            }
                        }
                    }
                    else
                    {
                        // Removing by key affects only this bin. Other liquid entries stay in
                        // ImportantAlarm.
                        if (SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("OneAreaLiquidLowDataLevel_NO_1"))
                        {
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Remove("OneAreaLiquidLowDataLevel_NO_1");
                        }
                    }
                    // This assignment runs for both rising and falling edges, so it also records
                    // the bin that most recently cleared.
                    SystemClass.RealTimeValue.MachineAlarm.ImportantMassage = "OneAreaLiquidLowDataLevel_NO_1";
                    _OneAreaLiquidLowDataLevel_NO_1 = value;
                }
            }
        }
        /// <summary>
        /// 液体料仓缺料--料仓2
        /// </summary>
        public bool OneAreaLiquidLowDataLevel_NO_2
        {
            // Liquid bin 2. The text comes from A175 and is keyed by the property name.
            get { return _OneAreaLiquidLowDataLevel_NO_2; }
            set
            {
                // An unchanged value exits here before any table access or event.
                if (_OneAreaLiquidLowDataLevel_NO_2 != value)
                {
                    if (value == true)
                    {
                        if (!SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("OneAreaLiquidLowDataLevel_NO_2"))
                        {
                            // If FindResource throws here, the backing field stays false and the
                            // next true write tries again.
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Add("OneAreaLiquidLowDataLevel_NO_2", Application.Current.FindResource("A175").ToString());
                            if (AddMachineAlarm != null)
                            {
                                // The event is fired after the Add succeeds, so a handler that
                                // reads ImportantAlarm already sees this entry.
                                AddMachineAlarm("0", "A175");
                            }
                        }
                    }
                    else
                    {
                        // The key check before Remove mirrors the one before Add, so each edge
                        // touches the table at most once.
                        if (SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("OneAreaLiquidLowDataLevel_NO_2"))
                        {
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Remove("OneAreaLiquidLowDataLevel_NO_2");
                        }
                    }
                    // This runs after the Add or Remove on the matching edge, so ImportantMassage
                    // names a bin whose table state is already current.
                    SystemClass.RealTimeValue.MachineAlarm.ImportantMassage = "OneAreaLiquidLowDataLevel_NO_2";
                    _OneAreaLiquidLowDataLevel_NO_2 = value;
                }
            }
        }
        /// <summary>
        /// 液体料仓缺料--料仓3
        /// </summary>
        public bool OneAreaLiquidLowDataLevel_NO_3
        {
            // Liquid bin 3 uses resource A176.
            get { return _OneAreaLiquidLowDataLevel_NO_3; }
            set
            {
                // Repeated identical writes produce neither a second Add nor a second event.
                if (_OneAreaLiquidLowDataLevel_NO_3 != value)
                {
                    if (value == true)
                    {
                        if (!SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("OneAreaLiquidLowDataLevel_NO_3"))
                        {
                            // Dictionary.Add would throw on a duplicate key; the ContainsKey check
                            // above makes this line reachable only when the key is absent.
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Add("OneAreaLiquidLowDataLevel_NO_3", Application.Current.FindResource("A176").ToString());
                            if (AddMachineAlarm != null)
                            {
                                AddMachineAlarm("0", "A176");
                            }
                        }
                    }
                    else
                    {
                        // When the key is absent, for example after a rising edge whose Add was
                        // skipped, this branch removes nothing.
                        if (SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("OneAreaLiquidLowDataLevel_NO_3"))
                        {
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Remove("OneAreaLiquidLowDataLevel_NO_3");
                        }
                    }
                    // Suppose bin 3 rises and bin 5 rises after it. ImportantMassage ends as bin
                    // 5's name while both entries stay in the table.
                    SystemClass.RealTimeValue.MachineAlarm.ImportantMassage = "OneAreaLiquidLowDataLevel_NO_3";
                    _OneAreaLiquidLowDataLevel_NO_3 = value;
                }
            }
        }
        /// <summary>
        /// 液体料仓缺料--料仓4
        /// </summary>
        public bool OneAreaLiquidLowDataLevel_NO_4
        {
            // Liquid bin 4 uses resource A177.
            get { return _OneAreaLiquidLowDataLevel_NO_4; }
            set
            {
                // Only a real change of the boolean gets past this check.
                if (_OneAreaLiquidLowDataLevel_NO_4 != value)
                {
                    if (value == true)
                    {
                        if (!SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("OneAreaLiquidLowDataLevel_NO_4"))
                        {
                            // The stored string is the resource value as it resolved when this
                            // edge occurred.
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Add("OneAreaLiquidLowDataLevel_NO_4", Application.Current.FindResource("A177").ToString());
                            if (AddMachineAlarm != null)
                            {
                                // The "0" and "A177" sent here are the same pair of values the
                                // other setters use for their own bins, differing only in the
                                // resource key.
                                AddMachineAlarm("0", "A177");
                            }
                        }
                    }
                    else
                    {
                        // Falling edge for bin 4: the entry is removed and no event is raised.
                        if (SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("OneAreaLiquidLowDataLevel_NO_4"))
                        {
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Remove("OneAreaLiquidLowDataLevel_NO_4");
                        }
                    }
                    // ImportantMassage is updated after the table on every edge.
                    SystemClass.RealTimeValue.MachineAlarm.ImportantMassage = "OneAreaLiquidLowDataLevel_NO_4";
                    _OneAreaLiquidLowDataLevel_NO_4 = value;
                }
            }
        }
        /// <summary>
        /// 液体料仓缺料--料仓5
        /// </summary>
        public bool OneAreaLiquidLowDataLevel_NO_5
        {
            // Liquid bin 5 uses resource A178.
            get { return _OneAreaLiquidLowDataLevel_NO_5; }
            set
            {
                // The guard compares against the stored field, not against ImportantAlarm.
                if (_OneAreaLiquidLowDataLevel_NO_5 != value)
                {
                    if (value == true)
                    {
                        if (!SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("OneAreaLiquidLowDataLevel_NO_5"))
                        {
                            // The key "OneAreaLiquidLowDataLevel_NO_5" must match the Remove and
                            // ImportantMassage lines below.
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Add("OneAreaLiquidLowDataLevel_NO_5", Application.Current.FindResource("A178").ToString());
                            if (AddMachineAlarm != null)
                            {
                                // Skipped when no handler is attached, while the table entry still
                                // stands.
                                AddMachineAlarm("0", "A178");
                            }
                        }
                    }
                    else
                    {
                        // Clearing is conditional on the key being present.
                        if (SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("OneAreaLiquidLowDataLevel_NO_5"))
                        {
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Remove("OneAreaLiquidLowDataLevel_NO_5");
                        }
                    }
                    // Written on both edges, after the table change.
                    SystemClass.RealTimeValue.MachineAlarm.ImportantMassage = "OneAreaLiquidLowDataLevel_NO_5";
                    _OneAreaLiquidLowDataLevel_NO_5 = value;
                }
            }
        }
        /// <summary>
        /// 液体料仓缺料--料仓6
        /// </summary>
        public bool OneAreaLiquidLowDataLevel_NO_6
        {
            // Liquid bin 6 uses resource A179.
            get { return _OneAreaLiquidLowDataLevel_NO_6; }
            set
            {
                // Identical writes are filtered out here.
                if (_OneAreaLiquidLowDataLevel_NO_6 != value)
                {
                    if (value == true)
                    {
                        if (!SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("OneAreaLiquidLowDataLevel_NO_6"))
                        {
                            // A missing resource throws before the field is stored, so the rising
                            // edge is retried on the next write.
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Add("OneAreaLiquidLowDataLevel_NO_6", Application.Current.FindResource("A179").ToString());
                            if (AddMachineAlarm != null)
                            {
                                // Raised once per added entry.
                                AddMachineAlarm("0", "A179");
                            }
                        }
                    }
                    else
                    {
                        // The falling edge removes only this bin's key.
                        if (SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("OneAreaLiquidLowDataLevel_NO_6"))
                        {
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Remove("OneAreaLiquidLowDataLevel_NO_6");
                        }
                    }
                    // Last-write-wins: ImportantMassage keeps only the most recent name, not a
                    // list of active bins.
                    SystemClass.RealTimeValue.MachineAlarm.ImportantMassage = "OneAreaLiquidLowDataLevel_NO_6";
                    _OneAreaLiquidLowDataLevel_NO_6 = value;
                }
            }
        }
        /// <summary>
        /// 液体料仓缺料--料仓7
        /// </summary>
        public bool OneAreaLiquidLowDataLevel_NO_7
        {
            // Liquid bin 7 uses resource A180.
            get { return _OneAreaLiquidLowDataLevel_NO_7; }
            set
            {
                // Edge detection works on the stored field.
                if (_OneAreaLiquidLowDataLevel_NO_7 != value)
                {
                    if (value == true)
                    {
                        if (!SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("OneAreaLiquidLowDataLevel_NO_7"))
                        {
                            // Resource A180 supplies the stored text.
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Add("OneAreaLiquidLowDataLevel_NO_7", Application.Current.FindResource("A180").ToString());
                            if (AddMachineAlarm != null)
                            {
                                // Same arguments pattern as the other setters: "0" plus this bin's
                                // resource key.
                                AddMachineAlarm("0", "A180");
                            }
                        }
                    }
                    else
                    {
                        // Clearing raises no event.
                        if (SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("OneAreaLiquidLowDataLevel_NO_7"))
                        {
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Remove("OneAreaLiquidLowDataLevel_NO_7");
                        }
                    }
                    // Set after the Add or Remove so the table already reflects this edge.
                    SystemClass.RealTimeValue.MachineAlarm.ImportantMassage = "OneAreaLiquidLowDataLevel_NO_7";
                    _OneAreaLiquidLowDataLevel_NO_7 = value;
                }
            }
        }
        /// <summary>
        /// 液体料仓缺料--料仓8
        /// </summary>
        public bool OneAreaLiquidLowDataLevel_NO_8
        {
            // Liquid bin 8 uses A181, the last key of the A174 to A181 run in this region.
            get { return _OneAreaLiquidLowDataLevel_NO_8; }
            set
            {
                // No work is done unless the value actually changes.
                if (_OneAreaLiquidLowDataLevel_NO_8 != value)
                {
                    if (value == true)
                    {
                        if (!SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("OneAreaLiquidLowDataLevel_NO_8"))
                        {
                            // The key is unique to liquid bin 8.
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Add("OneAreaLiquidLowDataLevel_NO_8", Application.Current.FindResource("A181").ToString());
                            if (AddMachineAlarm != null)
                            {
                                // The notification follows the successful Add.
                                AddMachineAlarm("0", "A181");
                            }
                        }
                    }
                    else
                    {
                        // Removal is guarded, so clearing a missing key does nothing.
                        if (SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("OneAreaLiquidLowDataLevel_NO_8"))
                        {
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Remove("OneAreaLiquidLowDataLevel_NO_8");
                        }
                    }
                    // Written on every edge, including the falling one.
                    SystemClass.RealTimeValue.MachineAlarm.ImportantMassage = "OneAreaLiquidLowDataLevel_NO_8";
                    _OneAreaLiquidLowDataLevel_NO_8 = value;
                }
            }
        }
        #endregion

        #region 料仓缺料
        /// <summary>
        /// 缺料--B料仓1
        /// </summary>
        public bool TwoAreaLowDataLevel_NO_1
        {
            // Second-group bin 1 uses resource A141. Across this region bin n uses A(140+n), so
            // bin 11 uses A151.
            get { return _TwoAreaLowDataLevel_NO_1; }
            set
            {
                // The same edge-only rule as the other regions applies.
                if (_TwoAreaLowDataLevel_NO_1 != value)
                {
                    if (value == true)
                    {
                        if (!SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("TwoAreaLowDataLevel_NO_1"))
                        {
                            // The prefix "TwoArea" keeps these keys apart from the "OneArea" keys
                            // even where the bin numbers coincide.
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Add("TwoAreaLowDataLevel_NO_1", Application.Current.FindResource("A141").ToString());
                            if (AddMachineAlarm != null)
                            {
                                // Raised only when this call added the entry.
                                AddMachineAlarm("0", "A141");
                            }
                        }
                    }
                    else
                    {
                        // The falling edge removes the key if present and raises nothing.
                        if (SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("TwoAreaLowDataLevel_NO_1"))
                        {
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Remove("TwoAreaLowDataLevel_NO_1");
                        }
                    }
                    // ImportantMassage names this property after the table has been updated.
                    SystemClass.RealTimeValue.MachineAlarm.ImportantMassage = "TwoAreaLowDataLevel_NO_1";
                    _TwoAreaLowDataLevel_NO_1 = value;
                }
            }
        }
        /// <summary>
        /// 缺料--B料仓2
        /// </summary>
        public bool TwoAreaLowDataLevel_NO_2
        {
            // Bin 2 of this group uses resource A142.
            get { return _TwoAreaLowDataLevel_NO_2; }
            set
            {
                // Unchanged writes return immediately.
                if (_TwoAreaLowDataLevel_NO_2 != value)
                {
                    if (value == true)
                    {
                        if (!SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("TwoAreaLowDataLevel_NO_2"))
                        {
                            // Add is reachable only when the key is absent.
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Add("TwoAreaLowDataLevel_NO_2", Application.Current.FindResource("A142").ToString());
                            if (AddMachineAlarm != null)
                            {
                                AddMachineAlarm("0", "A142");
                            }
                        }
                    }
                    else
                    {
                        // Guarded removal for bin 2.
                        if (SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("TwoAreaLowDataLevel_NO_2"))
                        {
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Remove("TwoAreaLowDataLevel_NO_2");
                        }
                    }
                    // Runs on both edges.
                    SystemClass.RealTimeValue.MachineAlarm.ImportantMassage = "TwoAreaLowDataLevel_NO_2";
                    _TwoAreaLowDataLevel_NO_2 = value;
                }
            }
        }
        /// <summary>
        /// 缺料--B料仓3
        /// </summary>
        public bool TwoAreaLowDataLevel_NO_3
        {
            // Bin 3 uses resource A143.
            get { return _TwoAreaLowDataLevel_NO_3; }
            set
            {
                // Only a change of value passes.
                if (_TwoAreaLowDataLevel_NO_3 != value)
                {
                    if (value == true)
                    {
                        if (!SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("TwoAreaLowDataLevel_NO_3"))
                        {
                            // A FindResource failure leaves the field unchanged, so the edge is
                            // retried.
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Add("TwoAreaLowDataLevel_NO_3", Application.Current.FindResource("A143").ToString());
                            if (AddMachineAlarm != null)
                            {
                                AddMachineAlarm("0", "A143");
                            }
                        }
                    }
                    else
                    {
                        // Clearing bin 3 leaves other entries in place.
                        if (SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("TwoAreaLowDataLevel_NO_3"))
                        {
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Remove("TwoAreaLowDataLevel_NO_3");
                        }
                    }
                    // Last-write-wins on ImportantMassage.
                    SystemClass.RealTimeValue.MachineAlarm.ImportantMassage = "TwoAreaLowDataLevel_NO_3";
                    _TwoAreaLowDataLevel_NO_3 = value;
                }
            }
        }
        /// <summary>
        /// 缺料--B料仓4
        /// </summary>
        public bool TwoAreaLowDataLevel_NO_4
        {
            // Bin 4 uses resource A144.
            get { return _TwoAreaLowDataLevel_NO_4; }
            set
            {
                if (_TwoAreaLowDataLevel_NO_4 != value)
                {
                    if (value == true)
                    {
                        if (!SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("TwoAreaLowDataLevel_NO_4"))
                        {
                            // Text is captured as a string when the alarm rises.
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Add("TwoAreaLowDataLevel_NO_4", Application.Current.FindResource("A144").ToString());
                            if (AddMachineAlarm != null)
                            {
                                AddMachineAlarm("0", "A144");
                            }
                        }
                    }
                    else
                    {
                        // Guarded removal on the falling edge.
                        if (SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("TwoAreaLowDataLevel_NO_4"))
                        {
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Remove("TwoAreaLowDataLevel_NO_4");
                        }
                    }
                    // Set after the Add or Remove.
                    SystemClass.RealTimeValue.MachineAlarm.ImportantMassage = "TwoAreaLowDataLevel_NO_4";
                    _TwoAreaLowDataLevel_NO_4 = value;
                }
            }
        }
        /// <summary>
        /// 缺料--B料仓5
        /// </summary>
        public bool TwoAreaLowDataLevel_NO_5
        {
            // Bin 5 uses resource A145.
            get { return _TwoAreaLowDataLevel_NO_5; }
            set
            {
                if (_TwoAreaLowDataLevel_NO_5 != value)
                {
                    if (value == true)
                    {
                        if (!SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("TwoAreaLowDataLevel_NO_5"))
                        {
                            // The key must equal the property name used in the other four places.
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Add("TwoAreaLowDataLevel_NO_5", Application.Current.FindResource("A145").ToString());
                            if (AddMachineAlarm != null)
                            {
                                AddMachineAlarm("0", "A145");
                            }
                        }
                    }
                    else
                    {
                        // No event is raised on clear.
                        if (SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("TwoAreaLowDataLevel_NO_5"))
                        {
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Remove("TwoAreaLowDataLevel_NO_5");
                        }
                    }
                    // Written on every edge.
                    SystemClass.RealTimeValue.MachineAlarm.ImportantMassage = "TwoAreaLowDataLevel_NO_5";
                    _TwoAreaLowDataLevel_NO_5 = value;
                }
            }
        }
        /// <summary>
        /// 缺料--B料仓6
        /// </summary>
        public bool TwoAreaLowDataLevel_NO_6
        {
            // Bin 6 uses resource A146.
            get { return _TwoAreaLowDataLevel_NO_6; }
            set
            {
                if (_TwoAreaLowDataLevel_NO_6 != value)
                {
                    if (value == true)
                    {
                        if (!SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("TwoAreaLowDataLevel_NO_6"))
                        {
                            // Add only runs when the key is absent, so it cannot throw a
                            // duplicate-key exception.
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Add("TwoAreaLowDataLevel_NO_6", Application.Current.FindResource("A146").ToString());
                            if (AddMachineAlarm != null)
                            {
                                AddMachineAlarm("0", "A146");
                            }
                        }
                    }
                    else
                    {
                        // Removal is guarded.
                        if (SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("TwoAreaLowDataLevel_NO_6"))
                        {
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Remove("TwoAreaLowDataLevel_NO_6");
                        }
                    }
                    // Runs after the table change.
                    SystemClass.RealTimeValue.MachineAlarm.ImportantMassage = "TwoAreaLowDataLevel_NO_6";
                    _TwoAreaLowDataLevel_NO_6 = value;
                }
            }
        }
        /// <summary>
        /// 缺料--B料仓7
        /// </summary>
        public bool TwoAreaLowDataLevel_NO_7
        {
            // Bin 7 uses resource A147.
            get { return _TwoAreaLowDataLevel_NO_7; }
            set
            {
                if (_TwoAreaLowDataLevel_NO_7 != value)
                {
                    if (value == true)
                    {
                        if (!SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("TwoAreaLowDataLevel_NO_7"))
                        {
                            // Resource A147 provides the stored text.
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Add("TwoAreaLowDataLevel_NO_7", Application.Current.FindResource("A147").ToString());
                            if (AddMachineAlarm != null)
                            {
                                AddMachineAlarm("0", "A147");
                            }
                        }
                    }
                    else
                    {
                        // Clearing bin 7 removes only its key.
                        if (SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("TwoAreaLowDataLevel_NO_7"))
                        {
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Remove("TwoAreaLowDataLevel_NO_7");
                        }
                    }
                    // ImportantMassage keeps only the latest name.
                    SystemClass.RealTimeValue.MachineAlarm.ImportantMassage = "TwoAreaLowDataLevel_NO_7";
                    _TwoAreaLowDataLevel_NO_7 = value;
                }
            }
        }
        /// <summary>
        /// 缺料--B料仓8
        /// </summary>
        public bool TwoAreaLowDataLevel_NO_8
        {
            // Bin 8 uses resource A148.
            get { return _TwoAreaLowDataLevel_NO_8; }
            set
            {
                if (_TwoAreaLowDataLevel_NO_8 != value)
                {
                    if (value == true)
                    {
                        if (!SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("TwoAreaLowDataLevel_NO_8"))
                        {
                            // The rising edge stores the text from A148.
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Add("TwoAreaLowDataLevel_NO_8", Application.Current.FindResource("A148").ToString());
                            if (AddMachineAlarm != null)
                            {
                                AddMachineAlarm("0", "A148");
                            }
                        }
                    }
                    else
                    {
                        // The falling edge removes the key if present.
                        if (SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("TwoAreaLowDataLevel_NO_8"))
                        {
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Remove("TwoAreaLowDataLevel_NO_8");
                        }
                    }
                    // Written on both edges.
                    SystemClass.RealTimeValue.MachineAlarm.ImportantMassage = "TwoAreaLowDataLevel_NO_8";
                    _TwoAreaLowDataLevel_NO_8 = value;
                }
            }
        }
        /// <summary>
        /// 缺料--B料仓9
        /// </summary>
        public bool TwoAreaLowDataLevel_NO_9
        {
            // Bin 9 uses resource A149.
            get { return _TwoAreaLowDataLevel_NO_9; }
            set
            {
                if (_TwoAreaLowDataLevel_NO_9 != value)
                {
                    if (value == true)
                    {
                        if (!SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("TwoAreaLowDataLevel_NO_9"))
                        {
                            // The key is unique to this bin.
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Add("TwoAreaLowDataLevel_NO_9", Application.Current.FindResource("A149").ToString());
                            if (AddMachineAlarm != null)
                            {
                                AddMachineAlarm("0", "A149");
                            }
                        }
                    }
                    else
                    {
                        // Guarded removal.
                        if (SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("TwoAreaLowDataLevel_NO_9"))
                        {
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Remove("TwoAreaLowDataLevel_NO_9");
                        }
                    }
                    // Set after the table update.
                    SystemClass.RealTimeValue.MachineAlarm.ImportantMassage = "TwoAreaLowDataLevel_NO_9";
                    _TwoAreaLowDataLevel_NO_9 = value;
                }
            }
        }
        /// <summary>
        /// 缺料--B料仓10
        /// </summary>
        public bool TwoAreaLowDataLevel_NO_10
        {
            // Bin 10 uses resource A150.
            get { return _TwoAreaLowDataLevel_NO_10; }
            set
            {
                if (_TwoAreaLowDataLevel_NO_10 != value)
                {
                    if (value == true)
                    {
                        if (!SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("TwoAreaLowDataLevel_NO_10"))
                        {
                            // The text is looked up when the alarm rises.
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Add("TwoAreaLowDataLevel_NO_10", Application.Current.FindResource("A150").ToString());
                            if (AddMachineAlarm != null)
                            {
                                AddMachineAlarm("0", "A150");
                            }
                        }
                    }
                    else
                    {
                        // No event is raised on clear.
                        if (SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("TwoAreaLowDataLevel_NO_10"))
                        {
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Remove("TwoAreaLowDataLevel_NO_10");
                        }
                    }
                    // Written on every edge.
                    SystemClass.RealTimeValue.MachineAlarm.ImportantMassage = "TwoAreaLowDataLevel_NO_10";
                    _TwoAreaLowDataLevel_NO_10 = value;
                }
            }
        }
        /// <summary>
        /// 缺料--B料仓11
        /// </summary>
        public bool TwoAreaLowDataLevel_NO_11
        {
            // Bin 11 of this group uses A151. Its key "TwoAreaLowDataLevel_NO_11" is distinct from
            // "OneAreaLowDataLevel_NO_11", so both entries can be in ImportantAlarm at once.
            get { return _TwoAreaLowDataLevel_NO_11; }
            set
            {
                // Edge-only, like every setter in this file.
                if (_TwoAreaLowDataLevel_NO_11 != value)
                {
                    if (value == true)
                    {
                        if (!SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("TwoAreaLowDataLevel_NO_11"))
                        {
                            // Add is reached only for an absent key.
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Add("TwoAreaLowDataLevel_NO_11", Application.Current.FindResource("A151").ToString());
                            if (AddMachineAlarm != null)
                            {
                                // The event carries A151, matching the stored text.
                                AddMachineAlarm("0", "A151");
                            }
                        }
                    }
                    else
                    {
                        // Guarded removal on the falling edge.
                        if (SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("TwoAreaLowDataLevel_NO_11"))
                        {
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Remove("TwoAreaLowDataLevel_NO_11");
                        }
                    }
                    // After this, ImportantMassage names bin 11 of this group.
                    SystemClass.RealTimeValue.MachineAlarm.ImportantMassage = "TwoAreaLowDataLevel_NO_11";
                    // Storing the value last keeps a failed edge retryable.
                    _TwoAreaLowDataLevel_NO_11 = value;
                }
            }
        }
        #endregion
    }
}
