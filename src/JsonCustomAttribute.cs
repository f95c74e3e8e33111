using System;


/// <summary>
/// Json hands the member's value to the declaring type's method of this name instead of setting
/// the member.
/// </summary>
[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, Inherited = true, AllowMultiple = false)]
public class JsonCustomAttribute : Attribute
{

	public JsonCustomAttribute(string methodName)
	{
		this.MethodName = methodName;
	}

	public string MethodName
	{ get; private set; }
}
