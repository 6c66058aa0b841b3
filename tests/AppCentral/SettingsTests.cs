/*
 * Checks two AppCentral helpers on their own: Settings, whose typed values are written to a file
 * and read back by a new instance, and JSONCreator and JSONParser, which write and read JSON text.
 */
using System.Collections.Generic;
using System.IO;
using AppCentralLib.Config;
using AppCentralLib.Utils;
using Xunit;

namespace QuavoLix.Tests.AppCentral
{
	public class AppCentralSettingsTests
	{
		[Fact]
		public void Settings_SurviveAReload()
		{
			string path = Path.Combine(Path.GetTempPath(), "qlx-tests", System.Guid.NewGuid().ToString("N"), "module.conf");
			Settings settings = new Settings(path);
			// With false the value stays in memory and no file exists yet; the later saves with
			// true write it too, as the reload shows.
			settings.SetValue("count", 42, false);
			Assert.False(File.Exists(path));
			settings.SetValue("text", "a \"quoted\" \\ line\nand more", true);
			settings.SetValue("flag", true, true);

			Settings reloaded = new Settings(path);
			Assert.Equal(42, reloaded.GetValue<int>("count"));
			// One stored number reads back as int and as uint.
			Assert.Equal(42u, reloaded.GetValue<uint>("count"));
			Assert.Equal("a \"quoted\" \\ line\nand more", reloaded.GetValue<string>("text"));
			Assert.True(reloaded.GetValue<bool>("flag"));
			// A missing key gives the type's empty value: "" for string, 0 for int.
			Assert.Equal("", reloaded.GetValue<string>("missing"));
			Assert.Equal(0, reloaded.GetValue<int>("missing"));
		}

		[Fact]
		public void Json_BothWays()
		{
			JSONCreator creator = new JSONCreator(new Dictionary<string, string> { { "s", "x\u0001é" } });
			creator.Add("n", 7);
			creator.Add("d", 1.5);
			creator.Add("z", (string)null);
			Assert.Equal("{\"s\":\"x\\u0001é\",\"n\":7,\"d\":1.5,\"z\":null}", creator.ToString());

			var json = JSONParser.ParseJSON(" { \"a\" : [1, -2.5e1, \"t\\u0041\", true, false, null, {}], \"b\": {\"c\": []} } ");
			// Integers parse to long and other numbers to double (-2.5e1 gives -25.0); {} becomes
			// an empty dictionary.
			Assert.Equal(new List<object> { 1L, -25.0, "tA", true, false, null, new Dictionary<string, object>() }, json["a"]);
			Assert.Empty((List<object>)((IDictionary<string, object>)json["b"])["c"]);
			// A top-level array and an unclosed object are both rejected.
			Assert.ThrowsAny<System.Exception>(() => JSONParser.ParseJSON("[1]"));
			Assert.ThrowsAny<System.Exception>(() => JSONParser.ParseJSON("{\"a\": 1"));
		}
	}
}
