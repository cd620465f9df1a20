using Xunit;

namespace Sensor.Tests
{
    public class RotateAxisTests
    {
        /// <summary>
        /// The axis detector is taken from a new StandingBalance for each test.
        /// </summary>
        private readonly RotateAxis rotate = new StandingBalance().m_RotateAxis;
        private Axis axis;
        private AxisDir dir;

        // One frame as the game runs it: a reading, then the axis and its direction.
        private void Frames(int count, float x, float y, float z)
        {
            for (int i = 0; i < count; i++)
            {
                rotate.SetInputData(new[] { x, y, z });
                axis = rotate.GetAxis();
                dir = rotate.GetAxisDir();
            }
        }

        [Theory]
        // Still from the 20th frame on, STILL on the 6th still window (frame 25); then 11 turning windows
        // name the axis and clear the lists, and more than 5 of the next raw samples of one sign give the direction.
        [InlineData(0, 0, 30, Axis.Z, AxisDir.Z_PLUS)]
        [InlineData(0, -30, 0, Axis.Y, AxisDir.Y_MINUS)]
        public void TurningAfterStillnessGivesTheAxisAndDirection(float x, float y, float z, Axis expectedAxis, AxisDir expectedDir)
        {
            // 25 still frames reach the sixth still window, which gives STILL.
            Frames(25, 0, 0, 0);
            Assert.Equal(Axis.STILL, axis);

            // 20 turning frames are enough for 11 turning windows, after which more than 5
            // same-sign samples follow to give the direction.
            Frames(20, x, y, z);
            Assert.Equal(expectedAxis, axis);
            Assert.Equal(expectedDir, dir);
        }

        [Fact]
        public void FewerThanTwentySamplesKeepNone()
        {
            // Six still windows would make it STILL; with 19 samples there is no window yet.
            for (int i = 0; i < 19; i++)
            {
                // All-zero readings, the same as the still frames.
                rotate.SetInputData(new float[3]);
            }
            // Asked six times, because STILL needs six still windows; the answer stays NONE while
            // there are fewer than 20 samples.
            for (int i = 0; i < 6; i++)
            {
                Assert.Equal(Axis.NONE, rotate.GetAxis());
            }
        }

        [Fact]
        public void TheCallersReadingKeepsItsValues()
        {
            // The game may hand the same reading on to MoveLevel or IsStillOrNot after this.
            float[] reading = { -30, 2, 40 };
            rotate.SetInputData(reading);

            // Checked element by element: the detector must not change the caller's array in
            // place.
            Assert.Equal(new float[] { -30, 2, 40 }, reading);
        }
    }
}
