/*
 * Seedable pseudo-random generator: each call takes one 64-bit linear congruential step, which
 * wraps on overflow, and scales the upper 32 bits into the requested int or float range. Each
 * Range call advances the state exactly once, so the same seed always reproduces the same
 * sequence.
 */
using System;

namespace Dalmeria.Arrow.Utility.Miscellaneous
{
	public class MathRandom
	{
		////////////////////////////////////////////////////////////
		/// Member Variables.
		////////////////////////////////////////////////////////////
		// Constant
		private const ulong RANDOM_LINEAR_MUL_VALUE = 6726279311198226789UL;

		// Member
		private ulong m_random_value;


		////////////////////////////////////////////////////////////
		/// Property.
		////////////////////////////////////////////////////////////
		public ulong RandomSeed {
			// Returns the current state, not the starting seed; writing a saved value back resumes
			// the sequence from that point.
			get {
				return m_random_value;
			}
			set {
				m_random_value = value;
			}
		}

		////////////////////////////////////////////////////////////
		/// Construct.
		////////////////////////////////////////////////////////////
		public MathRandom()
		{
			m_random_value = (ulong)DateTime.Now.Ticks;
		}

		public MathRandom(ulong seed)
		{
			m_random_value = seed;
		}


		////////////////////////////////////////////////////////////
		/// Random.
		////////////////////////////////////////////////////////////
		public int Random()
		{
			return Range(0, Int32.MaxValue);
		}

		public int Range(int min, int max)
		{
			m_random_value = RANDOM_LINEAR_MUL_VALUE * m_random_value + 0x269EC3ul;
			// The high 32 bits times the span, shifted down by 32, give a value in [min, max) when
			// max > min; for example, a high half of 2^31 with min 0 and max 10 gives 5.
			int randVal = (int)((ulong)((long)(m_random_value>>32) * ((long)max - (long)min))>>32) + min;
			return randVal;
		}

		public float Range(float min, float max)
		{
			m_random_value = RANDOM_LINEAR_MUL_VALUE * m_random_value + 0x269EC3ul;
			// Dividing by 0xFFFFFFFF maps the high half onto [0, 1], so max itself can be
			// returned.
			float randVal = (float)(m_random_value>>32) / 0xFFFFFFFF * (max - min) + min;
			return randVal;
		}
	}
}
