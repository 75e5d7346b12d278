using System;
using UnityEngine;

namespace ProGrids
{
	/// <summary>
	/// Marker with no members; only its presence on a component class matters. Subclasses inherit
	/// it.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
    public class ProGridsNoSnapAttribute : System.Attribute
    {}

	/**
	 *	ProGridsConditionalSnapAttribute is an optional attribute that can be attached to a Component class to 
	 *	implement custom snapping functionality.
	 */
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
	public class ProGridsConditionalSnapAttribute : System.Attribute
	{

	}
}
