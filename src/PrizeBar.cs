/*
 * Shows whether the player has enough coins for a booster, refreshing on enable and on every coin
 * update it subscribes to in Start.
 */
using UnityEngine;
using UnityEngine.UI;
using Garletra.Firebase.Analytics;

/// <summary>
/// This class controll prize bars when player dies
/// </summary>
public class PrizeBar : GameOverBar 
{
	public GameObject ready, notReady;
	public Text coinsToGo;

	void OnEnable()
	{
		VerifyState ();
	}
	void OnDestroy()
	{
		GameController.OnCoinUpdated -= CoinUpdated;
	}

	void Start()
	{
		GameController.OnCoinUpdated += CoinUpdated;
	}

	protected override void VerifyState()
	{		
		if(GameController.Coins >= PrizeController.BoosterCost)
		{
			// Logs the ready event only when switching into ready; with cost 100 and 70 coins the
			// else branch shows 30.
			if(!ready.activeSelf)
			{
				ready.SetActive(true);
				notReady.SetActive(false);

				FirebaseAnalyticsHelper.EventCustom ("game_over_prize_ready");
			}			
		}
		else
		{
			ready.SetActive(false);
			notReady.SetActive(true);

			coinsToGo.text = (PrizeController.BoosterCost - GameController.Coins).ToString();
		}
	}

	private void CoinUpdated()
	{
		VerifyState ();
	}
}
