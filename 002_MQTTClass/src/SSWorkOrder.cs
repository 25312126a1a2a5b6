/*
 * Models four numbered slots (SSWorkOrder_01 to _04) of work-order data. Each SSWorkOrder raises
 * INotifyPropertyChanged.PropertyChanged on every property set, so listeners such as data-binding
 * views see each assignment. The container constructor creates the slots with Sort 1 to 4. Its
 * Dispose resets each slot's fields instead of releasing resources, so the slots stay usable and
 * listeners see every reset.
 */
using System;
using System.ComponentModel;

namespace MQTTClass
{
    /// <summary>
    /// 4个料位
    /// </summary>
    public class SSWorkOrders : IDisposable
    {
        /// <summary>
        /// 料位1
        /// </summary>
        public SSWorkOrder SSWorkOrder_01 { get; set; }
        /// <summary>
        /// 料位2
        /// </summary>
        public SSWorkOrder SSWorkOrder_02 { get; set; }
        /// <summary>
        /// 料位3
        /// </summary>
        public SSWorkOrder SSWorkOrder_03 { get; set; }
        /// <summary>
        /// 料位4
        /// </summary>
        public SSWorkOrder SSWorkOrder_04 { get; set; }

        public SSWorkOrders()
        {
            SSWorkOrder_01 = new SSWorkOrder(1);
            SSWorkOrder_02 = new SSWorkOrder(2);
            SSWorkOrder_03 = new SSWorkOrder(3);
            SSWorkOrder_04 = new SSWorkOrder(4);
        }

        /// <summary>
        /// Resets slots 1 to 4 in order. Each reset raises PropertyChanged for the cleared
        /// properties and keeps Sort, so slot numbering survives.
        /// </summary>
        public void Dispose()
        {
            SSWorkOrder_01.Dispose();
            SSWorkOrder_02.Dispose();
            SSWorkOrder_03.Dispose();
            SSWorkOrder_04.Dispose();
        }
    }
    /// <summary>
    /// 料位
    /// </summary>
    public class SSWorkOrder : System.ComponentModel.INotifyPropertyChanged, IDisposable
    {
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged with the given name when at least one handler is attached. With
        /// no subscribers, a property set just stores the value.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        /// <summary>
        /// Strings start empty and numbers at 0, the same values Dispose restores, except that Sort
        /// is never reset.
        /// </summary>
        private string _WorkOrderNo = "";
        private string _LineNo = "";
        private string _DLineNo = "";
        private int _Batch = 0;
        private int _Sort = 0;
        private int _State = 0;

        /// <summary>
        /// Setting Sort through the property raises PropertyChanged, but no handler can be attached
        /// yet during construction, so nothing is notified.
        /// </summary>
        public SSWorkOrder(int Sort)
        {
            this.Sort = Sort;
        }
        public string WorkOrderNo
        {
            get
            {
                return _WorkOrderNo;
            }

            // There is no equality check here or in any setter of this class: assigning the
            // current value still raises PropertyChanged.
            set
            {
                _WorkOrderNo = value;
                OnPropertyChanged("WorkOrderNo");
            }
        }
        public string LineNo
        {
            get
            {
                return _LineNo;
            }

            set
            {
                _LineNo = value;
                OnPropertyChanged("LineNo");
            }
        }
        public string DLineNo
        {
            get
            {
                return _DLineNo;
            }

            set
            {
                _DLineNo = value;
                OnPropertyChanged("DLineNo");
            }
        }
        public int Batch
        {
            get
            {
                return _Batch;
            }

            set
            {
                _Batch = value;
                OnPropertyChanged("Batch");
            }
        }
        public int Sort
        {
            get
            {
                return _Sort;
            }

            set
            {
                _Sort = value;
                OnPropertyChanged("Sort");
            }
        }
        public int State
        {
            get
            {
                return _State;
            }

            set
            {
                _State = value;
                OnPropertyChanged("State");
            }
        }

        /// <summary>
        /// Restores the initial values and raises PropertyChanged once per cleared property. Sort
        /// and existing event subscriptions are left in place.
        /// </summary>
        public void Dispose()
        {
            WorkOrderNo = "";
            Batch = 0;
            LineNo = "";
            DLineNo = "";
            State = 0;
        }
    }
}
