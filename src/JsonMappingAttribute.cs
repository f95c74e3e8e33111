using System;


/// <summary>
/// Json converts the member's value to Type instead of the declared type when reading.
/// </summary>
[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, Inherited = true, AllowMultiple = false)]
public class JsonMappingAttribute : Attribute
{

	public JsonMappingAttribute(Type type)
	{
		this.Type = type;
	}

	public Type Type
	{ get; private set; }
}
