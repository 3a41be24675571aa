/*
 * A draggable letter cube that stacks on other cubes and spells words. Whenever it attaches
 * somewhere, or a cube leaves one of its areas, it reads the whole stack and celebrates a match
 * with happy animal faces and a sound. LetterBoxSaveData persists the letter as its enum index,
 * and the cube is drawn with the LetterBoxManager SVG at that index. CheckForFamousName climbs
 * Parent links to the root cube, then follows each cube's first saveable area to its first held
 * object, appending letters in that order.
 */
using System.Collections.Generic;
using UnityEngine;
using SVGImporter;
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Mall
{
public class ToyStoreLetterCube : ItemDraggable
{
	public enum LetterID
	{
		A, B, C, D, E, F, G, H, I, J, K, L, M,
		N, O, P, Q, R, S, T, U, V, W, X, Y, Z
	}

	public LetterID Letter { get { return letter; } }

	[SerializeField] private SVGRenderer svgRenderer = null;

	[SerializeField] private LetterID letter = 0;

	public string word;

	public override void OnAttachedToArea(ActionArea area)
	{
		base.OnAttachedToArea(area);

		// This cube has just joined a stack, so the word is rebuilt.
		CheckForFamousName();
	}

	protected override void OnItemDetachedFromOwnedArea(ActionAreaAttach area, ItemDraggable item)
	{
		base.OnItemDetachedFromOwnedArea(area, item);

		// A cube leaving this cube's area changes the stack, so the word is rebuilt.
		CheckForFamousName();
	}
	
	public override void ApplySaveData (SaveData data)
	{
		base.ApplySaveData (data);

		// The hard cast throws if data is not a LetterBoxSaveData.
		var boxData = (LetterBoxSaveData)data;
		// The stored int maps straight onto the enum, so 0 is A.
		letter = (LetterID)boxData.letterID;
		svgRenderer.vectorGraphics = LetterBoxManager.GetVisual (boxData.letterID);
	}

	public override SaveData GetSaveData ()
	{
		LetterBoxSaveData data = new LetterBoxSaveData ((ItemSaveData)base.GetSaveData ());
		data.letterID = (int)letter;

		return data;
	}

	public override void Initialize()
	{
		base.Initialize();
		svgRenderer.vectorGraphics = LetterBoxManager.GetVisual ((int)letter);
	}

    private void CheckForFamousName()
    {
        // Go backwards to the root parent
        ToyStoreLetterCube itemWalker = this, itemFirst = this;
        
        while(itemFirst != null)
        {
            itemWalker = itemFirst;
			// The climb stops at the first Parent that is not a letter cube or is null, which
			// leaves itemWalker on the outermost cube of the chain.
			itemFirst = itemWalker.Parent as ToyStoreLetterCube;
        }

        // Go from there forward to the last child
        string combo = string.Empty;
        itemFirst = itemWalker;
        while(itemFirst != null)
        {
            // Appending an enum adds its name, so LetterID.F appends "F"; cubes F, R, I, E, N, D
            // chained from the root give "FRIEND".
            combo += itemFirst.Letter;

            // Each cube needs at least one saveable area, and only the first area's first
            // possessed object continues the chain.
            var saveableAreas = itemFirst.GetSaveableAreas();
            var possessedObjects = saveableAreas[0].PossessedObjects;

            if(possessedObjects != null && possessedObjects.Count > 0)
				itemFirst = possessedObjects[0] as ToyStoreLetterCube;
            else
                itemFirst = null;
        }

		if (IsName(combo))
		{
			Debug.Log("FAME!!!");

			// Every active item that is an Animal gets the happy face.
			List<ItemBase> list = LocalSceneManager.Instance.ActiveItems.FindAll(item => item is Animal);
			foreach(Animal animal in list)
			{
				animal.AnimalVisual.SetFace(AnimalFaceType.Happy, 2f);
			}

			// The global cooldown is not ignored here, so ItemSoundManager may refuse this sound.
			ItemSoundManager.Instance.PlayCustomItemSound("Fame", this.transform, true);
		}
    }


	/// <summary>
	/// The match is exact and case-sensitive against a fixed word list. Each word also appears
	/// reversed (a palindrome appears once), so a stack read in either direction matches.
	/// </summary>
	private bool IsName(string combo)
	{
		if (combo.Equals ("BRANO"))
			return true;
		else if (combo.Equals ("ONARB"))
			return true;
		else if (combo.Equals ("CELWY"))
			return true;
		else if (combo.Equals ("YWLEC"))
			return true;
		else if (combo.Equals ("FEROLD"))
			return true;
		else if (combo.Equals ("DLOREF"))
			return true;
		else if (combo.Equals ("PIMO"))
			return true;
		else if (combo.Equals ("OMIP"))
			return true;
		else if (combo.Equals ("TAVO"))
			return true;
		else if (combo.Equals ("OVAT"))
			return true;
		else if (combo.Equals ("AXA"))
			return true;
		else if (combo.Equals ("NELA"))
			return true;
		else if (combo.Equals ("ALEN"))
			return true;
		else if (combo.Equals ("QUIL"))
			return true;
		else if (combo.Equals ("LIUQ"))
			return true;
		else if (combo.Equals ("ZOR"))
			return true;
		else if (combo.Equals ("ROZ"))
			return true;
		else if (combo.Equals ("MIRPO"))
			return true;
		else if (combo.Equals ("OPRIM"))
			return true;
		else if (combo.Equals ("DALU"))
			return true;
		else if (combo.Equals ("ULAD"))
			return true;
		else if (combo.Equals ("KEV"))
			return true;
		else if (combo.Equals ("VEK"))
			return true;
		else if (combo.Equals ("SORA"))
			return true;
		else if (combo.Equals ("AROS"))
			return true;
		else if (combo.Equals ("MIRPOS"))
			return true;
		else if (combo.Equals ("SOPRIM"))
			return true;
		else if (combo.Equals ("TOBE"))
			return true;
		else if (combo.Equals ("EBOT"))
			return true;
		else if (combo.Equals ("RUX"))
			return true;
		else if (combo.Equals ("XUR"))
			return true;
		else if (combo.Equals ("FELKA"))
			return true;
		else if (combo.Equals ("AKLEF"))
			return true;
		else if (combo.Equals ("GIMO"))
			return true;
		else if (combo.Equals ("OMIG"))
			return true;
		else if (combo.Equals ("PELO"))
			return true;
		else if (combo.Equals ("OLEP"))
			return true;
		else if (combo.Equals ("NUVA"))
			return true;
		else if (combo.Equals ("AVUN"))
			return true;
		else if (combo.Equals ("HACK"))
			return true;
		else if (combo.Equals ("KCAH"))
			return true;
		else if (combo.Equals ("YORN"))
			return true;
		else if (combo.Equals ("NROY"))
			return true;
		else if (combo.Equals ("FRIEND"))
			return true;
		else if (combo.Equals ("DNEIRF"))
			return true;
		else if (combo.Equals ("FRIENDS"))
			return true;
		else if (combo.Equals ("SDNEIRF"))
			return true;
		else
			return false;
	}
}
}
