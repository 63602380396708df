// Stand-in for NGUI, the game's UI library: the widgets the scripts touch, with no drawing. A click
// is the host sending OnClick, as NGUI's camera does.
using System;
using System.Reflection;
using UnityEngine;

public class UIRoot : MonoBehaviour
{
}

public class UIWidget : MonoBehaviour
{
}

public class UILabel : UIWidget
{
	public string text = string.Empty;
}

public class UIButton : MonoBehaviour
{
	public bool isEnabled = true;
}

/// <summary>
/// A member of a component, read by name: a property or a field.
/// </summary>
[Serializable]
public class PropertyReference
{
	public Component target;
	public string name;

	public PropertyReference()
	{
	}

	public PropertyReference(Component target, string name)
	{
		this.target = target;
		this.name = name;
	}

	public object Get()
	{
		if (target == null || string.IsNullOrEmpty(name))
			return null;
		const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		PropertyInfo property = target.GetType().GetProperty(name, flags);
		if (property != null)
			return property.GetValue(target, null);
		FieldInfo field = target.GetType().GetField(name, flags);
		return field != null ? field.GetValue(target) : null;
	}
}
