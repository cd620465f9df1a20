using Xunit;

namespace Sensor.Tests
{
    public class AngleProcessTests
    {
        /// <summary>
        /// A new instance per test, so no state carries over between tests.
        /// </summary>
        private readonly Angle_Process process = new Angle_Process();

        [Fact]
        public void StandRotationGivesTheTurnAboutZ()
        {
            // Both poses have roll 0, so X is pitch 0, Y is 0 - sign(0) * 90 = 0 and Z is 30 - 0.
            float[] angles = process.AngleProcessDat(process.MyEul2Quat(0, 0, 0), process.MyEul2Quat(0, 0, 30), Angle_Process.ActionType.StandRotation);

            Near.Equal(angles, 0, 0, 30);
        }

        [Theory]
        // Realtime is pitch p then yaw 30: ZYX (0, p, 30), ZXY (0, p, 30); X = sign(p) * max(|0|, p) = p,
        // Y = p - 90; past X 80 the move is a bend and Z is dropped.
        [InlineData(85, -5, 0)]
        [InlineData(70, -20, 30)]
        public void StandFrontAndRearDropsZPastEightyDegreesOfX(float pitch, float y, float z)
        {
            // At pitch 85, X is past 80 and Z comes back as 0; at pitch 70, Z keeps the yaw of 30.
            float[] angles = process.AngleProcessDat(process.MyEul2Quat(0, 0, 0), process.MyEul2Quat(0, pitch, 30), Angle_Process.ActionType.StandFrontAndRear);

            Near.Equal(angles, pitch, y, z);
        }

        [Theory]
        // Initial ZXY (0, 0, 5), realtime ZXY (10, 20, 30).
        // SupineLateral: X = 10, Y = 30 - 5, Z = 20 - sign(0) * 90; SideLumbarJoints: X = 30 - 5, Y = 10, Z = 20.
        [InlineData(Angle_Process.ActionType.SupineLateral, 10, 25, 20)]
        [InlineData(Angle_Process.ActionType.SideLumbarJoints, 25, 10, 20)]
        public void SupineAndSideActionsReadTheZxyAngles(Angle_Process.ActionType type, float x, float y, float z)
        {
            // The fourth argument picks the Euler order that the quaternion is built in.
            float[] angles = process.AngleProcessDat(process.MyEul2Quat(0, 0, 5, "zxy"), process.MyEul2Quat(10, 20, 30, "zxy"), type);

            Near.Equal(angles, x, y, z);
        }

        [Fact]
        public void AngleDifferencesPastHalfATurnWrap()
        {
            // -170 - 170 = -340 wraps to 20; 170 - (-170) = 340 wraps to -20.
            float[] forward = process.AngleProcessDat(process.MyEul2Quat(0, 0, 170), process.MyEul2Quat(0, 0, -170), Angle_Process.ActionType.StandRotation);
            float[] back = process.AngleProcessDat(process.MyEul2Quat(0, 0, -170), process.MyEul2Quat(0, 0, 170), Angle_Process.ActionType.StandRotation);

            // -170 - 170 = -340, and -340 + 360 = 20.
            Assert.Equal(20, forward[2], 3);
            // 170 - (-170) = 340, and 340 - 360 = -20.
            Assert.Equal(-20, back[2], 3);
        }

        [Fact]
        public void TwoSensorAngleIsHalfATurnLessTheirPitchDifference()
        {
            // With roll 60 both sensors have ZXY x = asin(sin 60 cos pitch) > 5 of one sign,
            // so the angle is 180 - (pitchA - pitchB).
            var a = process.MyEul2Quat(60, 30, 0);

            // Equal pitches give 180 - 0.
            Assert.Equal(180, process.TwoSensorAngleProcessDat(a, a, Angle_Process.ActionType.StandRotation), 3);
            // 180 - (30 - (-20)) = 130.
            Assert.Equal(130, process.TwoSensorAngleProcessDat(a, process.MyEul2Quat(60, -20, 0), Angle_Process.ActionType.StandRotation), 3);
        }

        [Theory]
        [InlineData("zyx")]
        [InlineData("zxy")]
        public void EulerAnglesComeBackFromTheirQuaternion(string order)
        {
            // Building and reading back in the same order has to give the same angles.
            Near.Equal(process.MyQuat2Eul(process.MyEul2Quat(10, 20, 30, order), order), 10, 20, 30);
        }

        [Fact]
        public void AnUnknownOrderReadsAsZyx()
        {
            // With no order given the quaternion is built as zyx; "xyz" is read as zyx, so the
            // angles round-trip.
            Near.Equal(process.MyQuat2Eul(process.MyEul2Quat(10, 20, 30), "xyz"), 10, 20, 30);
        }
    }
}
