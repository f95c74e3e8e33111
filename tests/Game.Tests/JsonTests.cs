/*
 * Unit tests for the Json class, which need no game boot and stay outside the "game" collection.
 * They cover parsing nested arrays and objects, and converting to and from a class through its
 * JsonName, JsonIgnore and JsonArray attributes. They also check that quotes, backslashes and line
 * breaks survive a write-then-read round trip.
 */
using System.Collections.Generic;
using Xunit;

public class JsonTests
{
    public class Hero
    {
        [JsonName("n")]
        public string Name { get; set; }

        [JsonName("l")]
        public int Level { get; set; }

        /// <summary>
        /// Marked ignored, so conversion neither reads it from a "Secret" key (it stays 0) nor
        /// writes it back out.
        /// </summary>
        [JsonIgnore]
        public int Secret { get; set; }

        /// <summary>
        /// Has no JsonName, so it is written under its property name; the test gives it an empty
        /// object and expects an array back.
        /// </summary>
        [JsonArray]
        public Json Tags { get; set; }
    }

    [Fact]
    public void ParsesNestedArraysAndObjects()
    {
        var json = Json.Parse("[12, \"a\", {\"k\": [true, 2.5]}, null]");

        Assert.True(json.IsArray);
        Assert.Equal(4, json.Count);
        Assert.Equal(12, (int)json[0]);
        Assert.Equal("a", (string)json[1]);
        Assert.True((bool)json[2]["k"][0]);
        Assert.Equal(2.5, (double)json[2]["k"][1], 3);
    }

    [Fact]
    public void ConvertsToAClassThroughItsJsonNames()
    {
        var hero = Json.Parse("{\"n\": \"Li\", \"l\": 7, \"Secret\": 9}").ConvertTo<Hero>();

        Assert.Equal("Li", hero.Name);
        Assert.Equal(7, hero.Level);
        Assert.Equal(0, hero.Secret);
    }

    [Fact]
    public void WritesJsonNamesSkipsIgnoredAndKeepsArrays()
    {
        var hero = new Hero { Name = "Li", Level = 7, Secret = 9, Tags = Json.Parse("{}") };
        var json = Json.Parse((object)hero);

        Assert.Equal("Li", (string)json["n"]);
        Assert.Equal(7, (int)json["l"]);
        Assert.False(json.ContainsKey("Secret"));
        Assert.True(json["Tags"].IsArray);
    }

    [Fact]
    public void QuotesBackslashesAndLineBreaksInAStringSurviveWritingAndReading()
    {
        const string text = "say \"hi\" \\ then\nbye";
        var json = Json.Parse("{\"m\": [1]}");
        // Sets index 1 of a one-element array; the round trip then reads it back at index 1.
        json["m"][1] = text;

        Assert.Equal(text, (string)Json.Parse(json.ToString())["m"][1]);
        Assert.Equal(text, (string)Json.Parse((string)json)["m"][1]);
    }
}
