/*
 * Inspector attribute carrying a display name, optional tooltip and horizontal spacing.
 */
using UnityEngine;

namespace I2
{
	public class RenameAttribute : PropertyAttribute
	{
		public readonly string Name;
		public readonly string Tooltip;
		public readonly int HorizSpace;

		public RenameAttribute(int hspace, string name, string tooltip = null)
		{
			Name = name;
			Tooltip = tooltip;
			HorizSpace = hspace;
		}

		/// <summary>
		/// The two-argument form passes zero horizontal spacing.
		/// </summary>
		public RenameAttribute(string name, string tooltip=null) : this(0, name, tooltip)
		{
		}
	}
}
