/*
 * Plays the example game through its scenes, one test per feature, using Play's helpers to click,
 * press keys, wait frames and read objects by name. Tests tune fields on the running objects, such
 * as wave sizes, fade times, spawn points and mana, so each behaviour shows within a few seconds.
 * Until and Reach advance frames until a condition holds or a real-time limit passes, so those
 * limits must allow for the game speed that is set.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using Xunit;
using static Play;

/// <summary>
/// One test a job, driven through the scenes of example/ as a player would.
/// </summary>
public class JobTests
{
	[Fact]
	public void SplashFadesThenOpensTheMainMenuWithTheMenuMusic()
	{
		// Only the highest alpha of each splash sprite is kept while polling, so the test can
		// check afterwards that both reached full opacity before the main menu loaded.
		Host.Start("SplashScene");
		float logo = 0, splash = 0;
		Assert.True(Until(() => {
			if (Scene == "MainMenuScene") {
				return true;
			}
			logo = Math.Max(logo, Alpha("ImprojamSplash"));
			splash = Math.Max(splash, Alpha("Splash"));
			return false;
		}, 10));
		Assert.Equal(1, logo);
		Assert.Equal(1, splash);
		Assert.Equal("menu music", Get<AudioSource>("MUSIC").clip.name);
	}

	/// <summary>
	/// Starts from the splash scene, where the MUSIC object exists, then loads the main menu
	/// directly instead of waiting out the splash fades.
	/// </summary>
	static void MainMenuWithMusic()
	{
		Host.Start("SplashScene");
		Host.Wait(0.05f);
		Application.LoadLevel("MainMenuScene");
		Host.Wait(0.05f);
	}

	[Fact]
	public void MainMenuOpensEachScreenAfterTheFadeAndComesBack()
	{
		MainMenuWithMusic();
		// Each entry is the menu button, the scene it opens and the button that leads back; the
		// settings screen's way back is named Menu.
		foreach (string[] screen in new[] { new[] { "Highscores", "HighscoresScene", "Back" }, new[] { "About", "AboutScene", "Back" }, new[] { "Settings", "SettingsMenu", "Menu" } }) {
			Host.Click(screen[0]);
			// The scene must still be the main menu half a second after the click, because the
			// load waits for the fade.
			Host.Wait(0.5f);
			Assert.Equal("MainMenuScene", Scene);
			Assert.True(Reach(screen[1], 2));
			Host.Click(screen[2]);
			Assert.True(Reach("MainMenuScene", 2));
		}

		Host.Click("Play");
		Assert.True(Reach("PreGameScene", 2));
		Assert.True(Until(() => Get<AudioSource>("MUSIC").clip.name == "game music", 4));

		Host.Start("MainMenuScene");
		Host.Click("Quit");
		Assert.True(Application.hasQuit);
	}

	[Fact]
	public void SettingsSlidersSetTheMixerAndShowItsValuesAgain()
	{
		Host.Start("SettingsMenu");
		Host.Wait(0.05f);
		// Each Slide should write its own mixer parameter at once, so the three reads show that
		// each slider maps to a different parameter.
		Host.Slide("MusicSlider", -20);
		Host.Slide("GameSlider", -10);
		Host.Slide("MasterSlider", -5);
		AudioMixer mixer = Get<SoundControll>("SoundControll").mixer;
		float music, game, master;
		mixer.GetFloat("musicVolume", out music);
		mixer.GetFloat("gamesoundVolume", out game);
		mixer.GetFloat("masterVolume", out master);
		Assert.Equal(new[] { -20f, -10f, -5f }, new[] { music, game, master });

		Host.Click("Menu");
		Assert.True(Reach("MainMenuScene", 2));
		Host.Click("Settings");
		Assert.True(Reach("SettingsMenu", 2));
		// The extra frame lets the settings scripts read the mixer back into the sliders before
		// they are checked.
		Host.Wait(0.05f);
		Assert.Equal(-20, Get<Slider>("MusicSlider").value);
		Assert.Equal(-10, Get<Slider>("GameSlider").value);
	}

	[Fact]
	public void CutScenesOfTheStoredLevelLeadToItsScene()
	{
		Host.Start("PreGameScene");
		// Shortening the dialog time before the first frame lets both level-1 images pass within
		// the polling limit.
		Get<PreGameSceneScript>("PreGame").DialogTimeDurationInSec = 1;
		Host.Wait(0.1f);
		Assert.Equal(1, PlayerPrefs.GetInt("SelectedLevel"));
		Assert.Equal("Cutscene 1-1", Get<SpriteRenderer>("CutSceneDialogHolder").sprite.name);
		Assert.True(Until(() => Get<SpriteRenderer>("CutSceneDialogHolder").sprite.name == "Cutscene 1-2", 2));
		Assert.True(Reach("GameScene", 4));

		Host.Start("PreGameScene");
		// The level is stored before any frame runs, so the scene's scripts already see level 2
		// when they start.
		PlayerPrefs.SetInt("SelectedLevel", 2);
		Host.Wait(0.1f);
		Assert.Equal("Cutscene 2-1", Get<SpriteRenderer>("CutSceneDialogHolder").sprite.name);
		Host.Click("Skip");
		Assert.True(Reach("GameScene 2", 2));
	}

	[Fact]
	public void WavesShowTheIntroThenEnemiesWalkToTheBaseAndTakeHealth()
	{
		// The console is restored in finally, so a timed-out wait still leaves later tests writing
		// to the real console.
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		try {
			StartGame("GameScene");
			SpeedTimes4();
			Assert.True(Until(() => Game.enemies.Count > 0, 5));
		} finally {
			Console.SetOut(console);
		}
		// Lines starting "label: " are read as the texts shown, in order: the level title, then a
		// countdown from 5 to 1 before the first enemy appears.
		string[] labels = output.ToString().Split('\n').Where(l => l.StartsWith("label: ")).Select(l => l.Substring(7).Trim()).ToArray();
		Assert.Equal(new[] { "Level 1", "5", "4", "3", "2", "1" }, labels);

		Enemy enemy = ((GameObject)Game.enemies[0]).GetComponent<Enemy>();
		Assert.Equal(20, Math.Abs(enemy.transform.position.x), 0.5);
		Assert.True(Until(() => Math.Abs(enemy.transform.position.x) < 15, 2));
		Assert.True(Until(() => enemy == null, 6));
		// Reaching the base costs exactly the enemy's strength, and the enemy also leaves the
		// game's list.
		Assert.Equal(Game.maxHealth - enemy.strength, Game.health);
		Assert.DoesNotContain(enemy.gameObject, Game.enemies.Cast<GameObject>());
	}

	[Fact]
	public void PlantingSpendsManaAndPutsTheTreeInTheSlotsPlace()
	{
		StartGame("GameScene");
		// Planting a shooting tree with 300 mana should leave 50 to 51, a price of about 250.
		Game.currentMana = 300;
		Host.Click("Slot2");
		Assert.True(Shown("Slot2 Shooting") && Shown("Slot2 Poison"));
		Host.Click("Slot2 Shooting");
		GameObject tree = GameObject.Find("ShootingTreeL(Clone)");
		Assert.Equal("(4.0, 2.0, -1.5)", tree.transform.position.ToString());
		Assert.Same(tree, Game.startingTreeTowers[2]);
		Assert.False(Shown("Slot2"));
		Assert.InRange(Game.currentMana, 50, 51);

		Plant(3, "Bomb", 1000);
		Assert.True(Shown("BombTree(Clone)"));
		Plant(0, "Shooting", 300);
		Assert.True(Shown("ShootingTree(Clone)"));

		// With 999 mana the poison tree is refused: its button stays, no tree appears and no mana
		// is taken.
		Plant(1, "Poison", 999);
		Assert.True(Shown("Slot1 Poison"));
		Assert.False(Shown("PoisonTree(Clone)"));
		Assert.InRange(Game.currentMana, 999, 1000);

		// A button or slot that the mouse leaves while paused takes no click after resuming.
		Game.currentMana = 1000;
		// The pointer rests on a target for a frame, the game pauses, the pointer moves to Base,
		// the game resumes and Base is clicked; neither target may act on that click.
		foreach (string hovered in new[] { "Slot1 Poison", "Slot2" }) {
			Input.PointAt(GameObject.Find(hovered));
			Host.Wait(0.05f);
			Host.Key("Escape");
			Input.PointAt(GameObject.Find("Base"));
			Host.Wait(0.05f);
			Host.Key("Escape");
			Host.Click("Base");
		}
		Assert.False(Shown("PoisonTree(Clone)") || Shown("Slot2 Poison"));
	}

	[Fact]
	public void TowersShootBombFreezeAndPoisonEnemies()
	{
		StartGame("GameScene");
		// With waveAmount at 0, the test expects only its own spawned enemies: the list is empty
		// once the shot enemy dies.
		Spawner.waveAmount = 0;
		Plant(2, "Shooting", 300);
		Enemy shot = SpawnEnemy(9);
		Assert.True(Until(() => shot.health < 4, 1));
		Assert.True(Until(() => shot == null, 3));
		Assert.Equal(Game.maxHealth, Game.health);
		Assert.Empty(Game.enemies);
		Assert.True(Shown("DeathParticles(Clone)"));

		StartGame("GameScene");
		Spawner.waveAmount = 0;
		Plant(3, "Bomb", 1000);
		// Both enemies read health 1 at the same check, so a single bomb hit both of them.
		Enemy first = SpawnEnemy(12), second = SpawnEnemy(13.8f);
		Assert.True(Until(() => first.health < 4 || second.health < 4, 2));
		Assert.Equal(new[] { 1f, 1f }, new[] { first.health, second.health });

		StartGame("GameScene");
		SpeedTimes4();
		Plant(0, "Freeze", 1000);
		Enemy frozen = SpawnEnemy(-13);
		NavMeshAgent agent = frozen.GetComponent<NavMeshAgent>();
		Assert.True(Until(() => frozen.frozen, 1));
		Assert.Equal(frozen.speed / 3, agent.speed);
		// After shootFrequency is raised to 1000, the enemy should stay frozen for half a second,
		// then thaw within two seconds and get its full speed back.
		Get<FreezeTower>("FreezeTree(Clone)").shootFrequency = 1000;
		Host.Wait(0.5f);
		Assert.True(frozen.frozen);
		Assert.True(Until(() => !frozen.frozen, 2));
		Assert.Equal(frozen.speed, agent.speed);

		StartGame("GameScene");
		SpeedTimes4();
		Plant(0, "Poison", 1000);
		Enemy poisoned = SpawnEnemy(-14);
		// Health 100 keeps the poisoned enemy alive while its loss over a 0.875 wait is measured.
		poisoned.health = 100;
		Assert.True(Until(() => poisoned.poisoned, 1));
		float before = poisoned.health;
		Host.Wait(0.875f);
		Assert.InRange(before - poisoned.health, 3, 4);

		// Shots stand still while paused, and no tree fires at an enemy that has left its range.
		StartGame("GameScene");
		Spawner.waveAmount = 0;
		Plant(0, "Shooting", 300);
		Plant(3, "Bomb", 1000);
		Enemy left = SpawnEnemy(-6), right = SpawnEnemy(6);
		left.health = right.health = 1000;
		Assert.True(Until(() => Shown("Projectile(Clone)") && Shown("BombNut(Clone)"), 0.5f));
		Host.Key("Escape");
		Func<string> flying = () => GameObject.Find("Projectile(Clone)").transform.position + " " + GameObject.Find("BombNut(Clone)").transform.position;
		string paused = flying();
		Host.Wait(0.2f);
		Assert.Equal(paused, flying());
		Host.Key("Escape");
		// Once the enemies walk inside x = ±4.4 they are out of both trees' reach; after 0.4 more
		// for shots in flight to land, no new shot may appear.
		Assert.True(Until(() => left.transform.position.x > -4.4f && right.transform.position.x < 4.4f, 3));
		Host.Wait(0.4f);
		Assert.False(Until(() => Shown("Projectile(Clone)") || Shown("BombNut(Clone)"), 1.5f));
	}

	[Fact]
	public void EndOfALevelShowsItsScreenAndLeadsOn()
	{
		StartGame("GameScene");
		// One wave of one enemy from x = 8, at four times speed, should end in the win screen with
		// the base down 10 health.
		Spawner.waveSize = 1;
		Spawner.waveAmount = 1;
		Spawner.spawnPoints[0].transform.position = Spawner.spawnPoints[1].transform.position = new Vector3(8, 0, 0);
		SpeedTimes4();
		Assert.True(Until(() => Shown("WinCanvas"), 8));
		Assert.Equal(Game.maxHealth - 10, Game.health);
		Host.Click("NextLevel");
		Host.Wait(0.05f);
		Assert.Equal("PreGameScene", Scene);
		Assert.Equal(2, PlayerPrefs.GetInt("SelectedLevel"));
		Assert.Equal(1, Time.timeScale);

		StartGame("GameScene 2");
		Game.beatLevel = true;
		Host.Wait(0.05f);
		Host.Click("NextLevel");
		Host.Wait(0.05f);
		Assert.Equal("PreGameScene", Scene);
		Assert.Equal(3, PlayerPrefs.GetInt("SelectedLevel"));

		StartGame("GameScene 3");
		Game.beatLevel = true;
		Host.Wait(0.05f);
		Assert.True(Shown("WinLastCanvas"));
		Assert.False(Shown("WinCanvas"));

		StartGame("GameScene");
		// Speed 2 and stored level 3 are set so that LostMenu can be seen to reset both, to level
		// 1 and time scale 1.
		Host.Click("Speed");
		PlayerPrefs.SetInt("SelectedLevel", 3);
		Game.health = 0;
		Host.Wait(0.05f);
		Assert.True(Shown("LostCanvas"));
		Host.Click("LostMenu");
		Host.Wait(0.05f);
		Assert.Equal("MainMenuScene", Scene);
		Assert.Equal(1, PlayerPrefs.GetInt("SelectedLevel"));
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void PauseStopsTimeAndSpeedCyclesOneTwoFour()
	{
		StartGame("GameScene");
		Host.Click("Speed");
		Host.Wait(0.05f);
		Assert.Equal(2, Time.timeScale);
		Assert.Equal("speed x2", Get<Image>("Speed").sprite.name);

		// Pausing sets the time scale to 0, and resuming by either Resume or Escape restores 2,
		// the speed set before the pause.
		Host.Key("Escape");
		Assert.True(Shown("PauseMenu"));
		Assert.Equal(0, Time.timeScale);
		Host.Click("Resume");
		Assert.False(Shown("PauseMenu"));
		Assert.Equal(2, Time.timeScale);
		Host.Click("Pause");
		Assert.True(Shown("PauseMenu"));
		Assert.Equal(0, Time.timeScale);
		Host.Key("Escape");
		Assert.Equal(2, Time.timeScale);

		Host.Click("Speed");
		Host.Wait(0.05f);
		Assert.Equal(4, Time.timeScale);
		Assert.Equal("speed x4", Get<Image>("Speed").sprite.name);
		Host.Click("Speed");
		Host.Wait(0.05f);
		Assert.Equal(1, Time.timeScale);
		Assert.Equal("speed x1", Get<Image>("Speed").sprite.name);
	}

	[Fact]
	public void BarsFollowHealthAndMana()
	{
		StartGame("GameScene");
		Game.health = 25;
		Host.Wait(0.05f);
		// The bar width is 196 × (fill − 1) − 4; the test expects health 25 to fill half, so 196 ×
		// −0.5 − 4 = −102, and a full bar gives −4.
		Assert.Equal(-196 * 0.5f - 4, GameObject.Find("HealthBar").transform.FindChild("Bar").GetComponent<RectTransform>().sizeDelta.x, 3);
		float mana = Game.currentMana / Game.maxMana;
		Assert.Equal(196 * (mana - 1) - 4, GameObject.Find("ManaBar").transform.FindChild("Bar").GetComponent<RectTransform>().sizeDelta.x, 3);
	}

	[Fact]
	public void CloudsComeEverySpawnRateAndGoPastDestroyX()
	{
		StartGame("GameScene");
		Cloud clouds = Get<Cloud>("Clouds");
		clouds.spawnRate = 0.5f;
		clouds.spawnX = 0.5f;
		clouds.destroyX = 0;
		// The same ArrayList object is polled afterwards, so it shows clouds added and removed
		// after this read.
		ArrayList current = (ArrayList)Private(clouds, "currentClouds");
		Host.Wait(0.3f);
		Assert.Empty(current);
		Assert.True(Until(() => current.Count == 1, 0.5f));
		GameObject cloud = (GameObject)current[0];
		Assert.True(Until(() => cloud == null || cloud.transform.position.x < 0, 2));
		Assert.True(Until(() => cloud == null, 0.1f));
		Assert.DoesNotContain(cloud, current.Cast<GameObject>());
	}

	[Fact]
	public void MusicFadesOutSwitchesTheClipAndFadesBackIn()
	{
		Host.Start("SplashScene");
		Host.Wait(0.05f);
		MusicManager music = Get<MusicManager>("MUSIC");
		// Switching the track first lowers the volume while the old clip plays, swaps the clip
		// below 0.1 volume, then fades back to exactly 1.
		music.fadeTime = 0.5f;
		music.SetMusicTrack(1);
		Assert.True(Until(() => music.audio.volume < 0.5f, 0.5f));
		Assert.Equal("menu music", music.audio.clip.name);
		Assert.True(Until(() => music.audio.clip.name == "game music", 0.5f));
		Assert.True(music.audio.volume < 0.1f);
		Assert.True(Until(() => music.audio.volume == 1, 1));

		// The current track asked for at its volume, then a new one at silence.
		music.SetMusicTrack(1);
		Host.Wait(0.05f);
		music.SetVolume(0);
		Assert.True(Until(() => music.audio.volume == 0, 0.5f));
		music.SetMusicTrack(0);
		Assert.True(Until(() => music.audio.clip.name == "menu music", 0.5f));
	}

	[Fact]
	public void FadesReachTheirEndsAndLoadTheirScene()
	{
		Host.Start("MainMenuScene");
		FadeScript fader = Get<FadeScript>("Fader");
		// FadeOut alone takes the Fader to alpha 1 and leaves the scene as it is; FadeOutToScene
		// also loads the named scene.
		Assert.True(Until(() => Alpha("Fader") == 0, 1.5f));
		fader.FadeOut(0.5f);
		Assert.True(Until(() => Alpha("Fader") == 1, 1));
		Host.Wait(0.1f);
		Assert.Equal("MainMenuScene", Scene);
		fader.FadeOutToScene(0.5f, "AboutScene");
		Assert.True(Reach("AboutScene", 1));

		StartGame("GameScene");
		SpeedTimes4();
		FadeToBlackScript black = Get<FadeToBlackScript>("FadeToBlack");
		Assert.True(Until(() => Alpha("FadeToBlack") == 0, 1.5f));
		// HasFadedOut is still false straight after FadeOut and turns true by the time the alpha
		// is 1.
		black.FadeOut();
		Assert.False(black.HasFadedOut);
		Assert.True(Until(() => black.HasFadedOut, 1.5f));
		Assert.Equal(1, Alpha("FadeToBlack"));
	}

	[Fact]
	public void DebugKeysSetTheTimeScale()
	{
		Host.Start("SplashScene");
		Host.Key("Period");
		Assert.Equal(10, Time.timeScale);
		Host.Key("Comma");
		Assert.Equal(1, Time.timeScale);
	}
}
