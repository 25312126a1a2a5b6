using AutoWeighingSystem;
using Xunit;

namespace Windows.Tests
{
    /// <summary>
    /// The run button (AutoScaleNews.PccSRun_ccClick / FatekWindow.pccSRun_ccClick) asks the dongle before ms.OnSystemRun().
    /// The windows are WPF and do not run under Mono; this is the part of the handler that does.
    /// </summary>
    public class RunButtonTests
    {
        [Fact]
        public void RunIsRefusedWithoutTheDongle()
        {
            EncryptDogMtd emtd = new EncryptDogMtd();
            emtd.WORunEncryptDogCheck();
            // the handler returns here: "if (emtd.EncryptDogState == false) return;"
            Assert.False(emtd.EncryptDogState);
        }
    }
}
