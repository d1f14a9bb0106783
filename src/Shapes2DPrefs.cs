using UnityEngine;

// ReSharper disable CheckNamespace
// ReSharper disable MemberCanBePrivate.Global
// ReSharper disable UnusedMember.Global
// ReSharper disable FieldCanBeMadeReadOnly.Global
public class Shapes2DPrefs : ScriptableObject
{		
	/// <summary>
	/// Defaults to 100 pixels per world unit; editable on the asset.
	/// </summary>
	public float pixelsPerUnit = 100f;		
}
