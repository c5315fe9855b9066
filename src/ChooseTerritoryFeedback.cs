/*
 * Runs the on-screen sequence for picking a new territory to unlock, through one instance driven
 * from coroutines hosted on LevelCreation.Instance, since this plain class cannot start coroutines
 * itself. ChooseArea hides the camera UI, shows a label, zooms out and spins a lock marker on each
 * available wild area. It then polls LevelCreation.Instance.WaitingAreaExtension until Validate
 * clears it, and ends with FinishTerritorySelection. TerritoryUnlockedAnimation previews a chosen
 * area and spawns validate and cancel buttons wired to Validate and Cancel. The static label, wild
 * area and chosen area fields carry state between these calls, so Validate and Cancel assume
 * TerritoryUnlockedAnimation has already run.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class ChooseTerritoryFeedback {
    /// <summary>
    /// Default bump curve for DecorationBumpScale, built on first use and then shared by every call
    /// that passes no curve.
    /// </summary>
    private static AnimationCurve s_curveAnimation;

    private MacroTutoHand m_handTuto;

    /// <summary>
    /// Label created by ChooseNewTerritory, faded out by TerritoryUnlockedAnimation, faded back in
    /// by Cancel and destroyed by Validate.
    /// </summary>
    private static GameObject s_labelTerritory;

    private List<Vector3>   m_lineFeedbackPoints;
    private bool            m_cancel;
    private bool            m_validate;

    /// <summary>
    /// Wild area of the current preview, which Cancel re-activates.
    /// </summary>
    private static WildArea s_wildArea;
    /// <summary>
    /// Area being previewed, read by Validate, Cancel and FinishTerritorySelection.
    /// </summary>
    private static AreaBehavior s_areaChoosed;


    /// <summary>
    /// Set to the area of the latest TerritoryUnlockedAnimation call.
    /// </summary>
    private static AreaBehavior m_LastAreaFeedBack = null;

    public ChooseTerritoryFeedback() {

    }

    /// <summary>
    /// The feedback point list exists only after this call, so ResetfeedbackPoint needs Start to
    /// have run first.
    /// </summary>
    public void Start() {
        m_lineFeedbackPoints = new List<Vector3>();
    }

    public void ResetfeedbackPoint() {
        m_lineFeedbackPoints.Clear();
    }


    internal IEnumerator ChooseArea() {
        yield return LevelCreation.Instance.StartCoroutine(ChooseNewTerritory());
    }

    /// <summary>
    /// The order matters: all input is blocked during the opening animation, and touch is turned on
    /// only once the lock markers exist.
    /// </summary>
    private IEnumerator ChooseNewTerritory() {
        LevelCreation.Instance.AnimationPlaying = true;
        CreationCameraUpdater.DisableCamera = true;

        GameObject rootFront = GameObject.Find("CameraUI");

        // Every CameraUI child is switched off here; FinishTerritorySelection switches them all
        // back on.
        for (int i = 0; i < rootFront.transform.childCount; i++) {
            rootFront.transform.GetChild(i).gameObject.SetActive(false);
        }

        CreationCameraUpdater.DisableCamera = true;

        yield return new WaitForSeconds(1f);

        AudioController.Play("Mus_Jingle_Macro_ExtendedZone");

        GameObject parent = GameObject.Find("ExtendZonePosition");
        s_labelTerritory = GameObjectExtension.Instantiate("Macro3/Feedbacks/LabelExtendZone", Vector3.zero, Quaternion.identity);
        s_labelTerritory.transform.parent = parent.transform;
        s_labelTerritory.transform.localPosition = Vector3.zero;
        ZoomOut();

        // Cleared by Validate, which lets the wait loop below end.
        LevelCreation.Instance.WaitingAreaExtension = true;
        List<WildArea> availablesAreas = TerritoriesManager.Instance.GetAreasAvailable();

        // A lock marker is created only for areas that lack one, so repeated selections reuse the
        // same object and only restart its rotation tween.
        foreach (WildArea areaToLock in availablesAreas) {
            if (areaToLock.LockTerritoryObj == null) {
                GameObject lockTerritory = GameObjectExtension.Instantiate("Macro3/LockTerritory", areaToLock.transform.Find("Center").position, Quaternion.identity);

                lockTerritory.name = "LockTerritory";
                GenericTool.SetParentNGUI(lockTerritory, areaToLock.gameObject);
                areaToLock.LockTerritoryObj = lockTerritory;
                lockTerritory.GetComponent<LockTerritoryButton>().Wild = areaToLock;
            }
            areaToLock.LockTerritoryObj.GetComponent<TweenRotation>().enabled = true;
        }

        yield return new WaitForSeconds(1f);
        LevelCreation.Instance.AnimationPlaying = false;
        UICamera.DisableTouch = false;

        // Checks the flag four times a second; a Cancel leaves it set, so the player stays in this
        // loop and can pick again.
        while (LevelCreation.Instance.WaitingAreaExtension) {
            yield return new WaitForSeconds(0.25f);
        }

        // Touch is blocked again before the closing animation so that nothing is pressed while it
        // plays.
        UICamera.DisableTouch = true;
        yield return LevelCreation.Instance.StartCoroutine(FinishTerritorySelection());
    }

    public IEnumerator TerritoryUnlockedAnimation(WildArea wildArea, AreaBehavior area) {
        LevelCreation.Instance.AnimationPlaying = true;
        // A null wildArea keeps the earlier value, so Cancel restores the last non-null wild area
        // passed in.
        if (wildArea != null) 
        {
            s_wildArea = wildArea;
        }
        s_areaChoosed = area;

        m_LastAreaFeedBack = area;

        CreationCameraUpdater.Instance.SetDestination(area.GetCenterArea());
        CreationCameraUpdater.Instance.SetZoomDestination(1.3f);

        // Fades the label's first child and that child's first two children to transparent, then
        // swaps the from and to of its position tween and plays it forward, so it slides back.
        // Cancel repeats the swap to undo this.
        if (s_labelTerritory != null) {
            Transform grandParant = s_labelTerritory.transform.GetChild(0);
            TweenAlpha.Begin(grandParant.gameObject, 0.15f, 0f);
            TweenAlpha.Begin(grandParant.GetChild(0).gameObject, 0.15f, 0f);
            TweenAlpha.Begin(grandParant.GetChild(1).gameObject, 0.15f, 0f);

            grandParant.GetComponent<TweenPosition>().enabled = true;
            grandParant.GetComponent<TweenPosition>().Reset();
            Vector3 tmpPos = grandParant.GetComponent<TweenPosition>().from;
            grandParant.GetComponent<TweenPosition>().from = grandParant.GetComponent<TweenPosition>().to;
            grandParant.GetComponent<TweenPosition>().to = tmpPos;
            grandParant.GetComponent<TweenPosition>().Play(true);
        }
        // Hiding first means PopAllDeco's fades and bumps start from invisible sprites.
        HideAll(area);

        yield return LevelCreation.Instance.StartCoroutine(PopAllDeco(area));


        // Both buttons sit 160 units below the area center, with validate 260 and cancel 140 units
        // to the right. They start at scale zero and each holds a reference to the other.
        GameObject validateGo = GameObjectExtension.Instantiate("Macro3/ButtonValidate",
                                                                area.GetCenterArea(), Quaternion.identity);

        GenericTool.SetParentNGUI(validateGo, area.gameObject);
        validateGo.transform.localPosition = area.GetCenterAreaLocal() + new Vector3(260f, -160f, 0f);
        validateGo.transform.localScale = Vector3.zero;

        validateGo.GetComponent<ButtonValidate>().Validate = Validate;

        GameObject cancelGo = GameObjectExtension.Instantiate("Macro3/ButtonCancel", area.GetCenterArea(), Quaternion.identity);

        GenericTool.SetParentNGUI(cancelGo, area.gameObject);
        cancelGo.transform.localScale = Vector3.zero;
        cancelGo.transform.localPosition = area.GetCenterAreaLocal() + new Vector3(140f, -160f, 0f);
        cancelGo.GetComponent<ButtonCancel>().Action = Cancel;

        validateGo.GetComponent<ButtonValidate>().CancelButton = cancelGo;
        cancelGo.GetComponent<ButtonCancel>().ValidateButton = validateGo;
    }

    /// <summary>
    /// Clicks on the difficulty selector are blocked for the whole method. With pop set, PopAllDeco
    /// is started without being awaited and a fixed 1 s wait covers its 0.5 s fade and the start of
    /// its bumps.
    /// </summary>
    public IEnumerator OnDifficultyUnlockSwitch(AreaBehavior area, TerritoryInfos infos, bool pop = true) {
        TerritoryDifficultySelector.DisableClick = true;
        if(pop) {
            LevelCreation.Instance.StartCoroutine(PopAllDeco(area));
            yield return new WaitForSeconds(1f);
        }
        area.GetComponentInChildren<ShowDifficultySelector>().OnChangeSelection(area, area, infos, false);
        TerritoryDifficultySelector.DisableClick = false;
    }

    /// <summary>
    /// Starts a looping scale tween from (x, 0, 0) to the current scale. Its curve loses its first
    /// key and gains keys at 0 (1), 0.25 (1.1) and 0.75 (0.9), so the object pulses around full
    /// size.
    /// </summary>
    private void ShowScaleTerritoryAnim(GameObject animable) {
        Vector3 oldScale = animable.transform.localScale;

        TweenScale scale = TweenScale.Begin(animable, 0.5f, oldScale);
        scale.from = new Vector3(oldScale.x, 0, 0);
        scale.to = oldScale;
        scale.animationCurve.RemoveKey(0);
        scale.animationCurve.AddKey(0.25f, 1.1f);
        scale.animationCurve.AddKey(0.75f, 0.9f);
        scale.animationCurve.AddKey(0f, 1f);
        scale.style = TweenScale.Style.Loop;
    }

    /// <summary>
    /// Reads the scale at the moment of stopping, so the object keeps whatever size the loop had
    /// reached.
    /// </summary>
    private void StopScaleAnimation(GameObject animable) {
        Vector3 oldScale = animable.transform.localScale;
        TweenScale scale = animable.GetComponent<TweenScale>();
        scale.enabled = false;
        animable.transform.localScale = oldScale;
    }

    /// <summary>
    /// Pulses each decoration, or each direct child of a decoration that has no UISprite of its
    /// own, for 3.5 s, then stops them all.
    /// </summary>
    public IEnumerator ShowTerritoryAnimation(AreaBehavior area) {
        Transform decosPopParent = area.transform.FindChild("Decorations");
        for (int i = 0; i < decosPopParent.childCount; i++) {
            GameObject child = decosPopParent.GetChild(i).gameObject;
            if(child.GetComponent<UISprite>() == null) {
                for (int j = 0; j < child.transform.childCount; j++) {
                    GameObject childChild = child.transform.GetChild(j).gameObject;
                    ShowScaleTerritoryAnim(childChild);
                }
            } else {
                ShowScaleTerritoryAnim(child);
            }
        }
        yield return new WaitForSeconds(3.5f);
        for (int i = 0; i < decosPopParent.childCount; i++) {
            GameObject child = decosPopParent.GetChild(i).gameObject;
            if (child.GetComponent<UISprite>() == null) {
                for (int j = 0; j < child.transform.childCount; j++) {
                    GameObject childChild = child.transform.GetChild(j).gameObject;
                    StopScaleAnimation(childChild);
                }
            } else {
                StopScaleAnimation(child);
            }
        }
    }

    /// <summary>
    /// Fades fixed decorations, locks and point sprites in over 0.5 s, then bumps each pop
    /// decoration in turn with a random 0 to 0.06 s gap. Unlike NewDifficultyDraw, it needs a
    /// Decorations_fix child and a UISprite on each point.
    /// </summary>
    public IEnumerator PopAllDeco(AreaBehavior area) {
        Transform locksParent = area.transform.FindChild("Locks");
        Transform decosPopParent = area.transform.FindChild("Decorations");

        Transform decorationParent = area.transform.FindChild("Decorations_fix");

        List<GameObject> fixDeco = new List<GameObject>();
        for (int i = 0; i < decorationParent.childCount; i++)
        {
            fixDeco.Add(decorationParent.GetChild(i).gameObject);
        }

        for (int i = 0; i < locksParent.childCount; i++)
        {
            fixDeco.Add(locksParent.GetChild(i).gameObject);
        }

        float fadeAlphaTime = 0.5f;

        for (int i = 0; i < fixDeco.Count; i++)
        {
            GameObject child = fixDeco[i];

            UISprite[] sprites = child.GetComponentsInChildren<UISprite>();
            foreach (UISprite sprite in sprites)
            {
                sprite.alpha = 0f;
                TweenAlpha.Begin(sprite.gameObject, fadeAlphaTime, 1f);
            }
        }

        for (int i = 0; i < area.PointsParent.transform.childCount; i++)
        {
            GameObject child = area.PointsParent.transform.GetChild(i).gameObject;
            child.GetComponent<UISprite>().alpha = 0f;
            TweenAlpha.Begin(child, fadeAlphaTime, 1f);
        }

        yield return new WaitForSeconds(fadeAlphaTime);

        // Decorations with no UISprite of their own have every sprite below them shown, and
        // DecorationBumpScale then bumps their direct children instead.
        for (int i = 0; i < decosPopParent.childCount; i++) {
            GameObject child = decosPopParent.GetChild(i).gameObject;
            UISprite sprite = child.GetComponent<UISprite>();
            if(sprite != null) {
                sprite.alpha = 1f;
            } else {
                UISprite[] sprites = child.GetComponentsInChildren<UISprite>();
                foreach(UISprite spr in sprites) {
                    spr.alpha = 1f;
                }
            }
            DecorationBumpScale(child, 0.5f, height: 0f, hasSprite: (sprite != null), scaleCurve: null);
            yield return new WaitForSeconds(UnityEngine.Random.Range(0f, 0.06f));
        }
    }

    /// <summary>
    /// Same reveal as PopAllDeco but hides everything first, tolerates a missing Decorations_fix
    /// and spriteless points, waits only 0.25 s and bumps every decoration at once over 0.25 s.
    /// </summary>
    public IEnumerator NewDifficultyDraw(AreaBehavior area) {
        HideAll(area);

        Transform locksParent = area.transform.FindChild("Locks");
        Transform decosPopParent = area.transform.FindChild("Decorations");

        Transform decorationParent = area.transform.FindChild("Decorations_fix");

        List<GameObject> fixDeco = new List<GameObject>();
        if (decorationParent != null)
		{
            for (int i = 0; i < decorationParent.childCount; i++)
            {
                fixDeco.Add(decorationParent.GetChild(i).gameObject);
            }
        }

        for (int i = 0; i < locksParent.childCount; i++)
        {
            fixDeco.Add(locksParent.GetChild(i).gameObject);
        }

        float fadeAlphaTime = 0.5f;

        for (int i = 0; i < fixDeco.Count; i++)
        {
            GameObject child = fixDeco[i];

            UISprite[] sprites = child.GetComponentsInChildren<UISprite>();
            foreach (UISprite sprite in sprites)
            {
                sprite.alpha = 0f;
                TweenAlpha.Begin(sprite.gameObject, fadeAlphaTime, 1f);
            }
        }

        for (int i = 0; i < area.PointsParent.transform.childCount; i++)
        {
            GameObject child = area.PointsParent.transform.GetChild(i).gameObject;
            UISprite sprite = child.GetComponent<UISprite>();
            if (sprite != null)
            {
                sprite.alpha = 0;
            }
            TweenAlpha.Begin(child, fadeAlphaTime, 1f);
        }

        yield return new WaitForSeconds(fadeAlphaTime / 2f);
        for (int i = 0; i < decosPopParent.childCount; i++) {
            GameObject child = decosPopParent.GetChild(i).gameObject;
            UISprite sprite = child.GetComponent<UISprite>();
            if(sprite != null) {
                sprite.alpha = 1f;
            } else {
                UISprite[] sprites = child.GetComponentsInChildren<UISprite>();
                foreach(UISprite spr in sprites) {
                    spr.alpha = 1f;
                }
            }
            DecorationBumpScale(child, 0.25f, height: 0f, hasSprite: (sprite != null), scaleCurve: null);
        }
    }

    /// <summary>
    /// Squashes Y to height, then tweens back to the current scale along the given curve, or else one
    /// that is built once and shared: 0 at the start, 1.5 at 60%, 0.9 at 90% and 1 at the end. With
    /// duration 0.5 and height 0, Y peaks at 1.5 times its final value after 0.3 s.
    /// </summary>
    public static void DecorationBumpScale(GameObject deco, float duration, float height = 0f, bool hasSprite = true, AnimationCurve scaleCurve = null) {
        // Passing no curve makes the tween share the static curve object rather than get a copy.
        if (scaleCurve == null) {
            if(s_curveAnimation == null) {
                s_curveAnimation = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
                s_curveAnimation.AddKey(0.6f, 1.5f);
                s_curveAnimation.AddKey(0.9f, 0.9f);
            }
            scaleCurve = s_curveAnimation;
        }
        if(hasSprite) {
            Vector3 finalScale = deco.transform.localScale;
            deco.transform.localScale = new Vector3(deco.transform.localScale.x, height, deco.transform.localScale.z);
            TweenScale scale = TweenScale.Begin(deco, duration, finalScale);
            scale.animationCurve = scaleCurve;
        } else {
            // Without a sprite on the decoration, each direct child is squashed and tweened on its
            // own.
            for (int i = 0; i < deco.transform.childCount; i++) {
                Transform child = deco.transform.GetChild(i);
                Vector3 finalScale = child.transform.localScale;
                child.transform.localScale = new Vector3(child.transform.localScale.x, height, child.transform.localScale.z);
                TweenScale scale = TweenScale.Begin(child.gameObject, duration, finalScale);
                scale.animationCurve = scaleCurve;
            }
        }
    }

    /// <summary>
    /// Sets alpha to 0 on every sprite under Decorations, Locks and, if present, Decorations_fix,
    /// without tweens.
    /// </summary>
    public void HideAll(AreaBehavior area) {
        Transform decosParent = area.transform.FindChild("Decorations");
        for (int i = 0; i < decosParent.childCount; i++) {
            GameObject child = decosParent.GetChild(i).gameObject;
            UISprite[] sprites = child.GetComponentsInChildren<UISprite>();
            foreach(UISprite sprite in sprites) {
                sprite.alpha = 0f;
            }
        }

        Transform locksParent = area.transform.FindChild("Locks");

        Transform decorationParent = area.transform.FindChild("Decorations_fix");

        List<GameObject> fixDeco = new List<GameObject>();
        if (decorationParent != null)
        {
            for (int i = 0; i < decorationParent.childCount; i++)
            {
                fixDeco.Add(decorationParent.GetChild(i).gameObject);
            }
        }

        for (int i = 0; i < locksParent.childCount; i++)
        {
            fixDeco.Add(locksParent.GetChild(i).gameObject);
        }

        for (int i = 0; i < fixDeco.Count; i++)
        {
            GameObject child = fixDeco[i];

            UISprite[] sprites = child.GetComponentsInChildren<UISprite>();
            foreach (UISprite sprite in sprites)
            {
                sprite.alpha = 0f;
            }
        }
    }

    /// <summary>
    /// Button callback that commits the previewed area. It saves the level and sends the player's
    /// XP, then clears WaitingAreaExtension so the ChooseNewTerritory loop can finish.
    /// </summary>
    public void Validate() {
        AudioController.Play("Gui_YesNo_Button_Yes");

        // Reveal the new area.
        s_areaChoosed.CreateTerritoryButtons(true);
        s_areaChoosed.CreateTraining();
        LevelCreation.Instance.SetPillagingPieces(s_areaChoosed, true, true);

        CreationCameraUpdater.DisableCamera = false;
        UnityEngine.Object.Destroy(s_labelTerritory);
        MacroLevelCommon.Instance.SaveLevel();
        NetworkWrapper.Instance.UpdatePlayerXP(GameTools.Player.Level, GameTools.Player.Xp);
        LevelCreation.Instance.WaitingAreaExtension = false;
        SuccesManager.Instance.SetVarData("AP013", GameTools.Player.GetTeritoryCount());
    }

    /// <summary>
    /// Closing animation for the chosen area. Each decoration is squashed to 75% height and tweened
    /// back over 0.8 s with extra keys at 0.3, 0.5, 0.7 and 0.9. For example, a Y of 2 drops to 1.5
    /// and overshoots on the way back.
    /// </summary>
    public IEnumerator FinishTerritorySelection() {
        Transform decosPopParent = s_areaChoosed.transform.FindChild("Decorations");
        for (int i = 0; i < decosPopParent.childCount; i++) {
            GameObject child = decosPopParent.GetChild(i).gameObject;
            Vector3 oldScale = child.transform.localScale;
            child.transform.localScale = new Vector3(child.transform.localScale.x, child.transform.localScale.y * 0.75f, child.transform.localScale.z);
            TweenScale scale = TweenScale.Begin(child, 0.8f, oldScale);
            scale.animationCurve.AddKey(0.3f, 1.5f);
            scale.animationCurve.AddKey(0.5f, 0.9f);
            scale.animationCurve.AddKey(0.7f, 1.25f);
            scale.animationCurve.AddKey(0.9f, 0.95f);
        }

        yield return new WaitForSeconds(0.8f);

        // Looks up objects named Level1 to Level9 and expects each to exist. It stops every lock
        // marker's rotation and resets it to upright.
        for (int i = 1; i < 10; i++) {
            GameObject area = GameObject.Find("Level" + i);
            WildArea wild = area.GetComponent<WildArea>();
            if(wild != null && wild.LockTerritoryObj != null) {
                wild.LockTerritoryObj.GetComponent<TweenRotation>().enabled = false;
                wild.LockTerritoryObj.transform.localRotation = Quaternion.identity;
            }
        }

        // The panel fade is set to 0 before the camera UI is switched back on and then raised to
        // 1, so the restored UI fades in.
        LevelCreation.Instance.FadeUIPanel(0, 0);

        ZoomOut();

        yield return new WaitForSeconds(0.1f);

        GameObject rootFront = GameObject.Find("CameraUI");

        for (int i = 0; i < rootFront.transform.childCount; i++) {
            rootFront.transform.GetChild(i).gameObject.SetActive(true);
        }

        LevelCreation.Instance.FadeUIPanel(0, 1);

        yield return new WaitForSeconds(1f);
        // Returning to the Normal state comes before the level-up check, which runs as the last
        // step.
        LevelCreation.Instance.State = LevelCreation.LevelCreationState.Normal;

        yield return LevelCreation.Instance.StartCoroutine(LevelCreation.Instance.CheckLevelUp(0));
    }

    /// <summary>
    /// Button callback that drops the preview. It hides the area's border, removes the area from
    /// the level list and destroys it, then re-activates the wild area and its lock collider so it
    /// can be picked again. The state returns to ChooseTerritory while WaitingAreaExtension stays
    /// set.
    /// </summary>
    public void Cancel() {
        m_cancel = true;
        AudioController.Play("Gui_YesNo_Button_No");

        GameObject border = GameObject.Find("LevelBorders" + s_areaChoosed.AreaId);
        if (border != null) {
            border.gameObject.SetActive(false);
        }
        MacroLevelCommon.Instance.Areas.Remove(s_areaChoosed);

        s_wildArea.gameObject.SetActive(true);
        s_wildArea.LockTerritoryObj.collider.enabled = true;
        UnityEngine.Object.Destroy(s_areaChoosed.gameObject);
        LevelCreation.Instance.State = LevelCreation.LevelCreationState.ChooseTerritory;

        ZoomOut();

        // Reverses the label slide and fade done by TerritoryUnlockedAnimation.
        Transform grandParant = s_labelTerritory.transform.GetChild(0);
        TweenAlpha.Begin(grandParant.gameObject, 0.1f, 1f);
        TweenAlpha.Begin(grandParant.GetChild(0).gameObject, 0.1f, 1f);
        TweenAlpha.Begin(grandParant.GetChild(1).gameObject, 0.1f, 1f);

        grandParant.GetComponent<TweenPosition>().enabled = true;
        grandParant.GetComponent<TweenPosition>().Reset();
        Vector3 tmpPos = grandParant.GetComponent<TweenPosition>().from;
        grandParant.GetComponent<TweenPosition>().from = grandParant.GetComponent<TweenPosition>().to;
        grandParant.GetComponent<TweenPosition>().to = tmpPos;
        grandParant.GetComponent<TweenPosition>().Play(true);
    }

    /// <summary>
    /// Wide view centered on Level2 at zoom 2.5, against 1.3 when focusing one area.
    /// </summary>
    private void ZoomOut() {
        GameObject areaReference = GameObject.Find("Level2");

        CreationCameraUpdater.Instance.SetDestination(areaReference.transform.position);
        CreationCameraUpdater.Instance.SetZoomDestination(2.5f);
    }
}
