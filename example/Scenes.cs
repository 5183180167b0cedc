// Does Unity's part for the scenes: builds level 0 (menu), 1 (game) and 2 (first-time
// instructions) in code, each object named as the code names it and each public field of each
// script wired as the scene wires it. Art and sounds are named blank placeholders.
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds one level's objects in code when Host.Load calls it through Host.buildLevel. Every level
/// gets a Main Camera and a tinted Background, then Menu, Game or Instructions adds that level's
/// objects and points its scripts' public fields at them. The Add, Label and Sound helpers create
/// each object by name, with an optional parent and active flag.
/// </summary>
static class Scenes
{
	public static void Build(int level)
	{
		Add<CameraAspectCorrect>("Main Camera").gameObject.AddComponent<Camera>();
		BackgroundController background = Add<BackgroundController>("Background");
		background.background = background.gameObject.AddComponent<RawImage>();
		background.background.color = new Color(93 / 255f, 116 / 255f, 126 / 255f, 1);
		// Any level other than 0 or 1, such as 2 or -1, falls through to the instructions scene.
		if (level == 0)
		{
			Menu();
		}
		else if (level == 1)
		{
			Game();
		}
		else
		{
			Instructions();
		}
	}

	static void Menu()
	{
		Menu menu = Add<Menu>("Menu");
		menu.sounds = Add<RawImage>("SoundIcon");
		menu.music = Add<RawImage>("MusicIcon");
		menu.soundActive = new Texture2D { name = "SoundActive" };
		menu.soundInactive = new Texture2D { name = "SoundInactive" };
		menu.musicActive = new Texture2D { name = "MusicActive" };
		menu.musicInactive = new Texture2D { name = "MusicInactive" };
		menu.highscoreVal = Label("HighscoreVal", null, "0");
		// The panel starts inactive, so its two sub-panels, though active themselves, are inactive
		// in the hierarchy and GameObject.Find cannot reach them until the panel is shown.
		menu.moreAppsPanel = Add("MoreAppsPanel", null, false);
		menu.appsByAeonPanel = Add("OwnAppsPanel", menu.moreAppsPanel.transform);
		menu.appsByOthersPanel = Add("OtherAppsPanel", menu.moreAppsPanel.transform);
		menu.buttonToCopy = Add("AppButton", menu.moreAppsPanel.transform, false);
		menu.creditsPanel = Add("CreditsPanel", null, false);
		menu.loadingPanel = Add("LoadingPanel", null, false);
		menu.buttonClickSource = Sound("ButtonClick", "Click");
		// musicSource is left to CreateBackgroundMusic, which points it at "GameMusic".
		menu.musicClip = new AudioClip { name = "Music" };
		MainScene backdrop = Add<MainScene>("MainScene");
		backdrop.mainObject = Add("MainObject").transform;
		backdrop.fallingObjects = FallingObjects();
		Add<GameCenter>("GameCenter");
	}

	/// <summary>
	/// Needs an active GameMusic object with an AudioSource already in the scene; if there is none,
	/// Find gives null and the build throws, so level 1 cannot be built first.
	/// </summary>
	static void Game()
	{
		GameManager manager = Add<GameManager>("GameManager");
		manager.mainPanel = Add("MainPanel");
		manager.scoreUI = Label("Score", manager.mainPanel.transform, "0");
		manager.scoreUIAnim = manager.scoreUI.gameObject.AddComponent<Animator>();
		manager.pausePanel = Add("PausePanel", null, false);
		manager.resumeCounter = Label("ResumeCounter", null, "3", false);
		manager.helpPanel = Add("HelpPanel");
		manager.gameEndPanel = Add("GameEndPanel", null, false);
		manager.gameEndFirstPanel = Add("GameEndFirstPanel", manager.gameEndPanel.transform);
		Transform first = manager.gameEndFirstPanel.transform;
		manager.gameEndFirstPanelTitle = Label("Title", first, "Game Over");
		manager.gameEndScore = Label("GameEndScore", first, "0");
		manager.continueButton = Add("ContinueButton", first, false);
		manager.endRestartButton = Add("RestartButton", first);
		// Only this button is moved, so in the show output it alone under the first panel prints
		// "at (0, -90, 0)".
		manager.endRestartButton.transform.localPosition = new Vector3(0, -90, 0);
		manager.gameEndLastPanel = Add("GameEndLastPanel", manager.gameEndPanel.transform, false);
		manager.loadingPanel = Add("LoadingPanel", null, false);
		// The music is the menu's "GameMusic", kept through the level load.
		manager.musicSource = GameObject.Find("GameMusic").GetComponent<AudioSource>();
		manager.clickSource = Sound("ButtonClick", "Click");
		manager.scoreSource = Sound("ScoreSound", "Score");
		manager.gameEndSource = Sound("GameEndSound", "GameEnd");
		manager.fallingObjects = FallingObjects();
		// The stub camera's view is 10 units high and centred on the Main Camera, which stays at
		// the origin, so y -5 maps to viewport y 0 (-5 / 10 + 0.5), the bottom edge.
		Add<Collider>("Bottom").transform.localPosition = new Vector3(0, -5, 0);
		Add<SelfDestructor>("SelfDestructor");
	}

	static void Instructions()
	{
		LoadGameAfterInstructions loader = Add<LoadGameAfterInstructions>("LoadGameAfterInstructions");
		// Start plays the first state; once about 6 seconds of scaled time have added up in
		// Update, the Animator moves to InstructionsFinished and stays there, so its 0 length is
		// never used.
		loader.instructions = Add<Animator>("Instructions");
		loader.instructions.states = new[] { "Instructions", "InstructionsFinished" };
		loader.instructions.lengths = new[] { 6f, 0f };
		loader.loadingPanel = Add("LoadingPanel", null, false);
	}

	/// <summary>
	/// Inactive templates: a root with FallingObject and its break sound, a body with a Rigidbody,
	/// and under it the parts, each with a Collider and FallingObjectPart.
	/// </summary>
	static Transform[] FallingObjects()
	{
		Transform[] templates = new Transform[3];
		for (int i = 0; i < templates.Length; i++)
		{
			GameObject root = Add("FallingObject", null, false);
			root.AddComponent<FallingObject>();
			root.AddComponent<AudioSource>().clip = new AudioClip { name = "Break" };
			Transform body = Add<Rigidbody>("Body", root.transform).transform;
			// Template i gets i + 2 parts: 2, 3 and 4 for the three templates.
			for (int part = 1; part <= i + 2; part++)
			{
				Add<Collider>("Part" + part, body).gameObject.AddComponent<FallingObjectPart>();
			}
			templates[i] = root.transform;
		}
		return templates;
	}

	/// <summary>
	/// The constructor already adds the object to GameObject.all with a Transform, so only the
	/// parent and active flag are left to set.
	/// </summary>
	static GameObject Add(string name, Transform parent = null, bool active = true)
	{
		GameObject obj = new GameObject(name);
		obj.transform.parent = parent;
		obj.SetActive(active);
		return obj;
	}

	static T Add<T>(string name, Transform parent = null) where T : Component, new() => Add(name, parent).AddComponent<T>();

	static Text Label(string name, Transform parent, string text, bool active = true)
	{
		Text label = Add(name, parent, active).AddComponent<Text>();
		label.text = text;
		return label;
	}

	static AudioSource Sound(string name, string clip)
	{
		AudioSource source = Add<AudioSource>(name);
		source.clip = new AudioClip { name = clip };
		return source;
	}
}
