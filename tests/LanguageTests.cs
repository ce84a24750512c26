/*
 * Tests LanguageServer and LocalizableText inside the test process, on JSON files that the static
 * constructor writes to a new temporary folder. Language 0 selects the Spanish strings and 1 the
 * English ones, as the Hola and Hello results show. LanguageServer.Instance is shared by all
 * tests, so each test that switches language sets it back to 0.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// LanguageServer and LocalizableText in this process, on data of the test's own.
public class LanguageTests
{
	static LanguageTests()
	{
		string folder = Path.Combine(Path.GetTempPath(), "language-tests-" + Guid.NewGuid());
		string language = Path.Combine(folder, "Resources", "Language");
		Directory.CreateDirectory(language);
		File.WriteAllText(Path.Combine(language, "MultiLang.json"), "{\"MultiLang\":{\"langs\":[{\"code\":\"es\",\"name\":\"Español\"},{\"code\":\"en\",\"name\":\"English\"}]}}");
		File.WriteAllText(Path.Combine(language, "MultiLang_es.json"), "{\"MultiLang\":{\"strings\":[{\"id\":\"Hello\",\"value\":\"Hola\"},{\"id\":\"only_es\",\"value\":\"Solo\"}]}}");
		File.WriteAllText(Path.Combine(language, "MultiLang_en.json"), "{\"MultiLang\":{\"strings\":[{\"id\":\"hello\",\"value\":\"Hello\"}]}}");
		string[] types = { "default", "text", "tongue-twister", "images", "other" };
		for (int i = 0; i < types.Length; i++)
			types[i] = "{\"exercise_id\":\"0" + (i + 1) + "\",\"big_title\":\"\",\"big_title_audio\":\"\",\"title\":\"\",\"type\":\"" + types[i] + "\",\"data\":[]}";
		File.WriteAllText(Path.Combine(language, "Exercises_es.json"), "{\"exercises\":[{\"exercise_group_id\":\"01\",\"exercise_group_title\":\"Uno\",\"exercises\":[" + string.Join(",", types) + "]}]}");
		// Setting this value changes what AppContext.BaseDirectory returns, so paths built from it
		// lead to these files. The static constructor runs before any test in the class, so the
		// value is in place first.
		AppContext.SetData("APP_CONTEXT_BASE_DIRECTORY", folder + Path.DirectorySeparatorChar);
	}

	[Fact]
	public void LocalizableTextFollowsLanguageAndTextID()
	{
		LanguageServer.Instance.Language = 0;
		var label = new GameObject("Label").AddComponent<LocalizableText>();
		label.TextID = "hello";
		Engine.Run(new StringReader("wait 0.02"));
		Assert.Equal("Hola", label.text);
		LanguageServer.Instance.Language = 1;
		Assert.Equal("Hello", label.text);
		label.TextID = "unknown";
		Assert.Equal("unknown", label.text);
		LanguageServer.Instance.Language = 0;
	}

	[Fact]
	public void TypeStringsGiveTheirExerciseType()
	{
		LanguageServer.Instance.Language = 0;
		LanguageServer.Instance.LoadExercisesData();
		// The unknown type string "other" comes back as Default.
		var expected = new[] { ExerciseType.Default, ExerciseType.Text, ExerciseType.TongueTwister, ExerciseType.Images, ExerciseType.Default };
		for (int i = 0; i < expected.Length; i++)
			Assert.Equal(expected[i], LanguageServer.Instance.GetExerciseData("01", "0" + (i + 1)).Type);
	}

	[Fact]
	public void MissingStringsShowTheirId()
	{
		LanguageServer.Instance.Language = 0;
		// The Spanish id is "Hello", so getting "Hola" for "HELLO" shows that lookup ignores case.
		Assert.Equal("Hola", LanguageServer.Instance.Get("HELLO"));
		Assert.Equal("missing", LanguageServer.Instance.Get("missing"));
		Assert.Equal("Solo", LanguageServer.Instance.Get("only_es"));
		LanguageServer.Instance.Language = 1;
		// The English file lacks only_es, so the id itself comes back.
		Assert.Equal("only_es", LanguageServer.Instance.Get("only_es"));
		LanguageServer.Instance.Language = 0;
	}
}
