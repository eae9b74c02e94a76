/*
 * Checks single rules of the game manager, spawner and pre-game scene, calling private members
 * through Play's reflection helpers where no button reaches them.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

/// <summary>
/// The rules that the jobs rest on.
/// </summary>
public class RuleTests
{
	[Fact]
	public void EachTreeHasItsPriceAndOtherIndexesAreRefused()
	{
		StartGame("GameScene");
		// One mana short of the price is refused with the mana kept; the exact price is accepted
		// and spends it all. Indexes 4 and -1 are outside the table and are refused.
		float[] prices = { 250, 1000, 700, 1000 };
		for (int index = 0; index < 4; index++) {
			Game.currentMana = prices[index] - 1;
			Assert.False((bool)Call(Game, "CanUpgrade", index));
			Assert.Equal(prices[index] - 1, Game.currentMana);
			Game.currentMana = prices[index];
			Assert.True((bool)Call(Game, "CanUpgrade", index));
			Assert.Equal(0, Game.currentMana);
		}
		Game.currentMana = 1000;
		Assert.False((bool)Call(Game, "CanUpgrade", 4));
		Assert.False((bool)Call(Game, "CanUpgrade", -1));
		Assert.Equal(1000, Game.currentMana);
	}

	[Fact]
	public void WaveDifficultyGrowsByTwoUpToTheLevelsDifficulty()
	{
		StartGame("GameScene 3");
		// A difficulty value is recorded only when it changes, up to lastWave; 0, 2, 3 shows a
		// rise of two, capped at 3.
		Spawner.waveSize = 0;
		SpeedTimes4();
		List<int> seen = new List<int>();
		Assert.True(Until(() => {
			int difficulty = (int)Private(Spawner, "currentWaveDifficulty");
			if (seen.Count == 0 || seen[seen.Count - 1] != difficulty) {
				seen.Add(difficulty);
			}
			return Game.lastWave;
		}, 5));
		Assert.Equal(new[] { 0, 2, 3 }, seen);
	}

	[Fact]
	public void WinningIsCheckedBeforeLosing()
	{
		StartGame("GameScene");
		// Both end conditions hold in the same frame, and the win screen is expected.
		Game.health = 0;
		Game.beatLevel = true;
		Host.Wait(0.05f);
		Assert.True(Shown("WinCanvas"));
		Assert.False(Shown("LostCanvas"));
	}

	[Fact]
	public void TheLastLevelHasNoNextLevel()
	{
		StartGame("GameScene 3");
		Game.GoToNextLevel();
		Host.Wait(0.05f);
		Assert.Equal("GameScene 3", Scene);
		Assert.Equal(0, PlayerPrefs.GetInt("SelectedLevel"));
	}

	[Theory]
	[InlineData(1, "GameScene", false)]
	[InlineData(2, "GameScene 2", false)]
	[InlineData(3, "GameScene 3", false)]
	[InlineData(7, "GameScene", false)]
	[InlineData(1, "GameScene", true)]
	[InlineData(2, "GameScene 2", true)]
	[InlineData(3, "GameScene 3", true)]
	[InlineData(7, "GameScene", true)]
	public void EachLevelLeadsToItsScene(int level, string scene, bool skip)
	{
		Host.Start("PreGameScene");
		PlayerPrefs.SetInt("SelectedLevel", level);
		// Either Skip is clicked after the first frame or the cutscene list is emptied; level 7,
		// past the third level, leads to GameScene.
		if (skip) {
			Host.Wait(0.05f);
			Host.Click("Skip");
		} else {
			Get<PreGameSceneScript>("PreGame").CutScenes = new Sprite[0];
		}
		Assert.True(Until(() => Scene == scene, 2));
	}
}
