using UnityEngine;
using System;
using System.Reflection;

/// <summary>
/// The copy is shallow and covers only members declared on the exact runtime type, not inherited
/// ones.
/// </summary>
public static class CloneHelper
{
    /// <summary>
	/// Copies the declared fields and writable properties of another component of the same type onto this component.
	/// Returns null when the types do not match.
	/// </summary>
	public static T GetCopyOf<T>(this Component comp, T other) where T : Component
	{
		Type type = comp.GetType();
		if (type != other.GetType()) return null; // type mis-match
		BindingFlags flags = BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
		PropertyInfo[] pinfos = type.GetProperties(flags);
		foreach (PropertyInfo pinfo in pinfos)
		{
			// Properties that throw when set are skipped silently; fields are copied without this
			// guard, so a failing field copy throws.
			if (pinfo.CanWrite)
			{
                try
                {
                    pinfo.SetValue(comp, pinfo.GetValue(other, null), null);
                }
                catch
                { }
			}
		}

		FieldInfo[] finfos = type.GetFields(flags);
		foreach (FieldInfo finfo in finfos)
		{
			finfo.SetValue(comp, finfo.GetValue(other));
		}
		return comp as T;
	}
}
