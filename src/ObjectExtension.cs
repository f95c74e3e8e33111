/*
 * Object helpers: a type assignability test, a null test that also catches objects that report
 * equality with null, and equality by comparing serialized text.
 */
using System.Linq;
using System;

public static class ObjectExtension
{

    public static bool ExIsFrom(this object obj,Type type)
    {
        // obj must not be null, because GetType is called on it.
        return type.IsAssignableFrom(obj.GetType());
    }


    public static bool ExIsNull(this object obj)
    {
        // Equals(null) also catches objects that override equality to report null, such as
        // destroyed Unity objects.
        return obj == null || obj.Equals(null);
    }

    /// <summary>
    /// 比較物件與指定目標物件是否完全相等
    /// </summary>
    /// <param name="obj1"></param>
    /// <param name="obj2"></param>
    /// <returns></returns>
    public static bool EqualsObject(this object obj1,object obj2)
    {
        string json1 = getObjectJson(obj1);
        string json2 = getObjectJson(obj2);
        // SequenceEqual compares the two strings character by character, so the result depends
        // only on the text Json.Parse produces.
        bool check = json2.SequenceEqual(json1);
        return check;
    }


    private static string getObjectJson(object model)
    {
        var json = Json.Parse(model);
        string source = json.ToString();
        return source;
    }

}
