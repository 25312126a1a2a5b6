/*
 * Holds the same four handshake flags as Handshake (Start, Request, Receive, Complete) as plain
 * values. All flags start false. The setters store any value without comparing it to the current
 * one and raise no events, so this class holds state only.
 */
namespace MQTTClass
{
    /// <summary>
    /// 握手状态
    /// </summary>
    public class HandshakeState
    {
        /// <summary>
        /// Each property is a plain read and write of its backing field, with no side effects.
        /// </summary>
        private bool _Start = false;
        /// <summary>
        /// 发射信号
        /// </summary>
        public bool Start
        {
            get { return _Start; }
            set
            {
                _Start = value;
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
                _Request = value;
            }
        }
        private bool _Receive = false;
        /// <summary>
        /// 接收信号
        /// </summary>
        public bool Receive
        {
            get { return _Receive; }
            set
            {
                _Receive = value;
            }
        }
        private bool _Complete = false;
        /// <summary>
        /// 握手成功
        /// </summary>
        public bool Complete
        {
            get { return _Complete; }
            set
            {
                _Complete = value;
            }
        }
    }
}
