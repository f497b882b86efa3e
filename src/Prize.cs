/*
 * Runs the menu prize screen: Collect pays the booster cost, draws a character name and plays the
 * dealing animation, and Select then stores that name as the chosen character or enemy. The draw
 * sits in a static field, so Select and other readers of SortedCharacter see the last draw.
 */
using UnityEngine;
using Spine.Unity;
using Garletra.Firebase.Analytics;

/// <summary>
/// Class that control the prize screen in Menu
/// </summary>
public class Prize : MonoBehaviour
{
	public GameObject collectButton;
	public GameObject backButton;
	public GameObject card;
	public GameObject balao;
	public GameObject playButton;

	public SkeletonGraphic sorcerer;

	private static string sortedCharacter;
	public static string SortedCharacter 
	{
		get { return sortedCharacter; }
	}

	/// <summary>
	/// Resets to the collect state every time the screen is enabled.
	/// </summary>
	void OnEnable()
	{		
		backButton.SetActive(false);
		playButton.SetActive(false);
		card.SetActive(false);
		collectButton.SetActive(true);
	}

	public void Collect()
	{
		sorcerer.AnimationState.SetAnimation (0, "deal", false);
		sorcerer.AnimationState.AddAnimation (0, "waiting", false, 0);
		collectButton.SetActive(false);
		card.SetActive(true);

		sortedCharacter = PrizeController.SortCharacter ();

		GameController.Coins -= PrizeController.BoosterCost;

		FirebaseAnalyticsHelper.EventSpendVirtualCurrency("character", "eggs", PrizeController.BoosterCost);

		card.GetComponent<CardAnimationEvent> ().Load ();
	}

	public void Select()
	{	
		// Enum.Parse throws if the drawn name is not a member of the chosen enum, so the names
		// PrizeController draws must match the enum members.
		if(PrizeController.IsCharacter(SortedCharacter))
			SaveController.CharacterSelected = (CharacterEnemyShop.Characters)System.Enum.Parse(typeof(CharacterEnemyShop.Characters), SortedCharacter);
		else
			SaveController.EnemySelected = (CharacterEnemyShop.Enemy)System.Enum.Parse(typeof(CharacterEnemyShop.Enemy), SortedCharacter);

		Debug.Log (string.Format ("Character: {0}, Enemy: {1}", GameController.CharacterSelected, GameController.EnemySelected));
	}

	public void Show()
	{
		gameObject.SetActive (true);

		FirebaseAnalyticsHelper.EventCustom ("game_over_prize_collect");
		FirebaseAnalyticsHelper.EventSelectContent ("game_over", "prize");
	}

	public void Hide()
	{
		gameObject.SetActive (false);
	}
}
