/*
 * Runs the difficulty picker for one area on the macro map. Clicking it (only while LevelCreation
 * is in its NONE state) hides its own sprites and fills the sibling TerritoryDifficultySelector
 * stars from the area's TerritoryChoice. It then fans the stars out sideways, enlarges the star
 * for the area's current SubId, switches LevelCreation to ChooseDifficulty and shows Validate and
 * Cancel after a short delay. OnChangeSelection refreshes the buttons and price panel when another
 * difficulty is picked, and CheckLocks sizes the lock icons and background from how many
 * difficulties the player owns. Reset tweens everything back and FinishReset deactivates it 0.2 s
 * later; Initialize must run first because it fills the lock list and the stored button scales.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using System.Linq;

public class ShowDifficultySelector : MonoBehaviour {
	/// <summary>
	/// Horizontal spacing in local units: the selector at position k goes to the first selector's
	/// position plus k*90 on x, and the training button goes to minus 90.
	/// </summary>
	private const float DistanceBetweenButton = 90;

	/// <summary>
	/// Static, so every instance shares it; OnClick overwrites these with the area that was clicked
	/// last.
	/// </summary>
	public static AreaBehavior CurrentArea;
	public static int CurrentDifficulty;
	public static GameObject LabelTitle;

	public GameObject[] DifficultiesStars;
	public GameObject ValidateButton;
	public GameObject CancelButton;
	public GameObject TrainingButton;
	public GameObject DifficultyBG;
	public GameObject[] CurrentDifficultyStars;
	public GameObject TerritoryPrice;
	public GameObject TerritoryLock;
	/// <summary>
	/// Filled in Initialize in reverse child order: entry 0 is child 1 of TerritoryLock and entry 1
	/// is child 0.
	/// </summary>
	List<GameObject> m_TerritoryLocks;
	/// <summary>
	/// Indexed in CheckLocks by the number of owned difficulties.
	/// </summary>
	public int[] inlineWidths;
	public int[] outlineWidths;

	/// <summary>
	/// Captured in Initialize as the bump-tween targets in ShowValidate, because Reset tweens both
	/// buttons to zero scale.
	/// </summary>
	private Vector3 m_startValideScale;
	private Vector3 m_startCancelScale;

	/// <summary>
	/// Count of territories in the clicked area's choice, set in OnClick and read by ShowValidate.
	/// </summary>
	private int m_teritoryDifficultyCount; 
	// Use this for initialization
	void Start () {
		Initialize();
	}
	
	public void Initialize()
	{
		// Selectors under the parent are only visible while a difficulty is being chosen, so they
		// start hidden.
		TerritoryDifficultySelector[] otherDifficultiesUsed = transform.parent.GetComponentsInChildren<TerritoryDifficultySelector>();
		foreach(TerritoryDifficultySelector difficultyselector in otherDifficultiesUsed)
		{
			difficultyselector.gameObject.SetActive(false);
		}
		
		ValidateButton.SetActive(false);
		TrainingButton.SetActive(false);
		DifficultyBG.SetActive(false);
		CancelButton.SetActive(false);
		TerritoryPrice.SetActive(false);
		m_TerritoryLocks = new List<GameObject>();
		// SetNLocks activates from index 0 upward, so with a single lock the icon shown is child
		// 1.
		for(int i = 0; i<2; ++i)
		{
			m_TerritoryLocks.Add(TerritoryLock.transform.GetChild(1-i).gameObject);
		}
		// Stored before any tween has changed the scales.
		m_startValideScale = ValidateButton.transform.localScale;
		m_startCancelScale = CancelButton.transform.localScale;

		// Tints the inline background with the player's colour through the material's _MyColor
		// property.
		DifficultyBG.transform.Find("Inline_color").GetComponent<UISprite>().material.SetColor("_MyColor", GameTools.PlayerColor);
		// The owning area is expected on the grandparent of this object.
		GameObject v_areaGameO = transform.parent.parent.gameObject;
		AreaBehavior area = v_areaGameO.GetComponent<AreaBehavior>();
		TrainingButton.GetComponent<AttackMyselfButton>().Area = area;
		
		SetSpriteToPreview(area);
		// When a LevelAttack instance exists, this object's collider is removed so the picker no
		// longer receives clicks.
		if(LevelAttack.Instance!=null)
			Destroy(collider);
	}
	
	private void HideAllCosts()
	{
		foreach(AreaBehavior area in MacroLevelCommon.Instance.Areas)
		{
			area.CostSprite.SetActive(false);
		}
	}
	
	/// <summary>
	/// Maps SubId 1 to 4 to the preview sprite, as GetSpriteNameFromDifficulty does; any other
	/// SubId leaves the sprite unchanged and logs nothing.
	/// </summary>
	private void SetSpriteToPreview(AreaBehavior area)
	{
		if(area.SubId == 1)
			CurrentDifficultyStars[0].GetComponent<UISprite>().spriteName = GetSpriteNameFromDifficulty(1);
		else if(area.SubId == 2)
			CurrentDifficultyStars[0].GetComponent<UISprite>().spriteName = GetSpriteNameFromDifficulty(2);
		else if(area.SubId == 3)
			CurrentDifficultyStars[0].GetComponent<UISprite>().spriteName = GetSpriteNameFromDifficulty(3);
		else if(area.SubId == 4)
			CurrentDifficultyStars[0].GetComponent<UISprite>().spriteName = GetSpriteNameFromDifficulty(4);
	}

	/// <summary>
	/// Returns stars to the base sprite and unit scale, slides selectors and the training button
	/// back onto the first selector, shrinks Validate and Cancel, and fades the background. The
	/// background is activated so its 0.2 s fade-out can be seen before FinishReset deactivates it.
	/// Show re-enables the sprites that OnClick hid.
	/// </summary>
	public void Reset()
	{
		TerritoryDifficultySelector[] otherDifficultiesUsed = transform.parent.GetComponentsInChildren<TerritoryDifficultySelector>();
		foreach(GameObject difficultystar in DifficultiesStars)
		{
			difficultystar.GetComponent<UISprite>().spriteName = "Switch_Map_0002";
			difficultystar.transform.localScale = Vector3.one;
		}
		foreach(TerritoryDifficultySelector difficultyselector in otherDifficultiesUsed)
		{
			// Needs at least one selector under the parent; with none, the [0] index throws.
			TweenPosition.Begin(difficultyselector.gameObject,0.2f,otherDifficultiesUsed[0].transform.localPosition);
		}
		TweenScale.Begin(ValidateButton,0.2f,Vector3.zero);
		TweenScale.Begin(CancelButton,0.2f,Vector3.zero);
		TweenPosition.Begin(TrainingButton,0.2f,otherDifficultiesUsed[0].transform.localPosition);
		TweenAlpha.Begin(DifficultyBG, 0.2f,0);
		

		GameObject v_areaGameO = transform.parent.parent.gameObject;
		AreaBehavior area = v_areaGameO.GetComponent<AreaBehavior>();
		SetSpriteToPreview(area);
		DifficultyBG.SetActive(true);
		StartCoroutine(FinishReset());
		
		Show();
	}
	
	private IEnumerator FinishReset()
	{
		// Waits out the 0.2 s tweens started by Reset before deactivating their objects.
		yield return new WaitForSeconds(0.2f);

		TerritoryDifficultySelector[] otherDifficultiesUsed = transform.parent.GetComponentsInChildren<TerritoryDifficultySelector>();
		foreach(TerritoryDifficultySelector difficultyselector in otherDifficultiesUsed)
		{
			difficultyselector.gameObject.SetActive(false);
		}
		ValidateButton.SetActive(false);
		if (TerritoryPrice != null) TerritoryPrice.SetActive(false);
		CancelButton.SetActive(false);
		TrainingButton.SetActive(false);
		DifficultyBG.SetActive(false);
		for(int i = 0; i < 2; ++i)
		{
			m_TerritoryLocks[i].SetActive(false);
		}
	}

	/// <summary>
	/// Removes any earlier tips root so the tips are not drawn twice, then draws them after one
	/// second.
	/// </summary>
	private IEnumerator DrawDiffTips() {
		Destroy(GameObject.Find("DiffTipsRoot"));
		yield return new WaitForSeconds(1f);
			LevelCreation.Instance.DrawTips( "DiffTipsRoot", 3, 0.2f, new string[] {"Tuto_57", "Tuto_58"});
	}
	
	private void OnClick()
	{
		// Clicks are ignored outside level creation or while another creation state is active.
		if (LevelCreation.Instance == null) {
			return;
		}

		if (LevelCreation.Instance.State != LevelCreation.LevelCreationState.NONE) {
			return;
		}

		LevelCreation.Instance.SkipPlayerRewardCollection();
		// Locks pillaging-piece collection while the picker is open.
		PillagingPieceMacro.LockCollecting = true;
		Hide();
		AudioController.Play("Gui_Click_Gen");
		AudioController.Play("Gui_Macro_DiffiultyMap_Opening");

		StartCoroutine(DrawDiffTips());

		GameObject anchorRight = GameObject.Find("ExtendZonePosition");
		anchorRight.transform.parent.gameObject.SetActive(true);
		anchorRight.SetActive(true);

		LabelTitle = GameObjectExtension.Instantiate("Macro3/Feedbacks/LabelChooseDifficulty", Vector3.zero, Quaternion.identity);
		LabelTitle.transform.parent = anchorRight.transform;
		LabelTitle.transform.localPosition = Vector3.zero;

		LevelCreation.Instance.State = LevelCreation.LevelCreationState.ChooseDifficulty;		
		
		GameObject v_areaGameO = transform.parent.parent.gameObject;
		CurrentArea = v_areaGameO.GetComponent<AreaBehavior>();
		// SubId is used as a 1-based index into DifficultiesStars below: SubId 2 highlights
		// DifficultiesStars[1].
		CurrentDifficulty = CurrentArea.SubId;
		
		CurrentArea.HideButtons();
		HideAllCosts();
		foreach(GameObject star in CurrentDifficultyStars)
		{
			// Zero duration makes the preview stars transparent at once.
			TweenAlpha.Begin(star,0,0);
		}
		TerritoryChoice choice = TerritoriesManager.Instance.GetTerritoryChoice(CurrentArea.AreaId);
		m_teritoryDifficultyCount = choice.Territories.Count;
		// DifficultiesStars needs at least as many entries as the choice has territories.
		for(int i = 0; i < choice.Territories.Count; ++i)
		{
			DifficultiesStars[i].GetComponent<TerritoryDifficultySelector>().DifficultyViewer.spriteName = GetSpriteNameFromDifficulty(choice.Territories[i].Difficulty);
			DifficultiesStars[i].GetComponent<TerritoryDifficultySelector>().Difficulty = choice.Territories[i].Difficulty;
		}
		// Turns off this object's collider so a second click cannot reopen the picker.
		collider.enabled = false;
		foreach(GameObject difficulty in DifficultiesStars)
		{
			difficulty.SetActive(true);
		}
		
		CreationCameraUpdater.Instance.SetDestination(CurrentArea.GetCenterArea());
		CreationCameraUpdater.Instance.SetZoomDestination(1.0f);
		CreationCameraUpdater.DisableCamera = true;

		DisabledManager.Instance.DisableObject("ButtonAttack");
		GameObject anchorTR = GameObject.Find("FrontUI");

		// Hides every child of FrontUI except AnchorTopRight.
		for (int i = 0; i < anchorTR.transform.childCount; ++i) {
			if (anchorTR.transform.GetChild(i).gameObject.name != "AnchorTopRight") {
				anchorTR.transform.GetChild(i).gameObject.SetActive(false);
			}
		}

		// Keyed by SubId, and holds only the area being edited.
		TerritoryDifficultySelector.CurrentEditedArea.Clear();
		TerritoryDifficultySelector.CurrentEditedArea.Add(CurrentArea.SubId, CurrentArea);

		TerritoryDifficultySelector[] otherDifficulties = gameObject.transform.parent.GetComponentsInChildren<TerritoryDifficultySelector>();
		int k = 0;
		foreach(TerritoryDifficultySelector difficultyselector in otherDifficulties)
		{
			// Example: k=0 stays on the first selector, k=1 moves to +90 and k=2 to +180. Setting
			// from makes each slide start at the first selector.
			TweenPosition tp = TweenPosition.Begin(difficultyselector.gameObject,0.2f,otherDifficulties[0].transform.localPosition + new Vector3(DistanceBetweenButton,0f,0f)*k);
			tp.from = otherDifficulties[0].transform.localPosition;
			k++;
			// The current difficulty skips this tween because it is scaled to 1.15 below.
			if( difficultyselector.Difficulty == CurrentArea.SubId)
				continue;
			UISprite[] sprites = difficultyselector.gameObject.GetComponents<UISprite>();
			foreach(UISprite sprite in sprites)
			{
				TweenScale.Begin(sprite.gameObject,0.2f, 1 * Vector3.one);
			}
		}

		DifficultiesStars[CurrentDifficulty - 1].GetComponent<UISprite>().spriteName = "Switch_Map_0010";
		TweenScale.Begin(DifficultiesStars[CurrentDifficulty - 1],0.2f,1.15f*Vector3.one);

		TweenAlpha.Begin(DifficultyBG, 0.2f, 1f);
		DifficultyBG.SetActive(true);
			
		TweenPosition tp2 = TweenPosition.Begin(TrainingButton,0.2f,otherDifficulties[0].transform.localPosition - new Vector3(DistanceBetweenButton,0f,0f));
		tp2.from = otherDifficulties[0].transform.localPosition;

		// Validate and Cancel appear later through the coroutine; the locks are updated at once.
		StartCoroutine(ShowValidate());
		CheckLocks();
	}
	
	/// <summary>
	/// Makes both buttons transparent at once, then waits 0.3 s so the 0.2 s fan-out finishes. Both
	/// then fade in, bump back to their stored scales, and get their colliders back, and clicks on
	/// the selectors are allowed again.
	/// </summary>
	private IEnumerator ShowValidate()
	{
		List<TerritoryDifficultySelector> difficultyselectors = GenericTool.GetComponentsInChildren<TerritoryDifficultySelector>(gameObject.transform.parent);
		int lastSelectorIndex = m_teritoryDifficultyCount - 1;

		TweenAlpha.Begin(ValidateButton,0, 0);
		TweenAlpha.Begin(CancelButton,0, 0);

		yield return new WaitForSeconds(0.3f);
		
		ValidateButton.SetActive(true);
		TweenAlpha.Begin(ValidateButton, 0.2f, 1);
		GenericTool.TweenScaleBump(ValidateButton, m_startValideScale, 0.2f, 2f, 0.9f);
		
		CancelButton.SetActive(true);
		TweenAlpha.Begin(CancelButton, 0.2f, 1);
		GenericTool.TweenScaleBump(CancelButton, m_startCancelScale, 0.2f, 2f, 0.9f);
		
		ValidateButton.collider.enabled = true;
		CancelButton.collider.enabled = true;
		TerritoryDifficultySelector.DisableClick = false;
	}

	/// <summary>
	/// Difficulty 3 gives "Switch_Map_000" + 7, that is "Switch_Map_0007". Values outside 1 to 4
	/// log an error and return the name used for difficulty 1.
	/// </summary>
	private string GetSpriteNameFromDifficulty(int difficulty)
	{
		if( difficulty == 1 || difficulty == 2 || difficulty == 3 || difficulty == 4)
			return "Switch_Map_000" + (difficulty+4);
		UnityEngine.Logger.LogError("difficulty error");
		return "Switch_Map_0005";
	}

	/// <summary>
	/// Validate is shown only for an unlocked difficulty. A locked one shows the price panel only
	/// if the difficulty just below it is owned. needPop decides in both branches whether
	/// LevelCreation is told about the switch.
	/// </summary>
	public void OnChangeSelection(AreaBehavior area, AreaBehavior newArea, TerritoryInfos infos, bool needPop = true)
	{
		// A difficulty with zero money and zero strong-money cost counts as unlocked even when it
		// is not owned.
		bool v_currentDifficultyUnlock = GameTools.Player.OwnTerritoryDifficulty(newArea.AreaId, infos.Difficulty) || (infos.MoneyCost == 0 && infos.StrongMoneyCost == 0);
		bool v_lastDifficultyUnlock = GameTools.Player.OwnTerritoryDifficulty(newArea.AreaId, infos.Difficulty - 1) || (infos.MoneyCost == 0 && infos.StrongMoneyCost == 0);

		CancelButton.SetActive(true);
		ValidateButton.SetActive(v_currentDifficultyUnlock);
		TrainingButton.GetComponent<AttackMyselfButton>().Area = newArea;
		if(!v_currentDifficultyUnlock)
		{
			if(needPop)
			{
				LevelCreation.Instance.OnDifficultySwitched(newArea, area);
			}
			if(v_lastDifficultyUnlock)
			{
				TerritoryPrice.SetActive(true);
				TerritoryPrice.collider.enabled = true;
				// Only MoneyCost is written into the label; the full infos and area go to
				// LockTerritoryButton.
				TerritoryPrice.transform.Find("text").GetComponent<UILabel>().text = infos.MoneyCost.ToString();
				TerritoryPrice.GetComponent<LockTerritoryButton>().Info = infos;
				TerritoryPrice.GetComponent<LockTerritoryButton>().Area = newArea;
			}
			else if (TerritoryPrice != null) TerritoryPrice.SetActive(false);
		}
		else
		{
			if (TerritoryPrice != null) TerritoryPrice.SetActive(false);
			if(needPop)
			{
				LevelCreation.Instance.OnDifficultySwitched(newArea, area);
			}
		}
		LevelCreation.Instance.CheckTileArea(newArea, false);
		CheckLocks();
	}
	
	/// <summary>
	/// Counts owned difficulties 0 through 4 for CurrentArea and shows 4 minus that many locks.
	/// Example: owning 0, 1 and 2 gives 3, so one lock, widths from index 1, and stars 3 and 4 get
	/// the "_off" sprite. With a count of 5 the lock count is negative and no lock is shown.
	/// </summary>
	private void CheckLocks()
	{
		float unlockedDifficulty = 0;
		for( int i = 0; i < 5; i++)
		{
			if(GameTools.Player.OwnTerritoryDifficulty(CurrentArea.AreaId, i))
				unlockedDifficulty++;
		}
		SetNLocks(4-(int)unlockedDifficulty);
		int v_inlineWidth = 0;
		int v_outlineWidth = 0;
		if(unlockedDifficulty == 2)
		{
			v_inlineWidth = inlineWidths[0];
			v_outlineWidth = outlineWidths[0];
		}
		else if(unlockedDifficulty == 3)
		{
			v_inlineWidth = inlineWidths[1];
			v_outlineWidth = outlineWidths[1];
		}
		else if(unlockedDifficulty == 4)
		{
			v_inlineWidth = inlineWidths[2];
			v_outlineWidth = outlineWidths[2];
		}
		else
		{
			v_inlineWidth = inlineWidths[3];
			v_outlineWidth = outlineWidths[2];
		}

        DifficultyBG.transform.Find("Inline_color").GetComponent<UISprite>().width = v_inlineWidth;
		DifficultyBG.transform.Find("Outline_color").GetComponent<UISprite>().width = v_outlineWidth;
		foreach(GameObject difficultyStar in DifficultiesStars)
		{
			UISprite darkStar = difficultyStar.transform.GetChild(0).GetComponent<UISprite>();
			int difficulty = difficultyStar.GetComponent<TerritoryDifficultySelector>().Difficulty;
			if(difficulty >= unlockedDifficulty)
			{
				darkStar.spriteName = GetSpriteNameFromDifficulty(difficulty) + "_off";
			}
			else
			{
				darkStar.spriteName = GetSpriteNameFromDifficulty(difficulty);
			}
		}
	}

	/// <summary>
	/// Activates the first i entries and deactivates the rest: i of 0 or less hides both, i of 2 or
	/// more shows both.
	/// </summary>
	private void SetNLocks(int i)
	{
		for(int j = 0; j < m_TerritoryLocks.Count; ++j)
		{
			if(j < i)
			{
				m_TerritoryLocks[j].SetActive(true);
			}
			else
			{
				m_TerritoryLocks[j].SetActive(false);
			}
		}
	}

	/// <summary>
	/// Re-enables the cost sprite on every area, reversing HideAllCosts.
	/// </summary>
	public static void ShowAllCosts()
	{
		foreach(AreaBehavior area in MacroLevelCommon.Instance.Areas)
		{
			area.CostSprite.SetActive(true);
		}
	}
	
	/// <summary>
	/// Only the sprites are disabled, not the GameObject, so this component can still start its
	/// coroutines after hiding.
	/// </summary>
	private void Hide()
	{
		var uiSprites = GetComponentsInChildren<UISprite>();
		foreach(var uiSprite in uiSprites)
		{
			uiSprite.enabled = false;
		}
	}
	
	private void Show()
	{
		var uiSprites = GetComponentsInChildren<UISprite>();
		foreach(var uiSprite in uiSprites)
		{
			uiSprite.enabled = true;
		}
	}
}
