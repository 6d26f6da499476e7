using System;
using System.Collections;
using System.Collections.Generic;
using JsonFx.Json;
using System.IO;
using UnityEngine;

public class LuresManager : Singleton<LuresManager>
{
    /// <summary>
    /// Owned yellow lures count at this fraction, truncated: attraction 15 at 0.75 rates 11.
    /// </summary>
    public float yellowReduction = .75f;

	// variables para actualizar bestchoice
	public int bestChoicePrice = 99999;
	public int bestChoiceId = -1;

    /// <summary>
    /// Match the numbers in a fish's affinity array; any other number leaves that entry of
    /// ContrastLures' result null.
    /// </summary>
    public enum Affinities
	{
		Blocked = 1,
		Yellow = 2,
		Green = 3
	}

	// ID para acceder el json de LURES
	public enum LureIds
	{
		Swimbaits_Medium = 0,
		Jigging_Spoon_Small = 1,
		Lipless_Baits_Medium = 2,
		Jerkbaits_Medium = 3,
		Jerkbaits_Big = 4,
		Jerkbaits_Small = 5,
		InLine_Spinners_Small = 6,
		CrankBaits_Small = 7,
		CrankBaits_Big = 8,
		MouseLure_Big = 9
	}
	
	public List<Lure> LureSets { get; set; }
	public UserLures userLures { get; set; }
	
	void Awake()
	{
		// LureSets stays empty until LoadLureSets runs, so lookups by id fail before then.
		LureSets = new List<Lure> ();
		userLures = new UserLures ();

		LoadUserLures();
	}
	
	/// <summary>
	/// Carga La base de datos de anzuelos
	/// </summary>
	public void LoadLureSets()
	{
		// Replaces the list rather than adding, so a second call does not duplicate families.
		LureSets = new List<Lure> ();
		
		TextAsset jsonText = (TextAsset)Resources.Load(String.Format("Json/LureSets"));
		IList objects = JsonReader.Deserialize<IList>(jsonText.ToString());
		
		foreach (object o in objects)
		{
			IDictionary jsonLureObject = (IDictionary)o;
			Lure l = new Lure();
			l.Name = (string)jsonLureObject["Name"];
			l.Id = (int)jsonLureObject["Id"];
			
			
			
			l.Attraction = new int[((int[])jsonLureObject["Attraction"]).Length];
			for (int i = 0; i < l.Attraction.Length; i++)
			{
				l.Attraction[i] = ((int[])jsonLureObject["Attraction"])[i];
			}

 			
			l.Bills = new int[((int[])jsonLureObject["Bills"]).Length];
			for (int i = 0; i < l.Bills.Length; i++)
			{
				l.Bills[i] = ((int[])jsonLureObject["Bills"])[i];
			}
			
			l.Golds = new int[((int[])jsonLureObject["Golds"]).Length];
			for (int i = 0; i < l.Golds.Length; i++)
			{
				l.Golds[i] = ((int[])jsonLureObject["Golds"])[i];
			}

			LureSets.Add(l);
		}

    }
	
	/// <summary>
	/// Obtiene el nivel de atraccion de un anzuelo
	/// </summary>
	/// <param name="lureId">Id de la familia de anzuelo</param>
	/// <param name="lureNumber">indice</param>
	/// <returns></returns>
	public int getAttractionLure(int lureId, int lureNumber)
	{
		return LureSets [lureId].Attraction [lureNumber];
	}
	
	/// <summary>
	/// Obtiene el nombre de señuelo por ID
	/// </summary>
	/// <param name="lureId">Id del Señuelo</param>
	/// <returns>Nombre del señuelo</returns>
	public string getLureNameByID(int lureId)
	{
        
        // Swimbaits_Medium becomes "Swimbaits Medium"; an id with no name gives its digits.
        return ((LureIds)lureId).ToString().Replace("_", " ");
	}
	
	/// <summary>
	/// Load the user's lures informacion from json file
	/// </summary>
	private void LoadUserLures()
	{
		// First run: creates the folder and writes a default file, so later saves have a place to
		// write.
		if(!new System.IO.FileInfo(Application.persistentDataPath + "/Json/userLures").Exists )
		{
			DirectoryInfo dir = new DirectoryInfo(Application.persistentDataPath + "/Json");
			if(!dir.Exists)
				Directory.CreateDirectory(Application.persistentDataPath + "/Json");
			
			ResetUserLures();
			SaveUserLures();
		}
		
		else
		{
            StreamReader userFile = new StreamReader(Application.persistentDataPath + "/Json/userLures");
			string userText = userFile.ReadToEnd();
			userFile.Close();
			userLures = JsonReader.Deserialize<UserLures>(userText);
		}
	}
	
	/// <summary>
	/// Save the usewr's information into json file
	/// </summary>
	public void SaveUserLures()
	{
		// Rewrites the whole file with the current state.
		StreamWriter writer = new StreamWriter(Application.persistentDataPath + "/Json/userLures");
		
		writer.Write(JsonWriter.Serialize(userLures));
		writer.Close();
	}
	
	/// <summary>
	/// Resets the user's lures.
	/// </summary>
	public void ResetUserLures()
	{
		userLures = new UserLures ();
	}
	
	/// <summary>
	/// Sets the lure to the user's selected lure
	/// </summary>
	/// <param name="LureId">Particular Lure Id</param>
	public void SetLureEquip(int LureId, int lureNumber)
	{
        // Analytics gets the name without spaces, e.g. "SwimbaitsMedium".
        string seniuelo = Singleton<LuresManager>.Instance.getLureNameByID(LureId).Replace(" ", string.Empty);
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        parameters.Add("_nombreAnzuelo", seniuelo);
        Singleton<AnalyticsManager>.Instance.TrackFtueStep(73, parameters);
        Singleton<AnalyticsManager>.Instance.TrackEvent("accesoryEquip", null);
        // Equipped holds the family id at 0 and the lure number at 1; every change is saved at
        // once.
        userLures.Equipped[0] = LureId;
		userLures.Equipped[1] = lureNumber;
		SaveUserLures();
	}
	
	/// <summary>
	/// Gets the equipped lure information
	/// </summary>
	/// <returns>The user's equipped lure information</returns>
	public int[] GetEquip()
	{
		return userLures.Equipped;
	}
	
	/// <summary>
	/// Gets the lures from the speciific lure family
	/// </summary>
	/// <param name="lureId">Lure Id</param>
	/// <returns></returns>
	public bool[] GetUserLuresfromFamily(int lureId)
	{
		return GetUserLureByID(lureId);
	}
	
	/// <summary>
	/// Adds a new lure to user's lures
	/// </summary>
	/// <param name="lureId">Lure identifier</param>
	public void SetNewUserLure(int lureId, int lureNumber)
	{
		// lureNumber must be within that family's array. An id with no case flags nothing but is
		// still equipped.
		switch ((LureIds)lureId)
		{
			case LureIds.Swimbaits_Medium:
				userLures.Swimbaits_Medium[lureNumber] = true;
				break;
			case LureIds.Jigging_Spoon_Small:
				userLures.JiggingSpoon_Small[lureNumber] = true;
				break;
			case LureIds.Lipless_Baits_Medium:
				userLures.LiplessBaits_Medium[lureNumber] = true;
				break;
			case LureIds.Jerkbaits_Medium:
				userLures.JerkBaits_Medium[lureNumber] = true;
				break;
			case LureIds.Jerkbaits_Big:
				userLures.JerkBaits_Big[lureNumber] = true;
				break;
			case LureIds.Jerkbaits_Small:
				userLures.JerkBaits_Small[lureNumber] = true;
				break;
			case LureIds.InLine_Spinners_Small:
				userLures.InLinner_Small[lureNumber] = true;
				break;
			case LureIds.CrankBaits_Small:
				userLures.CrankBaits_Small[lureNumber] = true;
				break;
			case LureIds.CrankBaits_Big:
				userLures.CrackBaits_Big[lureNumber] = true;
				break;
			case LureIds.MouseLure_Big:
				userLures.MouseLure_Big[lureNumber] = true;
				break;
		}

		SetLureEquip (lureId,lureNumber);
		SaveUserLures();
		// Reloads from disk so userLures matches exactly what was saved.
		ResetUserLures();
		LoadUserLures();
	}

	/// <summary>
	/// Obtiene la afinidad de un anzuelo segun los lurespreferidos de los peces
	/// </summary>
	/// <returns>The contrast.</returns>
	/// <param name="affinity">Affinity.</param>
	/// <param name="attractionTarget">Attraction target.</param>
	/// <param name="lureId">Lure identifier.</param>
	public int ContrastLure(Affinities affinity, int attractionTarget, LureIds lureId, int lureNumber)
	{
		switch(affinity)
		{
			case Affinities.Blocked:
				return 0;
			
			case Affinities.Yellow:
				return GetYelllow ((int)lureId).FinalAttraction;
			
			case Affinities.Green:
				return GetGreen ((int)lureId, attractionTarget).FinalAttraction;
			default:
				return 0;
		}
	}

	/// <summary>
	/// Obtiene la afinidad de anzuelos con lurespreferidos como parametro
	/// </summary>
	/// <returns>The lures.</returns>
	/// <param name="affinityArray">Affinity array.</param>
	/// <param name="attractionTarget">Attraction target.</param>
	public ContrastedBait[] ContrastLures(int[] affinityArray, int attractionTarget)
	{

		bestChoiceId = -1;
		bestChoicePrice = 99999;
		
		// One slot per LureIds value; an affinity array longer than 10 throws.
		ContrastedBait[] final = new ContrastedBait[10];
		for (int i = 0; i < affinityArray.Length; i++)
		{
			switch ((Affinities)affinityArray [i])
			{
				case Affinities.Blocked:
					final [i] = GetBlocked(i);
					break;
				case Affinities.Yellow:
					final [i] = GetYelllow (i);
					break;
				case Affinities.Green:
					final [i] = GetGreen (i,attractionTarget);
					break;
			}
		}
		
		// A family whose lure already meets the target sets price 0, so from then on only another
		// such family takes best choice; the last in id order wins.
		if (bestChoiceId > -1) {
			final [bestChoiceId].BestChoice = true;
		}
		return final;
	}

	/// <summary>
	/// Obtiene los anzuelos bloqueados
	/// </summary>
	/// <returns>The blocked.</returns>
	/// <param name="Id">Identifier.</param>
	private ContrastedBait GetBlocked(int Id)
	{
		ContrastedBait contrastBait = new ContrastedBait ();
		if (Id == userLures.Equipped [0]) {
			contrastBait.LastBuy = userLures.Equipped[1];
		}
		
		bool[] boughtLures = GetUserLureByID (Id);
		int lastBuy = -1;
		for (int i = 0; i < boughtLures.Length; i++) {
			if(boughtLures[i])
			{
				lastBuy = i;
			}
		}
		
		contrastBait.LastBuy = lastBuy;
		
		contrastBait.Id = Id;
		contrastBait.FinalAttraction = 0;
		contrastBait.IsNeedUpdate = false;
		contrastBait.Affinity = Affinities.Blocked;
		contrastBait.Name = ((LureIds)Id).ToString().Replace("_", " ");
		
		return contrastBait;
		
	}

	
	/// <summary>
	/// Obtiene los anzuelos marcados como amarillo
	/// </summary>
	/// <returns>The yelllow.</returns>
	/// <param name="Id">Identifier.</param>
	private ContrastedBait GetYelllow(int Id)
	{
		ContrastedBait contrastBait = new ContrastedBait ();
		contrastBait.Id = Id;
		contrastBait.Name = ((LureIds)Id).ToString().Replace("_", " ");
		
		
		//Verificar si es el anzuelo equipado
		if (Id == userLures.Equipped [0]) {
			contrastBait.FinalAttraction = (int)(LureSets [Id].Attraction [userLures.Equipped [1]] * yellowReduction);
			contrastBait.LastBuy = userLures.Equipped [1];
			contrastBait.Affinity = Affinities.Yellow;
			
		}
		
		//Obtener la informacion para este anzuelo
		
		else
		{
		
			bool[] boughtLures = GetUserLureByID(Id);
			int lastBuy = -1;
			for (int i = 0; i < boughtLures.Length; i++) {
				if(boughtLures[i])
				{
					lastBuy = i;
				}
			}

			if(lastBuy >= 0)
			{
				contrastBait.FinalAttraction = (int)(LureSets[Id].Attraction [lastBuy] * yellowReduction);
				contrastBait.IsNeedUpdate = false;
				contrastBait.Affinity = Affinities.Yellow;
				contrastBait.LastBuy = lastBuy;
			}
			else
			{
				contrastBait.FinalAttraction = 0;
				contrastBait.IsNeedUpdate = false;
				contrastBait.Affinity = Affinities.Blocked;
				contrastBait.LastBuy = lastBuy;
			}
			

		}
		
		
		return contrastBait;
	}

	/// <summary>
	/// Obtiene los anzuelos con la caracteristica Verde
	/// </summary>
	/// <returns>The green.</returns>
	/// <param name="Id">Identifier.</param>
	private ContrastedBait GetGreen(int Id, int attractionTarget)
	{
		ContrastedBait contrastBait = new ContrastedBait ();
		contrastBait.Id = Id;
		contrastBait.Name = ((LureIds)Id).ToString().Replace("_", " ");
		
		//Verificar si es el anzuelo equipado
		if (Id == userLures.Equipped [0]) {
			contrastBait.LastBuy = userLures.Equipped[1];
            contrastBait.FinalAttraction = LureSets[Id].Attraction[userLures.Equipped[1]];
			
			if(contrastBait.FinalAttraction < attractionTarget)
            {
				contrastBait.IsNeedUpdate = true;
				contrastBait.Affinity = Affinities.Yellow;
				
				//Significa que tiene un anzuelo comprado, siguiente anzuelo en la lista existe, el anzuelo siguiente es mas barato que la mejor opcion
				if(userLures.Equipped[1] + 1 < LureSets[Id].Bills.Length && LureSets[Id].Bills[userLures.Equipped[1] + 1]<bestChoicePrice && LureSets[Id].Bills[userLures.Equipped[1] + 1]>= 0 && LureSets[Id].Attraction[userLures.Equipped[1] + 1] >= attractionTarget)
				{
					bestChoiceId = Id;
					bestChoicePrice = LureSets[Id].Bills[userLures.Equipped[1] + 1];
				}
			}
			else
			{
				contrastBait.IsNeedUpdate = false;
				contrastBait.Affinity = Affinities.Green;
				bestChoiceId = Id;
				bestChoicePrice = 0;
			}
		}
		
		
		
		//Obtener la informacion para este anzuelo
		else
		{
			
			bool[] boughtLures = GetUserLureByID(Id);
			int lastBuy = -1;
			for (int i = 0; i < boughtLures.Length; i++) {
				if(boughtLures[i])
				{
					lastBuy = i;
				}
			}
			
			
			//Significa que el anzuelo es comprado
			if(lastBuy >= 0)
			{
				contrastBait.LastBuy = lastBuy;
				contrastBait.FinalAttraction = LureSets[Id].Attraction[lastBuy];
				if(contrastBait.FinalAttraction < attractionTarget)
				{
					contrastBait.IsNeedUpdate = true;
					contrastBait.Affinity = Affinities.Yellow;
					
					//Significa que tiene un anzuelo comprado, siguiente anzuelo en la lista existe, el anzuelo siguiente es mas barato que la mejor opcion
					if(lastBuy + 1 < LureSets[Id].Bills.Length && LureSets[Id].Bills[lastBuy + 1]<bestChoicePrice && LureSets[Id].Bills[lastBuy + 1]>=0 && LureSets[Id].Attraction[lastBuy + 1] >= attractionTarget)
					{

						bestChoiceId = Id;
						bestChoicePrice = LureSets[Id].Bills[lastBuy + 1];
					}
				}
				else
				{
					contrastBait.IsNeedUpdate = false;
					contrastBait.Affinity = Affinities.Green;
					bestChoiceId = Id;
					bestChoicePrice = 0;
				}
			}
			
			else
			{
				// With nothing owned, LastBuy stays at its default 0 here, not -1.
				contrastBait.FinalAttraction = 0;
				contrastBait.IsNeedUpdate = true;
				contrastBait.Affinity = Affinities.Blocked;
				//Significa que no tiene el anzuelo pero tiene el primero disponible
				if(LureSets[Id].Bills[0]<bestChoicePrice && LureSets[Id].Attraction[0] >= attractionTarget)
				{
					bestChoiceId = Id;
					bestChoicePrice = LureSets[Id].Bills[0];
				}
				
				
			}
			
			
		}
		
		return contrastBait;
	}
	
	/// <summary>
	/// Gets the user lure by I.
	/// </summary>
	/// <returns>The user lure by I.</returns>
	/// <param name="id">Identifier.</param>
	private bool[] GetUserLureByID(int id)
	{
		switch ((LureIds)id) 
		{
			case LureIds.Swimbaits_Medium:
				return userLures.Swimbaits_Medium;
				
			case LureIds.Jigging_Spoon_Small:
				return userLures.JiggingSpoon_Small;
				
			case LureIds.Lipless_Baits_Medium:
				return userLures.LiplessBaits_Medium;

			case LureIds.Jerkbaits_Medium:
				return userLures.JerkBaits_Medium;

			case LureIds.Jerkbaits_Big:
				return userLures.JerkBaits_Big;

			case LureIds.Jerkbaits_Small:
				return userLures.JerkBaits_Small;

			case LureIds.InLine_Spinners_Small:
				return userLures.InLinner_Small;

			case LureIds.CrankBaits_Small:
				return userLures.CrankBaits_Small;

			case LureIds.CrankBaits_Big:
				return userLures.CrackBaits_Big;

			case LureIds.MouseLure_Big:
				return userLures.MouseLure_Big;
				
				
				
			default:
				return null;
		}
	}
}
