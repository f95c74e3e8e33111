using System;


/// <summary>
/// Json leaves the member out when Ignored is true.
/// </summary>
[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, Inherited = true, AllowMultiple = false)]
public class JsonIgnoreAttribute : Attribute
{

	public JsonIgnoreAttribute()
	{
		this.Ignored = true;
	}

	public bool Ignored
	{ get; private set; }
}
