/*
 * Loads project and build settings from two StreamingAssets text files in the static constructor
 * and exposes them as static members. Language codes in both files map to SystemLanguage through
 * LanguageKeyCompare, and each build entry becomes a Build. The project data, with orientation
 * added, is written back through WriteJSONToFile, which indents the JSON text by hand. IO and
 * access errors on that write are ignored, so a read-only folder leaves the file as it was.
 */
using UnityEngine;
using SimpleJSON;
using System.IO;
using System.Collections.Generic;



public static class ProjectInfo {

	public struct Build
	{
		private string bundle;
		private string innerID;
		private string platform;

		private SystemLanguage[] BuildLanguages {get;set;}

		private string payment;
		private bool unlock;

		public Build(string bun, string inID, string plat, JSONArray languages, string paym, bool unl) : this()
		{
			bundle = bun;
			innerID = inID;
			platform = plat;
			BuildLanguages = new SystemLanguage[languages.Count];
			for (int i=0; i<languages.Count; i++)
			{
				// A code outside the ten dictionary keys throws KeyNotFoundException, which makes
				// the type initializer fail.
				BuildLanguages[i] = LanguageKeyCompare[languages[i]];
			}
			payment = paym;
			unlock = unl;
		}

		/// <summary>
		/// Bundle, inner ID and platform each go on their own line, then each language
		/// tab-indented, then payment and the unlock flag.
		/// </summary>
		public string ToString()
		{
			string res = bundle + '\n' + innerID + '\n' + platform + '\n' + "Languages:\n";
			foreach (SystemLanguage l in BuildLanguages)
			{
				res = res + '\t' + l.ToString() + '\n';
			}
			res = res + payment + '\n' + unlock.ToString();
			return res;
		}
	}
	

	private static Dictionary<string , SystemLanguage> LanguageKeyCompare = new Dictionary<string, SystemLanguage>()
	{{"EN" , SystemLanguage.English},
		{"CN" , SystemLanguage.Chinese},
		{"JP" , SystemLanguage.Japanese},
		{"KO" , SystemLanguage.Korean},
		{"FR" , SystemLanguage.French},
		{"DE" , SystemLanguage.German},
		{"IT" , SystemLanguage.Italian},
		{"RU" , SystemLanguage.Russian},
		{"PT" , SystemLanguage.Portuguese},
		{"ES" , SystemLanguage.Spanish}
	};

	#region BASIC

	public static SystemLanguage[] AvailableLanguages {get;set;}

	public static string BannerPositionX {get;set;}

	public static string BannerPositionY {get;set;}

	public static Build[] Builds;

	private static void WriteJSONToFile(string path, JSONNode ParsedJson)
	{
		string output = ParsedJson.ToString ();
		// Set for an array whose closing bracket comes before any brace, so its items and closing
		// bracket stay on one line.
		bool parentheses = false;
		int nestingLevel = 0;
		StreamWriter writer = new StreamWriter(path, false);
		for (int i=0;i<output.Length;i++)
		{
			// The newline and reduced indent are written before the brace, so it lines up with its
			// opening line.
			if (output[i]=='}')
			{nestingLevel--;writer.Write('\n');for (int jj=0;jj<nestingLevel;jj++){writer.Write('\t');}}//newline after previous
			if (output[i]==']') 
			{
				if (parentheses!=true)
				{nestingLevel--;writer.Write('\n');for (int jj=0;jj<nestingLevel;jj++){writer.Write('\t');}}//newline after previous
				else 
					parentheses=false;
			}
			writer.Write(output[i]);
			if (output[i]=='{') {nestingLevel++;writer.Write('\n');for (int jj=0;jj<nestingLevel;jj++){writer.Write('\t');}}//newline before future
			if (output[i]=='[') 
			{
				if (output.IndexOf (']',i) < output.IndexOfAny (new char[]{'{','}'},i)) 
					parentheses = true;
				else
				{nestingLevel++;writer.Write('\n');for (int jj=0;jj<nestingLevel;jj++){writer.Write('\t');}}//newline before future
			}
			
			// A comma whose second-next character is a quote starts a new indented line, and i++
			// skips the character right after the comma.
			if(output[i]==',' && output[i+2]=='"' && parentheses!=true)
			{
				writer.Write('\n');for (int jj=0;jj<nestingLevel;jj++){writer.Write('\t');}
				i++;
			}// newline after all
		}
		writer.Flush ();
		writer.Close ();
	}

	#endregion BASIC

	
	/// <summary>
	/// Runs on first access to ProjectInfo, so a missing file or unknown language code throws here.
	/// </summary>
	static ProjectInfo()
	{
		string jsonString = File.ReadAllText(Application.streamingAssetsPath + "/am_project.txt");
		var N = JSON.Parse(jsonString);

		JSONArray languagesArray = N["project_info"]["available_languages"].AsArray;	
		AvailableLanguages = new SystemLanguage[languagesArray.Count];
		for (int i=0; i<languagesArray.Count; i++)
		{
			AvailableLanguages[i] = LanguageKeyCompare[languagesArray[i]];
		}

		// The orientation is added to the parsed project data and saved at the end, so
		// am_project.txt is rewritten on every initialization where its folder is writable.
		N["project_info"]["orientation"] =	(Screen.orientation == ScreenOrientation.Landscape || Screen.orientation == ScreenOrientation.LandscapeRight) ? "landscape" :"portrait" ;

		jsonString = File.ReadAllText(Application.streamingAssetsPath + "/am_builds.txt");
		var buildsJson = JSON.Parse(jsonString);

		JSONArray buildArray = buildsJson["build_params"].AsArray;
		Builds = new Build[buildArray.Count];
		for (int i=0; i<Builds.Length; i++)
		{
			JSONNode build = buildArray[i];
			Builds[i] = new Build(
				build["bundle"],
				build["innedID"],
				build["platform"],
				build["language"].AsArray,
				build["payment"],
				build["unlock"].AsBool
				);
		}
		
		// Writing comes last, after both files parse, so a parse error leaves am_project.txt
		// untouched.
		try {WriteJSONToFile(Application.streamingAssetsPath + "/am_project.txt",N);}
		catch (IOException) {}
		catch (System.UnauthorizedAccessException) {}
	}
}
