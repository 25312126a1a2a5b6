/*
 * Tracks four handshake signal flags (Start, Request, Receive, Complete) and raises parameterless
 * events when a change produces particular flag combinations. Each flag setter ignores an
 * unchanged value. On a real change it stores the new value and then AddrChange checks the whole
 * combination. Receive and Complete also pass their previous value to AddrPreChange, so
 * HandshakeReceive reacts only to one of those two dropping from true. Events run synchronously
 * inside the setter, so handlers see the updated flags. LineNo through Execute are plain data and
 * have no effect on the events.
 */
namespace MQTTClass
{
    public class Handshake
    {
        /// <summary>
        /// All four events share this parameterless delegate, so handlers get no sender or flag
        /// values and must read the properties themselves.
        /// </summary>
        public delegate void HandshakeActionEventArgs();
        public event HandshakeActionEventArgs HandshakeComplete;
        public event HandshakeActionEventArgs HandshakeStart;
        public event HandshakeActionEventArgs HandshakeRequest;
        public event HandshakeActionEventArgs HandshakeReceive;

        /// <summary>
        /// 执行线号
        /// </summary>
        public int LineNo { get; set; }
        /// <summary>
        /// 配方编码
        /// </summary>
        public string FormulaCode { get; set; }
        /// <summary>
        /// 卸料线号
        /// </summary>
        public int DischargeLineNo { get; set; }
        /// <summary>
        /// 工单号
        /// </summary>
        public string WorkOrderNo { get; set; }
        /// <summary>
        /// 批次
        /// </summary>
        public int Batch { get; set; }
        /// <summary>
        /// 执行信号
        /// </summary>
        public bool Execute { get; set; }
        //发射信号，请求信号，接收信号，握手成功信号
        private bool _Start = false;
        /// <summary>
        /// 发射信号
        /// </summary>
        public bool Start
        {
            get { return _Start; }
            set
            {
                // Assigning the current value raises nothing, so events follow real changes of a
                // flag only.
                if (value != _Start)
                {
                    _Start = value;
                    AddrChange();
                }
            }
        }
        private bool _Request = false;
        /// <summary>
        /// 请求信号
        /// </summary>
        public bool Request
        {
            get { return _Request; }
            set
            {
                if (value != _Request)
                {
                    _Request = value;
                    AddrChange();
                }
            }
        }
        private bool _PreReceive = false;
        private bool _Receive = false;
        /// <summary>
        /// 接收信号
        /// </summary>
        public bool Receive
        {
            get { return _Receive; }
            set
            {
                if (value != _Receive)
                {
                    _Receive = value;
                    AddrChange();
                    // _PreReceive still holds the value from before this change, so AddrPreChange
                    // gets true only when Receive is falling from true to false.
                    AddrPreChange(_PreReceive);
                    _PreReceive = value;
                } 
            }
        }
        private bool _PreComplete = false;
        private bool _Complete = false;
        /// <summary>
        /// 握手成功
        /// </summary>
        public bool Complete
        {
            get
            {
                return _Complete;
            }
            set
            {
                if (value != _Complete)
                {
                    _Complete = value;
                    AddrChange();
                    // _PreComplete still holds the old value here, so only a fall of Complete from
                    // true to false can reach HandshakeReceive.
                    AddrPreChange(_PreComplete);
                    _PreComplete = value;
                }
            }
        }
        /// <summary>
        /// The first matching rule wins. Start and Request with neither Receive nor Complete raises
        /// HandshakeStart. All four true raises HandshakeComplete. Start, Receive and Complete
        /// without Request raises HandshakeRequest. Any other combination raises nothing. Example:
        /// with Start and Request true, setting Receive true raises nothing, and then setting
        /// Complete true raises HandshakeComplete.
        /// </summary>
        private void AddrChange()
        {
            if (Start && Request && !Receive && !Complete)
            {
                HandshakeStart?.Invoke();
            }
            else if (Start && Request && Receive && Complete)
            {
                HandshakeComplete?.Invoke();
            }
            else if (Start && !Request && Receive && Complete)
            {
                HandshakeRequest?.Invoke();
            }
        }
        /// <summary>
        /// Example: Start true, Request and Complete false, and Receive dropping from true to false
        /// raises HandshakeReceive. AddrChange raises nothing for that combination.
        /// </summary>
        private void AddrPreChange(bool PreChange)
        {
            if (PreChange)
            {
                if (Start && !Request && !Receive && !Complete)
                {
                    HandshakeReceive?.Invoke();
                }
            }
        }
    }
}
