/*
 * Rates how strongly a sensor signal is moving by keeping the last 20 samples per axis and mapping
 * the spread between the largest and smallest buffered value onto nine levels. Samples arrive
 * through CollectRawData, either one value per call for a single axis or three values per call.
 * The GetState overloads then read the buffers and use single-axis mode when the second buffer
 * holds fewer than 10 samples. Two overloads also report the buffered average as an offset, but
 * only when the level is STILL. ReInit empties every buffer.
 */
using System;
using System.Linq;

namespace Sensor
{
	public class MoveLevel
	{
		/// <summary>
		/// 运动幅度状态
		/// </summary>
		public enum State
		{
			/// <summary>
			/// STILL through Eighth match the integer levels 0 to 8 that get_state computes; None
			/// is only the default GetState reports before 10 samples exist.
			/// </summary>
			STILL = 0,
			First ,
			Second ,
			Third ,
			Fourth ,
			Fifth ,
			Sixth ,
			Seventh ,
			Eighth ,
			None
		}
		
		/// <summary>
		/// 负责收集特定运动形式下的数据
		/// 可以按照需求发送 一位数据或者三位数据
		/// 会自动按照传入的数量来判断，判断结果会不同
		/// 也就是说可以随意选择单轴或者三轴的判断
		/// 运动幅度，会根据目前手机的运动方向 进行判断
		/// 所以需要给他提供 需要参与运算的轴的数据
		/// </summary>
		/// <param name="input_data">Input_data.</param>

		private System.Collections.Generic.List<float> raw_data_list1 = new System.Collections.Generic.List<float>();
		private System.Collections.Generic.List<float> raw_data_list2 = new System.Collections.Generic.List<float>();
		private System.Collections.Generic.List<float> raw_data_list3 = new System.Collections.Generic.List<float>();
		/// <summary>
		/// Window length shared by all three buffers; once the first buffer reaches it, the oldest
		/// sample is dropped before each new one is added.
		/// </summary>
		private int raw_list_size = 20;

		/// <summary>
		/// Reads indices 0 to 2, so the array needs at least three values; the trim is decided on
		/// the first buffer's count and applied to all three at once.
		/// </summary>
		public void CollectRawData ( float[] input_data ) 
		{
			if ( raw_data_list1.Count >= raw_list_size )
			{
				raw_data_list1.RemoveAt(0);
				raw_data_list2.RemoveAt(0);
				raw_data_list3.RemoveAt(0);
			}
			raw_data_list1.Add(input_data[0]);
			raw_data_list2.Add(input_data[1]);
			raw_data_list3.Add(input_data[2]);
		}

		/// <summary>
		/// Single-axis path: only the first buffer grows, so when only this overload is used the
		/// others stay below 10 and GetState takes its one-axis branch.
		/// </summary>
		public void CollectRawData ( float input_data )
		{
			if ( raw_data_list1.Count >= raw_list_size )
			{
				raw_data_list1.RemoveAt(0);
			}
			raw_data_list1.Add(input_data);
		}

		/// <summary>
		/// 获取经过计算后的状态值
		/// </summary>
		/// <param name="state_now">State now.</param>
		public void GetState ( out State state_now ) 
		{
			state_now = State.None;
			// With fewer than 10 buffered samples the result stays None.
			if ( raw_data_list1.Count >= 10 )
			{
				if ( raw_data_list2.Count < 10 )
				{
					var max = raw_data_list1.Max();
					var min = raw_data_list1.Min();
					var dif = max - min;
					state_now = get_state(dif);
				}else
				{
					var max = raw_data_list1.Max();
					var min = raw_data_list1.Min();
					var dif1 = max - min;
					max = raw_data_list2.Max();
					min = raw_data_list2.Min();
					var dif2 = max - min;
					max = raw_data_list3.Max();
					min = raw_data_list3.Min();
					var dif3 = max - min;
					// The axis with the widest swing decides the level, e.g. spreads of 1.5, 4.2
					// and 0.8 give 4.2 and so State.Second.
					var dif_max = get_max( dif1 , dif2 ,dif3);
					state_now = get_state( dif_max );
				}

			}

		}

		public void GetState ( out State state_now , out float[] offsetAngle )
		{
			state_now = State.None;
			offsetAngle = new float[3];
			if ( raw_data_list1.Count >= 10 )
			{
				if ( raw_data_list2.Count < 10)
				{
					var max = raw_data_list1.Max();
					var min = raw_data_list1.Min();
					var dif = max - min;
					state_now = get_state(dif);
					// The offset is filled only while the level is STILL; otherwise all three
					// entries stay 0.
					if ( state_now == State.STILL ) 
					{
						offsetAngle[0] = raw_data_list1.Average();
						offsetAngle[1] = 0.0f;
						offsetAngle[2] = 0.0f;
					}
					
				}else
				{
					var max = raw_data_list1.Max();
					var min = raw_data_list1.Min();
					var dif1 = max - min;
					max = raw_data_list2.Max();
					min = raw_data_list2.Min();
					var dif2 = max - min;
					max = raw_data_list3.Max();
					min = raw_data_list3.Min();
					var dif3 = max - min;
					var dif_max = get_max( dif1 , dif2 ,dif3);
					state_now = get_state( dif_max );
					if ( state_now == State.STILL ) 
					{
						offsetAngle[0] = raw_data_list1.Average();
						offsetAngle[1] = raw_data_list2.Average();
						offsetAngle[2] = raw_data_list3.Average();
					}
				}
				
			}
		}

		public void GetState ( out State state_now , out float offsetAngle )
		{
			state_now = State.None;
			offsetAngle = 0.0f;
			if ( raw_data_list1.Count >= 10 )
			{
				if ( raw_data_list2.Count < 10)
				{
					var max = raw_data_list1.Max();
					var min = raw_data_list1.Min();
					var dif = max - min;
					state_now = get_state(dif);
					if ( state_now == State.STILL ) 
					{
						offsetAngle = raw_data_list1.Average();
					}
					
				}else
				{
					var max = raw_data_list1.Max();
					var min = raw_data_list1.Min();
					var dif1 = max - min;
					max = raw_data_list2.Max();
					min = raw_data_list2.Min();
					var dif2 = max - min;
					max = raw_data_list3.Max();
					min = raw_data_list3.Min();
					var dif3 = max - min;
					var dif_max = get_max( dif1 , dif2 ,dif3);
					state_now = get_state( dif_max );
					if ( state_now == State.STILL ) 
					{
						// In three-axis mode this overload still reports only the first buffer's
						// average.
						offsetAngle = raw_data_list1.Average();
					}
				}
				
			}
		}

		/// <summary>
		/// 获取状态
		/// </summary>
		/// <returns>The state.</returns>
		/// <param name="DifMoveData">Dif move data.</param>
		private State get_state( float DifMoveData )
		{
			var ShakeComplexityDegree = 2; // 抖动复杂度  

			// Each level spans 2 units of spread: a spread of 5.3 gives floor(2.65) = 2 (Second),
			// and a spread of 20 gives 10, capped at 8 (Eighth).
			int Demarcate = Convert.ToInt32(Math.Floor(DifMoveData / ShakeComplexityDegree));
			if (Demarcate > 8)
				Demarcate = 8;
			switch (Demarcate)
			{
			case 0:
				return State.STILL;
			case 1:
				return State.First;
			case 2:
				return State.Second;
			case 3:
				return State.Third;
			case 4:
				return State.Fourth;
			case 5:
				return State.Fifth;
			case 6:
				return State.Sixth;
			case 7:
				return State.Seventh;
			case 8:
				return State.Eighth;
			default:
				return State.STILL;
			}
		}

		private float get_max( float var_a , float var_b , float var_c )
		{
			float max = ( var_a > var_b ) ? var_a : var_b;
			max = (max > var_c) ? max : var_c;
			return max;
		}

		/// <summary>
		/// 获取数据元长度
		/// </summary>
		/// <returns>The data size.</returns>
		public int GetDataSize ( ) 
		{
			// Counts the first buffer only, which is the one both collection paths fill.
			return raw_data_list1.Count;
		}

		/// <summary>
		/// 将本类重新初始化
		/// </summary>
		public void ReInit () 
		{
			raw_data_list1.Clear();
			raw_data_list2.Clear();
			raw_data_list3.Clear();
		}

	}
}
