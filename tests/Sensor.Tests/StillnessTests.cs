/*
 * Exercises IsStillOrNot and MoveLevel by feeding them alternating samples through CollectRawData
 * and reading the results through GetState's out parameters. The expected values trace the window
 * these classes keep. Fewer than ten samples give None, and only the last twenty samples count. A
 * spread under 2 on every axis is still, with the per-axis mean as the offset. MoveLevel grades
 * the widest spread in steps of two, up to Eighth.
 */
using Xunit;

namespace Sensor.Tests
{
    public class StillnessTests
    {
        /// <summary>
        /// Feeds both detectors the same sequence, even indices getting even and odd ones odd; a
        /// count of 1 never reads odd, so null can be passed there.
        /// </summary>
        private static void Collect(IsStillOrNot still, MoveLevel level, int count, float[] even, float[] odd)
        {
            for (int i = 0; i < count; i++)
            {
                still.CollectRawData(i % 2 == 0 ? even : odd);
                level.CollectRawData(i % 2 == 0 ? even : odd);
            }
        }

        [Fact]
        public void IsStillOrNotAveragesStillSamplesAndSeesMovement()
        {
            var three = new IsStillOrNot();
            var one = new IsStillOrNot();
            for (int i = 0; i < 10; i++)
            {
                three.CollectRawData(i % 2 == 0 ? new float[] { 10, 20, 30 } : new float[] { 11, 21, 31 });
                one.CollectRawData(i % 2 == 0 ? 5f : 6f);
            }

            // Ten samples that alternate by 1 give STILL, and each offset is the axis mean, as in
            // (10 + 11) / 2 = 10.5; the single-value detector gives (5 + 6) / 2 = 5.5.
            three.GetState(out IsStillOrNot.State threeState, out float[] offsets);
            one.GetState(out IsStillOrNot.State oneState, out float offset);
            Assert.Equal(IsStillOrNot.State.STILL, threeState);
            Near.Equal(offsets, 10.5f, 20.5f, 30.5f);
            Assert.Equal(IsStillOrNot.State.STILL, oneState);
            Assert.Equal(5.5f, offset, 3);

            // A spread of 2 or more on any axis is movement.
            three.CollectRawData(new float[] { 10, 20, 33 });
            // The value 7 after 5s and 6s widens the single-value spread to 2, and z now runs 30
            // to 33, a spread of 3, so both detectors report Moving.
            one.CollectRawData(7f);
            three.GetState(out threeState, out offsets);
            one.GetState(out oneState, out offset);
            Assert.Equal(IsStillOrNot.State.Moving, threeState);
            Assert.Equal(IsStillOrNot.State.Moving, oneState);
        }

        [Fact]
        public void MoveLevelIsTheWidestSpreadInStepsOfTwo()
        {
            // Spreads 1, 5 and 3: the widest, 5, is level floor(5 / 2) = Second; offsets only come when still.
            var level = new MoveLevel();
            Collect(new IsStillOrNot(), level, 10, new float[] { 10, 20, 30 }, new float[] { 11, 25, 33 });
            level.GetState(out MoveLevel.State state);
            level.GetState(out MoveLevel.State withOffsets, out float[] offsets);
            // All three GetState overloads must agree on the level, whichever offset form the
            // caller asks for.
            level.GetState(out MoveLevel.State withOffset, out float offset);
            Assert.Equal(MoveLevel.State.Second, state);
            Assert.Equal(MoveLevel.State.Second, withOffsets);
            Near.Equal(offsets, 0, 0, 0);
            Assert.Equal(MoveLevel.State.Second, withOffset);

            var still = new MoveLevel();
            Collect(new IsStillOrNot(), still, 10, new float[] { 10, 20, 30 }, new float[] { 11, 21, 31 });
            still.GetState(out state, out offsets);
            still.GetState(out withOffset, out offset);
            Assert.Equal(MoveLevel.State.STILL, state);
            Near.Equal(offsets, 10.5f, 20.5f, 30.5f);
            // Fed three-axis samples, the single-value offset reads as the first axis mean, 10.5.
            Assert.Equal(10.5f, offset, 3);

            // One axis: a spread of 7 is Third.
            var single = new MoveLevel();
            for (int i = 0; i < 10; i++)
            {
                single.CollectRawData(i % 2 == 0 ? 0f : 7f);
            }
            single.GetState(out state);
            // floor(7 / 2) = 3, the third step.
            Assert.Equal(MoveLevel.State.Third, state);
        }

        [Fact]
        public void FewerThanTenSamplesGiveNone()
        {
            var still = new IsStillOrNot();
            var level = new MoveLevel();
            // Nine zero samples are one short of ten, so both give None even though the input
            // never moves.
            Collect(still, level, 9, new float[] { 0, 0, 0 }, new float[] { 0, 0, 0 });

            still.GetState(out IsStillOrNot.State stillState, out float[] _);
            level.GetState(out MoveLevel.State levelState);
            Assert.Equal(IsStillOrNot.State.None, stillState);
            Assert.Equal(MoveLevel.State.None, levelState);
        }

        [Fact]
        public void OnlyTheLastTwentySamplesCount()
        {
            // The outlier at 100 leaves the window when the twentieth still sample comes.
            var still = new IsStillOrNot();
            var level = new MoveLevel();
            Collect(still, level, 1, new float[] { 100, 100, 100 }, null);
            Collect(still, level, 20, new float[] { 0, 0, 0 }, new float[] { 1, 1, 1 });

            // With the first sample at 100 gone, the window holds ten 0s and ten 1s, so the spread
            // is 1 and the mean is 0.5 on each axis.
            still.GetState(out IsStillOrNot.State stillState, out float[] offsets);
            level.GetState(out MoveLevel.State levelState);
            Assert.Equal(IsStillOrNot.State.STILL, stillState);
            Near.Equal(offsets, 0.5f, 0.5f, 0.5f);
            Assert.Equal(MoveLevel.State.STILL, levelState);
        }

        [Fact]
        public void MoveLevelStopsAtEighth()
        {
            // A spread of 100 is step 50, held at 8.
            var level = new MoveLevel();
            // Only x moves while y and z stay 0, so the single widest axis sets the level.
            Collect(new IsStillOrNot(), level, 10, new float[] { 0, 0, 0 }, new float[] { 100, 0, 0 });

            level.GetState(out MoveLevel.State state);
            Assert.Equal(MoveLevel.State.Eighth, state);
        }
    }
}
