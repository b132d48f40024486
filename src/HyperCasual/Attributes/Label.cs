/*
 * Property attribute that only holds one label string, given where the attribute is applied.
 */
using UnityEngine;

namespace HyperCasual.Attributes
{
	public class Label : PropertyAttribute
	{
		public string label;
		public Label(string label)
		{
			this.label = label;
		}
	}
} // namespace HyperCasual.Attributes
