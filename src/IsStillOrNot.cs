/*
 * Keeps a sliding window of the latest samples for one or three channels and reports whether the
 * window is still, returning the per-channel mean as the resting value when it is. Samples go in
 * through CollectRawData, GetState reads the window and ReInit empties it. An instance should be
 * fed with only one overload, since each GetState reads the lists that its matching CollectRawData
 * fills.
 */
using System.Collections.Generic;
using System.Linq;

namespace Sensor
{
    /// <summary>
    /// 用于检测对应的加速度计/传感器是否处于静止状态并且计算偏移的角度
    /// </summary>
    public class IsStillOrNot
    {
        /// <summary>
        /// 当前是否处于静止状态
        /// </summary>
        public enum State { STILL, Moving,None };
        /// <summary>
        /// 收集数据
        /// </summary>
        public void CollectRawData(float[] input_data)
        {
            // Once the window holds raw_list_size (20) samples, the oldest is dropped before the
            // new one is added, so each list never exceeds 20 entries.
            if (raw_data_list1.Count >= raw_list_size)
            {
                raw_data_list1.RemoveAt(0);
                raw_data_list2.RemoveAt(0);
                raw_data_list3.RemoveAt(0);
            }

            // input_data must have at least three elements; any further ones are ignored.
            raw_data_list1.Add(input_data[0]);
            raw_data_list2.Add(input_data[1]);
            raw_data_list3.Add(input_data[2]);
        }
        public void CollectRawData(float input_data)
        {
            if (raw_data_list1.Count >= raw_list_size)
            {
                raw_data_list1.RemoveAt(0);
            }
            raw_data_list1.Add(input_data);
        }
        /// <summary>
        /// 得到当前是否处于静止状态，以及静止状态偏移的角度
        /// </summary>
        /// <param name="state_now">当前是否静止的状态标识</param>
        /// <param name="offsetAngle">该传感器需要改变的平静姿态</param>
        public void GetState(out State state_now,out float[] offsetAngle)
        {
            state_now = State.None;
            offsetAngle = new float[3];

            // Fewer than 10 samples gives None with zero offsets.
            if (raw_data_list1.Count >= 10)
            {
                float data1_shake = raw_data_list1.Max() - raw_data_list1.Min();
                float data2_shake = raw_data_list2.Max() - raw_data_list2.Min();
                float data3_shake = raw_data_list3.Max() - raw_data_list3.Min();

                // Still means every channel's spread (max minus min) is under 2: samples ranging
                // from 10.0 to 11.5 spread 1.5 and count as still, and the offset is their mean; a
                // spread of 2 or more on any channel gives Moving.
                if (data1_shake < 2 && data2_shake < 2 && data3_shake < 2)
                {
                    state_now = State.STILL;
                    offsetAngle[0] = raw_data_list1.Average();
                    offsetAngle[1] = raw_data_list2.Average();
                    offsetAngle[2] = raw_data_list3.Average();
                }
                else
                {
                    state_now = State.Moving;
                }
            }
        }

        /// <summary>
        /// Single-channel version of the same test, reading only the first list.
        /// </summary>
        public void GetState(out State state_now,out float offsetAngle)
        {
            state_now = State.None;
            offsetAngle = 0;

            if (raw_data_list1.Count >= 10)
            {
                float data1_shake = raw_data_list1.Max() - raw_data_list1.Min();

                if (data1_shake < 2)
                {
                    state_now = State.STILL;
                    offsetAngle = raw_data_list1.Average();
                }
                else
                {
                    state_now = State.Moving;
                }
                
            }

        }
     
        public int GetDataSize()
        {
            return raw_data_list1.Count;
        }
        /// <summary>
        /// 重新初始化
        /// </summary>
        public void ReInit()
        {
            raw_data_list1.Clear();
            raw_data_list2.Clear();
            raw_data_list3.Clear();
        }

        //收集数据的list
        private List<float> raw_data_list1 = new List<float>();
        private List<float> raw_data_list2 = new List<float>();
        private List<float> raw_data_list3 = new List<float>();
        //收集数据list的大小
        private int raw_list_size = 20;
    }
}
