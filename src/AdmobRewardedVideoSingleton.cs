/// <summary>
/// Scene-wide access to the scene's Garletra.Admob.AdmobRewardedVideo through Instance.
/// </summary>
public class AdmobRewardedVideoSingleton : Garletra.Utils.SceneSingleton<Garletra.Admob.AdmobRewardedVideo> { }
