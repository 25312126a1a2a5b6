/*
 * Checks the order in which Handshake raises its four events as its flags change, and how
 * SystemParams.GetSmallSystem ranks its flags.
 */
using System.Collections.Generic;
using MQTTClass;
using Xunit;

namespace MQTTClass.Tests
{
    public class HandshakeTests
    {
        [Fact]
        public void SignalsRaiseStartCompleteRequestAndReceiveInOrder()
        {
            var hs = new Handshake();
            var seen = new List<string>();
            hs.HandshakeStart += () => seen.Add("start");
            hs.HandshakeComplete += () => seen.Add("complete");
            hs.HandshakeRequest += () => seen.Add("request");
            hs.HandshakeReceive += () => seen.Add("receive");

            hs.Start = true;
            hs.Request = true;      // start
            hs.Receive = true;
            hs.Complete = true;     // complete
            hs.Request = false;     // request
            hs.Complete = false;
            hs.Receive = false;     // receive: only Start is left
            hs.Receive = false;     // no change, no event

            // Each event appears once, when the flag changes meet its condition; repeated or
            // unchanged settings add nothing.
            Assert.Equal(new[] { "start", "complete", "request", "receive" }, seen);
        }
    }

    public class SystemParamsTests
    {
        [Fact]
        public void GetSmallSystemFollowsTheFlagPriority()
        {
            var sp = new SystemParams();
            // A new SystemParams reports Error. The steps show Error above Pause, Pause above
            // Running (Measurement), Running above Ready and Ready above Auto, with Manual when
            // none of these is set.
            Assert.Equal(SRunEnum.Error, sp.GetSmallSystem());
            sp.PLCError = false;
            Assert.Equal(SRunEnum.Auto, sp.GetSmallSystem());
            sp.Ready = true;
            Assert.Equal(SRunEnum.Ready, sp.GetSmallSystem());
            sp.Measurement = true;
            Assert.Equal(SRunEnum.Running, sp.GetSmallSystem());
            sp.Pause = true;
            Assert.Equal(SRunEnum.Pause, sp.GetSmallSystem());
            sp.Pause = sp.Measurement = sp.Ready = sp.Auto = false;
            Assert.Equal(SRunEnum.Manual, sp.GetSmallSystem());
        }
    }
}
