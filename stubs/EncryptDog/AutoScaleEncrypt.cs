// Stand-in for the USB licence dongle (the key checker behind EncryptDogMtd).
// There is no dongle here, so it ALWAYS REFUSES: every check raises DogLoginFailEvent and never
// DogCheckPassEvent, FactoryTestEvent or any pass. It reads no key and no setting, and nothing makes it pass.
using System;
using System.Threading;

namespace AutoScaleEncryptDogMtd
{
    public class AutoScaleEncrypt
    {
        public delegate void AutoScaleEncryptEvents(object obj);

        public event AutoScaleEncryptEvents DogLoginFailEvent;
        public event AutoScaleEncryptEvents FactoryTestEvent;
        public event AutoScaleEncryptEvents ExpDateCheckFailEvent;
        public event AutoScaleEncryptEvents ExpDataPastEvent;
        public event AutoScaleEncryptEvents DogCheckPassEvent;
        public event AutoScaleEncryptEvents DoTimerDogCheckEvent;

        /// <summary>
        /// Minutes between the timed checks
        /// </summary>
        private readonly int checkMinutes;

        private Timer checkTimer;

        public AutoScaleEncrypt(int checkMinutes)
        {
            this.checkMinutes = checkMinutes;
        }

        /// <summary>
        /// Logs in to the dongle. No dongle is found, so the log-in fails, synchronously.
        /// true (start-up or timed check) also keeps the timed check going: DoTimerDogCheckEvent every checkMinutes.
        /// </summary>
        public void AutoScaleEncryptDogCheck(bool isTimerCheck)
        {
            if (isTimerCheck && checkTimer == null)
            {
                TimeSpan period = TimeSpan.FromMinutes(checkMinutes);
                checkTimer = new Timer(_ => DoTimerDogCheckEvent?.Invoke(this), null, period, period);
            }
            DogLoginFailEvent?.Invoke("no dongle found");
        }

        /// <summary>
        /// The expiry date is kept in the dongle; with none there is no date.
        /// </summary>
        public string GetExpiryDate()
        {
            return string.Empty;
        }
    }
}
