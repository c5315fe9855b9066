/*
 * Handles a click by playing a sound and fading the camera, then either reloading the attack scene
 * in replay mode or asking the network for a player. The returned JSON becomes a player that a
 * coroutine uses, after one second, to pick an enemy color, store the target, start the attack and
 * load the scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AnotherOpponentButton : MonoBehaviour
	{
		public void OnClickNotified()
		{
		    AudioController.Play("Gui_Click_Gen");
            CameraFade.ShowFade(CameraFade.AnimationType.Fade);
            if (LevelAttack.ReplayMode)
            {
                SceneManager.ForcedAwake = true;
                Application.LoadLevel("LevelAttack");
                return;
            }
            NetworkWrapper.Instance.GetPlayer("SamplePlayer", this.ReceivePlayer);
		}
        

		private IEnumerator ExecuteAttack(NetworkPlayer player)
		{
		    yield return new WaitForSeconds(1);
		    GameTools.EnemyColor = player.Color;

		    Color playerColor = PlayerPrefsX.GetColor("PlayerColor");
		    bool ok = ColorDistanceComparer.IsColorDistanceValid(playerColor, GameTools.EnemyColor);
            if (!ok)
		        GameTools.EnemyColor = ColorTool.GetColorFromIndex((ColorTool.GetColorIndex(playerColor) + 1) % 6);
		     
		    
		    LevelAttack.PlayerToAttack = player;
            LevelAttack.StartNewAttack();
            SceneManager.ForcedAwake = true;
            Application.LoadLevel("LevelAttack");
		}

		private void ReceivePlayer(HttpServiceJSONCall.ConnectionState state, SimpleJSON.JSONNode node)
		{
		    // On error no attack starts and no scene is loaded.
		    if (state.Status == HttpServiceJSONCall.ConnectionStateStatus.Error)
                return;

            NetworkPlayer playerToAttack = new NetworkPlayer(node);
			base.StartCoroutine(ExecuteAttack(playerToAttack));
		}

		private void ReceiveHash(HttpServiceJSONCall.ConnectionState state, SimpleJSON.JSONNode node)
		{
            // Ignores its own response and requests another player through the same callback.
            NetworkWrapper.Instance.GetPlayer("minitest8", this.ReceivePlayer);
		}
	}
