/*
 * Works out which axis a device is mainly rotating about, and in which direction, from a stream of
 * three angular speeds. SetInputData feeds two rolling buffers: one holds magnitudes with a dead
 * band of 5, and the other holds signed values with the same band zeroed. GetAxis votes for the
 * axis with the largest summed magnitude and switches only after repeated agreement. GetAxisDir
 * reads the signs on the axis chosen by GetAxis. Both results are cached in fields and returned
 * unchanged while the evidence is not decisive.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Sensor
{
	public enum Axis
	{
		X = 0,
		Y = 1,
		Z = 2,
		STILL = 3,
		NONE = 4
	}

	public enum AxisDir
	{
		X_PLUS = 0,
		X_MINUS = 1,
		Y_PLUS = 2,
		Y_MINUS = 3,
		Z_PLUS = 4,
		Z_MINUS = 5,
		NONE = 6
	}

	public class RotateAxis
	{

		private string file_name = "RotateAxis.xml";

		private float[] input_data = new float[3];
		private List<float[]> data_list = new List<float[]>();

		private List<float[]> raw_data_list = new List<float[]>();

		private float[] raw_data = new float[3];

		/// <summary>
		/// Vote counters for X, Y, Z and the no-clear-winner case; all four are reset together when
		/// any one of them crosses its threshold.
		/// </summary>
		private float[] axis_occur_times = new float[4];
		private float m_occur_times = 10.0f;

		public RotateAxis()
		{
			list_size = 20;
			still_speed = 5;
			raw_list_size = 10;
			m_axis = Axis.NONE;
			m_axis_dir = AxisDir.NONE;
		}

		private Axis m_axis;
		private AxisDir m_axis_dir;


		private int list_size;
		private int raw_list_size;
		private int still_speed;
		/// <summary>
		/// Values strictly between -5 and 5 are treated as noise and become 0 in both buffers; the
		/// fixed arrays hold at most three values.
		/// </summary>
		public void SetInputData(float[] angle_speed)
		{
			for (int i = 0; i < angle_speed.Length; i++)
			{
				raw_data[i] = angle_speed[i];
				/* 判断是否是静止状态，静止状态下 输出的是一列不变的数值
				 * 之下的话，有可能输出噪音数据，视为静止 */
				if (raw_data[i] > -still_speed && raw_data[i] < still_speed)
				{
					raw_data[i] = 0.0f;
				}
				//先取绝对值，来判断是不是在移动
				input_data[i] = Math.Abs(angle_speed[i]);
				input_data[i] = ((input_data[i] < still_speed)) ? 0.0f : input_data[i];
			}

			//收集初始数据
			CollectData(input_data);
			CollectRawData(raw_data);
		}

		/// <summary>
		/// 收集初始数据
		/// </summary>
		/// <param name="input_data">Input data.</param>
		private void CollectData(float[] input_data)
		{
			// Trims only once the list exceeds list_size, so it settles at 21 entries: at 21, one
			// entry is removed and one is added.
			if (data_list.Count > list_size)
			{
				data_list.RemoveAt(0);
			}
			data_list.Add((float[])input_data.Clone());
		}

		private void CollectRawData(float[] input_data)
		{
			// Uses the same trimming rule as CollectData, so this buffer settles at 11 entries.
			if (raw_data_list.Count > raw_list_size)
			{
				raw_data_list.RemoveAt(0);
			}
			raw_data_list.Add((float[])input_data.Clone());
		}

		public Axis GetAxis()
		{
			// Until 20 samples have built up, the last decision is returned unchanged.
			if (data_list.Count < list_size)
			{
				return m_axis;
			}


			float X_data = 0;
			float Y_data = 0;
			float Z_data = 0;

			foreach (float[] v_list in data_list)
			{
				X_data += v_list[0];
				Y_data += v_list[1];
				Z_data += v_list[2];
			}

			if (X_data > Y_data && X_data > Z_data)
			{
				axis_occur_times[0]++;
				if (axis_occur_times[0] > m_occur_times)
				{
					ResetTime();
					data_list.Clear();
					raw_data_list.Clear();
					// A switch to X, Y or Z happens only from STILL, so starting from NONE the
					// axis must first be judged STILL; otherwise a winning axis just restarts the
					// vote and both buffers.
					if (m_axis == Axis.STILL)
						m_axis = Axis.X;
				}
			}
			else if (Y_data > Z_data && Y_data > X_data)
			{
				axis_occur_times[1]++;
				if (axis_occur_times[1] > m_occur_times)
				{
					ResetTime();
					data_list.Clear();
					raw_data_list.Clear();
					if (m_axis == Axis.STILL)
						m_axis = Axis.Y;
				}
			}
			else if (Z_data > Y_data && Z_data > X_data)
			{
				axis_occur_times[2]++;
				if (axis_occur_times[2] > m_occur_times)
				{
					ResetTime();
					data_list.Clear();
					raw_data_list.Clear();
					if (m_axis == Axis.STILL)
						m_axis = Axis.Z;
				}
			}

			else
			{
				// Ties, including all-zero sums while the device is still, vote for STILL; the
				// sixth such vote sets STILL and resets the counters but keeps the buffers.
				axis_occur_times[3]++;
				if (axis_occur_times[3] > 5.0f)
				{
					ResetTime();
					m_axis = Axis.STILL;
				}
			}

			return m_axis;
		}

		public AxisDir GetAxisDir()
		{
			// The buffer is empty right after GetAxis clears it, so NONE is returned then, while
			// m_axis_dir keeps its old value.
			if (raw_data_list.Count < 1)
			{
				return AxisDir.NONE;
			}
			else
			{
				int axis_plus_occur_times = 0;
				int axis_minus_occur_times = 0;
				switch (m_axis)
				{
				case Axis.X:
					axis_plus_occur_times = axis_minus_occur_times = 0;

					foreach (float[] v_list in raw_data_list)
					{
						if (v_list[0] > 0)
						{
							axis_plus_occur_times++;
						}
						if (v_list[0] < 0)
						{
							axis_minus_occur_times++;
						}
					}

					// A direction needs a majority of more than raw_list_size / 2 = 5 samples,
					// e.g. 7 positive, 3 negative and 1 zero give X_PLUS; otherwise the earlier
					// direction is kept.
					if (axis_plus_occur_times > axis_minus_occur_times && axis_plus_occur_times > raw_list_size / 2)
					{
						m_axis_dir = AxisDir.X_PLUS;

					}
					else if (axis_plus_occur_times < axis_minus_occur_times && axis_minus_occur_times > raw_list_size / 2)
					{
						m_axis_dir = AxisDir.X_MINUS;
					}

					break;
				case Axis.Y:
					axis_plus_occur_times = axis_minus_occur_times = 0;

					foreach (float[] v_list in raw_data_list)
					{
						if (v_list[1] > 0)
						{
							axis_plus_occur_times++;
						}
						if (v_list[1] < 0)
						{
							axis_minus_occur_times++;
						}
					}

					if (axis_plus_occur_times > axis_minus_occur_times && axis_plus_occur_times > raw_list_size / 2)
					{
						m_axis_dir = AxisDir.Y_PLUS;

					}
					else if (axis_plus_occur_times < axis_minus_occur_times && axis_minus_occur_times > raw_list_size / 2)
					{
						m_axis_dir = AxisDir.Y_MINUS;
					}

					break;
				case Axis.Z:
					axis_plus_occur_times = axis_minus_occur_times = 0;
					foreach (float[] v_list in raw_data_list)
					{
						if (v_list[2] > 0)
						{
							axis_plus_occur_times++;
						}
						if (v_list[2] < 0)
						{
							axis_minus_occur_times++;
						}
					}

					if (axis_plus_occur_times > axis_minus_occur_times && axis_plus_occur_times > raw_list_size / 2)
					{
						m_axis_dir = AxisDir.Z_PLUS;

					}
					else if (axis_plus_occur_times < axis_minus_occur_times && axis_minus_occur_times > raw_list_size / 2)
					{
						m_axis_dir = AxisDir.Z_MINUS;
					}

					break;
				case Axis.STILL:
					m_axis_dir = AxisDir.NONE;
					break;

				default:
					m_axis_dir = AxisDir.NONE;
					break;
				}
			}

			return m_axis_dir;
		}

		private void ResetTime()
		{
			for (int i = 0; i < axis_occur_times.Length; i++)
			{
				axis_occur_times[i] = 0.0f;
			}
		}

		public string Test_GetValue()
		{
			return "Test";
		}

	}
}
