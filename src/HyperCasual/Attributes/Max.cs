/*
 * Property attribute that holds an upper bound as a float, which is zero when no argument is
 * given.
 */
using UnityEngine;

namespace HyperCasual.Attributes
{
	public class Max : PropertyAttribute
	{
		public float max;
		public Max()
		{
			max = 0f;
		}
		public Max(float max)
		{
			this.max = max;
		}
	}
} // namespace HyperCasual.Attributes
