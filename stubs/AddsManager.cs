// Stand-in for the ad service (interstitials and rewarded videos): prints what it is asked;
// a rewarded video counts as watched.
using System ;

public class AddsManager : UnityEngine.Object {

	public static AddsManager Instance = new AddsManager () ;

	public void ChartBoostPriority () { Console.WriteLine ("ad: Chartboost first") ; }

	public void ShowAdds (bool show) { Console.WriteLine ("ad: show ads " + show) ; }

	public void ShowRewardedVideo (Action onWatched) {
		Console.WriteLine ("ad: rewarded video watched") ;
		onWatched () ;
	}
}
