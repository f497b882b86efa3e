/*
 * Shows the game-over free gift bar as ready or counting down, rewriting the wait text and
 * swapping the ready and not-ready objects each frame. A ready-gift analytics event is logged once
 * per enable, either at once or when a coroutine sees the gift become ready.
 */
using UnityEngine;
using UnityEngine.UI;
using Garletra.Firebase.Analytics;
using System.Collections;

/// <summary>
/// This class controll free gift bars when the player dies
/// </summary>
public class FreeGiftBar : GameOverBar
{
	public GameObject ready, notReady;
	public Text timeToGo;

	void OnDestroy()
	{
		StopAllCoroutines();
	}

	void OnEnable()
	{
		if(FreeGiftController.IsFreeGiftReady)
			FirebaseAnalyticsHelper.EventCustom("game_over_gift_ready");
		else
			StartCoroutine(WaitForReady());
	}

	private IEnumerator WaitForReady()
	{
		while(!FreeGiftController.IsFreeGiftReady)
			yield return null;

		FirebaseAnalyticsHelper.EventCustom("game_over_gift_ready");
	}

	protected override void VerifyState()
	{
		ready.SetActive(FreeGiftController.IsFreeGiftReady);
		notReady.SetActive(!FreeGiftController.IsFreeGiftReady);
	}

	void Update()
	{
		if (!FreeGiftController.IsFreeGiftReady)
		{
			int seconds = FreeGiftController.FreeGiftCooldown;

			// Splits the cooldown seconds: 3725 gives 1h02m, while 125 has no hours and gives
			// 2m05s.
			float hours = Mathf.Floor(seconds / 3600f);
			float minutes = Mathf.Floor((seconds - hours * 3600) / 60);
			float segundos = seconds - hours * 3600 - minutes * 60;

			string time = hours > 0 ?
				string.Format ("{0:0}h{1:00}m", hours, minutes) :
				string.Format ("{0:0}m{1:00}s", minutes, segundos);

			timeToGo.text = "in " + time;
		}

		VerifyState ();
	}
}
