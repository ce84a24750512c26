/// <summary>
/// Holds fixed paths for the configuration, language and exercise data files and the PDF folder.
/// </summary>
public static class Filenames
{
	public static readonly string ConfigurationFile = "config.ini";
	public static readonly string OperationPdfFolder = "/sdcard/Alletra/PDF/";
	public static readonly string LanguageFile = "Language/MultiLang";
	public static readonly string ExercisesFile = "Language/Exercises";
}
