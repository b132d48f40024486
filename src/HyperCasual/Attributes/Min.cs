/*
 * Property attribute that holds a lower bound as a float, which is zero when no argument is given.
 */
using UnityEngine;

namespace HyperCasual.Attributes
{
	public class Min : PropertyAttribute
	{
		public float min;
		public Min()
		{
			min = 0f;
		}
		public Min(float min)
		{
			this.min = min;
		}
	}
} // namespace HyperCasual.Attributes
