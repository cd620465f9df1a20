/*
 * Turns sensor orientation quaternions into per-axis angles in degrees for a fixed set of
 * body-position exercise types. AngleProcessDat converts an initial and a live quaternion into
 * Euler triples in both ZYX and ZXY order through MyQuat2Eul. The exercise type then picks which
 * components and offsets form the X, Y and Z angles, wrapping them with AngleNormalized and in
 * some cases folding them with AngleNormalized90. TwoSensorAngleProcessDat converts two
 * simultaneous quaternions the same way and reduces them to one angle between the sensors, and
 * MyEul2Quat builds a quaternion from three angles.
 */
using System;
using UnityEngine;

namespace Sensor
{
    /// <summary>
    /// Holds no fields, so each method depends only on its arguments and one instance can serve any
    /// number of sensors or calls.
    /// </summary>
    public class Angle_Process
    {
        /// <summary>
        /// 动作类型
        /// </summary>
        public enum ActionType
        {
            /// <summary>
            /// The member passed in selects one case of the switch in AngleProcessDat;
            /// TwoSensorAngleProcessDat only tells the three Side members apart from all the
            /// others.
            /// </summary>
            StandFrontAndRear,                  //站立位前后屈伸
            StandLateral,                       //站立位左右侧屈 
            StandRotation,                      //站立位旋转
            SideFrontAndRear,                   //侧卧位前后屈伸
            SideLateral,                        //侧卧位左右侧屈
            SideRotation,                       //侧卧位旋转
            SupineFrontAndRear,                 //仰卧位前后屈伸
            SupineLateral,                      //仰卧位左右侧屈
            SupineRotation,                     //仰卧位旋转
            StandingLumbarJoints,               //站立位腰关节伸展和屈曲
            SupineLumbarJoints,                 //仰卧位腰关节伸展和屈曲
            SideLumbarJoints,                   //侧卧位腰关节伸展和屈曲
            DraftRotation,                      //牵引旋转
            DraftHandstand                      //牵引倒挂
        }

        /// <summary>
        /// 角度信息处理
        /// </summary>
        /// <param name="QuatDatInit">四元素初始值</param>
        /// <param name="QuatDatRealtime">四元素实时值</param>
        /// <param name="type">动作类型</param>
        /// <returns>角度值数组</returns>
        public float[] AngleProcessDat(Quaternion QuatDatInit, Quaternion QuatDatRealtime, ActionType type)
        {
            float[] Angle = new float[3];                           //0位置为X轴,1位置为Y轴,2位置为Z轴

            //四元素与欧拉角转换
            float[] EulerDatInit_ZXY;                               //初始欧拉角值（先绕Z轴旋转，再绕X轴旋转，最后绕Y轴旋转）
            float[] EulerDatInit_ZYX;                               //初始欧拉角值（先绕Z轴旋转，再绕Y轴旋转，最后绕X轴旋转）
            float[] EulerDatRealtime_ZXY;                           //实时欧拉角值（先绕Z轴旋转，再绕X轴旋转，最后绕Y轴旋转）
            float[] EulerDatRealtime_ZYX;                           //实时欧拉角值（先绕Z轴旋转，再绕Y轴旋转，最后绕X轴旋转）
            // Both orders are computed for both quaternions on every call because the cases mix
            // them: ZYX index 1 and ZXY index 0 come from Math.Asin and lie in [-90, 90], while
            // the other indices come from Math.Atan2 and lie in (-180, 180].
            EulerDatInit_ZYX = MyQuat2Eul(QuatDatInit);
            EulerDatRealtime_ZYX = MyQuat2Eul(QuatDatRealtime);
            EulerDatInit_ZXY = MyQuat2Eul(QuatDatInit, "zxy");
            EulerDatRealtime_ZXY = MyQuat2Eul(QuatDatRealtime, "zxy");


            //计算角度值
            float AngleX = 0;
            float AngleY = 0;
            float AngleZ = 0;
            // AngleXA is a second candidate for the X angle that some cases weigh against AngleX
            // before settling on X.
            float AngleXA = 0;
            // Every declared member has its own case; an integer cast to ActionType outside those
            // members matches none and returns three zeros.
            switch (type)
            {
                case ActionType.StandFrontAndRear:                  //站立位前后屈伸，保持Z0值时，此时欧拉角值都为0，X轴左转为I，下转为J，Y轴左转为K，下转为L
                    // Z is the change in ZYX yaw since the initial pose; e.g. initial 170 and live
                    // -170 give -340, which the wrap turns into 20.
                    AngleZ = EulerDatRealtime_ZYX[2] - EulerDatInit_ZYX[2];               //Z轴角度值计算
                    AngleZ = AngleNormalized(AngleZ);       //角度值归一化
                    // X comes straight from the live ZYX pitch, measured from zero rather than
                    // from the initial pose.
                    AngleX = EulerDatRealtime_ZYX[1] - 0;
                    AngleX = AngleNormalized(AngleX);       //角度值归一化

                    // Picks the source of Y by which arcsine angle is larger: when the ZXY pitch
                    // dominates, Y is the ZYX roll offset by 90 toward the initial roll's side,
                    // unless the ZXY pitch is under 5; otherwise Y is the ZXY middle angle offset
                    // by 90 toward the live ZYX pitch's side.
                    if (Math.Abs(EulerDatRealtime_ZYX[1]) < Math.Abs(EulerDatRealtime_ZXY[0]))      //实时欧拉角只有xy为非0值，Y为0，后续操作为使用欧拉角
                    {
                        // Math.Sign gives 0 for an initial roll of exactly 0, and then no offset
                        // is applied; e.g. initial roll 85 and live roll 120 give Y = 120 - 90 =
                        // 30.
                        AngleY = EulerDatRealtime_ZYX[0] - Math.Sign(EulerDatInit_ZYX[0]) * 90;   //Y轴角度值计算

                        if (Math.Abs(EulerDatRealtime_ZXY[0]) < 5)                                  //欧拉角和四元素除0时保持一致;Y为0，保持X轴值，保持+-
                        {
                            AngleY = EulerDatRealtime_ZXY[1] - Math.Sign(EulerDatRealtime_ZYX[1]) * 90;
                        }
                    }
                    else                                                                //使用四元素
                    {
                        AngleY = EulerDatRealtime_ZXY[1] - Math.Sign(EulerDatRealtime_ZYX[1]) * 90;
                    }
                    AngleY = AngleNormalized(AngleY);       //角度值归一化

                    /*非零则动作构成不完整，等于90时，欧拉角与四元素值一致，此值（从0开始）即为选取误差及状态的阈值，可调整*/

                    AngleXA = EulerDatRealtime_ZXY[0] - Math.Sign(EulerDatInit_ZYX[0]) * 90;
                    // X takes the larger magnitude of AngleXA and AngleX with AngleX's sign:
                    // always when |Y| is 95 or more or no larger than |X|, and otherwise only when
                    // the ZXY pitch is under 5, the ZYX pitch over 5 and |Y| over 30. E.g. AngleX
                    // 40 and AngleXA -70 give 70; an AngleX of exactly 0 stays 0 since its sign is
                    // 0.
                    if (Math.Abs(AngleY) < 95 && Math.Abs(AngleY) > Math.Abs(AngleX))
                    {

                        if (Math.Abs(EulerDatRealtime_ZXY[0]) < 5 && Math.Abs(EulerDatRealtime_ZYX[1]) > 5 && Math.Abs(AngleY) > 30)
                        {
                            AngleX = Math.Sign(AngleX) * Math.Max(Math.Abs(AngleXA), Math.Abs(AngleX));
                        }
                    }
                    else
                    {
                        AngleX = Math.Sign(AngleX) * Math.Max(Math.Abs(AngleXA), Math.Abs(AngleX));
                    }


                    // After the replacement X can exceed 90; then Y is folded into [-90, 90], and
                    // X between 80 and 90 clears Z without folding Y.
                    if (Math.Abs(AngleX) > 90)              //计算后的
                    {
                        AngleY = AngleNormalized90(AngleY);
                    }
                    if (Math.Abs(AngleX) > 80)              //计算后的X轴旋转角大于某阈值，判断为屈伸，Z无效
                    {
                        AngleZ = 0;
                    }
                    break;
                case ActionType.StandLateral:                               //站立位左右侧屈，保持Z0值时，此时欧拉角值都为0，X轴左转为I，下转为J，Y轴左转为K，下转为L
                    // Y is the ZYX roll offset by 90 toward the initial roll's side; if the
                    // wrapped result is above 90 it is rebuilt from the ZXY pitch offset toward
                    // the initial ZXY pitch's side.
                    AngleY = EulerDatRealtime_ZYX[0] - Math.Sign(EulerDatInit_ZYX[0]) * 90;               //静态数据保持正负一致
                    AngleY = AngleNormalized(AngleY);       //角度值归一化
                    if (AngleY > 90)
                    {
                        AngleY = EulerDatRealtime_ZXY[0] - Math.Sign(EulerDatInit_ZXY[0]) * 90;
                        AngleY = AngleNormalized(AngleY);     //角度值归一化
                    }

                    // X is the live ZYX pitch folded into [-90, 90], not a difference from the
                    // initial pose.
                    AngleX = EulerDatRealtime_ZYX[1] - 0;
                    AngleX = AngleNormalized(AngleX);       //角度值归一化
                    AngleX = AngleNormalized90(AngleX);

                    AngleZ = EulerDatRealtime_ZYX[2] - EulerDatInit_ZYX[2];                //初始各轴角度值计算
                    AngleZ = AngleNormalized(AngleZ);       //角度值归一化
                    break;
                // Same sources as StandLateral with X and Y swapped: X from the offset ZYX roll, Y
                // from the live ZYX pitch, Z from the yaw change, and no ZXY fallback for the
                // roll.
                case ActionType.StandingLumbarJoints:
                    AngleX = EulerDatRealtime_ZYX[0] - Math.Sign(EulerDatInit_ZYX[0]) * 90;               //静态数据保持正负一致
                    AngleX = AngleNormalized(AngleX);       //角度值归一化
                    AngleY = EulerDatRealtime_ZYX[1] - 0;

                    AngleY = AngleNormalized(AngleY);       //角度值归一化
                    AngleY = AngleNormalized90(AngleY);

                    AngleZ = EulerDatRealtime_ZYX[2] - EulerDatInit_ZYX[2];
                    AngleZ = AngleNormalized(AngleZ);       //角度值归一化
                    break;
                case ActionType.StandRotation:                              //站立位旋转，保持Z0值时，此时欧拉角值都为0，X轴左转为I，下转为J，Y轴左转为K，下转为L
                    AngleZ = EulerDatRealtime_ZYX[2] - EulerDatInit_ZYX[2];               //初始各轴角度值计算
                    AngleZ = AngleNormalized(AngleZ);       //角度值归一化
                    AngleY = EulerDatRealtime_ZYX[0] - Math.Sign(EulerDatInit_ZYX[0]) * 90;
                    AngleY = AngleNormalized(AngleY);       //角度值归一化
                    // X here is the raw ZYX pitch and goes through neither normalization, staying
                    // in the arcsine range [-90, 90].
                    AngleX = EulerDatRealtime_ZYX[1] - 0;
                    break;
                case ActionType.SupineFrontAndRear:                        //仰卧位前后屈伸，保持Z0值时，Y左转为K，下转为L，X轴上转为C，下转为D
                    // X is the ZXY pitch mirrored whenever the live ZXY middle angle is negative,
                    // so its sign flips as that angle crosses zero.
                    AngleX = EulerDatRealtime_ZXY[0] - 0;                    //静态初始各轴角度值计算
                    if (EulerDatRealtime_ZXY[1] < 0)
                    {
                        AngleX = -AngleX;
                    }
                    AngleX = AngleNormalized(AngleX);       //角度值归一化

                    // When the ZYX pitch outweighs the ZXY pitch, Z is the ZXY middle angle offset
                    // by 90 toward its initial side, unless the ZYX pitch is under 5; otherwise Z
                    // is the ZYX roll offset by 90 toward the live ZXY pitch's side. Z is then
                    // wrapped and folded into [-90, 90].
                    if (Math.Abs(EulerDatRealtime_ZYX[1]) > Math.Abs(EulerDatRealtime_ZXY[0]))
                    {
                        AngleZ = EulerDatRealtime_ZXY[1] - Math.Sign(EulerDatInit_ZXY[1]) * 90;
                        if (Math.Abs(EulerDatRealtime_ZYX[1]) < 5)
                        {
                            AngleZ = EulerDatRealtime_ZYX[0] - Math.Sign(EulerDatRealtime_ZXY[0]) * 90;
                        }
                    }
                    else
                    {
                        AngleZ = EulerDatRealtime_ZYX[0] - Math.Sign(EulerDatRealtime_ZXY[0]) * 90;
                    }
                    AngleZ = AngleNormalized(AngleZ);       //角度值归一化
                    AngleZ = AngleNormalized90(AngleZ);
                    // This replacement mirrors the standing one with Z in place of Y, but its
                    // inner test needs the ZYX pitch under 5 and |Z| under 80, and AngleXA is the
                    // ZYX pitch offset toward the initial ZXY middle angle's side.
                    AngleXA = EulerDatRealtime_ZYX[1] - Math.Sign(EulerDatInit_ZXY[1]) * 90;
                    if (Math.Abs(AngleZ) < 95 && Math.Abs(AngleZ) > Math.Abs(AngleX))
                    {

                        if (Math.Abs(EulerDatRealtime_ZYX[1]) < 5 && Math.Abs(AngleZ) < 80)
                        {
                            AngleX = Math.Sign(AngleX) * Math.Max(Math.Abs(AngleXA), Math.Abs(AngleX));
                        }
                    }
                    else
                    {
                        AngleX = Math.Sign(AngleX) * Math.Max(Math.Abs(AngleXA), Math.Abs(AngleX));
                    }
                    // Negating changes only the sign, so an X beyond 90 stays beyond 90 in
                    // magnitude; e.g. 120 becomes -120.
                    if (Math.Abs(AngleX) > 90)              //计算后的
                    {
                        AngleX = -AngleX;
                    }
                    // Y is the change in the ZXY third angle since the initial pose, wrapped to
                    // (-180, 180].
                    AngleY = EulerDatRealtime_ZXY[2] - EulerDatInit_ZXY[2];     //初始各轴角度值计算
                    AngleY = AngleNormalized(AngleY);       //角度值归一化
                    break;
                case ActionType.SupineLateral:                           //仰卧位左右侧屈，保持Z0值时，Y左转为K，下转为L，X轴上转为C，下转为D
                    // All three axes come from the ZXY triple: Z is the middle angle offset by 90
                    // toward its initial side, Y the change in the third angle, X the live pitch.
                    AngleZ = EulerDatRealtime_ZXY[1] - Math.Sign(EulerDatInit_ZXY[1]) * 90;
                    AngleZ = AngleNormalized(AngleZ);       //角度值归一化

                    AngleY = EulerDatRealtime_ZXY[2] - EulerDatInit_ZXY[2];     //初始各轴角度值计算
                    AngleY = AngleNormalized(AngleY);       //角度值归一化

                    AngleX = EulerDatRealtime_ZXY[0] - 0;
                    AngleX = AngleNormalized(AngleX);       //角度值归一化
                    break;
                case ActionType.SideLumbarJoints:
                    // Same three ZXY sources as SupineLateral, assigned as X from the third-angle
                    // change, Z from the offset middle angle and Y from the live pitch.
                    AngleX = EulerDatRealtime_ZXY[2] - EulerDatInit_ZXY[2];     //初始各轴角度值计算
                    AngleX = AngleNormalized(AngleX);       //角度值归一化
                    AngleZ = EulerDatRealtime_ZXY[1] - Math.Sign(EulerDatInit_ZXY[1]) * 90;
                    AngleZ = AngleNormalized(AngleZ);       //角度值归一化

                    AngleY = EulerDatRealtime_ZXY[0] - 0;
                    AngleY = AngleNormalized(AngleY);       //角度值归一化
                    break;
                case ActionType.SupineRotation:                            //仰卧位旋转 ，保持Z0值时，Y左转为K，下转为L，X轴上转为C，下转为D
                    // Z starts as in SupineLateral and X as in SupineFrontAndRear, including the
                    // same AngleXA replacement with its 5 and 80 thresholds.
                    AngleZ = EulerDatRealtime_ZXY[1] - Math.Sign(EulerDatInit_ZXY[1]) * 90;
                    AngleZ = AngleNormalized(AngleZ);       //角度值归一化
                    AngleX = EulerDatRealtime_ZXY[0] - 0;    //静态初始各轴角度值计算
                    if (EulerDatRealtime_ZXY[1] < 0)
                    {
                        AngleX = -AngleX;
                    }
                    AngleX = AngleNormalized(AngleX);       //角度值归一化
                    AngleXA = EulerDatRealtime_ZYX[1] - Math.Sign(EulerDatInit_ZXY[1]) * 90;
                    if (Math.Abs(AngleZ) < 95 && Math.Abs(AngleZ) > Math.Abs(AngleX))
                    {

                        if (Math.Abs(EulerDatRealtime_ZYX[1]) < 5 && Math.Abs(AngleZ) < 80)
                        {
                            AngleX = Math.Sign(AngleX) * Math.Max(Math.Abs(AngleXA), Math.Abs(AngleX));
                        }
                    }
                    else
                    {
                        AngleX = Math.Sign(AngleX) * Math.Max(Math.Abs(AngleXA), Math.Abs(AngleX));
                    }
                    // Above 45 degrees of X, Z keeps its sign but takes its size from the live ZYX
                    // roll's distance to 90; e.g. Z -20 and roll 130 give -40, while a Z of
                    // exactly 0 stays 0.
                    if (Math.Abs(AngleX) > 45)              //计算后的
                    {
                        AngleZ = Math.Sign(AngleZ) * Math.Abs(EulerDatRealtime_ZYX[0] - 90);
                    }
                    AngleZ = AngleNormalized(AngleZ);

                    AngleY = EulerDatRealtime_ZXY[2] - EulerDatInit_ZXY[2];     //初始各轴角度值计算
                    AngleY = AngleNormalized(AngleY);       //角度值归一化
                    break;
                case ActionType.SideFrontAndRear:                          //侧卧位前后屈伸，保持Z0值时，Y左转为I，下转为J，X轴左转为K，下转为L
                    // In the side positions X is the change in ZYX yaw since the initial pose.
                    AngleX = EulerDatRealtime_ZYX[2] - EulerDatInit_ZYX[2];          //静态初始各轴角度值计算
                    AngleX = AngleNormalized(AngleX);       //角度值归一化

                    // Y is the live ZYX roll with no initial offset.
                    AngleY = EulerDatRealtime_ZYX[0] - 0;  //保持全为正角度值
                    AngleY = AngleNormalized(AngleY);       //角度值归一化

                    // An initial ZXY middle angle beyond 90 means the pose starts near 180, so 180
                    // is subtracted to make Z read near zero at the start; e.g. initial 170 and
                    // live 175 give -5, and initial -170 with live -170 gives -350, wrapped to 10.
                    if (Math.Abs(EulerDatInit_ZXY[1]) > 90)
                    {
                        AngleZ = EulerDatRealtime_ZXY[1] - 180;
                    }
                    else
                    {
                        AngleZ = EulerDatRealtime_ZXY[1] - 0;         //静态初始各轴角度值计算
                    }
                    AngleZ = AngleNormalized(AngleZ);       //角度值归一化
                    break;
                case ActionType.SideLateral:                               //侧卧位左右侧屈，保持Z0值时，Y左转为I，下转为J，X轴左转为K，下转为L
                    // Like SideFrontAndRear, except the 180 offset chosen by the initial ZXY
                    // middle angle applies to Y as well as to Z.
                    AngleX = EulerDatRealtime_ZYX[2] - EulerDatInit_ZYX[2];          //静态初始各轴角度值计算
                    AngleX = AngleNormalized(AngleX);       //角度值归一化

                    if (Math.Abs(EulerDatInit_ZXY[1]) > 90)
                    {
                        AngleY = EulerDatRealtime_ZYX[0] - 180;
                        AngleZ = EulerDatRealtime_ZXY[1] - 180;
                    }
                    else
                    {
                        AngleY = EulerDatRealtime_ZYX[0] - 0;  //保持全为正角度值
                        AngleZ = EulerDatRealtime_ZXY[1] - 0;         //静态初始各轴角度值计算
                    }
                    AngleY = AngleNormalized(AngleY);       //角度值归一化
                    AngleZ = AngleNormalized(AngleZ);       //角度值归一化
                    break;
                case ActionType.SupineLumbarJoints:
                    // Same structure as SideLateral, with the yaw change placed in Y and the ZYX
                    // roll, with its optional 180 offset, placed in X.
                    AngleY = EulerDatRealtime_ZYX[2] - EulerDatInit_ZYX[2];          //静态初始各轴角度值计算
                    AngleY = AngleNormalized(AngleY);       //角度值归一化

                    if (Math.Abs(EulerDatInit_ZXY[1]) > 90)
                    {
                        AngleX = EulerDatRealtime_ZYX[0] - 180;
                        AngleZ = EulerDatRealtime_ZXY[1] - 180;
                    }
                    else
                    {
                        AngleX = EulerDatRealtime_ZYX[0] - 0;  //保持全为正角度值
                        AngleZ = EulerDatRealtime_ZXY[1] - 0;         //静态初始各轴角度值计算
                    }
                    AngleX = AngleNormalized(AngleX);       //角度值归一化
                    AngleZ = AngleNormalized(AngleZ);       //角度值归一化
                    break;
                // When the initial ZXY middle angle is beyond 90, Z is offset by 180 toward that
                // angle's side; Y comes from the ZYX roll while the live ZYX pitch stays under 45,
                // and from the ZXY pitch at 45 or more.
                case ActionType.SideRotation:                               //侧卧位旋转，保持Z0值时，Y左转为I，下转为J，X轴左转为K，下转为L
                                                                            //注意欧拉角应当使用ZXY方式进行转换
                    if (Math.Abs(EulerDatInit_ZXY[1]) > 90)
                    {
                        // E.g. initial -175 and live 178 give 178 + 180 = 358, which the wrap
                        // turns into -2.
                        AngleZ = EulerDatRealtime_ZXY[1] - Math.Sign(EulerDatInit_ZXY[1]) * 180;

                        if (Math.Abs(EulerDatRealtime_ZYX[1]) < 45)
                        {
                            AngleY = EulerDatRealtime_ZYX[0] - 180;
                        }
                        else
                        {
                            // The ZXY pitch is taken without any 180 offset, unlike the ZYX roll
                            // in the branch above it.
                            AngleY = EulerDatRealtime_ZXY[0] - 0;
                        }
                    }
                    else
                    {
                        AngleZ = EulerDatRealtime_ZXY[1] - 0;

                        if (Math.Abs(EulerDatRealtime_ZYX[1]) < 45)
                        {
                            AngleY = EulerDatRealtime_ZYX[0] - 0;
                        }
                        else
                        {
                            AngleY = EulerDatRealtime_ZXY[0] - 0;
                        }
                    }
                    AngleZ = AngleNormalized(AngleZ);       //角度值归一化
                    AngleY = AngleNormalized(AngleY);       //角度值归一化
                    // X is the ZYX yaw change, computed the same way whichever branch ran above.
                    AngleX = EulerDatRealtime_ZYX[2] - EulerDatInit_ZYX[2];          //静态初始各轴角度值计算
                    AngleX = AngleNormalized(AngleX);       //角度值归一化
                    break;
                case ActionType.DraftHandstand:                                     //牵引倒挂
                    // Same steps as StandFrontAndRear up to the X replacement; the fold of Y here
                    // tests the signed X above 90 rather than its magnitude, and Z is never
                    // cleared.
                    AngleZ = EulerDatRealtime_ZYX[2] - EulerDatInit_ZYX[2];               //Z轴角度值计算
                    AngleZ = AngleNormalized(AngleZ);       //角度值归一化
                    AngleX = EulerDatRealtime_ZYX[1] - 0;
                    AngleX = AngleNormalized(AngleX);       //角度值归一化

                    if (Math.Abs(EulerDatRealtime_ZYX[1]) < Math.Abs(EulerDatRealtime_ZXY[0]))      //实时欧拉角只有xy为非0值，Y为0，后续操作为使用欧拉角
                    {
                        AngleY = EulerDatRealtime_ZYX[0] - Math.Sign(EulerDatInit_ZYX[0]) * 90;   //Y轴角度值计算
                        if (Math.Abs(EulerDatRealtime_ZXY[0]) < 5)  //欧拉角和四元素除0时保持一致;Y为0，保持X轴值，保持+-
                        {
                            AngleY = EulerDatRealtime_ZXY[1] - Math.Sign(EulerDatRealtime_ZYX[1]) * 90;
                        }
                    }
                    else
                    {
                        AngleY = EulerDatRealtime_ZXY[1] - Math.Sign(EulerDatRealtime_ZYX[1]) * 90;
                    }
                    AngleY = AngleNormalized(AngleY);       //角度值归一化

                    AngleXA = EulerDatRealtime_ZXY[0] - Math.Sign(EulerDatInit_ZYX[0]) * 90;
                    if (Math.Abs(AngleY) < 95 && Math.Abs(AngleY) > Math.Abs(AngleX))
                    {

                        if (Math.Abs(EulerDatRealtime_ZXY[0]) < 5 && Math.Abs(EulerDatRealtime_ZYX[1]) > 5 && Math.Abs(AngleY) > 30)
                        {
                            AngleX = Math.Sign(AngleX) * Math.Max(Math.Abs(AngleXA), Math.Abs(AngleX));
                        }
                    }
                    else
                    {
                        AngleX = Math.Sign(AngleX) * Math.Max(Math.Abs(AngleXA), Math.Abs(AngleX));
                    }
                    if (AngleX > 90)              //计算后的
                    {
                        AngleY = AngleNormalized90(AngleY);
                    }
                    break;
                case ActionType.DraftRotation:                                      //牵引旋转，保持Z0值时，此时欧拉角值都为0，X轴左转为I，下转为J，Y轴左转为K，Z轴左转为N，下转为O
                    // The Y offset depends on whether the initial ZYX roll is strictly positive; a
                    // roll of zero or less adds 90 instead of subtracting it.
                    if (EulerDatInit_ZYX[0] > 0)
                    {
                        AngleY = EulerDatRealtime_ZYX[0] - 90;
                    }
                    else
                    {
                        AngleY = EulerDatRealtime_ZYX[0] + 90;
                    }
                    AngleY = AngleNormalized(AngleY);           //角度值归一化
                    // X is the ZYX pitch offset by 90 toward the initial ZXY middle angle's side,
                    // so it spans [-180, 180] before the wrap, and 0 when that initial angle is
                    // exactly 0.
                    AngleX = EulerDatRealtime_ZYX[1] - Math.Sign(EulerDatInit_ZXY[1]) * 90;
                    AngleX = AngleNormalized(AngleX);           //角度值归一化
                    AngleZ = EulerDatRealtime_ZYX[2] - EulerDatInit_ZYX[2];             //Z轴角度值计算
                    AngleZ = AngleNormalized(AngleZ);           //角度值归一化
                    break;
            }
            Angle[0] = AngleX;                  //X轴角
            Angle[1] = AngleY;                  //Y轴角
            Angle[2] = AngleZ;                  //Z轴角

            return Angle;
        }

        /// <summary>
        /// 计算角度值归一化函数，将差值映射到(-180,180]
        /// </summary>
        /// <param name="Angle">计算出来的角度值</param>
        private float AngleNormalized(float Angle)
        {
            // One correction is enough for the differences built above, which lie within (-360,
            // 360]; inputs in (-540, 540] land in (-180, 180]. E.g. 340 becomes -20 and exactly
            // -180 becomes 180.
            if (Angle > 180)
            {
                Angle = Angle - 360;
            }
            if (Angle <= -180)
            {
                Angle = 360 + Angle;
            }
            return Angle;
        }


        /// <summary>
        /// 计算角度值归一化函数，将差值映射到[-90,90]
        /// </summary>
        /// <param name="Angle">计算出来的角度值</param>
        private float AngleNormalized90(float Angle)
        {
            // Shifts by 180 rather than 360, folding an angle onto the opposite direction instead
            // of wrapping it: 120 becomes -60, -100 becomes 80, and ±90 stay as they are. Inputs
            // in [-270, 270] end in [-90, 90].
            if (Angle > 90)
            {
                Angle = Angle - 180;
            }
            if (Angle < -90)
            {
                Angle = 180 + Angle;
            }
            return Angle;
        }

        /// <summary>
        /// 两传感器角度值处理函数，一个双轴一个三轴，双轴为根部传感器，三轴为后部传感器
        /// </summary>
        /// <param name="QuatDatA">传感器A的四元素信息</param>
        /// <param name="QuatDatB">传感器B的四元素信息</param>
        /// <param name="typeA">传感器A的类型</param>
        /// <returns>角度值</returns>
        public float TwoSensorAngleProcessDat(Quaternion QuatDatA, Quaternion QuatDatB, Angle_Process.ActionType typeA)
        {
            float[] EulerDatA_ZYX;                               //A初始欧拉角值（先绕Z轴旋转，再绕Y轴旋转，最后绕X轴旋转）
            float[] EulerDatB_ZYX;                               //B初始欧拉角值（先绕Z轴旋转，再绕Y轴旋转，最后绕X轴旋转）
            float[] EulerDatA_ZXY;                               //A初始欧拉角值（先绕Z轴旋转，再绕X轴旋转，最后绕Y轴旋转）
            float[] EulerDatB_ZXY;                               //B初始欧拉角值（先绕Z轴旋转，再绕X轴旋转，最后绕Y轴旋转）
            float EulerLeft = 0;
            float EulerRight = 0;
            float Angle = 0;
            // Both quaternions are converted in both orders: the ZYX triples supply the two
            // compared angles, and the ZXY pitch of each sensor decides how they combine.
            EulerDatA_ZYX = MyQuat2Eul(QuatDatA);
            EulerDatB_ZYX = MyQuat2Eul(QuatDatB);
            EulerDatA_ZXY = MyQuat2Eul(QuatDatA, "zxy");
            EulerDatB_ZXY = MyQuat2Eul(QuatDatB, "zxy");
            // The three Side types compare the ZYX yaw of each sensor; every other type compares
            // the ZYX pitch.
            switch (typeA)
            {
                case ActionType.SideFrontAndRear:
                case ActionType.SideLateral:
                case ActionType.SideRotation:
                    EulerLeft = EulerDatA_ZYX[2];
                    EulerRight = EulerDatB_ZYX[2];
                    break;
                default:                    
                    EulerLeft = EulerDatA_ZYX[1];
                    EulerRight = EulerDatB_ZYX[1];
                    break;
            }


            // A sensor whose ZXY pitch is within 5 of zero, when the two pitches are not both
            // positive or both negative, has its angle pinned to ±90 by its own sign; an angle of
            // exactly 0 stays 0.
            if (Math.Abs(EulerDatA_ZXY[0]) < 5 && !(EulerDatA_ZXY[0] * EulerDatB_ZXY[0] > 0))
            {
                EulerLeft = Math.Sign(EulerLeft) * 90;
            }
            

            if (Math.Abs(EulerDatB_ZXY[0]) < 5 && !(EulerDatA_ZXY[0] * EulerDatB_ZXY[0] > 0))
            {
                EulerRight = Math.Sign(EulerRight) * 90;
            }


            // Same-signed pitches, or either pitch near zero, give 180 minus the absolute
            // difference: e.g. left 30 and right -20 differ by 50, giving 130.
            if (EulerDatA_ZXY[0] * EulerDatB_ZXY[0] > 0 || Math.Abs(EulerDatA_ZXY[0]) < 5 || Math.Abs(EulerDatB_ZXY[0]) < 5)
            {
                Angle = EulerLeft - EulerRight;
                if (Angle> 0)
                {
                    Angle = 180 - Angle;
                }
                else
                {
                    Angle = 180 + Angle;
                }      
            }
            else if(EulerDatA_ZXY[0] * EulerDatB_ZXY[0] <= 0)
            {
                // The else-if test holds for opposite-signed pitches, and then the result is the
                // absolute sum; e.g. 30 and -20 give 10.
                Angle = Math.Abs(EulerLeft + EulerRight);
            }
            return Angle;
        }



        /// <summary>
        /// 四元素转欧拉角
        /// </summary>
        public float[] MyQuat2Eul(Quaternion QuatDat, String mytype = "zyx")    //旋转方式ZYX
        {                                                                               //旋转方式ZXY
            // In both orders index 0 is the angle about x, 1 about y and 2 about z, all in
            // degrees; only which one comes from Math.Asin differs, y for ZYX and x for ZXY.
            float[] EulerDat = new float[3];                   //需要返回值

            // Components are widened to double for the trigonometry, and the quaternion is used as
            // given, without normalizing it.
            double Quatx = QuatDat.x;
            double Quaty = QuatDat.y;
            double Quatz = QuatDat.z;
            double Quatw = QuatDat.w;

            double rll, rpp, ryy;
            // The order string is lowered first, and any text other than zyx or zxy falls to the
            // default branch, which repeats the ZYX formulas.
            switch (mytype.ToLower())
            {
                case "zyx":                                                      //旋转方式ZYX
                    double temp1 = 2 * (Quatw * Quaty - Quatz * Quatx);
                    // Math.Asin returns NaN outside [-1, 1], so an argument that rounding or a
                    // non-unit quaternion pushes past ±1 is clamped to exactly ±1, giving ±90
                    // degrees.
                    if (Math.Abs(temp1) > 1)
                    {
                        temp1 = Math.Sign(temp1);
                    }
                    rpp = Math.Atan2(2 * (Quatw * Quatx + Quaty * Quatz), 1 - 2 * (Quatx * Quatx + Quaty * Quaty));   //x轴上的转动（绕自己），欧拉角
                    rll = Math.Asin(temp1);                                                                       //y轴上的转动（绕外部y），对应欧拉角第二个参数，X轴
                    ryy = Math.Atan2(2 * (Quatw * Quatz + Quatx * Quaty), 1 - 2 * (Quaty * Quaty + Quatz * Quatz));   //z轴上的转动（绕外部x），欧拉角
                    break;
                case "zxy":                                                     //旋转方式ZXY
                    // The ZXY clamp works the same way, here on the term that becomes the angle
                    // about x.
                    double temp2 = 2 * (Quatw * Quatx + Quatz * Quaty);
                    if (Math.Abs(temp2) > 1)
                    {
                        temp2 = Math.Sign(temp2);
                    }
                    rpp = Math.Asin(temp2);     //x轴上的转动（绕外部x），对应欧拉角第一个参数，Y轴
                    rll = Math.Atan2(2 * (Quatw * Quaty - Quatx * Quatz), 1 - 2 * (Quatx * Quatx + Quaty * Quaty));   //y轴上的转动（绕自己），对应欧拉角第二个参数，Z轴
                    ryy = Math.Atan2(2 * (Quatw * Quatz - Quatx * Quaty), 1 - 2 * (Quatx * Quatx + Quatz * Quatz));   //z轴上的转动（绕外部y），对应欧拉角第三个参数，X轴
                    break;
                default:                                                         //旋转方式ZYX
                    double temp3 = 2 * (Quatw * Quaty - Quatz * Quatx);
                    if (Math.Abs(temp3) > 1)
                    {
                        temp3 = Math.Sign(temp3);
                    }
                    rpp = Math.Atan2(2 * (Quatw * Quatx + Quaty * Quatz), 1 - 2 * (Quatx * Quatx + Quaty * Quaty));   //x轴上的转动（绕自己），欧拉角
                    rll = Math.Asin(temp3);                                                                       //y轴上的转动（绕外部y），对应欧拉角第二个参数，X轴
                    ryy = Math.Atan2(2 * (Quatw * Quatz + Quatx * Quaty), 1 - 2 * (Quaty * Quaty + Quatz * Quatz));   //z轴上的转动（绕外部x），欧拉角
                    break;
            }
            // Radians are converted to degrees and narrowed to float, keeping the x, y, z index
            // order.
            EulerDat[0] = (float)(rpp * 180 / Math.PI);
            EulerDat[1] = (float)(rll * 180 / Math.PI);
            EulerDat[2] = (float)(ryy * 180 / Math.PI);
            return EulerDat;
        }

        /// <summary>
        /// 欧拉角转四元素
        /// </summary>
        public Quaternion MyEul2Quat(float x, float y, float z, String mytype="zyx")
        {
            Quaternion QuatDat;
            QuatDat = new Quaternion();
            // x, y and z are degrees about the x, y and z axes, converted to radians; every
            // product below uses half-angles.
            double pp = x * (Math.PI) / 180;
            double rr = y * Math.PI / 180;
            double yy = z * Math.PI / 180;
            double w, qx, qy, qz;

            switch (mytype.ToLower())
            {
                case "zyx":                                     //旋转方式ZYX
                    // For ZYX these are the usual roll-pitch-yaw products, so passing back the
                    // three values MyQuat2Eul returns in that order rebuilds a unit quaternion up
                    // to an overall sign while the y angle stays away from ±90.
                    w = Math.Cos(pp / 2) * Math.Cos(rr / 2) * Math.Cos(yy / 2) + Math.Sin(pp / 2) * Math.Sin(rr / 2) * Math.Sin(yy / 2);
                    qx = Math.Sin(pp / 2) * Math.Cos(rr / 2) * Math.Cos(yy / 2) - Math.Cos(pp / 2) * Math.Sin(rr / 2) * Math.Sin(yy / 2);
                    qy = Math.Cos(pp / 2) * Math.Sin(rr / 2) * Math.Cos(yy / 2) + Math.Sin(pp / 2) * Math.Cos(rr / 2) * Math.Sin(yy / 2);
                    qz = Math.Cos(pp / 2) * Math.Cos(rr / 2) * Math.Sin(yy / 2) - Math.Sin(pp / 2) * Math.Sin(rr / 2) * Math.Cos(yy / 2);
                    break;
                case "zxy":                                     //旋转方式ZXY
                    // ZXY differs from ZYX only in the sign of the second product in w and in qz.
                    w = Math.Cos(pp / 2) * Math.Cos(rr / 2) * Math.Cos(yy / 2) - Math.Sin(pp / 2) * Math.Sin(rr / 2) * Math.Sin(yy / 2);
                    qx = Math.Sin(pp / 2) * Math.Cos(rr / 2) * Math.Cos(yy / 2) - Math.Cos(pp / 2) * Math.Sin(rr / 2) * Math.Sin(yy / 2);
                    qy = Math.Cos(pp / 2) * Math.Sin(rr / 2) * Math.Cos(yy / 2) + Math.Sin(pp / 2) * Math.Cos(rr / 2) * Math.Sin(yy / 2);
                    qz = Math.Cos(pp / 2) * Math.Cos(rr / 2) * Math.Sin(yy / 2) + Math.Sin(pp / 2) * Math.Sin(rr / 2) * Math.Cos(yy / 2);
                    break;
                default:                                        //旋转方式ZYX
                    w = Math.Cos(pp / 2) * Math.Cos(rr / 2) * Math.Cos(yy / 2) + Math.Sin(pp / 2) * Math.Sin(rr / 2) * Math.Sin(yy / 2);
                    qx = Math.Sin(pp / 2) * Math.Cos(rr / 2) * Math.Cos(yy / 2) - Math.Cos(pp / 2) * Math.Sin(rr / 2) * Math.Sin(yy / 2);
                    qy = Math.Cos(pp / 2) * Math.Sin(rr / 2) * Math.Cos(yy / 2) + Math.Sin(pp / 2) * Math.Cos(rr / 2) * Math.Sin(yy / 2);
                    qz = Math.Cos(pp / 2) * Math.Cos(rr / 2) * Math.Sin(yy / 2) - Math.Sin(pp / 2) * Math.Sin(rr / 2) * Math.Cos(yy / 2);
                    break;
            }            
            // The quaternion starts with all components zero, and all four are then overwritten,
            // narrowed from double to float.
            QuatDat.x=(float)qx;
            QuatDat.y=(float)qy;
            QuatDat.z=(float)qz;
            QuatDat.w = (float)w;

            return QuatDat;
        }

    }
}
