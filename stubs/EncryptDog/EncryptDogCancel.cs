// Stand-in for the dongle library's "check cancelled" switch. It always answers false,
// so EncryptDogMtd never skips the dongle check and the licence check stays in force.
namespace EncryptDogCancel
{
    public class EncryptDogCancel
    {
        /// <summary>
        /// true would let EncryptDogMtd skip the check; the stand-in never does.
        /// </summary>
        public bool ISEncrypt()
        {
            return false;
        }
    }
}
