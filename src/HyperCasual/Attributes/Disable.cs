using UnityEngine;

namespace HyperCasual.Attributes
{
	/// <summary>
	/// Inspector attribute showing a field read-only.
	/// </summary>
	public class Disable : PropertyAttribute
	{
	}
} // namespace HyperCasual.Attributes
