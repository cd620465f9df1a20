using Xunit;

namespace Sensor.Tests
{
    public class AngleProcessTests
    {
        private readonly Angle_Process process = new Angle_Process();

        [Fact]
        public void StandRotationGivesTheTurnAboutZ()
        {
            // Both poses have roll 0, so X is pitch 0, Y is 0 - sign(0) * 90 = 0 and Z is 30 - 0.
            float[] angles = process.AngleProcessDat(process.MyEul2Quat(0, 0, 0), process.MyEul2Quat(0, 0, 30), Angle_Process.ActionType.StandRotation);

            Assert.Equal(0, angles[0], 3);
            Assert.Equal(0, angles[1], 3);
            Assert.Equal(30, angles[2], 3);
        }
    }
}
