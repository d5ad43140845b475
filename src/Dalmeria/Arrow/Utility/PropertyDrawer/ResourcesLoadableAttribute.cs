/*
 * Unity property attribute that carries no data and only marks a field.
 */
namespace Dalmeria.Arrow.Utility.PropertyDrawer
{
	using UnityEngine;

	// ResourcesLoadableAttribute
	public class ResourcesLoadableAttribute : PropertyAttribute
	{
		public ResourcesLoadableAttribute(){}

	}
}
