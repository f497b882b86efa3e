using UnityEngine;
using UnityEngine.UI;
using Garletra.Firebase.Analytics;

/// <summary>
/// This class controll Video bars when the player dies
/// </summary>
public class VideoBar : GameOverBar 
{
	public int reward;
	public GameObject earn;
	public GameObject received;
	public Text receivedLabel;

	private bool previousMuteMusicState;
	private bool previousMuteSoundFXState;

	public void ShowAd()
	{
		// Handlers are added on every call; GiveReward removes itself when the reward comes, and
		// UnmuteForAds removes all three when the ad closes.
		AdmobRewardedVideoSingleton.Instance.OnAdOpening += MuteForAds;
		AdmobRewardedVideoSingleton.Instance.OnAdClosed += UnmuteForAds;
		AdmobRewardedVideoSingleton.Instance.OnAdRewarded += GiveReward;	
		AdmobRewardedVideoSingleton.Instance.Show();

		FirebaseAnalyticsHelper.EventCustom ("game_over_video_clicked");
		FirebaseAnalyticsHelper.EventSelectContent("game_over", "video");
	}
	private void GiveReward()
	{
		AdmobRewardedVideoSingleton.Instance.OnAdRewarded -= GiveReward;

		// The reward is granted only from the rewarded callback, not when the ad closes.
		GameController.Coins += reward;

		FirebaseAnalyticsHelper.EventEarnVirtualCurrency("eggs", reward);

		earn.SetActive(false);
		received.SetActive(true);

		receivedLabel.text = string.Format("Received {0} coins", reward.ToString());
	}

	private void MuteForAds()
	{
		SoundController.MuteForAds();
	}    
	private void UnmuteForAds()
	{
		SoundController.UnmuteForAds();

		// Unsubscribed on close so the next ShowAd does not stack duplicate handlers.
		AdmobRewardedVideoSingleton.Instance.OnAdOpening -= MuteForAds;
		AdmobRewardedVideoSingleton.Instance.OnAdClosed -= UnmuteForAds;
		AdmobRewardedVideoSingleton.Instance.OnAdRewarded -= GiveReward;
	}  
}
