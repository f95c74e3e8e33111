using System;


/// <summary>
/// On a class, Json writes its objects as arrays, each member at the index its JsonName gives.
/// On a member, it sets whether the member's value is written as an array.
/// </summary>
[AttributeUsage(AttributeTargets.Class | AttributeTargets.Field | AttributeTargets.Property, Inherited = true, AllowMultiple = false)]
public class JsonArrayAttribute : Attribute
{

	public JsonArrayAttribute()
	{
		this.AsArray = true;
	}

	public bool AsArray
	{ get; private set; }
}
