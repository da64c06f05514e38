/*
 * Keeps one shared set of game-wide settings, created on first access through the static get
 * property, and moves it to and from a local JSON file. Save turns the settings into their
 * serializable form, then into JSON text, and hands that text to FilesLoader. Load reads the text
 * back and, when there is any, merges the deserialized values into the current settings.
 */
using Common.Model;
using UnityEngine;
using Common.Utils.iOS;

	/// <summary>
	/// All settings which are not specific to a player, and can no be changed by the player (Network channel for example) are saved here
	/// </summary>
	public class WorldPlayerPrefs : Common.Model.Settings
	{
		private static WorldPlayerPrefs instance;
		public  WorldPlayerPrefs()
		{
			
		}
		/// <summary>
		/// Created on first use and never locked; the public constructor can still make other,
		/// separate instances.
		/// </summary>
		public static WorldPlayerPrefs get
		{
			get 
			{
				if (instance == null) 
				{
					instance = new WorldPlayerPrefs ();
				}
				return instance;
			}
		}

		public void Save()
		{
			FilesLoader fileLoader= new FilesLoader ();
			var nonnullGlobals = ToSerializableSettings ();
			var globalsJSONText = Common.Utils.JSONHelper.ToJSON(nonnullGlobals, 0, true);
			fileLoader.SaveWorldPlayerPrefsJSONText(globalsJSONText,false);
			Debug.Log ("Saved WorldPlayerPrefs to local files: " + WorldSupervisor.directory.Trim ());
		}
		public void Load()
		{
			FilesLoader fileLoader = new FilesLoader ();
			var WorldPlayerPrefsJSONText = fileLoader.LoadWorldPlayerPrefsJSONText ();
			// A missing or empty file leaves the current settings as they are and logs nothing.
			if (string.IsNullOrEmpty (WorldPlayerPrefsJSONText)) {
				return;
			}
			Deserialize (WorldPlayerPrefsJSONText);
		}

		void Deserialize(string jsonText)
		{
			var deserializedWorldPlayerPrefs = Common.Utils.JSONHelper.Deserialize<Common.Model.Settings.SerializableSettings>(jsonText);
			if (deserializedWorldPlayerPrefs != null)
			{
				// The values are merged into this instance through AppendSettingsFrom, so the
				// object returned by get stays the same.
				AppendSettingsFrom(Common.Model.Settings.FromSerializableSettings(deserializedWorldPlayerPrefs));
			}
			else
			{
				Debug.LogError("Could not load WorldPlayerPrefs from file.");
			}
		}
	}
