using System.IO;
using System.Linq;
using ROGGPUControlLibrary;
using ValraRen.ROGHelper;
using ValraRenCommonLibrary;
using Xunit;

namespace ValraRen.Tests
{
    public class GPUControlAndCPUInformationTests
    {
        [Fact]
        public void CPUInformationReadBackHasEveryCoreTemperatureAndUsage()
        {
            ASUSCPUInformation information = new ASUSCPUInformation(2) { CPUTemp = 55, GPUFanSpeed = 2400 };
            information.CPUCoreInformation[0] = new ASUSCPUCoreInformation() { CoreTemp = 51, CoreUsage = 12.5f };
            information.CPUCoreInformation[1] = new ASUSCPUCoreInformation() { CoreTemp = 62, CoreUsage = 87.5f };
            MemoryStream stream = new MemoryStream();
            ASUSCPUInformation.WriteToStream(ref information, stream);
            stream.Position = 0;

            ASUSCPUInformation read = ASUSCPUInformation.ReadFromStream(stream);

            Assert.Equal(new short[] { 51, 62 }, read.CPUCoreInformation.Select(c => c.CoreTemp));
            Assert.Equal(new float[] { 12.5f, 87.5f }, read.CPUCoreInformation.Select(c => c.CoreUsage));
            Assert.Equal(2400u, read.GPUFanSpeed);
        }

        [Theory]
        [InlineData(1)]
        [InlineData(3)]
        public void GPUHelperServesTheDisplayVendorThroughItsBackEnd(int Vendor)
        {
            GPUSDK.DisplayVendor = Vendor;
            RelayCommandHelper.GPUHardwareInformation = null;
            ROGGPUControlHelper helper = new ROGGPUControlHelper();

            Assert.True(helper.Initialization(1));
            Assert.NotEmpty(RelayCommandHelper.GPUHardwareInformation);
            Assert.Equal(helper.GPUHardwareInformation(), RelayCommandHelper.GPUHardwareInformation);
            Assert.True(helper.GetGPUInformation(true));
            Assert.True(helper.Temperature > 0);
            int policy = -1;
            Assert.Equal(0, helper.GetPerfLimiter(ref policy));
            helper.UnInitialization();
        }

        [Theory]
        [InlineData(0)] // no display adapter: the SDK does not initialize
        [InlineData(4)] // no back end for the vendor
        public void GPUHelperAfterAFailedInitializationReportsNothing(int Vendor)
        {
            GPUSDK.DisplayVendor = Vendor;
            ROGGPUControlHelper helper = new ROGGPUControlHelper();

            Assert.False(helper.Initialization(1));
            Assert.False(helper.GetGPUInformation(true));
            Assert.Equal(-1, helper.Temperature);
            int policy = 0;
            Assert.NotEqual(0, helper.GetPerfLimiter(ref policy));
            helper.UnInitialization();
            Assert.False(helper.GetGPUInformation(true));
        }
    }
}
