/*
 * Unity property attribute that holds a float Min and Max pair, set by the constructor and
 * writable afterwards.
 */
namespace Dalmeria.Arrow.Utility.PropertyDrawer
{
	using UnityEngine;

	// MinMaxSliderAttribute
	public class MinMaxSliderAttribute : PropertyAttribute
	{
		public MinMaxSliderAttribute( float min, float max )
		{
			this.Min = min; 
			this.Max = max;
		}
		public float Min { get; set; }
		public float Max { get; set; }
	}
}
