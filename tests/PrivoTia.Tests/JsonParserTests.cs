/*
 * Checks that PlatfromJsonParser.ParseToObject fills a PlatformStringResult's fields from a
 * JsonData object, leaves the string "null" as a null field, and throws InvalidCastException for a
 * number where a string is expected.
 */
using System;
using AssemblyCSharp;
using LitJson;
using Xunit;

namespace PrivoTia.Tests
{
	// The platform's answers reach the program's result classes through PlatfromJsonParser.
	public class JsonParserTests
	{
		[Fact]
		public void FillsAResultAndSkipsTheStringNull()
		{
			var result = new PlatformStringResult();
			new PlatfromJsonParser().ParseToObject(result, JsonMapper.ToObject(
				"{\"status\":\"false\",\"result\":\"null\",\"errors\":{\"email\":\"errorEmailExists\"}}"));

			Assert.Equal("false", result.status);
			// The answer holds the text "null", not a JSON null, and the field is still expected
			// to stay null.
			Assert.Null(result.result);
			Assert.Equal("errorEmailExists", (string)result.errors["email"]);
		}

		[Fact]
		public void ANumberWhereAStringIsExpectedFailsTheParse()
		{
			Assert.Throws<InvalidCastException>(() => new PlatfromJsonParser().ParseToObject(
				new PlatformStringResult(), JsonMapper.ToObject("{\"status\":1}")));
		}
	}
}
