/*
 * Loads the fishing equipment sets from the bundled Json/Sets resource and keeps the player's
 * upgrade levels for each set in an encrypted file under the persistent data path. LoadSets must
 * run first. It fills FishingSets and then calls LoadLevelSets, which reads the saved levels or,
 * when no file exists, builds zero-level entries and writes them. The level getters and setters
 * work in memory only, and SaveLevelSets persists them.
 */
using UnityEngine;
using System.Collections;
using System;
using System.IO;
using System.Collections.Generic;
using JsonFx.Json;


public class SetsManager : Singleton<SetsManager>
{
	/// <summary>
	/// Upgrade levels matched by numberOfSet, not by array position. This is null until
	/// LoadLevelSets or ResetLevelSets runs, and GetLevelSet can grow it.
	/// </summary>
	private LevelSet[] levelSet;

	public List<Sets> FishingSets{get;set;}
	private void Awake(){
		// Starts empty so FishingSets is not null before LoadSets runs.
		FishingSets = new List<Sets>();
	}
	
	public void LoadSets()
	{
		// A new list on each call means loading twice replaces the sets rather than duplicating
		// them.
		FishingSets = new List<Sets>();
		
		TextAsset asset = (TextAsset)Resources.Load(string.Format("Json/Sets"));
		// The resource is a JSON array. Each element becomes one Sets, added in file order.
		IList _list = JsonReader.Deserialize<System.Collections.IList>(asset.ToString());
		
		foreach (var item in _list) {		 
			IDictionary _row = (IDictionary)item;	
			Sets set = new Sets();
			set.NameOfSet = (string)_row["nameOfSet"];
			set.NumberOfSet = (int)_row["numberOfSet"];
			set.Bills = (int)_row["Bills"];
			set.Golds = (int)_row["Golds"];
			IDictionary _rod = (IDictionary)_row["rod"];
			// Each array under a known key is parsed element by element into the arrays the new
			// Sets already holds, JSON index i into index i. Other keys are ignored.
			foreach (DictionaryEntry pair in _rod) {	
				if(pair.Key.Equals("Tension")){
					for(int i = 0 ; i < ((object[])pair.Value).Length;i++){
						set.rod.Tension[i] = float.Parse(((object[])pair.Value)[i].ToString());
					}
				}
				if(pair.Key.Equals("Strength")){
					for(int i = 0 ; i < ((object[])pair.Value).Length;i++){
						set.rod.Strength[i] = float.Parse(((object[])pair.Value)[i].ToString());
					}
				}
				if(pair.Key.Equals("Bills")){
					for(int i = 0 ; i < ((object[])pair.Value).Length;i++){
						set.rod.Bills[i] = int.Parse(((object[])pair.Value)[i].ToString());
					}
				}
				if(pair.Key.Equals("Golds")){
					for(int i = 0 ; i < ((object[])pair.Value).Length;i++){
						set.rod.Golds[i] = int.Parse(((object[])pair.Value)[i].ToString());
					}
				}
			}
			IDictionary _reel = (IDictionary)_row["reel"];
			foreach (DictionaryEntry pair in _reel) {	
				if(pair.Key.Equals("Tension")){
					for(int i = 0 ; i < ((object[])pair.Value).Length;i++){
						set.reel.Tension[i] = float.Parse(((object[])pair.Value)[i].ToString());
					}
				}
				if(pair.Key.Equals("Strength")){
					for(int i = 0 ; i < ((object[])pair.Value).Length;i++){
						set.reel.Strength[i] = float.Parse(((object[])pair.Value)[i].ToString());
					}
				}
				if(pair.Key.Equals("Bills")){
					for(int i = 0 ; i < ((object[])pair.Value).Length;i++){
						set.reel.Bills[i] = int.Parse(((object[])pair.Value)[i].ToString());
					}
				}
				if(pair.Key.Equals("Golds")){
					for(int i = 0 ; i < ((object[])pair.Value).Length;i++){
						set.reel.Golds[i] = int.Parse(((object[])pair.Value)[i].ToString());
					}
				}
			}
			// The fishing line takes no Strength and the rings below take no Tension, so those
			// keys are skipped there.
			IDictionary _fishingline = (IDictionary)_row["fishingLine"];
			foreach (DictionaryEntry pair in _fishingline) {	
				if(pair.Key.Equals("Tension")){
					for(int i = 0 ; i < ((object[])pair.Value).Length;i++){
						set.fishingLine.Tension[i] = float.Parse(((object[])pair.Value)[i].ToString());
					}
				}
				if(pair.Key.Equals("Bills")){
					for(int i = 0 ; i < ((object[])pair.Value).Length;i++){
						set.fishingLine.Bills[i] = int.Parse(((object[])pair.Value)[i].ToString());
					}
				}
				if(pair.Key.Equals("Golds")){
					for(int i = 0 ; i < ((object[])pair.Value).Length;i++){
						set.fishingLine.Golds[i] = int.Parse(((object[])pair.Value)[i].ToString());
					}
				}
			}
			IDictionary _rings = (IDictionary)_row["rings"];
			foreach (DictionaryEntry pair in _rings) {	
				if(pair.Key.Equals("Strength")){
					for(int i = 0 ; i < ((object[])pair.Value).Length;i++){
						set.rings.Strength[i] = float.Parse(((object[])pair.Value)[i].ToString());
					}
				}
				if(pair.Key.Equals("Bills")){
					for(int i = 0 ; i < ((object[])pair.Value).Length;i++){
						set.rings.Bills[i] = int.Parse(((object[])pair.Value)[i].ToString());
					}
				}
				if(pair.Key.Equals("Golds")){
					for(int i = 0 ; i < ((object[])pair.Value).Length;i++){
						set.rings.Golds[i] = int.Parse(((object[])pair.Value)[i].ToString());
					}
				}
			}
			FishingSets.Add(set);
		}
		// This runs last because a missing save file is rebuilt from FishingSets.Count.
		LoadLevelSets();
	}

	private void LoadLevelSets()
	{
		FileInfo inform = new  FileInfo((Application.persistentDataPath + "/Json/LevelSets"));
		// On first run the Json folder is created before the default file is written. For example,
		// five loaded sets give entries numbered 0 to 4, all at level 0.
		if (inform == null || !inform.Exists) {
						DirectoryInfo info = new DirectoryInfo (Application.persistentDataPath + "/Json");
						if (!info.Exists) {
								Directory.CreateDirectory (Application.persistentDataPath + "/Json");
						}
			
						ResetLevelSets ();
			
						SaveLevelSets ();
				} else {
			
						StreamReader readerLevelSets = new StreamReader (Application.persistentDataPath + "/Json/LevelSets");
			
						string sLevelSets = readerLevelSets.ReadToEnd ();
			
						readerLevelSets.Close ();
						// The text is decrypted before parsing, so it must be what SaveLevelSets
						// wrote through Utils.Encrypt.
						sLevelSets = Utils.DecryptString (sLevelSets);
			
						IList _list = JsonReader.Deserialize<System.Collections.IList> (sLevelSets);
						levelSet = new LevelSet[_list.Count];
						int i = 0;
				foreach (var item in _list) {			
						levelSet [i] = new LevelSet ();
						IDictionary _row = (IDictionary)item;
			
						levelSet [i].numberOfSet = (int)_row ["numberOfSet"];
						levelSet [i].levelRod = (int)_row ["levelRod"];
						levelSet [i].levelReel = (int)_row ["levelReel"];
						levelSet [i].levelRings = (int)_row ["levelRings"];
						levelSet [i].levelFishingLine = (int)_row ["levelFishingLine"];
						levelSet [i].levelLure = (int)_row ["levelLure"];
						i++;
				}
				}
			
		}
		
		/// <summary>
		/// Serializes the whole array, encrypts it and overwrites the file. LoadLevelSets has
		/// already ensured that the folder exists.
		/// </summary>
		public void SaveLevelSets()
		{	
				StreamWriter writerLevelSet = new StreamWriter (Application.persistentDataPath + "/Json/LevelSets");
				writerLevelSet.Write (Utils.Encrypt(JsonWriter.Serialize(levelSet)));
				writerLevelSet.Close ();
			
		}
		
		/// <summary>
		/// Uses the list index as numberOfSet. The change stays in memory until SaveLevelSets is
		/// called.
		/// </summary>
		public void ResetLevelSets()
		{
				levelSet = new LevelSet[FishingSets.Count];
				
				for(int i =0 ; i < FishingSets.Count ; i++){
						levelSet [i] = new LevelSet ();
			
						levelSet [i].numberOfSet = i;
						levelSet [i].levelRod = 0;
						levelSet [i].levelReel = 0;
						levelSet [i].levelRings = 0;
						levelSet [i].levelFishingLine = 0;
						levelSet [i].levelLure = 0;
				}
			
		}
		
		/// <summary>
		/// Linear search. If nothing matches, a zero-level entry is appended and returned, so even
		/// a getter grows the array. With entries 0, 1 and 2, asking for set 5 adds a fourth entry
		/// numbered 5.
		/// </summary>
		private LevelSet GetLevelSet(int numberOfSet)
		{
				for (int i =0; i< levelSet.Length; i++) {
						if(levelSet [i].numberOfSet.Equals (numberOfSet)) {
								return levelSet [i];
						}
				}
				LevelSet missingLevelSet = new LevelSet();
				missingLevelSet.numberOfSet = numberOfSet;
				missingLevelSet.levelRod = missingLevelSet.levelReel = missingLevelSet.levelRings = missingLevelSet.levelFishingLine = missingLevelSet.levelLure = 0;
				System.Array.Resize (ref levelSet, levelSet.Length + 1);
				levelSet [levelSet.Length - 1] = missingLevelSet;
				return missingLevelSet;
		}

		public int GetLevelRod(int numberOfSet)
		{
				return GetLevelSet (numberOfSet).levelRod;
		}
		public int GetLevelReel(int numberOfSet)
		{
				return GetLevelSet (numberOfSet).levelReel;
		}
		public int GetLevelRings(int numberOfSet)
		{
				return GetLevelSet (numberOfSet).levelRings;
		}
		public int GetLevelFishingLine(int numberOfSet)
		{
				return GetLevelSet (numberOfSet).levelFishingLine;
		}
		public int GetLevelLure(int numberOfSet)
		{
				return GetLevelSet (numberOfSet).levelLure;
		}
		
		/// <summary>
		/// Setters write through the reference GetLevelSet returns, so the change lands in
		/// levelSet.
		/// </summary>
		public void SetLevelRod(int numberOfSet,int levelRod)
		{
				GetLevelSet (numberOfSet).levelRod = levelRod;
		}
		public void SetLevelReel(int numberOfSet, int levelReel)
		{
				GetLevelSet (numberOfSet).levelReel = levelReel;
		}
		public void SetLevelRings(int numberOfSet, int levelRings)
		{
				GetLevelSet (numberOfSet).levelRings = levelRings;
		}
		public void SetLevelFishingLine(int numberOfSet, int levelFishingLine)
		{
				GetLevelSet (numberOfSet).levelFishingLine = levelFishingLine;
		}
		public void SetLevelLure(int numberOfSet, int levelLure)
		{
				GetLevelSet (numberOfSet).levelLure = levelLure;
		}

		
		/// <summary>
		/// The equipped set value is used both as numberOfSet and as the FishingSets index, so it
		/// must be in the list's range.
		/// </summary>
		public float GetCurrentTension()
		{
			
			int levelRod = SetsManager.Instance.GetLevelRod (SingletonUserData.Instance.currentSetEquipped);
			int levelReel = SetsManager.Instance.GetLevelReel (SingletonUserData.Instance.currentSetEquipped);
			int levelFishingLine = SetsManager.Instance.GetLevelFishingLine (SingletonUserData.Instance.currentSetEquipped);
			float tension = SetsManager.Instance.FishingSets[SingletonUserData.Instance.currentSetEquipped].GetTension(levelRod, levelReel, levelFishingLine);
			
			return tension;
		}
		
		/// <summary>
		/// This does the same as GetCurrentTension but uses rings in place of the fishing line.
		/// </summary>
		public float GetCurrentStrength()
		{
			int levelRod = SetsManager.Instance.GetLevelRod (SingletonUserData.Instance.currentSetEquipped);
			int levelReel = SetsManager.Instance.GetLevelReel (SingletonUserData.Instance.currentSetEquipped);
			int levelRings = SetsManager.Instance.GetLevelRings (SingletonUserData.Instance.currentSetEquipped);
			float strength = SetsManager.Instance.FishingSets[SingletonUserData.Instance.currentSetEquipped].GetStrength(levelRod, levelReel, levelRings);
			
			return strength;
		}
		
		public float GetCurrentAttraction()
		{
			
			// The value is fixed whatever set is equipped.
			return 100f;
		}
}
