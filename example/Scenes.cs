// The game's scenes, built in code as Unity's scene files would hold them, with their inspector values.
// Art and sound are blank placeholders named after their use.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

/// <summary>
/// Each Register call maps the scene names to their build methods, and Engine.Reset clears that
/// map, so Host.Start registers again after every reset. A build runs at the end of the frame in
/// which Application.LoadLevel named its scene, after the previous scene's roots that are not kept
/// are killed, and it runs with Engine.building set, so SetActive calls made while building log
/// nothing.
/// </summary>
public static class Scenes
{
	static AudioMixer mixer;

	public static void Register()
	{
		// A new mixer for each Register call, shared by every later build of SettingsMenu in that
		// run, so the sliders of each visit get the same mixer.
		mixer = new AudioMixer("musicVolume", "gamesoundVolume", "masterVolume");
		Engine.RegisterScene("SplashScene", Splash);
		Engine.RegisterScene("MainMenuScene", MainMenu);
		// Add runs first, as the argument of Button, so the Back button's onClick is the new
		// script's GoBack.
		Engine.RegisterScene("HighscoresScene", () => {
			Fader();
			Button("Back", Add<HighscoresSceneScript>("Highscores").GoBack);
		});
		Engine.RegisterScene("AboutScene", () => {
			Fader();
			Button("Back", Add<AboutSceneScript>("About").GoBack);
		});
		Engine.RegisterScene("SettingsMenu", Settings);
		Engine.RegisterScene("PreGameScene", PreGame);
		Engine.RegisterScene("GameScene", () => Game(1));
		Engine.RegisterScene("GameScene 2", () => Game(2));
		Engine.RegisterScene("GameScene 3", () => Game(3));
	}

	static void Splash()
	{
		// The AudioSource sits on the manager's own object, and startIndex 0 picks the first of
		// the two clips.
		MusicManager music = Add<MusicManager>("MUSIC");
		music.audio = music.gameObject.AddComponent<AudioSource>();
		music.managerTag = "MUSIC";
		music.dontDestroy = true;
		music.clips = new[] { Clip("menu music"), Clip("game music") };
		music.startIndex = 0;
		music.startVolume = 1;
		music.fadeTime = 2;

		Add<SpriteRenderer>("ImprojamSplash").gameObject.AddComponent<FadeScript>();
		SplashScript splash = Add<SpriteRenderer>("Splash").gameObject.AddComponent<SplashScript>();
		splash.ceneToLoad = "MainMenuScene";
		splash.fadeTime = 0.5f;
		splash.timeToFadeInImproJam = 0.5f;
		splash.timeToFadeInSplash = 0.5f;
		splash.timeToFadeOutSplash = 0.5f;
		Add<Debug>("Debug");
	}

	static void MainMenu()
	{
		Fader();
		MainMenuScript menu = Add<MainMenuScript>("MainMenu");
		Button("Play", () => menu.PlayGameButton_Click(1));
		Button("Highscores", menu.HighscoreButton_Click);
		Button("About", menu.AboutButton_Click);
		Button("Settings", menu.SettingsButton_Click);
		Button("Quit", menu.QuitButton_Click);
	}

	static void Settings()
	{
		SettingsMenuScript settings = Add<SettingsMenuScript>("SettingsMenu");
		settings.fader = Fader().gameObject;
		settings.fadeTime = 1;
		SoundControll sound = Add<SoundControll>("SoundControll");
		sound.mixer = mixer;
		// The music and game sliders are both wired and stored on SoundControll; the master slider
		// is only wired to its callback.
		sound.musicSlider = Slider("MusicSlider", sound.setMusicVolume);
		sound.gameSlider = Slider("GameSlider", sound.setGameVolume);
		Slider("MasterSlider", sound.setMasterVolume);
		Button("Menu", settings.MenuButton_Click);
	}

	static void PreGame()
	{
		Fader();
		PreGameSceneScript cutScenes = Add<PreGameSceneScript>("PreGame");
		// Six blank sprites in list order, so the third is named "Cutscene 2-1".
		cutScenes.CutScenes = new[] { "1-1", "1-2", "2-1", "2-2", "3-1", "3-2" }.Select(n => new Sprite { name = "Cutscene " + n }).ToArray();
		cutScenes.DialogTimeDurationInSec = 2;
		Add<SpriteRenderer>("CutSceneDialogHolder");
		Button("Skip", cutScenes.SkipButton_Click);
	}

	/// <summary>
	/// The three game scenes differ only in their waves: more, larger and harder with each level.
	/// </summary>
	static void Game(int level)
	{
		// The base object carries the GameManager, the spawner, the wave-start sound and a
		// collider of radius 1, so an enemy's collider of radius 0.5 starts a trigger with it once
		// their centres come closer than 1.5.
		GameManager game = Add<GameManager>("Base");
		EnemySpawner spawner = game.gameObject.AddComponent<EnemySpawner>();
		game.gameObject.AddComponent<AudioSource>().clip = Clip("wave start");
		game.gameObject.AddComponent<Collider>().radius = 1;

		game.maxHealth = game.health = 50;
		game.maxMana = 1000;
		game.selectTreeSound = Clip("select tree");
		game.upgradeSound = Clip("upgrade");
		game.damageEffect = Effect("DamageEffect");
		game.TreeUpgradeEffect1 = Effect("UpgradeLeaves");
		game.TreeUpgradeEffect2 = Effect("UpgradeGlow");
		// Each canvas is built hidden with its buttons moved under it, so GameObject.Find and the
		// host's click reach those buttons only after the canvas is shown.
		game.lostCanvas = Canvas("LostCanvas", Button("LostMenu", game.ReturnToMenu));
		game.winCanvas = Canvas("WinCanvas", Button("NextLevel", game.GoToNextLevel), Button("WinMenu", game.ReturnToMenu));
		game.winLastCanvas = Canvas("WinLastCanvas", Button("LastMenu", game.ReturnToMenu));

		// Prefabs stay outside the scene and get no Start, Update or triggers until
		// Object.Instantiate copies them in, the copy taking their public field values.
		Projectile shot = Prefab<Projectile>("Projectile");
		shot.damage = 1;
		shot.hitSound = Clip("hit");
		// Radius 0.3 against an enemy's 0.5: a projectile triggers once the centres are under 0.8
		// apart.
		shot.gameObject.AddComponent<Collider>().radius = 0.3f;
		game.projectile = shot.gameObject;
		BombNut nut = Prefab<BombNut>("BombNut");
		nut.ExplosionEffect = Effect("Explosion");
		nut.damage = 3;
		nut.splashRange = 3;
		nut.explodeSound = Clip("explode");
		nut.gameObject.AddComponent<Collider>().radius = 0.3f;

		// Each call of these two builds a separate prefab with the same settings, so the normal
		// and L trees share no object; the freezing one also makes a new FreezeParticles prefab
		// per call.
		Func<string, GameObject> shooting = name => Tree<ShootingTower>(name, t => {
			t.projectile = shot.gameObject;
			t.shootFrequency = 0.5f;
			t.range = 6;
		});
		Func<string, GameObject> freezing = name => Tree<FreezeTower>(name, t => {
			t.freezeParticles = Effect("FreezeParticles");
			t.shootFrequency = 1;
			t.range = 6;
			t.freezeSound = Clip("freeze");
		});
		game.treeTypes = new[] {
			shooting("ShootingTree"),
			Tree<BombTower>("BombTree", t => {
				t.bombNut = nut.gameObject;
				t.shootFrequency = 2;
				t.range = 6;
				t.bombShoot = Clip("bomb shot");
			}),
			freezing("FreezeTree"),
			Tree<PoisonTower>("PoisonTree", t => {
				t.poisonParticles = Effect("PoisonParticles");
				t.shootFrequency = 2;
				t.range = 6;
				t.releaseSound1 = Clip("poison hiss");
				t.releaseSound2 = Clip("poison drip");
			})
		};
		// Same order as treeTypes; the bomb and poison places, indexes 1 and 3, hold null.
		game.treeTypesL = new[] { shooting("ShootingTreeL"), null, freezing("FreezeTreeL"), null };

		float[] slotX = { -10, -4, 4, 10 };
		string[] kinds = { "Shooting", "Bomb", "Freeze", "Poison" };
		game.startingTreeTowers = new GameObject[4];
		for (int i = 0; i < 4; i++) {
			EmptySlot slot = Add<EmptySlot>("Slot" + i);
			slot.transform.position = new Vector3(slotX[i], 2, 0);
			slot.gameManager = game;
			slot.treeIndex = i;
			slot.facingLeft = i >= 2;
			Add<MeshRenderer>("Slot" + i + " Sprite", slot.gameObject).material = new Material { name = "slot" };
			slot.UpgradeButtons = new GameObject[4];
			for (int b = 0; b < 4; b++) {
				UpgradeButton button = Add<UpgradeButton>("Slot" + i + " " + kinds[b], slot.gameObject);
				// Set after the parent, so the world position holds: slot 0's four buttons stand
				// at x -11.5, -10.5, -9.5 and -8.5, y 3.5, each with local position (b - 1.5, 1.5,
				// 0).
				button.transform.position = new Vector3(slotX[i] + b - 1.5f, 3.5f, 0);
				button.gameManager = game;
				button.treeType = kinds[b];
				button.buttonIndex = b;
				button.gameObject.AddComponent<MeshRenderer>().material = new Material { name = "button" };
				slot.UpgradeButtons[b] = button.gameObject;
				// Hidden while building, which logs nothing; Find cannot reach them until shown.
				button.gameObject.SetActive(false);
			}
			game.startingTreeTowers[i] = slot.gameObject;
		}

		GameObject death = Effect("DeathParticles");
		spawner.spawnPoints = new[] { Place("SpawnLeft", -20), Place("SpawnRight", 20) };
		spawner.enemies = new[] { Enemy("Enemy1", 4, 10, death), Enemy("Enemy2", 6, 15, death), Enemy("Enemy3", 8, 20, death) };
		// Level 1 gives waveSize 3, waveAmount 2 and difficulty 1; level 3 gives 5, 4 and 3.
		spawner.waveSize = 2 + level;
		spawner.waveAmount = 1 + level;
		spawner.difficulty = level;
		spawner.levelIntroText = "Level " + level;
		spawner.style = new GUIStyle();

		Bar("HealthBar");
		Bar("ManaBar");

		PauseScript pause = Add<PauseScript>("Pause");
		// Host.Click calls a Button's onClick whenever the object has one, so the host's click on
		// "Pause" goes through this Button rather than the mouse.
		pause.gameObject.AddComponent<Button>().onClick = pause.SwitchPause;
		pause.pauseMenu = Canvas("PauseMenu", Button("Resume", pause.SwitchPause), Button("PauseMenuQuit", game.ReturnToMenu));
		GameObject speed = Button("Speed", pause.ChangeSpeed);
		speed.AddComponent<Image>();
		pause.speedButton = speed.GetComponent<Button>();
		pause.speed1 = new Sprite { name = "speed x1" };
		pause.speed2 = new Sprite { name = "speed x2" };
		pause.speed4 = new Sprite { name = "speed x4" };

		Cloud clouds = Add<Cloud>("Clouds");
		clouds.clouds = new[] { Prefab<CloudMovement>("Cloud1").gameObject, Prefab<CloudMovement>("Cloud2").gameObject };
		clouds.spawnRate = 5;
		clouds.spawnX = 6;
		clouds.destroyX = -6;
		Add<SpriteRenderer>("FadeToBlack").gameObject.AddComponent<FadeToBlackScript>();
	}

	/// <summary>
	/// Each enemy kind is a prefab tagged "Enemy", with materials named after it, such as "Enemy1
	/// walking left".
	/// </summary>
	static GameObject Enemy(string name, float health, float strength, GameObject death)
	{
		Enemy enemy = Prefab<Enemy>(name);
		enemy.gameObject.tag = "Enemy";
		enemy.speed = 1;
		enemy.health = health;
		enemy.strength = strength;
		enemy.particleDeath = death;
		EnemyMovement movement = enemy.gameObject.AddComponent<EnemyMovement>();
		movement.matWalkingLeft = new Material { name = name + " walking left" };
		movement.matWalkingRight = new Material { name = name + " walking right" };
		enemy.gameObject.AddComponent<NavMeshAgent>();
		enemy.gameObject.AddComponent<MeshRenderer>();
		enemy.gameObject.AddComponent<Collider>().radius = 0.5f;
		return enemy.gameObject;
	}

	/// <summary>
	/// setUp runs on the tower before the SpriteRenderer is added; T needs a parameterless
	/// constructor for AddComponent.
	/// </summary>
	static GameObject Tree<T>(string name, Action<T> setUp) where T : Component, new()
	{
		T tower = Prefab<T>(name);
		setUp(tower);
		tower.gameObject.AddComponent<SpriteRenderer>();
		return tower.gameObject;
	}

	/// <summary>
	/// The tag equals the name, so FindGameObjectWithTag("HealthBar") finds this object while it is
	/// active; "Bar" is its child, not a root.
	/// </summary>
	static void Bar(string name)
	{
		BarScript bar = Add<BarScript>(name);
		bar.gameObject.tag = name;
		bar.gameObject.AddComponent<RectTransform>().sizeDelta = new Vector2(200, 20);
		Add<RectTransform>("Bar", bar.gameObject).sizeDelta = new Vector2(-4, -4);
	}

	static FadeScript Fader()
	{
		return Add<SpriteRenderer>("Fader").gameObject.AddComponent<FadeScript>();
	}

	static GameObject Button(string name, Action onClick)
	{
		Button button = Add<Button>(name);
		button.onClick = onClick;
		return button.gameObject;
	}

	static Slider Slider(string name, Action<float> onValueChanged)
	{
		Slider slider = Add<Slider>(name);
		slider.onValueChanged = onValueChanged;
		return slider;
	}

	static GameObject Canvas(string name, params GameObject[] buttons)
	{
		// The canvas is a root, and each button leaves the root list as it moves under it; the
		// canvas is hidden while building, so no "hidden:" line is logged.
		GameObject canvas = new GameObject(name);
		foreach (GameObject button in buttons) {
			button.transform.SetParent(canvas.transform);
		}
		canvas.SetActive(false);
		return canvas;
	}

	static GameObject Place(string name, float x)
	{
		GameObject point = new GameObject(name);
		point.transform.position = new Vector3(x, 0, 0);
		return point;
	}

	static GameObject Effect(string name)
	{
		RemoveAfter effect = Prefab<RemoveAfter>(name);
		effect.timeTillRemove = 1;
		return effect.gameObject;
	}

	static AudioClip Clip(string name)
	{
		// Only the name is set, which AudioSource.Play logs after "sound: ".
		return new AudioClip { name = name };
	}

	static T Add<T>(string name, GameObject parent = null) where T : Component, new()
	{
		// The object starts as a scene root at the origin; SetParent takes it out of the root list
		// and keeps that world position, so "Slot0 Sprite", added after its slot was placed at
		// (-10, 2, 0), gets local position (10, -2, 0).
		GameObject go = new GameObject(name);
		if (parent != null) {
			go.transform.SetParent(parent.transform);
		}
		return go.AddComponent<T>();
	}

	static T Prefab<T>(string name) where T : Component, new()
	{
		// Engine.Prefab makes the object outside the scene, so it never appears in ActiveObjects
		// and its scripts get no messages.
		return Engine.Prefab(name).AddComponent<T>();
	}
}
