using UnityEngine;
using Xunit;

public class PlayerDataTests
{
	// What SaveData writes is what a new SingletonManager reads back after the prefs stand-in
	// is reloaded from its file (a restart).
	[Fact]
	public void SavedDataSurvivesARestart ()
	{
		World.Fresh (false);
		SingletonManager.Instance.CoinsEarned = 1234;
		SingletonManager.Instance.Car02Power = 5;
		SingletonManager.Instance.IsSoundEnabled = 0;
		SingletonManager.Instance.SaveData ();

		Host.Reset (World.PrefsPath);
		World.ForgetPlayerData ();

		Assert.Equal (1234, SingletonManager.Instance.CoinsEarned);
		Assert.Equal (5, SingletonManager.Instance.Car02Power);
		Assert.Equal (0, SingletonManager.Instance.IsSoundEnabled);
		Assert.Equal (1, SingletonManager.Instance.IsFirstTimePlaying);
	}
}
