using UnityEngine;
using Xunit;
using Part = Sensor.Angle_Process_3D.MacIndexPart;

namespace Sensor.Tests
{
    public class AngleProcess3DTests
    {
        /// <summary>
        /// Half is sin 45 = cos 45, so (0, Half, 0, Half) is a 90 degree turn about y.
        /// </summary>
        private const float Half = 0.70710678f;
        private readonly Angle_Process process = new Angle_Process();
        private readonly Angle_Process_3D model = new Angle_Process_3D();
        private readonly Quaternion[] sensors = new Quaternion[12];
        private readonly bool[] exist = new bool[12];

        /// <summary>
        /// xUnit builds a new instance for each test, so every test starts with only the right
        /// upper arm present at yaw 40.
        /// </summary>
        public AngleProcess3DTests()
        {
            // The right upper arm's sensor is calibrated yawed 40 degrees.
            sensors[(int)Part.RightUpArm] = process.MyEul2Quat(0, 0, 40);
            exist[(int)Part.RightUpArm] = true;
        }

        private static GameObject Turned(Quaternion rotation)
        {
            var part = new GameObject();
            part.transform.rotation = rotation;
            return part;
        }

        [Fact]
        public void TurnedSensorTurnsTheBoneAlongThePartsAxes()
        {
            // The model's upper arm starts 90 degrees about y.
            var bones = new Transform[12];
            bones[(int)Part.RightUpArm] = Turned(new Quaternion(0, Half, 0, Half)).transform;
            model.QuanInitModel(bones);
            model.CalibrationHorizontal(sensors, exist);

            // The reading taken at calibration gives back the bone's starting rotation unchanged.
            Near.Equal(model.ModelQuat(Part.RightUpArm, sensors[(int)Part.RightUpArm]), 0, Half, 0, Half);

            // Pitch 60 and roll 60 after the yaw 40 leave t = qy(60) * qx(60) = (0.433, 0.433, -0.25, 0.75) past
            // calibration; the right upper arm maps it to (-t.y, -t.z, t.x, t.w) = (-0.433, 0.25, 0.433, 0.75),
            // and (0, h, 0, h) times that is (0, h, 0.866h, 0.5h).
            Near.Equal(model.ModelQuat(Part.RightUpArm, process.MyEul2Quat(60, 60, 40)), 0, Half, 0.8660254f * Half, 0.5f * Half);
        }

        [Fact]
        public void PartsLeftOutKeepWhatTheyHadAndTheHeadIsUnmapped()
        {
            // With no bones given, a calibrated reading maps to identity.
            model.QuanInitModel(new Transform[12]);
            model.CalibrationHorizontal(sensors, exist);
            var first = sensors[(int)Part.RightUpArm];
            sensors[(int)Part.RightUpArm] = process.MyEul2Quat(0, 0, 90);
            // With exist false the second calibration has to leave the first in place; if the
            // yaw-90 reading became the reference, first would no longer map to identity.
            exist[(int)Part.RightUpArm] = false;
            model.CalibrationHorizontal(sensors, exist);

            Near.Equal(model.ModelQuat(Part.RightUpArm, first), 0, 0, 0, 1);
            // The head gives all zeros, not identity.
            Near.Equal(model.ModelQuat(Part.Head, first), 0, 0, 0, 0);
        }

        [Fact]
        public void StandRotationOffsetsOfAPartTurnedAboutZ()
        {
            // 30 degrees about z: up is (-0.5, 0.866, 0), 60 degrees off the floor and 30 off the yz plane,
            // forward stays (0, 0, 1) so the third angle has sign 0.
            var part = Turned(new Quaternion(0, 0, 0.25881905f, 0.96592583f));

            // Expected -60, -30, 0 as worked out above.
            Near.Equal(model.AngleProcessDate(part, Angle_Process_3D.ActionMoveType.StandRotation), -60, -30, 0);
        }

        [Fact]
        public void AngleBetweenIsHalfATurnLessTheAngleOfTheUps()
        {
            // The ups are (0, 1, 0) and (-sin 60, cos 60, 0): 60 degrees apart.
            var turned = Turned(new Quaternion(0, 0, 0.5f, 0.8660254f));

            // A new GameObject has identity rotation, so its up is (0, 1, 0); the other part is
            // turned 60 degrees about z.
            Assert.Equal(120, model.AngleBetween(new GameObject(), turned), 3);
        }
    }
}
