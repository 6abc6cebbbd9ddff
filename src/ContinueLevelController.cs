/*
 * Button handlers for the continue prompt. Skipping ends the lost level. Continuing on iOS or
 * Android shows the check-point incentivized ad if one is ready, first stopping the countdown and
 * setting IsADSeen; if no ad is ready it shows a message and ends the level. On other platforms it
 * resets the level directly.
 */
using UnityEngine;

public class ContinueLevelController : MonoBehaviour {
	public void SkipContinueLevel_Button(){
		SingletonManager.Instance.levelController.EndLoseLevel(true);
	}

	public void ContinueLevelWithAD_Button(){
		if(AppEventHandler.isiOSorAndroid){
			if(AlleTro.Bridge.isAvailableHZIncentivizedAd("check-point")){
				SingletonManager.Instance.guiController.StopContinueGameCountDown();
				SingletonManager.Instance.checkPointController.IsADSeen = true;
				AlleTro.Bridge.showHZIncentivizedAd("check-point");
			}else{
				AlleTro.Message.Create("No videos available", "We are currently out of videos to show you. Please try again later");
				SingletonManager.Instance.levelController.EndLoseLevel(true);
			}
		}else{
			SingletonManager.Instance.levelController.ResetLevel();
		}
	}
}
