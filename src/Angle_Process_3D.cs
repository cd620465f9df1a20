/*
 * Maps body-worn orientation sensors onto a rigged model's bones and derives joint angles from the
 * posed model. QuanInitModel records the model's bone rotations and CalibrationHorizontal records
 * each sensor's current reading and its inverse; both must run before ModelQuat. ModelQuat cancels
 * the calibrated reading from a new one, remaps the remaining rotation's axes for that body part
 * and applies it on top of the stored bone rotation. AngleProcessDate and AngleBetween read a
 * GameObject's up and forward directions back out as signed angles in degrees for a chosen
 * exercise posture, and they use no state of the class.
 */
using System;
using UnityEngine;

namespace Sensor
{
    public class Angle_Process_3D
    {
        /// <summary>
        /// 用于姿态测量的骨骼节点标识
        /// </summary>
        public enum MacIndexPart
        {
            /// <summary>
            /// Member order fixes the array index used everywhere through Convert.ToInt32: Head is
            /// 0, Body is 6, RightLitLeg is 10 and RightAnkle is 11, matching the 12-element sensor
            /// arrays, so callers must fill their arrays in this order.
            /// </summary>
            Head,     //头部
            LeftUpArm,      //左上臂
            LeftForeArm,    //左前臂
            LeftBigLeg,     //左大腿
            LeftLitLeg,     //左小腿
            LeftAnkle,      //左脚
            Body,     //身体
            RightUpArm,     //右上臂
            RightForeArm,   //右前臂
            RightBigLeg,    //右大腿
            RightLitLeg,    //右小腿
            RightAnkle,     //右脚
        };

        #region 数据处理

        /// <summary>
        /// 模型初始化
        /// </summary>
        public void QuanInitModel(Transform[] GameShow)
        {
           
            // Copies the world rotation of each arm, leg and body bone as it stands at call time;
            // a null slot leaves that field at its earlier value, which is identity at first. Head
            // and ankle slots are never read, but GameShow must still reach index 10 (RightLitLeg)
            // or indexing throws.
            if (GameShow[Convert.ToInt32(MacIndexPart.RightUpArm)] != null)
            {
                initial_model_uparm = GameShow[Convert.ToInt32(MacIndexPart.RightUpArm)].rotation;
            }
            if (GameShow[Convert.ToInt32(MacIndexPart.RightForeArm)] != null)
            {
                initial_model_forearm = GameShow[Convert.ToInt32(MacIndexPart.RightForeArm)].rotation;
            }
            if (GameShow[Convert.ToInt32(MacIndexPart.LeftUpArm)] != null)
            {
                initial_model_uparm_l = GameShow[Convert.ToInt32(MacIndexPart.LeftUpArm)].rotation;
            }
            if (GameShow[Convert.ToInt32(MacIndexPart.LeftForeArm)] != null)
            {
                initial_model_forearm_l = GameShow[Convert.ToInt32(MacIndexPart.LeftForeArm)].rotation;
            }
            if (GameShow[Convert.ToInt32(MacIndexPart.Body)] != null)
            {
                initial_model_body = GameShow[Convert.ToInt32(MacIndexPart.Body)].rotation;
            }
            if (GameShow[Convert.ToInt32(MacIndexPart.RightBigLeg)] != null)
            {
                initial_model_bigleg = GameShow[Convert.ToInt32(MacIndexPart.RightBigLeg)].rotation;
            }
            if (GameShow[Convert.ToInt32(MacIndexPart.RightLitLeg)] != null)
            {
                initial_model_litleg = GameShow[Convert.ToInt32(MacIndexPart.RightLitLeg)].rotation;
            }
            if (GameShow[Convert.ToInt32(MacIndexPart.LeftBigLeg)] != null)
            {
                initial_model_bigleg_l = GameShow[Convert.ToInt32(MacIndexPart.LeftBigLeg)].rotation;
            }
            if (GameShow[Convert.ToInt32(MacIndexPart.LeftLitLeg)] != null)
            {
                initial_model_litleg_l = GameShow[Convert.ToInt32(MacIndexPart.LeftLitLeg)].rotation;
            }
        }
        /// <summary>
        /// 传感器初始化
        /// </summary>
        /// <param name="quat">传感器得到的姿态数组</param>
        /// <param name="IsExist">该部件节点是否存在于网络当中的bool数组</param>
        public void CalibrationHorizontal(Quaternion[] quat, bool[] IsExist)
        {
            // Takes the current reading of every part flagged true as that part's zero pose; parts
            // flagged false keep what an earlier call stored. Both quat and IsExist must reach
            // index 10, and Head and ankles are never calibrated.
            if (IsExist[Convert.ToInt32(MacIndexPart.LeftUpArm)])
            {
                initial_sensor[Convert.ToInt32(MacIndexPart.LeftUpArm)] = quat[Convert.ToInt32(MacIndexPart.LeftUpArm)];
                // The inverse is computed once here so ModelQuat only has to multiply by it on
                // each new reading.
                inverse_initial_sensor[Convert.ToInt32(MacIndexPart.LeftUpArm)] = Quaternion.Inverse
                    (initial_sensor[Convert.ToInt32(MacIndexPart.LeftUpArm)]);
            }
            if (IsExist[Convert.ToInt32(MacIndexPart.LeftForeArm)])
            {
                initial_sensor[Convert.ToInt32(MacIndexPart.LeftForeArm)] = quat[Convert.ToInt32(MacIndexPart.LeftForeArm)];
                inverse_initial_sensor[Convert.ToInt32(MacIndexPart.LeftForeArm)] = Quaternion.Inverse
                    (initial_sensor[Convert.ToInt32(MacIndexPart.LeftForeArm)]);
            }
            if (IsExist[Convert.ToInt32(MacIndexPart.RightUpArm)])
            {
                initial_sensor[Convert.ToInt32(MacIndexPart.RightUpArm)] = quat[Convert.ToInt32(MacIndexPart.RightUpArm)];
                inverse_initial_sensor[Convert.ToInt32(MacIndexPart.RightUpArm)] = Quaternion.Inverse
                    (initial_sensor[Convert.ToInt32(MacIndexPart.RightUpArm)]);
            }
            if (IsExist[Convert.ToInt32(MacIndexPart.RightForeArm)])
            {
                initial_sensor[Convert.ToInt32(MacIndexPart.RightForeArm)] = quat[Convert.ToInt32(MacIndexPart.RightForeArm)];
                inverse_initial_sensor[Convert.ToInt32(MacIndexPart.RightForeArm)] = Quaternion.Inverse
                    (initial_sensor[Convert.ToInt32(MacIndexPart.RightForeArm)]);
            }
            if (IsExist[Convert.ToInt32(MacIndexPart.Body)])
            {
                initial_sensor[Convert.ToInt32(MacIndexPart.Body)] = quat[Convert.ToInt32(MacIndexPart.Body)];
                inverse_initial_sensor[Convert.ToInt32(MacIndexPart.Body)] = Quaternion.Inverse
                    (initial_sensor[Convert.ToInt32(MacIndexPart.Body)]);
            }
            if (IsExist[Convert.ToInt32(MacIndexPart.LeftBigLeg)])
            {
                initial_sensor[Convert.ToInt32(MacIndexPart.LeftBigLeg)] = quat[Convert.ToInt32(MacIndexPart.LeftBigLeg)];
                inverse_initial_sensor[Convert.ToInt32(MacIndexPart.LeftBigLeg)] = Quaternion.Inverse
                    (initial_sensor[Convert.ToInt32(MacIndexPart.LeftBigLeg)]);
            }
            if (IsExist[Convert.ToInt32(MacIndexPart.LeftLitLeg)])
            {
                initial_sensor[Convert.ToInt32(MacIndexPart.LeftLitLeg)] = quat[Convert.ToInt32(MacIndexPart.LeftLitLeg)];
                inverse_initial_sensor[Convert.ToInt32(MacIndexPart.LeftLitLeg)] = Quaternion.Inverse
                    (initial_sensor[Convert.ToInt32(MacIndexPart.LeftLitLeg)]);
            }
            if (IsExist[Convert.ToInt32(MacIndexPart.RightBigLeg)])
            {
                initial_sensor[Convert.ToInt32(MacIndexPart.RightBigLeg)] = quat[Convert.ToInt32(MacIndexPart.RightBigLeg)];
                inverse_initial_sensor[Convert.ToInt32(MacIndexPart.RightBigLeg)] = Quaternion.Inverse
                    (initial_sensor[Convert.ToInt32(MacIndexPart.RightBigLeg)]);
            }
            if (IsExist[Convert.ToInt32(MacIndexPart.RightLitLeg)])
            {
                initial_sensor[Convert.ToInt32(MacIndexPart.RightLitLeg)] = quat[Convert.ToInt32(MacIndexPart.RightLitLeg)];
                inverse_initial_sensor[Convert.ToInt32(MacIndexPart.RightLitLeg)] = Quaternion.Inverse
                    (initial_sensor[Convert.ToInt32(MacIndexPart.RightLitLeg)]);
            }
        }
        /// <summary>
        /// 得到模型对应骨骼节点上的姿态
        /// </summary>
        /// <param name="partnow">了解需要处理的是哪个部件</param>
        /// <param name="quatnow">传感器得到的该部件的姿态</param>
        /// <returns>模型的姿态</returns>
        public Quaternion ModelQuat(MacIndexPart partnow, Quaternion quatnow)
        {
            // Head, LeftAnkle and RightAnkle match no case, so for them this all-zero quaternion
            // is returned unchanged.
            Quaternion ModelQuat = new Quaternion();
            switch (partnow)
            {
                case MacIndexPart.LeftUpArm:
                    // Pre-multiplying by the stored inverse gives the rotation since calibration:
                    // if quatnow equals the calibrated reading, the product is identity (0,0,0,1),
                    // the remap keeps it identity and the result is exactly initial_model_uparm_l.
                    // Until CalibrationHorizontal has set this part, its array element is still
                    // the default quaternion with all components zero.
                    Quaternion QuatLeftUpArm = inverse_initial_sensor[Convert.ToInt32(MacIndexPart.LeftUpArm)] * quatnow;
                    // The vector part is permuted and sign-flipped to express the sensor axes in
                    // this bone's axes, while w is kept, so the amount of rotation, 2·acos(w),
                    // does not change. Placing the bone rotation on the left applies that delta in
                    // the bone's own initial frame.
                    ModelQuat = initial_model_uparm_l * new Quaternion(QuatLeftUpArm.y, -QuatLeftUpArm.z, -QuatLeftUpArm.x, QuatLeftUpArm.w);
                    break;
                case MacIndexPart.LeftForeArm:
                    Quaternion QuatLeftForeArm = inverse_initial_sensor[Convert.ToInt32(MacIndexPart.LeftForeArm)] * quatnow;
                    ModelQuat = initial_model_forearm_l * new Quaternion(QuatLeftForeArm.y, -QuatLeftForeArm.z, -QuatLeftForeArm.x, QuatLeftForeArm.w);
                    break;
                case MacIndexPart.RightUpArm:
                    Quaternion QuatRightUpArm = inverse_initial_sensor[Convert.ToInt32(MacIndexPart.RightUpArm)] * quatnow;
                    // Right arms map (x,y,z) to (-y,-z,x) where the left arms use (y,-z,-x): the
                    // first and third components change sign between the two sides.
                    ModelQuat = initial_model_uparm * new Quaternion(-QuatRightUpArm.y, -QuatRightUpArm.z, QuatRightUpArm.x, QuatRightUpArm.w);
                    break;
                case MacIndexPart.RightForeArm:
                    Quaternion QuatRightForeArm = inverse_initial_sensor[Convert.ToInt32(MacIndexPart.RightForeArm)] * quatnow;
                    ModelQuat = initial_model_forearm * new Quaternion(-QuatRightForeArm.y, -QuatRightForeArm.z, QuatRightForeArm.x, QuatRightForeArm.w);
                    break;
                case MacIndexPart.Body:
                    Quaternion QuatBody = inverse_initial_sensor[Convert.ToInt32(MacIndexPart.Body)] * quatnow;
                    // The body keeps the sensor's axis order and only negates x and z.
                    ModelQuat = initial_model_body * new Quaternion(-QuatBody.x, QuatBody.y, -QuatBody.z, QuatBody.w);
                    break;
                case MacIndexPart.LeftBigLeg:
                    Quaternion QuatLeftBigLeg = inverse_initial_sensor[Convert.ToInt32(MacIndexPart.LeftBigLeg)] * quatnow;
                    // Legs swap x and z: the left side maps (x,y,z) to (z,y,-x) and the right
                    // side, below, to (-z,y,x), again differing only in the first and third signs.
                    ModelQuat = initial_model_bigleg_l * new Quaternion(QuatLeftBigLeg.z, QuatLeftBigLeg.y, -QuatLeftBigLeg.x, QuatLeftBigLeg.w);
                    break;
                case MacIndexPart.LeftLitLeg:
                    Quaternion QuatLeftLitLeg = inverse_initial_sensor[Convert.ToInt32(MacIndexPart.LeftLitLeg)] * quatnow;
                    ModelQuat = initial_model_litleg_l * new Quaternion(QuatLeftLitLeg.z, QuatLeftLitLeg.y, -QuatLeftLitLeg.x, QuatLeftLitLeg.w);
                    break;
                case MacIndexPart.RightBigLeg:
                    Quaternion QuatRightBigLeg = inverse_initial_sensor[Convert.ToInt32(MacIndexPart.RightBigLeg)] * quatnow;
                    ModelQuat = initial_model_bigleg * new Quaternion(-QuatRightBigLeg.z, QuatRightBigLeg.y, QuatRightBigLeg.x, QuatRightBigLeg.w);
                    break;
                case MacIndexPart.RightLitLeg:
                    Quaternion QuatRightLitLeg = inverse_initial_sensor[Convert.ToInt32(MacIndexPart.RightLitLeg)] * quatnow;
                    ModelQuat = initial_model_litleg * new Quaternion(-QuatRightLitLeg.z, QuatRightLitLeg.y, QuatRightLitLeg.x, QuatRightLitLeg.w);
                    break;
                default:
                    break;
            }
            return ModelQuat;

        }
        #region AngleProcessDate动作角度计算
        /// <summary>
        /// 姿态测量的动作类型
        /// </summary>
        public enum ActionMoveType
        {
            StandFrontAndRear,//standing_Front_and_rear_shoulder_height
            StandLateral,//standing_lateral_shoulder_height
            StandRotation,//standing_rotation_shoulder_height  
            SideLFrontAndRear,//lie_on_your_side_forwards_backwords (pushing-left hand up)
            SideLLateral,//lie_on_your_side_lateral (pushing-left hand up)
            SideLRotation,//lie_on_your_side_rotations (pushing-left hand up)
            SideRFrontAndRear,//lie_on_your_side_forwards_backword (pushing-right hand up)
            SideRLateral,//lie_on_your_side_lateral (pushing-right hand up)
            SideRRotation,//lie_on_your_side_rotations (pushing-right hand up)
            SupineFrontAndRear,//Front_and_rear_elevations_on_Back(head_height)
            SupineLateral,//Lateral_elevations_on_back(head_height)
            SupineRotation,//rotations_on_Back(head_height)
            StandingLumbarJoints,//Lumbar_Joints_Standing
            SupineLumbarJoints,//Lumbar_Joints_supine
            SideLLumbarJoints,//Lumbar_Joints_Lying_On_side(left)
            SideRLumbarJoints,//Lumbar_Joints_Lying_On_side(Right)
        };
       

        /// <summary>
        /// 处理之后得到的GameObject该部件的姿态偏移的角度，三个角度依次置于数组0、1、2的位置
        /// </summary>
        /// <param name="Des">需要计算角度的部件</param>
        /// <param name="type">动作类型</param>
        /// <returns>三个偏移角度</returns>
        public float[] AngleProcessDate(GameObject Des, ActionMoveType type)
        {
            // Each call builds a new three-element array, so a caller may keep it without the next
            // call overwriting it.
            float[] final = new float[3];
            // Look is the object's up axis and Face its forward axis, both in world space; every
            // case measures them against world axes.
            Vector3 Look = Des.transform.up;
            Vector3 Face = Des.transform.forward;

            // Vector3.Angle is unsigned, 0 to 180 degrees, so each case signs it with Math.Sign of
            // one component; that sign is 0 when the component is exactly 0, which zeroes the
            // angle. Angles a case does not set stay 0, so the standing and supine non-rotation
            // cases always return 0 in slot 2.
            float angle1 = 0, angle2 = 0, angle3 = 0;
            switch (type)
            {
                case ActionMoveType.StandFrontAndRear:
                case ActionMoveType.StandingLumbarJoints:
                    // angle2 is the tilt of Look out of the YZ plane, signed by x; angle1 is the
                    // angle of Look's YZ projection from -Z, signed by -y. Example: Look (0,1,0)
                    // gives angle2 0 and angle1 -1·90 = -90; Look (0,-1,0) gives +90.
                    angle2 = Math.Sign(Look.x) * Vector3.Angle(Look, new Vector3(0, Look.y, Look.z));
                    // Once the sideways tilt exceeds 30 degrees either way, the in-plane angle is
                    // reported as 0 rather than measured; the same 30-degree gate guards the other
                    // non-rotation cases below.
                    if (Math.Abs(angle2) > 30)
                        angle1 = 0;
                    else
                        angle1 = Math.Sign(-Look.y) * Vector3.Angle(new Vector3(0, Look.y, Look.z), new Vector3(0, 0, -1));
                    break;
                case ActionMoveType.StandLateral:
                    // Here the roles swap: angle1 is Look's elevation out of the horizontal XZ
                    // plane, signed by -y, and angle2 is the heading of its horizontal projection
                    // from -Z, signed by x. Example: Look (0.6,-0.8,0) gives cos = 0.36/0.6 = 0.6,
                    // so angle1 = +53.13, which passes 30, so angle2 is 0.
                    angle1 = Math.Sign(-Look.y) * Vector3.Angle(Look, new Vector3(Look.x, 0, Look.z));
                    if (Math.Abs(angle1) > 30)
                        angle2 = 0;
                    else
                        angle2 = Math.Sign(Look.x) * Vector3.Angle(new Vector3(Look.x, 0, Look.z), new Vector3(0, 0, -1));
                    break;
                case ActionMoveType.StandRotation:
                    angle1 = Math.Sign(-Look.y) * Vector3.Angle(Look, new Vector3(Look.x, 0, Look.z));
                    angle2 = Math.Sign(Look.x) * Vector3.Angle(Look, new Vector3(0, Look.y, Look.z));
                    // The rotation cases compute all three angles with no gate; angle3 is the
                    // angle of Face projected onto the XY plane from +Y, signed by x.
                    angle3 = Math.Sign(Face.x) * Vector3.Angle(new Vector3(Face.x, Face.y, 0), new Vector3(0, 1, 0));
                    break;
                case ActionMoveType.SideLFrontAndRear:
                case ActionMoveType.SideLLumbarJoints:
                    // Side-lying cases measure against -Y instead of -Z: angle2 is the tilt out of
                    // the XY plane signed by z, and angle1 the angle of the XY projection from -Y
                    // signed by x.
                    angle2 = Math.Sign(Look.z) * Vector3.Angle(Look, new Vector3(Look.x, Look.y, 0));
                    if (Math.Abs(angle2) > 30)
                        angle1 = 0;
                    else
                        angle1 = Math.Sign(Look.x) * Vector3.Angle(new Vector3(Look.x, Look.y, 0), new Vector3(0, -1, 0));
                    // angle3 is the heading of Face projected onto the horizontal XZ plane,
                    // measured from -X and signed by z; the left-side cases all use -X here.
                    angle3 = Math.Sign(Face.z) * Vector3.Angle(new Vector3(Face.x, 0, Face.z), new Vector3(-1, 0, 0));
                    break;
                case ActionMoveType.SideLLateral:
                    angle1 = Math.Sign(Look.x) * Vector3.Angle(Look, new Vector3(0, Look.y, Look.z));
                    if (Math.Abs(angle1) > 30)
                        angle2 = 0;
                    else
                        angle2 = Math.Sign(Look.z) * Vector3.Angle(new Vector3(0, Look.y, Look.z), new Vector3(0, -1, 0));
                    angle3 = Math.Sign(Face.z) * Vector3.Angle(new Vector3(Face.x, 0, Face.z), new Vector3(-1, 0, 0));
                    break;
                case ActionMoveType.SideLRotation:
                    angle1 = Math.Sign(Look.x) * Vector3.Angle(Look, new Vector3(0, Look.y, Look.z));
                    angle2 = Math.Sign(Look.z) * Vector3.Angle(Look, new Vector3(Look.x, Look.y, 0));
                    angle3 = Math.Sign(Face.z) * Vector3.Angle(new Vector3(Face.x, 0, Face.z), new Vector3(-1, 0, 0));
                    break;
                case ActionMoveType.SideRFrontAndRear:
                case ActionMoveType.SideRLumbarJoints:
                    angle2 = Math.Sign(Look.z) * Vector3.Angle(Look, new Vector3(Look.x, Look.y, 0));
                    if (Math.Abs(angle2) > 30)
                        angle1 = 0;
                    else
                        angle1 = Math.Sign(Look.x) * Vector3.Angle(new Vector3(Look.x, Look.y, 0), new Vector3(0, -1, 0));
                    // The right-side cases differ from the left ones only in this reference, +X
                    // instead of -X; angle1 and angle2 are computed identically.
                    angle3 = Math.Sign(Face.z) * Vector3.Angle(new Vector3(Face.x, 0, Face.z), new Vector3(1, 0, 0));
                    break;
                case ActionMoveType.SideRLateral:
                    angle1 = Math.Sign(Look.x) * Vector3.Angle(Look, new Vector3(0, Look.y, Look.z));
                    if (Math.Abs(angle1) > 30)
                        angle2 = 0;
                    else
                        angle2 = Math.Sign(Look.z) * Vector3.Angle(new Vector3(0, Look.y, Look.z), new Vector3(0, -1, 0));
                    angle3 = Math.Sign(Face.z) * Vector3.Angle(new Vector3(Face.x, 0, Face.z), new Vector3(1, 0, 0));
                    break;
                case ActionMoveType.SideRRotation:
                    angle1 = Math.Sign(Look.x) * Vector3.Angle(Look, new Vector3(0, Look.y, Look.z));
                    angle2 = Math.Sign(Look.z) * Vector3.Angle(Look, new Vector3(Look.x, Look.y, 0));
                    angle3 = Math.Sign(Face.z) * Vector3.Angle(new Vector3(Face.x, 0, Face.z), new Vector3(1, 0, 0));
                    break;
                case ActionMoveType.SupineFrontAndRear:
                case ActionMoveType.SupineLumbarJoints:
                    // Supine cases also measure against -Y: angle2 is the tilt out of the YZ plane
                    // signed by x, and angle1 the angle of the YZ projection from -Y signed by z.
                    angle2 = Math.Sign(Look.x) * Vector3.Angle(Look, new Vector3(0, Look.y, Look.z));
                    if (Math.Abs(angle2) > 30)
                        angle1 = 0;
                    else
                        angle1 = Math.Sign(Look.z) * Vector3.Angle(new Vector3(0, Look.y, Look.z), new Vector3(0, -1, 0));
                    break;
                case ActionMoveType.SupineLateral:
                    // Lateral supine uses the opposite split: angle1 is the tilt out of the XY
                    // plane signed by z, and angle2 the angle of the XY projection from -Y signed
                    // by x.
                    angle1 = Math.Sign(Look.z) * Vector3.Angle(Look, new Vector3(Look.x, Look.y, 0));
                    if (Math.Abs(angle1) > 30)
                        angle2 = 0;
                    else
                        angle2 = Math.Sign(Look.x) * Vector3.Angle(new Vector3(Look.x, Look.y, 0), new Vector3(0, -1, 0));
                    break;
                case ActionMoveType.SupineRotation:
                    angle1 = Math.Sign(Look.z) * Vector3.Angle(Look, new Vector3(Look.x, Look.y, 0));
                    angle2 = Math.Sign(Look.x) * Vector3.Angle(Look, new Vector3(0, Look.y, Look.z));
                    // angle3 here is Face's heading in the XZ plane from -Z, signed by x.
                    angle3 = Math.Sign(Face.x) * Vector3.Angle(new Vector3(Face.x, 0, Face.z), new Vector3(0, 0, -1));
                    break;
                // All sixteen ActionMoveType values have a case, so this is only reached by a cast
                // integer outside the enum, giving three zeros.
                default:
                    break;
            }
            final[0] = angle1;
            final[1] = angle2;
            final[2] = angle3;
            return final;
        }
        /// <summary>
        /// 计算两个部件up方向之间的夹角（用180度减去），用于确定手臂抬起的角度
        /// </summary>
        public float AngleBetween(GameObject Des, GameObject Res)
        {
            // Transform.up is a unit vector, so the dot product is the cosine of the angle between
            // the two up axes.
            float Arm = Vector3.Dot(Des.transform.up, Res.transform.up);
            // Rounding can push the dot product slightly past ±1, where Mathf.Acos returns NaN;
            // clamping to ±1 keeps the result defined.
            if (Mathf.Abs(Arm) > 1)
                Arm = Math.Sign(Arm) * 1;
            // Converts the angle to degrees and subtracts it from 180: parallel up axes give 180,
            // perpendicular ones 90 and opposite ones 0.
            return 180 - Mathf.Acos(Arm) * 180 / Mathf.PI;
        }
        #endregion

        #region 参数变量定义
        //模型的姿态矩阵保存
        private Quaternion initial_model_uparm = new Quaternion(0, 0, 0, 1);
        /// <summary>
        /// Bone rotations start at identity (0,0,0,1), so for a bone QuanInitModel found null,
        /// ModelQuat returns the remapped sensor delta alone.
        /// </summary>
        private Quaternion initial_model_forearm = new Quaternion(0, 0, 0, 1);
        private Quaternion initial_model_uparm_l = new Quaternion(0, 0, 0, 1);
        private Quaternion initial_model_forearm_l = new Quaternion(0, 0, 0, 1);
        private Quaternion initial_model_body = new Quaternion(0, 0, 0, 1);
        private Quaternion initial_model_bigleg = new Quaternion(0, 0, 0, 1);
        private Quaternion initial_model_litleg = new Quaternion(0, 0, 0, 1);
        private Quaternion initial_model_bigleg_l = new Quaternion(0, 0, 0, 1);
        private Quaternion initial_model_litleg_l = new Quaternion(0, 0, 0, 1);
        //传感器的初始化矩阵
        private Quaternion[] initial_sensor = new Quaternion[12];
        //传感器初始化矩阵的逆矩阵
        private Quaternion[] inverse_initial_sensor = new Quaternion[12];
        #endregion
        #endregion
    }
}
