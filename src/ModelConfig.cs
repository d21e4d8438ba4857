/*
 * Manages the configurable model: it applies materials and a "_ColorMultiplayer" shader colour to
 * the parts under currentModel, reading the available swatches and materials from fixed child
 * paths of UIManager.Instance.configWindow. Colour edits are recorded as part and swatch indexes
 * in changesNew, with currentOperation as the undo/redo cursor. RevertToChange replays an entry,
 * and ChangeColorsUsed then recomputes which swatches stay visible. Designs are saved as ModelData
 * files under Application.persistentDataPath with BinaryFormatter, their names kept as a
 * '|'-joined list in PlayerPrefs, and read back through ModelDataBinder, which limits the types
 * that may be rebuilt.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using SimpleJSON;


/// <summary>
/// Serializable snapshot of a design; a new instance starts with empty lists and a new item, and
/// LoadData returns such an instance when the file is missing.
/// </summary>
[System.Serializable]
public class ModelData
{
	public List<ModelConfig.Vec3> colors;
	public List<string> materials;
	public AppRoot.theItem item;
	
	public ModelData ()
	{
		colors = new List<ModelConfig.Vec3>();
		materials = new List<string>();
		item = new AppRoot.theItem();
	}
}

public class ModelConfig : MonoBehaviour
{
	private static ModelConfig mInstance;
	[HideInInspector]
	public string iconpath;
	public List<AppRoot.Colors> colorsUsed = new List<AppRoot.Colors>();
	public GameObject led;
	public GameObject currentModel;
	public Transform selectedPart;
	public int index;
	public PaletteManager paletteManager;
	public List<KeyValuePair<Palette, int>> modelPalettes;
	/// <summary>
	/// Undo/redo cursor: entries 0 to currentOperation-1 of changesNew count as applied, and the
	/// rest can be redone.
	/// </summary>
	public int currentOperation = 0; // сейчас
	public List<OneChangeOfModel> changesDone;
	public List<OneChangeNew> changesNew;

	public Transform matContainer;
	public UILabel nameLabel;

	public string sharetext="Check out my personally designed MiriLia!";

	private JSONNode mCopyConfig;

	public static ModelConfig Instance
	{
		get { return mInstance; }
	}

	/// <summary>
	/// Instance is assigned here, so it returns whichever ModelConfig was constructed most
	/// recently.
	/// </summary>
	public ModelConfig ()
	{
		mInstance = this;
	}

	public struct OneChangeOfModel
	{
		public Transform part;
		public Material material;
		public Color color;
	}

	/// <summary>
	/// part is a child index of currentModel; col[0] is the swatch index before the change and
	/// col[1] the one after, both child indexes in the swatch group RevertToChange reads.
	/// </summary>
	public struct OneChangeNew
	{
		public int part;
		public int[] col;
	}


	/// <summary>
	/// Plain r, g, b floats used for ModelData.colors.
	/// </summary>
	[System.Serializable]
	public struct Vec3
	{
		public float r;
		public float g;
		public float b;
	}

	private bool isDone = false;
	
	/// <summary>
	/// SetColor sets this to true each time it actually writes a colour.
	/// </summary>
	public bool ColorData
	{
		get { return isDone; }
		set { isDone = value; }
	}

	void Start ()
	{
		changesDone = new List<OneChangeOfModel>();
		changesNew = new List<OneChangeNew>();
		// Two slots, both starting as Palette.CMK with 0.
		modelPalettes = new List<KeyValuePair<Palette,int>>(2);
		modelPalettes.Add(new KeyValuePair<Palette, int>(Palette.CMK, 0));
		modelPalettes.Add(new KeyValuePair<Palette, int>(Palette.CMK, 0));
		
		ColorDataDelegate.colorChange += colorDataEventDone;
		ColorDataDelegate.colorChange -= colorDataEventDone;
	}
	
	void colorDataEventDone ()
	{
	}
	
	void Update ()
	{
		if(Input.GetKeyDown(KeyCode.R))
		{
		}
	}

	#region Colors Setting
	/// <summary>
	/// Rebuilds colorsUsed from the swatches whose colour matches a part of currentModel within
	/// 0.002 per channel, then hides each swatch that would push the number of distinct colours
	/// above three. Example: with two colours used, a swatch needing two new ones gives 2 + 2 = 4
	/// and is hidden, while one needing a single new colour gives 3 and stays. Every swatch is
	/// reactivated before the test, so one hidden earlier comes back once it fits.
	/// </summary>
	public void ChangeColorsUsed()
	{
		colorsUsed.Clear();
		for (int i = 0; i < currentModel.transform.childCount -1; i++)
		{
			Color c = GetColor(currentModel.transform.GetChild(i));
			for (int j = 0; j < UIManager.Instance.configWindow.transform.GetChild(1).GetChild(0).childCount; j++)
			{
				if(ColorIsSimmilar(c, UIManager.Instance.configWindow.transform.GetChild(1).GetChild(0).GetChild(j).GetComponent<ChooseColor>().c, 0.002f))
				{
					foreach	(AppRoot.Colors col in UIManager.Instance.configWindow.transform.GetChild(1).GetChild(0).GetChild(j).GetComponent<ChooseColor>().colorsNeeded)
					{
						if(!colorsUsed.Contains(col))
							colorsUsed.Add(col);
					}
				}
			}
		}
		
		for (int i = 0; i < UIManager.Instance.configWindow.transform.GetChild(1).GetChild(0).childCount; i++)
		{
			int j = 0;
			foreach	(AppRoot.Colors col in UIManager.Instance.configWindow.transform.GetChild(1).GetChild(0).GetChild(i).GetComponent<ChooseColor>().colorsNeeded)
			{
				if(!colorsUsed.Contains(col))
					j ++;
			}
			UIManager.Instance.configWindow.transform.GetChild(1).GetChild(0).GetChild(i).gameObject.SetActive(true);
			if(j + colorsUsed.Count > 3)
				UIManager.Instance.configWindow.transform.GetChild(1).GetChild(0).GetChild(i).gameObject.SetActive(false);
			
		}
		StartCoroutine(MakeReposition());
	}

	public void ResetColorSettings()
	{
		for (int i = 0; i < currentModel.transform.childCount; i++)
		{
		}
		ChangeColorsUsed();
	}

	public void ResetColorSelected()
	{
		bool backSelected = false;
		if (selectedPart.name == "RallaNia_Back")
			backSelected = true;
		for (int i = 0; i < currentModel.transform.childCount; i++)
		{
			if(backSelected && currentModel.transform.GetChild(i).name == "RallaNia_Back")
				continue;
			if(!backSelected && currentModel.transform.GetChild(i).name != "RallaNia_Back")
				continue;
		}
	}

	public void ResetFrontColor()
	{
		for (int i = 0; i < currentModel.transform.childCount; i++)
		{
			if(currentModel.transform.GetChild(i).name != "RallaNia_Back")
			{}
		}
	}

	/// <summary>
	/// Waits 0.2 s before asking the swatch UIGrid to lay out its children again, after
	/// ChangeColorsUsed has switched some of them on or off.
	/// </summary>
	IEnumerator MakeReposition()
	{
		yield return new WaitForSeconds(0.2f);
		UIManager.Instance.configWindow.transform.GetChild(1).GetChild(0).GetComponent<UIGrid>().Reposition();
	}

	/// <summary>
	/// Searches both ChangeMat rows under configWindow child 3 for a material with exactly this
	/// name; the scan does not stop at a match, so the last match wins and row 1 overrides row 0.
	/// Returns null when nothing matches.
	/// </summary>
	Material GetMatByName(string s)
	{
		Material m = null;
		for (int i = 0; i < UIManager.Instance.configWindow.transform.GetChild(3).GetChild(0).childCount; i++)
		{
			if(UIManager.Instance.configWindow.transform.GetChild(3).GetChild(0).GetChild(i).GetComponent<ChangeMat>().material.name == s)
				m = UIManager.Instance.configWindow.transform.GetChild(3).GetChild(0).GetChild(i).GetComponent<ChangeMat>().material;
		}
		for (int i = 0; i < UIManager.Instance.configWindow.transform.GetChild(3).GetChild(1).childCount; i++)
		{
			if(UIManager.Instance.configWindow.transform.GetChild(3).GetChild(1).GetChild(i).GetComponent<ChangeMat>().material.name == s)
				m = UIManager.Instance.configWindow.transform.GetChild(3).GetChild(1).GetChild(i).GetComponent<ChangeMat>().material;
		}
		return m;
	}

	/// <summary>
	/// Resolves the name through GetMatByName and places it like the Material overload: on t's own
	/// renderer when t has no children, otherwise on each direct child's renderer, skipping
	/// children that lack one. Null input or an unknown name only logs a warning.
	/// </summary>
	public void SetMat(Transform t, string mStr)
	{
		if (t == null)
		{
			Debug.LogWarning("FATAL: Transform is null");
			return;
		}
		if (mStr == null)
		{
			Debug.LogWarning("FATAL: mStr is null");
			return;
		}
		
		Material m = GetMatByName(mStr);

		if (m == null)
		{
			Debug.LogWarning("ERR: No Material for |"+mStr+"|");
			return;
		}
		if (t.childCount == 0)
		{
			MeshRenderer mr = t.GetComponent<MeshRenderer>();
			if (mr == null)
			{
				Debug.LogWarning("ERR: No MeshRenderer");
				return;
			}
			mr.material =  m ;
		}
		else
		{
			for (int i = 0; i < t.childCount; i++)
			{
				MeshRenderer mr = t.GetChild(i).GetComponent<MeshRenderer>();
			if (mr == null)
				{
					Debug.LogWarning("ERR: Child["+i+"]: No MeshRenderer");
					continue;
				}
				mr.material =  m ;
			}
			
		}
		if(m.name.Contains("Plastic_Trans")) 
			SetColor(t, Color.black);
	}

	/// <summary>
	/// Writes c to "_ColorMultiplayer" on t's renderer, or on each direct child's renderer when t
	/// has children. Parts whose material name contains "Plastic_Trans" are left untouched; that
	/// check looks only at the material GetMat returns, which is the first child's when t has
	/// children.
	/// </summary>
	public void SetColor(Transform t, Color c)
	{
		if (t == null)
		{
			Debug.LogWarning("FATAL: Transform is null");
			return;
		}
		Material m1 = GetMat(t);
		if(m1 == null)
		{
			Debug.LogWarning("ERR: Material is null");
			return;
		}
		if(!m1.name.Contains("Plastic_Trans")) 
		{
			if (t.childCount == 0)
			{
				MeshRenderer mr = t.GetComponent<MeshRenderer>();
				if (mr == null)
				{
					Debug.LogWarning("ERR: No MeshRenderer");
					return;
				}
				// Renderer.material gives this renderer its own material instance, so the colour
				// does not spread to other parts sharing the asset.
				mr.material.SetColor("_ColorMultiplayer", c);
			}
			else
			{
				for (int i = 0; i < t.childCount; i++)
				{
					MeshRenderer mr = t.GetChild(i).GetComponent<MeshRenderer>();
					if (mr == null)
					{
						Debug.LogWarning("ERR: Child["+i+"]: No MeshRenderer");
						continue;
					}
					mr.material.SetColor("_ColorMultiplayer", c);
				}
			}

			// Raised only on the branch where a colour was written.
			ColorData = true;
			colorDataEventDone();
		}
	}

	/// <summary>
	/// Reads "_ColorMultiplayer" from the shared material of t, or of its first child when it has
	/// children; Color.red is returned when t is null or that renderer is missing.
	/// </summary>
	public Color GetColor(Transform t)
	{
		if (t == null)
		{
			Debug.LogWarning("FATAL: Transform is null");
			return Color.red;
		}
		Color c = new Color();
		
		if (t.childCount == 0)
		{
			MeshRenderer mr = t.GetComponent<MeshRenderer>();
			if (mr == null)
			{
				Debug.LogWarning("ERR: No MeshRenderer");
				return Color.red;
			}
			c = mr.sharedMaterial.GetColor("_ColorMultiplayer");
		}
		else
		{
			MeshRenderer mr = t.GetChild(0).GetComponent<MeshRenderer>();
			if (mr == null)
			{
				Debug.LogWarning("ERR: Child[0]: No MeshRenderer");
				return Color.red;
			}
			c = mr.sharedMaterial.GetColor("_ColorMultiplayer");
		}
	
		return c;
	}

	/// <summary>
	/// Same placement rule as the string overload, for a material already in hand;
	/// GenerateRandomConfig and SetMaterial use this form.
	/// </summary>
	public void SetMat(Transform t, Material m)
	{
		if (t == null)
		{
			Debug.LogWarning("FATAL: Transform is null");
			return;
		}
		if (m == null)
		{
			Debug.LogWarning("FATAL: Material is null");
			return;
		}
		if (t.childCount == 0)
		{
			MeshRenderer mr = t.GetComponent<MeshRenderer>();
			if (mr == null)
			{
				Debug.LogWarning("ERR: No MeshRenderer");
				return;
			}
			mr.material =  m ;
		}
		else
		{
			for (int i = 0; i < t.childCount; i++)
			{
				MeshRenderer mr = t.GetChild(i).GetComponent<MeshRenderer>();
				if (mr == null)
				{
					Debug.LogWarning("ERR: Child["+i+"]: No MeshRenderer");
					continue;
				}
				mr.material =  m ;
			}
			
		}
		if(m.name.Contains("Plastic_Trans")) 
			SetColor(t, Color.black);
	}
	
	/// <summary>
	/// Uses Renderer.material, so the call gives the renderer its own material instance if it had
	/// none, and that instance's name carries Unity's " (Instance)" suffix, which SetMaterial
	/// strips.
	/// </summary>
	public Material GetMat(Transform t)
	{
		if (t == null)
		{
			Debug.LogWarning("FATAL: Transform is null");
			return null;
		}
		Material m;
		if (t.childCount == 0)
		{
			MeshRenderer mr = t.GetComponent<MeshRenderer>();
			if (mr == null)
			{
				Debug.LogWarning("ERR: No MeshRenderer");
				return null;
			}
			m = t.GetComponent<MeshRenderer>().material;
		}
		else
		{
			MeshRenderer mr = t.GetChild(0).GetComponent<MeshRenderer>();
			if (mr == null)
			{
				Debug.LogWarning("ERR: Child[0]: No MeshRenderer");
				return null;
			}
			m = mr.material;
		}
		return m;
	}
		
	/// <summary>
	/// Applies fixed choices to every part: each part other than RallaNia_Back gets the first
	/// material of ChangeMat row 0 and the colour of swatch 1, while RallaNia_Back keeps its
	/// material and only takes that colour. The LED light, if its first child has one, is then set
	/// to black.
	/// </summary>
	public void GenerateRandomConfig()
	{
		for (int i = 0; i < currentModel.transform.childCount; i++)
		{
			if (currentModel.transform.GetChild(i).name != "RallaNia_Back")
			{
				Material m = UIManager.Instance.configWindow.transform.GetChild(3).GetChild(0).GetChild(0).GetComponent<ChangeMat>().material;
				Color c = UIManager.Instance.configWindow.transform.GetChild(1).GetChild(0).GetChild(1).GetComponent<ChooseColor>().c;
				SetMat (currentModel.transform.GetChild(i), m);
				SetColor(currentModel.transform.GetChild(i), c);
			}
			else
			{
				SetColor(currentModel.transform.GetChild(i), UIManager.Instance.configWindow.transform.GetChild(1).GetChild(0).GetChild(1).GetComponent<ChooseColor>().c);
			}
		}
		
		if(led.transform.GetChild(0).GetComponent<Light>())
			led.transform.GetChild(0).GetComponent<Light>().color = Color.black;
	}

	/// <summary>
	/// Zeroes the local position of every direct child so all parts sit at the model's origin.
	/// </summary>
	public void MakeModelAdjusted ()
	{
		for (int i = 0; i < currentModel.transform.childCount; i++)
		{
			currentModel.transform.GetChild(i).localPosition = Vector3.zero;
		}
	}

	/// <summary>
	/// Moves the LED to the model's local position and resets its scale to 1.
	/// </summary>
	public void MoveLightToModel ()
	{
		led.transform.localPosition = currentModel.transform.localPosition;
		led.transform.localScale = Vector3.one;
	}
	#endregion
	#region Base

	/// <summary>
	/// Both overloads start RequestSender's save coroutine with false as the first argument; this
	/// one passes null for the ArchiveItem.
	/// </summary>
	public void SaveModelData (string name)
	{
		StartCoroutine (RequestSender.Instance.SaveConfigRequest (false, name, null));
	}

	public void SaveModelData (string name, ArchiveItem ai)
	{
		StartCoroutine (RequestSender.Instance.SaveConfigRequest (false, name, ai));
	}

	/// <summary>
	/// Strips the " (Instance)" suffix Unity gives instanced material names, so a name read through
	/// GetMat matches the asset name held by a ChangeMat under matContainer. The first match,
	/// scanning groups then items, is applied through SetMat and ends the search; no match leaves t
	/// unchanged.
	/// </summary>
	void SetMaterial (string name, Transform t)
	{
		name = name.Replace (" (Instance)", string.Empty);
		
		for (int j = 0; j < matContainer.childCount; j++)
		{
			for (int i = 0; i < matContainer.GetChild(j).childCount; i++)
			{
				if (matContainer.GetChild(j).GetChild(i).GetComponent<ChangeMat>().material.name == name)
				{
					SetMat (t, matContainer.GetChild(j).GetChild(i).GetComponent<ChangeMat>().material);
					return;
				}
			}
		}
	}

	/// <summary>
	/// Steps the cursor back one entry and restores that entry's previous swatch (col[0]); at the
	/// start of the history it only logs.
	/// </summary>
	public void Undo ()
	{
			if (currentOperation > 0 && changesNew.Count > 0)
			{
				RevertToChange(currentOperation - 1, false);
				currentOperation--;
			}
			Debug.Log(currentOperation + " " + changesNew.Count);
	}
	
	/// <summary>
	/// Re-applies the entry at the cursor with its new swatch (col[1]) and advances; when every
	/// entry is already applied it only logs.
	/// </summary>
	public void Redo ()
	{
	
			if (currentOperation < changesNew.Count)
			{
				RevertToChange(currentOperation, true);
				currentOperation++;
			}
			Debug.Log(currentOperation + " " + changesNew.Count);
	}
	
	/// <summary>
	/// Records partIndex, colorIndex_prev and colorIndex_curr, so those fields must be set first.
	/// Entries past the cursor are discarded before adding: with three entries and two undos
	/// (cursor 1), entries 1 and 2 are removed, the new one lands at index 1 and the cursor becomes
	/// 2.
	/// </summary>
	public void RememberChange ()
	{
			changesNew.RemoveRange(currentOperation, changesNew.Count - currentOperation);
			OneChangeNew change = new OneChangeNew();
			change.col = new int[2];
			change.part = partIndex;
			change.col[0] = colorIndex_prev;
			change.col[1] = colorIndex_curr;
			changesNew.Add(change);
			currentOperation++;
	}

	/// <summary>
	/// RememberChange reads colorIndex_prev, colorIndex_curr and partIndex when it records an
	/// entry.
	/// </summary>
	public int colorIndex_prev = 0;
	public int colorIndex_curr = 0;
	public int partIndex = 0;
	public int matIndex = 0;
	
	/// <summary>
	/// Picks col[0] to undo or col[1] to redo, selects the recorded part by child index, recolours
	/// it from the matching swatch, then refreshes colorsUsed and swatch visibility through
	/// ChangeColorsUsed.
	/// </summary>
	public void RevertToChange (int indexOp, bool redo)
	{
		int i = 0;
		if (redo)
			i = 1;
		
		Debug.Log(UIManager.Instance.configWindow.transform.GetChild(1).GetChild(0).GetChild(changesNew[indexOp].col[i]).GetComponent<ChooseColor>().c);
		SetSelectedPart(changesNew[indexOp].part);
		// RallaNia_Back takes its color from a separate swatch group, configWindow child 1 → child
		// 2.
		if(selectedPart.name != "RallaNia_Back")
			SetColor(selectedPart, UIManager.Instance.configWindow.transform.GetChild(1).GetChild(0).GetChild(changesNew[indexOp].col[i]).GetComponent<ChooseColor>().c);
		else
			SetColor(selectedPart, UIManager.Instance.configWindow.transform.GetChild(1).GetChild(2).GetChild(changesNew[indexOp].col[i]).GetComponent<ChooseColor>().c);
		ChangeColorsUsed();
	}
	#endregion
	#region PartList
	/// <summary>
	/// Stores the part and, only while configWindow child 1 is active, highlights each part button
	/// whose part has the same name and clears the others; the loop starts at 1, so the first child
	/// of the button grid is never touched.
	/// </summary>
	public void SetSelectedPart(Transform currentPart)
	{
		selectedPart = currentPart;
		if(UIManager.Instance.configWindow.transform.GetChild(1).gameObject.activeSelf)
		for (int i = 1; i < UIManager.Instance.configWindow.transform.GetChild(4).GetChild(0).childCount; i++)
			{
				if(UIManager.Instance.configWindow.transform.GetChild(4).GetChild(0).GetChild(i).GetComponent<ChoosePart>().part.name == currentPart.name)
				{
					UIManager.Instance.configWindow.transform.GetChild(4).GetChild(0).GetChild(i).GetComponent<ChoosePart>().SetButtonActive();
				}
				else
					UIManager.Instance.configWindow.transform.GetChild(4).GetChild(0).GetChild(i).GetComponent<ChoosePart>().SetButtonInactive();
			}
	}
	
	/// <summary>
	/// Same as the Transform overload but takes a child index of currentModel; an index outside the
	/// child range makes GetChild throw.
	/// </summary>
	public void SetSelectedPart(int currentPart)
	{
		selectedPart = currentModel.transform.GetChild(currentPart);
		if(UIManager.Instance.configWindow.transform.GetChild(1).gameObject.activeSelf)
		for (int i = 1; i < UIManager.Instance.configWindow.transform.GetChild(4).GetChild(0).childCount; i++)
			{
				if(UIManager.Instance.configWindow.transform.GetChild(4).GetChild(0).GetChild(i).GetComponent<ChoosePart>().part.name == selectedPart.name)
				{
					UIManager.Instance.configWindow.transform.GetChild(4).GetChild(0).GetChild(i).GetComponent<ChoosePart>().SetButtonActive();
				}
				else
					UIManager.Instance.configWindow.transform.GetChild(4).GetChild(0).GetChild(i).GetComponent<ChoosePart>().SetButtonInactive();
			}
	}
	
	public void UnselectParts()
	{
	}
	#endregion

	#region Save Data
	/// <summary>
	/// Writes data to persistentDataPath/name.dat with BinaryFormatter, replacing any existing
	/// file, then appends "name.dat" to the saved-name list.
	/// </summary>
	public void SaveData (ModelData data, string name)
	{
		string file = String.Format ("{0}.dat", name);
		BinaryFormatter bf = new BinaryFormatter ();
		FileStream fs = File.Create (String.Format ("{0}/{1}", Application.persistentDataPath, file));
		Debug.Log (Application.persistentDataPath);
		bf.Serialize (fs, data);
		fs.Close ();
		AddNameToSavedFiles (file);
	}

	/// <summary>
	/// Expects the file name with its extension, as GetNamesOfSavedFiles returns it. A missing file
	/// yields a fresh empty ModelData; a stored type that ModelDataBinder rejects makes Deserialize
	/// throw SerializationException.
	/// </summary>
	public ModelData LoadData (string filename)
	{
		ModelData md = new ModelData ();
		
		if (File.Exists (String.Format ("{0}/{1}", Application.persistentDataPath, filename)))
		{
			BinaryFormatter bf = new BinaryFormatter ();
			bf.Binder = new ModelDataBinder ();
			using (FileStream fs = File.Open (String.Format ("{0}/{1}", Application.persistentDataPath, filename), FileMode.Open)) {
				md = (ModelData)bf.Deserialize (fs);
			}
		}
		return md;
	}

	/// <summary>
	/// Appends with a leading '|', so an empty list becomes "|a.dat" and then "|a.dat|b.dat";
	/// duplicates are not filtered.
	/// </summary>
	public void AddNameToSavedFiles (string filename)
	{
		string files = PlayerPrefs.GetString ("files");
		Debug.Log (files);
		files = String.Format ("{0}|{1}", files, filename);
		PlayerPrefs.SetString ("files", files);
	}

	/// <summary>
	/// Trims '|' from both ends and collapses runs of separators with two Replace passes:
	/// "|a.dat|||b.dat" becomes "a.dat|||b.dat", then "a.dat||b.dat", then "a.dat|b.dat", split
	/// into "a.dat" and "b.dat".
	/// </summary>
	public string[] GetNamesOfSavedFiles ()
	{
		string s = PlayerPrefs.GetString ("files").Trim (new char[]{'|'});
		if (s.Contains ("||"))
			s = s.Replace ("||", "|");
		if (s.Contains ("||"))
			s = s.Replace ("||", "|");
		Debug.Log (s);
		return s.Split (new char[]{'|'});
	}

	/// <summary>
	/// Only starts RequestSender's delete coroutine for config_id; the PlayerPrefs name list is
	/// left as it is.
	/// </summary>
	public void DeleteNameFromSavedFiles (int config_id)
	{
		StartCoroutine (RequestSender.Instance.DeleteConfig (config_id));
	}
	#endregion
	#region Creation
	//h[0;360]; s[0;1]; v[0;1]
	public static Color ColorFromHSV (float h, float s, float v, float a = 1f)
	{
		// Zero saturation gives grey. Otherwise hue is split into six 60° sectors (i) with
		// fraction f: h = 90, s = 1, v = 1 gives hue 1.5, i = 1, f = 0.5, p = 0, q = 0.5, so case
		// 1 returns (0.5, 1, 0). h = 360 wraps to sector 0 through the modulo.
		if (s == 0)
			return new Color (v, v, v, a);

		float hue = (h % 360) / 60;
		int i = (int)hue;
		float f = hue - i;
		float p = v * (1f - s);
		float q = v * (1f - s * f);
		float t = v * (1f - s * (1f - f));
		Color c = new Color (0f, 0f, 0f, a);
		switch (i) {
		case 0:
			c.r = v;
			c.g = t;
			c.b = p;
			break;
		case 1:
			c.r = q;
			c.g = v;
			c.b = p;
			break;
		case 2:
			c.r = p;
			c.g = v;
			c.b = t;
			break;
		case 3:
			c.r = p;
			c.g = q;
			c.b = v;
			break;
		case 4:
			c.r = t;
			c.g = p;
			c.b = v;
			break;
		default:
			c.r = v;
			c.g = p;
			c.b = q;
			break;
		}
		return c;
	}

	public static void ColorToHSV (Color color, out float h, out float s, out float v)
	{
		// Inverse of ColorFromHSV, with v as the largest channel and s = delta / max; black and
		// greys return h = -1. Example: (1, 0.5, 0) gives max 1, delta 1 and red largest, so h =
		// 0.5 × 60 = 30 with s = 1 and v = 1, and ColorFromHSV(30, 1, 1) returns the same colour.
		float min = Mathf.Min (Mathf.Min (color.r, color.g), color.b);
		float max = Mathf.Max (Mathf.Max (color.r, color.g), color.b);
		float delta = max - min;
		v = max;

		if (!Mathf.Approximately (max, 0))
			s = delta / max;
		else {
			s = 0;
			h = -1;
			return;
		}
	
		if (Mathf.Approximately (min, max)) {
			v = max;
			s = 0;
			h = -1;
			return;
		} else if (color.r == max) {
			h = (color.g - color.b) / delta;
		} else if (color.g == max) {
			h = 2 + (color.b - color.r) / delta;
		} else {
			h = 4 + (color.r - color.g) / delta;
		}
		h = h * 60;
		// The red-maximum formula can go negative: (1, 0, 0.5) gives -0.5 × 60 = -30, which
		// becomes 330.
		if (h < 0)
			h += 360;
	}

	/// <summary>
	/// Similar means each of r, g and b differs by at most delta; alpha is ignored. With delta
	/// 0.002, 0.500 and 0.5015 match, while 0.500 and 0.503 do not.
	/// </summary>
	public bool ColorIsSimmilar(Color c1, Color c2, float delta)
	{
		bool similar = true;
		if (Mathf.Abs(c1.r - c2.r) > delta)
			similar = false;
		if(Mathf.Abs(c1.g - c2.g) > delta)
			similar = false;
		if(Mathf.Abs(c1.b - c2.b) > delta)
			similar = false;

		return similar;
	}
	#endregion
}

/// <summary>
/// Limits what LoadData can rebuild: BindToType resolves the stored type and assembly names and
/// throws SerializationException unless the type exists and IsAllowed accepts it.
/// </summary>
sealed class ModelDataBinder : SerializationBinder
{
	public override Type BindToType (string assemblyName, string typeName)
	{
		Type type = Type.GetType (String.Format ("{0}, {1}", typeName, assemblyName));
		if (type == null || !IsAllowed (type))
			throw new SerializationException ("Type not allowed: " + typeName);
		return type;
	}

	/// <summary>
	/// Arrays and List&lt;T&gt; are judged by their element type; primitives, enums and string
	/// pass; anything else must come from ModelData's own assembly. For example,
	/// List&lt;ModelConfig.Vec3&gt; passes through Vec3, while a Dictionary is rejected.
	/// </summary>
	static bool IsAllowed (Type type)
	{
		if (type.IsArray)
			return IsAllowed (type.GetElementType ());
		if (type.IsPrimitive || type.IsEnum || type == typeof(string))
			return true;
		if (type.IsGenericType && type.GetGenericTypeDefinition () == typeof(List<>))
			return IsAllowed (type.GetGenericArguments ()[0]);
		return type.Assembly == typeof(ModelData).Assembly;
	}
}
