/*
 * Test helpers that compare floats to three decimal places; a quaternion is compared as its x, y,
 * z, w array.
 */
using UnityEngine;
using Xunit;

namespace Sensor.Tests
{
    internal static class Near
    {
        public static void Equal(float[] actual, params float[] expected)
        {
            // Lengths are checked first, so a short result fails here rather than with an index
            // error.
            Assert.Equal(expected.Length, actual.Length);
            for (int i = 0; i < expected.Length; i++)
            {
                Assert.Equal(expected[i], actual[i], 3);
            }
        }

        public static void Equal(Quaternion actual, float x, float y, float z, float w)
        {
            Equal(new[] { actual.x, actual.y, actual.z, actual.w }, x, y, z, w);
        }
    }
}
