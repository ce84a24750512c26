/*
 * Loads the language list, per-language UI strings and per-language exercise definitions from JSON
 * text assets in Resources, using LitJson. Everything sits behind a singleton. Lookups index
 * per-language arrays by the current language's position in LanguageOptions. OnLanguageChanged
 * tells listeners when that index changes.
 */
using System.Collections;
using UnityEngine;

using LitJson;
using System;
using System.Collections.Generic;

public class LanguageOption{
	public string code;
	public string name;
	public LanguageOption(string code, string name){
		this.code = code;
		this.name = name;
	}
}

/// <summary>
/// Exercises are keyed by the exercise_id string exactly as written in the JSON.
/// </summary>
public class ExerciseGroupData{
	public string Title;
	public Dictionary<string,ExerciseData> ExerciseList = new Dictionary<string,ExerciseData>();
}

public class ExerciseData{
	public string BigTitle;
	public string BigTitleAudioName;
	public string Title;
	public ExerciseType Type;
	/// <summary>
	/// Free-form id/value pairs from the exercise's "data" array. ExerciseController reads keys
	/// such as "anim_trigger", "audio1" or "text1" from here.
	/// </summary>
	public Dictionary<string, string> Data;
}

public class LanguageServer {
	public LanguageOption[] LanguageOptions;

	public static Action OnLanguageChanged;

	/// <summary>
	/// Maps a lowercased string id to an array with one slot per language. A slot stays null when
	/// that language's file lacks the id.
	/// </summary>
	private static Hashtable text;

	public string curExerId;
	private static Dictionary<string, int> t;

	/// <summary>
	/// Starts at -1 so the constructor's assignment of 0 counts as a change and raises
	/// OnLanguageChanged.
	/// </summary>
	private int _language = -1;

	/// <summary>
	/// The order of "langs" in the language file fixes each language's index for every lookup. The
	/// file must exist, since its text is read without a check.
	/// </summary>
	private LanguageServer() {
		// Cargo los idiomas disponibles
		TextAsset txtLang=Resources.Load (Filenames.LanguageFile) as TextAsset;
		JsonData jsonValue=JsonMapper.ToObject(txtLang.text);
		JsonData langs = jsonValue ["MultiLang"] ["langs"];
		LanguageOptions = new LanguageOption[langs.Count];
		for (int i = 0; i < langs.Count; i++) {
			LanguageOptions [i] = new LanguageOption (langs[i] ["code"].ToString(), langs[i] ["name"].ToString());
		}

		LoadInitStrings ();
		
		Language = 0;
	}

	/// <summary>
	/// Created eagerly by the static initializer. The getter only rebuilds it if the field is null.
	/// </summary>
	private static LanguageServer _singleton = new LanguageServer();
	public static LanguageServer Instance {
		get {
			if (_singleton == null)
				_singleton = new LanguageServer ();
			return _singleton;
		}
	}

	// Public Functions

	public string  LanguageCode{
		get {
			return LanguageOptions [_language].code;
		}
	}

	public string  LanguageName{
		get {
			return LanguageOptions [_language].name;
		}
	}

	public int NumberOfLanguages{
		get {
			return LanguageOptions.Length;
		}
	}

	/// <summary>
	/// No range check is made. Values must be valid indices into LanguageOptions before
	/// LanguageCode, LanguageName or the exercise lookups are used.
	/// </summary>
	public int Language {
		get {
			return _language;
		}
		set {
			if (_language != value) {
				_language = value;
				if (OnLanguageChanged != null) {
					OnLanguageChanged ();
				}
			}
		}
	}

	/// <summary>
	/// Each language's strings come from the language file name plus "_" and its code, and a
	/// missing file is skipped. Ids are lowercased so Get can match case-insensitively. A repeated
	/// id in one file keeps the later value.
	/// </summary>
	private void LoadInitStrings(){
		text = new Hashtable ();
		for (int i = 0; i < LanguageOptions.Length; ++i) {
			TextAsset txtLang=Resources.Load (Filenames.LanguageFile + "_" + LanguageOptions [i].code) as TextAsset;
			if(txtLang == null){
				continue;
			}
			JsonData jsonValue=JsonMapper.ToObject(txtLang.text);
			JsonData jsonStrings = jsonValue ["MultiLang"] ["strings"];
			for (int j = 0; j < jsonStrings.Count; j++) {
				string key = jsonStrings[j]["id"].ToString().ToLowerInvariant();
				if (text [key] == null) {
					text [key] = new String[LanguageOptions.Length];
				}
				((String[])text [key]) [i] = jsonStrings[j]["value"].ToString();
			}
		}
	}

	/// <summary>
	/// The lookup ignores case. When the id is unknown, or the current language's file lacks it, the
	/// id itself is returned, so missing translations show their key.
	/// </summary>
	public string Get(string textID) {
		if (Language < 0 || !text.ContainsKey (textID.ToLowerInvariant ())) {
			return textID;
		}
		return ((String[])text [textID.ToLowerInvariant ()]) [_language] ?? textID;
	}

	public static Dictionary<string,ExerciseGroupData[]> textExercises {get;private set;}

	/// <summary>
	/// Rebuilds the static table from each language's exercises file. A first-seen group gets an
	/// entry for every language, so a group missing in one language still yields an object with a
	/// null title and an empty list. Group ids are lowercased, but lookups don't lowercase their
	/// argument. A repeated exercise_id within a group makes Dictionary.Add throw, and an unknown
	/// type becomes Default.
	/// </summary>
	public Dictionary<string, ExerciseGroupData[]> LoadExercisesData(){
		textExercises = new Dictionary<string, ExerciseGroupData[]>();

		for (int i = 0; i < LanguageOptions.Length; ++i) {
			TextAsset txtEx = Resources.Load (Filenames.ExercisesFile + "_" + LanguageOptions [i].code) as TextAsset;
			if(txtEx == null){
				continue;
			}
			JsonData mainData = JsonMapper.ToObject (txtEx.text);
			JsonData exercisesData = mainData ["exercises"];
			for (int j = 0; j < exercisesData.Count; j++) {
				string groupId = exercisesData [j] ["exercise_group_id"].ToString().ToLowerInvariant();

				// Si no existe, creo el array de ejercicios categorizado por idioma
				if (!textExercises.ContainsKey(groupId)) {
					textExercises.Add(groupId, new ExerciseGroupData[LanguageOptions.Length]);
					for(int l = 0; l < LanguageOptions.Length; l++)
					{
						textExercises[groupId][l] = new ExerciseGroupData();
					}
				}

				// Establezco el título del grupo
				textExercises[groupId][i].Title = exercisesData [j] ["exercise_group_title"].ToString();
				// Extraigo los datos de cada ejercicio
				JsonData groupExercises = exercisesData [j] ["exercises"];
				Dictionary<string, ExerciseData> exList = new Dictionary<string, ExerciseData> ();
				for (int k = 0; k < groupExercises.Count; k++) {
					ExerciseData data = new ExerciseData ();
					data.BigTitle = groupExercises[k] ["big_title"].ToString ();
					data.BigTitleAudioName = groupExercises[k] ["big_title_audio"].ToString ();
					data.Title = groupExercises[k] ["title"].ToString ();
					switch(groupExercises[k] ["type"].ToString()){
					case "text":
						data.Type = ExerciseType.Text;
						break;
					case "tongue-twister":
						data.Type = ExerciseType.TongueTwister;
						break;
					case "images":
						data.Type = ExerciseType.Images;
						break;
					case "default":
					default:
						data.Type = ExerciseType.Default;
						break;
					}
					data.Data = new Dictionary<string, string> ();
					JsonData additionalData = groupExercises [k] ["data"];
					for (int l = 0; l < additionalData.Count; l++) {
						data.Data.Add (additionalData [l] ["id"].ToString (), additionalData [l] ["value"].ToString ());
					}
					exList.Add (groupExercises [k] ["exercise_id"].ToString (), data);

				}
				textExercises[groupId][i].ExerciseList = exList;
			}
		}
		return textExercises;
	}

	/// <summary>
	/// Needs LoadExercisesData to have run first. It returns null for an unknown group; otherwise
	/// it returns the group in the current language.
	/// </summary>
	public ExerciseGroupData GetExercisesData(string id){
		if (textExercises.ContainsKey (id)) {
			return textExercises [id] [Language];
		} else {
			return null;
		}
	}

	/// <summary>
	/// Returns null rather than throwing when either the group or the exercise id is unknown, which
	/// LaunchExercise relies on for its fallbacks.
	/// </summary>
	public ExerciseData GetExerciseData(string groupId, string exerciseId){
		if (textExercises.ContainsKey (groupId) && textExercises [groupId] [_language].ExerciseList.ContainsKey (exerciseId)) {
			return textExercises [groupId] [_language].ExerciseList [exerciseId];
		} else {
			return null;
		}
	}

	public string GetGroupTitle(string id){
		if (textExercises.ContainsKey (id)) {
			return textExercises [id] [_language].Title;
		} else {
			return null;
		}
	}
}
