using UnityEngine;

/// <summary>
/// Hides a field in the inspector unless the named bool field is set.
/// </summary>
public class ConditionalHideAttribute : PropertyAttribute {
	public readonly string ConditionalSourceField;
	public readonly bool HideInInspector;

	public ConditionalHideAttribute(string conditionalSourceField, bool hideInInspector) {
		ConditionalSourceField = conditionalSourceField;
		HideInInspector = hideInInspector;
	}
}
