/*
 * Plays the destruction and restocking sequence for defense items on the macro map. PlayAnimation
 * parses each destruction string into DestructionInfo entries, removes the lost items from the
 * inventory counts, starts the alarm audio and records how many entries are pending.
 * DestroyedFeedback takes one entry: it flies the destroyed item off, then may fly replacements
 * from the stock markers onto the tile, and lowers the pending count when done.
 * WaitForRespawnFinished polls that count until it reaches zero, then saves the level, sends the
 * inventory to the network and unblocks map modification. The class is not a MonoBehaviour, so its
 * coroutines run on LevelCreation.Instance or on whatever the caller uses.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class StockDestructionAnimation
{
	/// <summary>
	/// Cleared when PlayAnimation starts. Set when there is nothing to destroy or once a destroyed
	/// item has been removed.
	/// </summary>
	public static bool UnitsDestroyed = false;
	/// <summary>
	/// Static, so the alert music starts only once across instances.
	/// </summary>
	public static bool PlayingAlertMusic = false;
	public List<AreaBehavior> AreaToResetPillagingPieces;
	public List<DestructionInfo> DestructionInfos;

	/// <summary>
	/// Offset counter for replacement targets: each ReplaceItem call shifts the target by 215 times
	/// this value, then increments it.
	/// </summary>
	private int m_currentReplaceIndex = 0;
	
	/// <summary>
	/// Number of entries still animating; WaitForRespawnFinished waits until it is zero or below.
	/// </summary>
	private int m_waitForEnd = 0;

	public IEnumerator PlayAnimation(List<string> strDestructions)
	{
		AreaToResetPillagingPieces = new List<AreaBehavior>();
		UnitsDestroyed = false;
		// A null or empty list marks units as destroyed and returns without blocking the map.
		if(strDestructions == null || strDestructions.Count == 0)
		{
			UnitsDestroyed = true;
			yield break;
		}
		// Map editing stays blocked until WaitForRespawnFinished ends.
		LevelCreation.Instance.BlockMapModification = true;
		DestructionInfos = new List<DestructionInfo>();
		foreach(string strDestruction in strDestructions)
		{
			if(strDestruction == "No_Destruction" || strDestruction == null)
				continue;
			m_currentReplaceIndex = 0;
				
			// Expected form is "area count tile tile ...". Example: "3 2 10 10" gives one entry
			// for area 3, tile 10 with Count 2, and the inventory is reduced only once, when the
			// entry is created.
			string[] subStr = strDestruction.Split(new char[]{' '});
			int index = 0;
			// An empty or "null" first token skips the whole string.
			if(string.IsNullOrEmpty(subStr[index]) || subStr[index] == "null")
				continue;
			int areaIndex = int.Parse(subStr[index++]);
			int nbDestructions = int.Parse(subStr[index++]);
			for(int i = 0; i < nbDestructions; ++i)
			{
				int tileIndex = int.Parse(subStr[index++]);
				DestructionInfo info = DestructionHelper.GetDestructionInfo(DestructionInfos, areaIndex, tileIndex);
				if(info == null)
				{
					info = new DestructionInfo();
					info.AreaIndex = areaIndex;
					info.Count = 1;
					info.TileIndex = tileIndex;
					TileMacro tile = MacroLevelCommon.Instance.Areas[areaIndex].GetTileMacro(tileIndex);
					GameObject itemGo = tile.GetTileItem();
					// A tile with no item produces no entry.
					if(itemGo == null)
					{
						m_waitForEnd--;
						continue;
					}
					int itemIndex = itemGo.GetComponent<MacroDropableItem>().ItemInfos.Index;
					var v_item = LevelCreation.Instance.Inventory.GetItemInfos(itemIndex);
					// Lowers the total by one and clamps it at zero.
					LevelCreation.Instance.Inventory.inventoryTotalCount[v_item] -= info.Count;
					if(LevelCreation.Instance.Inventory.inventoryTotalCount[v_item] < 0)
					{
						LevelCreation.Instance.Inventory.inventoryTotalCount[v_item] = 0;
					}
					LevelCreation_Menu.Instance.UpdateInventoryCount(LevelCreation.Instance.Inventory, null);
					// If the total is now below the used count, one used item is released, clamped
					// at zero, and the entry is marked not to be replaced.
					if((LevelCreation.Instance.Inventory.inventoryTotalCount[v_item] - LevelCreation.Instance.Inventory.usedItem[v_item]) < 0)
					{
						LevelCreation.Instance.Inventory.usedItem[v_item] = LevelCreation.Instance.Inventory.usedItem[v_item]-1;
						v_item.CurrentCount --;
						if(LevelCreation.Instance.Inventory.usedItem[v_item]<0)
						{
							LevelCreation.Instance.Inventory.usedItem[v_item] = 0;
						}
						info.Replace = false;
					}
					DestructionInfos.Add(info);
				}
				else
				{
					info.Count++;
				}
			}
		}
		// Every string was skipped or no tile held an item.
		if(DestructionInfos.Count == 0)
		{
			UnitsDestroyed = true;
			yield break;
		}
		LevelCreation.Instance.StartCoroutine( PlayReplaceSounds() );
		// Set after the entries are built; each finished DestroyedFeedback lowers it by one.
		m_waitForEnd = DestructionInfos.Count;
	}

	/// <summary>
	/// Polls every 0.1 s until the fade has started. The alarm loop plays on every call and is
	/// stopped in DestroyedFeedback.
	/// </summary>
	private IEnumerator PlayReplaceSounds() {
		while (!LevelCreation.Instance.ShowFadeStarted) {
			yield return new WaitForSeconds(0.1f);
		}
		
		if (!PlayingAlertMusic) {
			MusicsManager.Instance.PauseCurrentMusic();
			AudioController.PlayMusic("Mus_ReplaceUnities_Lp");
			PlayingAlertMusic = true;
		}
		AudioController.Play("Gui_Macro_ReplaceUnities_Alarm_Lp");
	}
	
	public IEnumerator WaitForRespawnFinished()
	{
		while(m_waitForEnd > 0)
		{
			yield return new WaitForSeconds(0.1f);
		}
		MacroLevelCommon.Instance.SaveLevel( true, null );
		NetworkWrapper.Instance.UpdatePlayerInventory(LevelCreation.Instance.Inventory.ToNode(), null);
		LevelCreation.Instance.BlockMapModification = false;

	}

	/// <summary>
	/// Timeline: smoke and fade the pillaging piece, wait for level init plus 2 s, lift the item
	/// 100 units over 0.5 s, stop the alarm, wait 0.5 s, destroy it, then wait for the pillaging
	/// animation plus 0.5 s before replacing.
	/// </summary>
	public IEnumerator DestroyedFeedback(DestructionInfo destruction)
	{
		TileMacro tile = MacroLevelCommon.Instance.Areas[destruction.AreaIndex].GetTileMacro(destruction.TileIndex);
		GameObject itemGo = tile.GetTileItem();
		MacroDropableItem macroItem = itemGo.GetComponent<MacroDropableItem>();
		Analytics.Instance.DefenseItemsLost(macroItem.GetName(), 1);
		macroItem.SetSmoke(true);
		if(tile.PillagingPiece != null)
		{
			tile.PillagingPiece.TweenAlphaInChildren(0.5f, 0f, false);
		}
		int itemIndex = macroItem.ItemInfos.Index;
		while(!LevelCreation.Instance.InitLevelFinished)
		{
			yield return new WaitForSeconds(0.1f);
		}
		yield return new WaitForSeconds(2f);
		GameObject replaceItem = null;
		Camera cameraUI = GameObject.Find("CameraUI").GetComponent<Camera>();
		TweenPosition.Begin(itemGo, 0.5f, itemGo.transform.localPosition + new Vector3(0, 100, 0));

		macroItem.HideDestroyedItem();
		AudioController.Stop("Gui_Macro_ReplaceUnities_Alarm_Lp");
		AudioController.Play("Gui_Macro_ReplaceUnities_UnitiesFlew");
		// Each area is recorded once.
		if(AreaToResetPillagingPieces.IndexOf(tile.GetArea()) == -1)
			AreaToResetPillagingPieces.Add(tile.GetArea());
			
		yield return new WaitForSeconds(0.5f);

		Object.Destroy(itemGo);
		UnitsDestroyed = true;
		while(!LevelCreation.Instance.PillagingAnimationFinished)
		{
			yield return new WaitForSeconds(0.1f);
		}
		yield return new WaitForSeconds(0.5f);
		
		// Entries not marked for replacement finish here and still count toward completion.
		if(destruction.Replace)
		{
			replaceItem = ReplaceItem(replaceItem, tile, itemIndex, cameraUI);
		}
		else
		{
			m_waitForEnd--;
			yield break;
		}
		AudioController.Play("Gui_Macro_ReplaceUnities_RemplacementIntro");
		// The first replacement is created before the loop; each later one is created inside it,
		// followed by a 1.5 s wait.
		for(int i = 0; i < destruction.Count; ++i)
		{
			if(i > 0)
			{
				replaceItem = ReplaceItem(replaceItem, tile, itemIndex, cameraUI);
				yield return new WaitForSeconds(1.5f);
			}

			AudioController.Play("Gui_Macro_ReplaceUnities_Remplacement");
			Vector3 itemOffset = replaceItem.GetComponent<MacroDropableItem>().ItemInfos.PositionOffset;
			TweenPosition.Begin(replaceItem, 0.5f, Vector3.zero + itemOffset + new Vector3(0, 50, 0));
			yield return new WaitForSeconds(0.7f);
			TweenScale scale = TweenScale.Begin(replaceItem, 0.3f, Vector3.one);
			TweenPosition.Begin(replaceItem, 0.3f, Vector3.zero + itemOffset);
			yield return new WaitForSeconds(0.25f);
			// Squashes the item flat, then plays a bounce curve of 1.0, 1.2, 0.85, 1.05.
			replaceItem.transform.localScale = new Vector3(1, 0, 1);
			scale = TweenScale.Begin(replaceItem, 0.2f, Vector3.one);
			replaceItem.transform.localScale = Vector3.one;
			scale.animationCurve.RemoveKey(0);
			scale.animationCurve.AddKey(0.0f, 1.0f);
			scale.animationCurve.AddKey(0.2f, 1.2f);
			scale.animationCurve.AddKey(0.4f, 0.85f);
			scale.animationCurve.AddKey(0.6f, 1.05f);
			scale.ignoreTimeScale = true;
			yield return new WaitForSeconds(0.2f);
			replaceItem.GetComponent<MacroDropableItem>().SetDepth();
			if(tile.PillagingPiece != null)
				TweenAlpha.Begin(replaceItem, 2.0f, 0f);
			// Only the first replacement stays on the tile; extra copies are destroyed after their
			// animation.
			if(i > 0)
			{
				Object.Destroy(replaceItem);
			}
			// Resets the offset so the next ReplaceItem call targets the unshifted stock end.
			m_currentReplaceIndex = 0;
			LevelCreation.Instance.ForceUpdateCost();
		}
		DestructionInfos.Remove(destruction);
		m_waitForEnd--;
	}

	/// <summary>
	/// Adds the item to the tile, converts StockStart and StockEnd from the UI camera's viewport
	/// into main-camera world space, and starts the item at the start marker. It then tweens the
	/// item to the end marker in parent-local space plus 215 units per earlier call. A scale of 2
	/// and depth 4999 keep it large and drawn on top.
	/// </summary>
	private GameObject ReplaceItem(GameObject replaceItem, TileMacro tile, int itemIndex, Camera cameraUI)
	{
		replaceItem = MacroLevelCommon.Instance.AddItemToTile(tile.GetArea(), itemIndex, tile.Index);
		GameObject startPosition = GameObject.Find("StockStart");
		GameObject endPosition = GameObject.Find("StockEnd");
		Vector3 startPos = cameraUI.WorldToViewportPoint(startPosition.transform.position);
		startPos.z = 0;
		Vector3 endPos = cameraUI.WorldToViewportPoint(endPosition.transform.position);
		endPos.z = 0;
		replaceItem.transform.position = UnityEngine.Camera.main.ViewportToWorldPoint(startPos);
		Vector3 itemPos = UnityEngine.Camera.main.ViewportToWorldPoint(endPos);
		TweenPosition.Begin(replaceItem, 0.5f, 
		                    replaceItem.transform.parent.InverseTransformPoint(itemPos) 
		                    + new Vector3(m_currentReplaceIndex++ * 215, 0, 0));
		replaceItem.transform.localScale = Vector3.one * 2.0f;
		replaceItem.GetComponentInChildren<UISprite>().depth = 4999;
		return replaceItem;
	}
}
