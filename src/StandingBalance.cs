/*
 * Wraps one RotateAxis created at construction and forwards its test value.
 */
namespace Sensor
{
	public class StandingBalance 
	{
		public RotateAxis m_RotateAxis;

		public StandingBalance ()
		{
			m_RotateAxis = new RotateAxis();
		}

		public string Test_GetValue()
		{
			return m_RotateAxis.Test_GetValue();
		}


	}
}
