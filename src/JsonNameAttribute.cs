/*
 * Marks a field or property with one alternative JSON name, kept as a string and returned by
 * ToString.
 */
using System;


[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, Inherited = true, AllowMultiple = false)]
public class JsonNameAttribute : Attribute
{

	/// <summary>
	/// Integer aliases become their string form, so 7 is stored as "7".
	/// </summary>
	public JsonNameAttribute(int aliasName) : this(aliasName.ToString())
	{
	}
	
	
	public JsonNameAttribute(string aliasName)
	{
		this.AliasName = aliasName;
	}

	public string AliasName
	{ get; private set; }

	public override string ToString()
	{
		return this.AliasName;
	}
}
