// The host's scene table: each function builds a scene as its scene file would, with the game's
// components on named objects, their public fields wired, and blank placeholders for art and sound.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	/// <summary>
	/// The keys are the scene names that Host passes to Engine.Boot and to Application.LoadLevel;
	/// each action creates that scene's objects when it runs.
	/// </summary>
	public static readonly Dictionary<string, Action> Table = new Dictionary<string, Action>
	{
		{ "Splash_VELVATIX", SplashVELVATIX },
		{ "Splash_Renvevex", SplashRenvevex },
		{ "Start", Start },
		{ "Home", Home },
		{ "HaveARenvevexBand", HaveARenvevexBand },
		{ "AboutRenvevex", AboutRenvevex },
		{ "Registration", Registration },
		{ "Settings", Settings },
		{ "Recorder", Recorder },
		{ "Numbers", Numbers },
		{ "Pinata", Pinata },
		{ "Dance", Dance },
		{ "Trampoline", Trampoline },
		// The title screen of the app that uses the library, which its splash opens: the app's part, left blank.
		{ "title-screen", () => { } },
	};

	// ---- scene building, as the engine's scene loading does it ----

	static GameObject Obj(string name, GameObject parent = null, bool active = true)
	{
		GameObject go = new GameObject(name);
		// worldPositionStays is false, so a child keeps its local position under the parent. A
		// localPosition set later is therefore measured from the parent.
		if (parent != null) go.transform.SetParent(parent.transform, false);
		// An object made inactive still gets its components, but Host's Active and Show skip it.
		go.SetActive(active);
		return go;
	}

	/// <summary>Adds a component with its serialized fields as a scene gives them: strings "", arrays and lists empty, serializable classes created.</summary>
	static T Add<T>(GameObject go) where T : Component
	{
		T c = go.AddComponent<T>();
		Serialized(c, typeof(T));
		return c;
	}

	static void Serialized(object target, Type type)
	{
		// The walk goes from the type up through its base classes while they belong to
		// CommonManager's assembly, so fields declared on MonoBehaviour or other engine classes
		// are left untouched. DeclaredOnly makes each field visited once, and because only public
		// fields are read, private serialized fields are left to Set.
		for (Type t = type; t != null && t.Assembly == typeof(CommonManager).Assembly; t = t.BaseType)
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
			{
				Type ft = f.FieldType;
				// Only null fields are filled, so any value from a field initializer is kept.
				if (f.GetValue(target) == null)
				{
					// For example: a string gets "", an int[] gets an empty array, a List<T> gets
					// a new list, and a [Serializable] plain class gets a new instance. Fields
					// holding engine objects stay null until a scene function wires them.
					if (ft == typeof(string)) f.SetValue(target, "");
					else if (ft.IsArray) f.SetValue(target, Array.CreateInstance(ft.GetElementType(), 0));
					else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(target, Activator.CreateInstance(ft));
					else if (ft.IsClass && ft.GetCustomAttribute<SerializableAttribute>() != null && !typeof(UnityEngine.Object).IsAssignableFrom(ft)) f.SetValue(target, Activator.CreateInstance(ft));
				}
				// The recursion also enters serializable objects that field initializers created,
				// so their own strings and lists get the same defaults. It uses the field's
				// declared type ft, not the object's runtime type.
				if (ft.IsClass && ft != typeof(string) && ft.GetCustomAttribute<SerializableAttribute>() != null && f.GetValue(target) != null)
					Serialized(f.GetValue(target), ft);
			}
	}

	/// <summary>Sets a private serialized field, as the scene file does.</summary>
	static void Set(object target, string field, object value)
	{
		// The name is looked up on the object's runtime type. GetField does not return private
		// fields declared in a base class, so the field must sit on the object's own class, or
		// GetField returns null and SetValue throws.
		target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
	}

	/// <summary>An object kept as an asset outside the scene, for Instantiate.</summary>
	static GameObject Prefab(string name)
	{
		GameObject go = Obj(name);
		// Settings and Splats store these objects in prefab fields, which the managers copy into
		// the scene.
		Engine.MakeAsset(go);
		return go;
	}

	static T Add<T>(string name, GameObject parent = null, bool active = true) where T : Component
	{
		return Add<T>(Obj(name, parent, active));
	}

	/// <summary>A blank placeholder sound of the given length.</summary>
	static AudioClip Clip(string name, float seconds = 1f)
	{
		// AudioClip.Create takes the length in samples, 1 channel and 44100 samples a second, so
		// 0.3 s gives 13230 samples; the cast truncates any fraction.
		AudioClip clip = AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);
		clip.name = name;
		return clip;
	}

	static AudioClip[] Clips(string name, int count, float seconds = 1f)
	{
		// Numbering starts at 1: Clips("count_", 3) makes count_1, count_2 and count_3.
		return Enumerable.Range(1, count).Select(i => Clip(name + i, seconds)).ToArray();
	}

	/// <summary>A blank placeholder image.</summary>
	static Sprite Art(string name)
	{
		Texture2D texture = new Texture2D(4, 4);
		texture.name = name;
		// The sprite covers the whole 4×4 texture with its pivot at the center. The name is set
		// only on the texture.
		return Sprite.Create(texture, new Rect(0, 0, 4, 4), new Vector2(0.5f, 0.5f));
	}

	static Text Label(string name, GameObject parent = null, bool active = true)
	{
		return Add<Text>(name, parent, active);
	}

	static GoogleAnalyticsV3 Analytics()
	{
		// Each call makes a new "GAv3" object, and the scene shares that one object among the
		// fields it is given to.
		return Add<GoogleAnalyticsV3>("GAv3");
	}

	// ---- menu scenes ----

	static void SplashVELVATIX()
	{
		Add<FadeManager>("FadeManager");
		Add<SplashVELVATIXManger>("SplashManager");
	}

	static void SplashRenvevex()
	{
		Add<SplashRenvevexManager>("SplashManager");
	}

	static void Start()
	{
		StartManager manager = Add<StartManager>("StartManager");
		// Start's analytics field gets the scene's own analytics object.
		manager.ga = Analytics();
	}

	static void Home()
	{
		HomeManager manager = Add<HomeManager>("HomeManager");
		manager.ga = Analytics();
		// The version label starts inactive.
		manager.verText = Label("VersionText", null, false);
	}

	static void HaveARenvevexBand()
	{
		Add<HaveAMoffManager>("HaveARenvevexBandManager");
	}

	static void AboutRenvevex()
	{
		AboutRenvevexManager manager = Add<AboutRenvevexManager>("AboutRenvevexManager");
		manager.ga = Analytics();
		Camera camera = TouchInput();
		// The event system object gets no components; only ParentsGate.eventSystem refers to it.
		GameObject eventSystem = Obj("EventSystem");
		// Links sit at x 640 and y 400, 300 and 200 in the pixel space that TouchInput sets up.
		// The first two pass true for requireParentsGate; the store link passes false.
		Link("WebsiteLink", manager.ga, "https://renvevex.example/", true, 640, 400);
		Link("SupportLink", manager.ga, "https://renvevex.example/support", true, 640, 300);
		Link("StoreLink", manager.ga, "https://store.renvevex.example/", false, 640, 200);
		Gate(manager.ga, eventSystem);
	}

	/// <summary>The UI camera, whose world units are screen pixels, and the TouchInputHandler that casts touches through it.</summary>
	static Camera TouchInput()
	{
		Camera camera = Add<Camera>("UICamera");
		// orthographicSize is half the view's height in world units. Setting it to Screen.height /
		// 2 and centering the camera at half the screen makes one world unit equal one pixel, with
		// the origin at the bottom left. On a 1280×720 screen that is size 360 with the camera at
		// (640, 360).
		camera.orthographicSize = Screen.height / 2f;
		// A z of -10 places the camera in front of objects at z 0.
		camera.transform.position = new Vector3(Screen.width / 2f, Screen.height / 2f, -10);
		Add<TouchInputHandler>("TouchInputHandler").uiCamera = camera;
		return camera;
	}

	/// <summary>A box collider of the given size on the object at a screen point.</summary>
	static T Touchable<T>(T component, float x, float y, float width, float height) where T : Component
	{
		// Every object this receives in this file is created at the root, so its local position is
		// also its world position and, through TouchInput's camera, its screen pixel.
		component.transform.localPosition = new Vector3(x, y, 0);
		// The box is centered on the object and sized in local units, width by height in pixels.
		BoxCollider box = component.gameObject.AddComponent<BoxCollider>();
		box.size = new Vector3(width, height, 1);
		return component;
	}

	static RenvevexURLButton Link(string name, GoogleAnalyticsV3 ga, string url, bool gate, float x, float y)
	{
		// Each link's touch area is 300×80 pixels, centered at (x, y).
		RenvevexURLButton link = Touchable(Add<RenvevexURLButton>(name), x, y, 300, 80);
		link.ga = ga;
		link.url = url;
		link.requireParentsGate = gate;
		// The link's child label shows the URL it opens.
		Label(name + "Text", link.gameObject).text = url;
		return link;
	}

	/// <summary>The game's parents gate, named "Parents Gate", with its three tokens and its buttons on the display.</summary>
	static ParentsGate Gate(GoogleAnalyticsV3 ga, GameObject eventSystem)
	{
		// The gate's collider covers the whole screen, centered on it.
		ParentsGate gate = Touchable(Add<ParentsGate>("Parents Gate"), Screen.width / 2f, Screen.height / 2f, Screen.width, Screen.height);
		gate.ga = ga;
		gate.eventSystem = eventSystem;
		// The display parent is a root object at the origin, not a child of the gate, so children
		// placed under it use screen pixels.
		gate.displayParent = Obj("ParentsGateDisplay");
		gate.instructionText = Add<TextMesh>("InstructionText", gate.displayParent);
		gate.instructionText.transform.localPosition = new Vector3(640, 560, 0);
		gate.lockObject = Obj("Lock", gate.displayParent);
		// The language button is 200×60 pixels at (1100, 80); the pull button is 80×80 at (1180,
		// 480). Both set ignoreParentGate.
		ParentGateLanguageButton language = Touchable(Add<ParentGateLanguageButton>("LanguageButton", gate.displayParent), 1100, 80, 200, 60);
		language.parentsGate = gate;
		language.ignoreParentGate = true;
		gate.languageText = Add<TextMesh>("LanguageText", language.gameObject);
		ParentGatePullButton pull = Touchable(Add<ParentGatePullButton>("PullButton", gate.displayParent), 1180, 480, 80, 80);
		pull.parentsGate = gate;
		pull.ignoreParentGate = true;
		// One set of three materials is shared by all three tokens.
		Material[] shapes = { new Material { name = "circle" }, new Material { name = "square" }, new Material { name = "triangle" } };
		// The tokens sit at y 300 and x 440, 640 and 840, which is 200 pixels apart around the
		// screen's center on a 1280-wide screen.
		gate.leftToken = Token("LeftToken", gate, ParentsGateToken.TokenPosition.Left, shapes, 440);
		gate.centerToken = Token("CenterToken", gate, ParentsGateToken.TokenPosition.Center, shapes, 640);
		gate.rightToken = Token("RightToken", gate, ParentsGateToken.TokenPosition.Right, shapes, 840);
		return gate;
	}

	static ParentsGateToken Token(string name, ParentsGate gate, ParentsGateToken.TokenPosition position, Material[] shapes, float x)
	{
		ParentsGateToken token = Touchable(Add<ParentsGateToken>(name), x, 300, 120, 120);
		token.parentsGate = gate;
		token.tokenPosition = position;
		// The shape renderer sits on a child named after the token, such as "LeftTokenShape".
		token.displayObject = Add<MeshRenderer>(name + "Shape", token.gameObject).gameObject;
		token.circleMaterial = shapes[0];
		token.squareMaterial = shapes[1];
		token.triangleMaterial = shapes[2];
		return token;
	}

	// ---- profiles ----

	/// <summary>The "MoffPlugin" object that the band library answers.</summary>
	static MoffPlugin Plugin()
	{
		return Add<MoffPlugin>("MoffPlugin");
	}

	static void Registration()
	{
		RegistrationManager manager = Add<RegistrationManager>("RegistrationManager");
		manager.renvevexPlugin = Plugin();
		// The progress view is created inactive.
		manager.progresView = Add<Progres>("ProgresView", null, false).gameObject;
		manager.notConnectDialogView = NotConnectDialog();
		// The Bluetooth alert dialog holds only a child label with its notice; no manager field
		// points to it.
		Label("BluetoothNotice", Add<AlertDialogView>("BluetoothAlertDialogView").gameObject).text = "Turn Bluetooth on to find your band";

		RegistrationStoryManager story = Add<RegistrationStoryManager>("RegistrationStoryManagerObject");
		story.tag = "GameController";
		story.registrationManager = manager;
		story.viewAnimator = Add<Animator>("RegistrationView");
		// The stage components are children of an object named "RegistrationStoryManager", under
		// "RegistrationStoryManagerObject". Story builds the same shape for the games.
		GameObject stages = Obj("RegistrationStoryManager", story.gameObject);
		// Each stage gets its own StoryStage value on Stage.
		Add<RegistrationBlueToothOn>("BlueToothOn", stages).Stage = RegistrationStoryManager.StoryStage.BlueToothOn;
		Add<RegistrationPowerOn>("PowerOn", stages).Stage = RegistrationStoryManager.StoryStage.PowerOn;
		RegistrationFound found = Add<RegistrationFound>("Found", stages);
		found.Stage = RegistrationStoryManager.StoryStage.Found;
		found.renvevexCountText = Label("RenvevexCountText", found.gameObject);
		RegistrationSwing swing = Add<RegistrationSwing>("Swing", stages);
		swing.Stage = RegistrationStoryManager.StoryStage.Swing;
		// The image's object gets a RectTransform added after the Image.
		Add<Image>("SwingBandImage", swing.gameObject).gameObject.AddComponent<RectTransform>();
		// transform.Find looks up the child by the name given above, so ShakeAnimation lands on
		// the same object as the image. Renaming either one makes Find return null.
		Add<ShakeAnimation>(swing.transform.Find("SwingBandImage").gameObject).animationState = true;
		// name is the Name stage component, not a string.
		RegistrationName name = Add<RegistrationName>("Name", stages);
		name.Stage = RegistrationStoryManager.StoryStage.Name;
		name.nameInputField = Add<InputField>("NameInputField", name.gameObject);
		Add<RegistrationHand>("Hand", stages).Stage = RegistrationStoryManager.StoryStage.Hand;
		Add<RegistrationBandColor>("BandColor", stages).Stage = RegistrationStoryManager.StoryStage.BandColor;
		RegistrationConfirm confirm = Add<RegistrationConfirm>("Confirm", stages);
		confirm.Stage = RegistrationStoryManager.StoryStage.Confirm;
		confirm.nameText = Label("NameText", confirm.gameObject);
		confirm.handText = Label("HandText", confirm.gameObject);
	}

	static void Settings()
	{
		SettingsManager manager = Add<SettingsManager>("SettingsManager");
		manager.viewAnimator = Add<Animator>("SettingsView");
		manager.nameInputField = Add<InputField>("NameInputField");
		manager.buttonClickSE = Add<ButtonClickSE>("ButtonClickSE");
		// ButtonClickSE gets an AudioSource on its own object, along with the select and back
		// clips.
		manager.buttonClickSE.gameObject.AddComponent<AudioSource>();
		manager.buttonClickSE.selectAudioClip = Clip("select");
		manager.buttonClickSE.backAudioClip = Clip("back");

		PlayerScrollController scroll = Add<PlayerScrollController>("PlayerScrollContent");
		scroll.settingsManager = manager;
		// The manager and the scroll controller hold references to each other.
		manager.playerScrollController = scroll;
		scroll.renvevexImages = new[] { Art("band_orange"), Art("band_pink"), Art("band_blue") };

		GameObject player = Prefab("PlayerNode");
		PlayerNode node = Add<PlayerNode>(player);
		node.playerNameText = Label("PlayerName", player);
		node.playerImage = Add<Image>("PlayerImage", player);
		node.SelectImage = Add<Image>("SelectImage", player);
		// The private prefab fields take the RectTransform added to each prefab object, set
		// through Set.
		Set(scroll, "playerPrefab", player.AddComponent<RectTransform>());

		GameObject add = Prefab("PlayerAddNode");
		Add<PlayerAddNode>(add);
		Set(scroll, "playerAddPrefab", add.AddComponent<RectTransform>());
	}

	// ---- games ----

	/// <summary>A view with its DescriptionManager, which speaks the description and hides.</summary>
	static GameObject Description(string name, GameObject parent = null)
	{
		DescriptionManager description = Add<DescriptionManager>(name, parent);
		// The description's sound source sits on the same object as DescriptionManager, next to
		// two 3-second clips.
		description.gameObject.AddComponent<AudioSource>();
		description.descriptionRenvevexAudioClip = Clip("description_band", 3f);
		description.descriptionTouchAudioClip = Clip("description_touch", 3f);
		return description.gameObject;
	}

	/// <summary>The not-connected dialog: its reconnect button counts presses in ConnectDialogManager.</summary>
	static GameObject NotConnectDialog()
	{
		// The dialog and its warning image start inactive; the plain image starts active.
		ConnectDialogManager dialog = Add<ConnectDialogManager>("NotConnectDialogView", null, false);
		dialog.renvevexImage = Add<Image>("RenvevexImage", dialog.gameObject).gameObject;
		dialog.renvevexImageWarning = Add<Image>("RenvevexImageWarning", dialog.gameObject, false).gameObject;
		return dialog.gameObject;
	}

	static AudioSource Speaker(string name, AudioClip clip = null)
	{
		AudioSource source = Add<AudioSource>(name);
		// When no clip is given, the source has no clip.
		source.clip = clip;
		return source;
	}

	/// <summary>A Flash animation of the given length that loops or stops on its last frame.</summary>
	static MovieClipBehaviour Movie(string name, int frames, bool loop, GameObject parent = null, bool active = true)
	{
		MovieClipBehaviour movie = Add<MovieClipBehaviour>(name, parent, active);
		// Every clip built here uses 24 as the second argument. Numbers later gives the balloon a
		// clip built with 60.
		movie.movieClip = new pumpkin.swf.MovieClip(frames, 24f, loop);
		return movie;
	}

	static void Recorder()
	{
		RecorderManager manager = Add<RecorderManager>("RecorderManager");
		manager.renvevexPlugin = Plugin();
		manager.ga = Analytics();
		manager.progresView = Add<Progres>("ProgresView", null, false).gameObject;
		manager.notConnectDialogView = NotConnectDialog();
		manager.descriptionView = Description("DescriptionView");
		manager.noRecordImage = Add<Image>("NoRecordImage").gameObject;
		manager.playButton = Obj("PlayButton", null, false);
		manager.msgText = Label("MsgText", null, false).gameObject;
		// The record animation is 24 frames, loops and starts inactive.
		manager.recordAnimation = Movie("RecordAnimation", 24, true, null, false).gameObject;
		manager.recordAudioSource = Speaker("RecordAudioSource");
		manager.effectAudioSource = Speaker("EffectAudioSource");
		// Only the vocal source comes with a clip, 2 seconds long.
		manager.vocalAudioSource = Speaker("VocalAudioSource", Clip("announcement", 2f));
		manager.buttonUpAudioClip = Clip("button_up", 0.3f);
		manager.buttonDownAudioClip = Clip("button_down", 0.3f);
	}

	static Sprite[] Arts(string name, int count)
	{
		return Enumerable.Range(1, count).Select(i => Art(name + i)).ToArray();
	}

	/// <summary>Splat animations kept as assets, which the animation managers copy into the scene.</summary>
	static GameObject[] Splats(string name)
	{
		// This makes two prefabs, such as Paint1 and Paint2. Each holds a 12-frame clip child
		// named Paint1Clip or Paint2Clip that does not loop.
		return Enumerable.Range(1, 2).Select(i =>
		{
			GameObject splat = Prefab(name + i);
			Movie(name + i + "Clip", 12, false, splat);
			return splat;
		}).ToArray();
	}

	/// <summary>
	/// A game's manager with the band and its dialogs, and its story manager (tag GameController) with
	/// its view animator; returns the child, named after the story manager, that holds the stages.
	/// </summary>
	static GameObject Story(string game, dynamic manager, MonoBehaviour story)
	{
		// manager is dynamic, so any manager class with public fields of these names is accepted;
		// a class missing one throws RuntimeBinderException at that line.
		manager.moffPlugin = Plugin();
		manager.progresView = Add<Progres>("ProgresView", null, false).gameObject;
		manager.notConnectDialogView = NotConnectDialog();
		story.tag = "GameController";
		((dynamic)story).viewAnimator = Add<Animator>(game + "View");
		// For "Pinata" the stages object is "PinataStoryManager", under
		// "PinataStoryManagerObject".
		return Obj(game + "StoryManager", story.gameObject);
	}

	static void Numbers()
	{
		// 68 sprites, number_1 to number_68, are handed to Resources.Register under this path
		// before any component is added.
		Resources.Register("Font/numbers_transparent", Arts("number_", 18 + 50));
		NumbersManager manager = Add<NumbersManager>("NumbersManager");
		NumbersStoryManager story = Add<NumbersStoryManager>("NumbersStoryManagerObject");
		// Story runs before the lines below because it sets story.viewAnimator, which the
		// animation managers copy at the line assigning paint.viewAnimator.
		GameObject stages = Story("Numbers", manager, story);
		story.numbersManager = manager;
		// Fifty counting clips, count_1 to count_50, each 0.6 s long.
		story.vocalAudioClips = Clips("count_", 50, 0.6f);
		// NumberSetImage shares the root object "YourNumberImage" with the Image and has
		// yourNumber set.
		Add<NumberSetImage>(Add<Image>("YourNumberImage").gameObject).yourNumber = true;
		Add<NumbersConnectMoffBand>("ConnectMoffBand", stages).Stage = NumbersStoryManager.StoryStage.ConnectMoffBand;
		Add<NumbersSelect>("Select", stages).Stage = NumbersStoryManager.StoryStage.Select;

		NumbersCountingCountDown countDown = Add<NumbersCountingCountDown>("CountingCountDown", stages);
		countDown.Stage = NumbersStoryManager.StoryStage.CountingCountDown;
		countDown.rocketRumble = Add<Animator>("RocketRumble", countDown.gameObject).gameObject;
		// The lift-off object starts inactive. Its Animator holds two events, at 1 s and at 3 s,
		// naming FiringStateChange and EndStateChange; unlike SwingPinata's event, they give no
		// afterTrigger.
		RocketLiftOffScript liftOff = Add<RocketLiftOffScript>("RocketLiftOff", countDown.gameObject, false);
		Animator liftOffClip = liftOff.gameObject.AddComponent<Animator>();
		liftOffClip.events.Add(new Animator.ClipEvent { seconds = 1f, method = "FiringStateChange" });
		liftOffClip.events.Add(new Animator.ClipEvent { seconds = 3f, method = "EndStateChange" });
		countDown.rocketLiftOff = liftOff.gameObject;
		countDown.vocalAudioSource = Speaker("CountDownVocal");
		countDown.effectAudioSource = Speaker("CountDownEffect");
		// The rumble source loops a 30-second clip.
		countDown.rocketRumbleLoopAudioSource = Speaker("RocketRumbleLoop", Clip("rocket_rumble", 30f));
		countDown.rocketRumbleLoopAudioSource.loop = true;
		countDown.rocketGoAudioClip = Clip("rocket_go", 2f);
		countDown.numberText = Label("CountDownNumber", countDown.gameObject);

		NumbersCountingFree free = Add<NumbersCountingFree>("CountingFree", stages);
		free.Stage = NumbersStoryManager.StoryStage.CountingFree;
		AudioSource splash = Speaker("SplatEffect");
		PaintAnimationManager paint = Add<PaintAnimationManager>("PaintAnimations", free.gameObject);
		paint.paintAnimations = Splats("Paint");
		paint.paintSplashAudioClips = Clips("paint_splash_", 3, 0.5f);
		MusicalNotesAnimationManager notes = Add<MusicalNotesAnimationManager>("MusicalNotesAnimations", free.gameObject);
		notes.musicalNotesAnimations = Splats("MusicalNote");
		notes.musicalNotesSplashAudioClips = Clips("note_splash_", 3, 0.5f);
		SnowBallsAnimationManager snow = Add<SnowBallsAnimationManager>("SnowBallsAnimations", free.gameObject);
		snow.snowBallsAnimations = Splats("SnowBall");
		snow.snowBallsSplashAudioClips = Clips("snow_splash_", 3, 0.5f);
		// All three animation managers share one SplatEffect source and the story's view animator.
		paint.effectAudioSource = notes.effectAudioSource = snow.effectAudioSource = splash;
		paint.viewAnimator = notes.viewAnimator = snow.viewAnimator = story.viewAnimator;
		free.paintAnimationManager = paint;
		free.musicalNotesAnimationManager = notes;
		free.snowBallsAnimationManager = snow;
		free.descriptionView = Description("FreeDescriptionView", free.gameObject);
		free.barImage = Add<Image>("BarImage", free.gameObject);
		free.paintSprite = Art("bar_paint");
		free.musicalNotesSprite = Art("bar_notes");
		free.snowBallsSprite = Art("bar_snowballs");
		free.vocalAudioSource = Speaker("FreeVocal");
		free.numberText = Label("FreeNumber", free.gameObject);
		free.numberTextMesh = Add<TextMesh>("FreeNumberMesh", free.gameObject);

		NumbersCountingNumber number = Add<NumbersCountingNumber>("CountingNumber", stages);
		number.Stage = NumbersStoryManager.StoryStage.CountingNumber;
		number.balloonAnimation = Movie("Balloon", 100, false, number.gameObject).gameObject;
		// Movie has already set a 100-frame clip built with 24; this replaces it with one built
		// with 60.
		number.balloonAnimation.GetComponent<MovieClipBehaviour>().movieClip = new pumpkin.swf.MovieClip(100, 60f, false);
		number.vocalAudioSource = Speaker("NumberVocal");
		number.effectAudioSource = Speaker("NumberEffect");
		number.balloonInflateSmallAudioClip = Clip("balloon_inflate", 0.5f);
		number.balloonPopAudioClip = Clip("balloon_pop", 0.5f);
		number.numberText = Label("NumberNumber", number.gameObject);
	}

	static void Pinata()
	{
		PinataManager manager = Add<PinataManager>("PinataManager");
		manager.ga = Analytics();
		PinataStoryManager story = Add<PinataStoryManager>("PinataStoryManagerObject");
		GameObject stages = Story("Pinata", manager, story);
		story.pinataManager = manager;
		Add<PinataConnectMoffBand>("ConnectMoffBand", stages).Stage = PinataStoryManager.StoryStage.ConnectMoffBand;
		PinataSelect select = Add<PinataSelect>("Select", stages);
		select.Stage = PinataStoryManager.StoryStage.Select;
		// The select stage, the tutorial and both play modes share the manager's analytics object.
		select.ga = manager.ga;

		PinataTutorial tutorial = Add<PinataTutorial>("Tutorial", stages);
		tutorial.Stage = PinataStoryManager.StoryStage.Tutorial;
		tutorial.ga = manager.ga;
		tutorial.bgm = Speaker("TutorialBgm", Clip("pinata_bgm", 30f));
		tutorial.swingToBreadkPinata = Speaker("TutorialSwingToBreak", Clip("swing_to_break_pinata", 2f));
		tutorial.swingYourArmToBreakPinata = Speaker("TutorialSwingYourArm", Clip("swing_your_arm", 2f));
		tutorial.swingMissed = Speaker("TutorialSwingMissed", Clip("swing_missed", 0.5f));
		tutorial.swingHit = Speaker("TutorialSwingHit", Clip("swing_hit", 0.5f));
		tutorial.swingAudio = Speaker("TutorialSwing", Clip("swing", 0.5f));
		// The demo view has its own AudioSource, a 48-frame looping animation and two clips.
		DemoView demo = Add<DemoView>("DemoView", tutorial.gameObject);
		demo.gameObject.AddComponent<AudioSource>();
		demo.demoAnimation = Movie("DemoAnimation", 48, true, demo.gameObject).gameObject;
		demo.demoAudioClip = Clip("demo_1", 3f);
		demo.demoAudioClip2 = Clip("demo_2", 2f);
		tutorial.demoView = demo.gameObject;
		// The tutorial's three pinata animations start inactive and do not loop.
		tutorial.pinata_left = Movie("TutorialPinataLeft", 24, false, tutorial.gameObject, false).gameObject;
		tutorial.pinata_right = Movie("TutorialPinataRight", 24, false, tutorial.gameObject, false).gameObject;
		tutorial.pinata_break = Movie("TutorialPinataBreak", 36, false, tutorial.gameObject, false).gameObject;
		tutorial.pinataSwingHitImage = Add<Image>("TutorialSwingHitImage", tutorial.gameObject, false).gameObject;
		tutorial.pinataSwingMissImage = Add<Image>("TutorialSwingMissImage", tutorial.gameObject, false).gameObject;
		tutorial.pinata_image = Add<Image>("TutorialPinataImage", tutorial.gameObject).gameObject;
		tutorial.directionText = Label("TutorialDirectionText", tutorial.gameObject);
		tutorial.view = Add<Image>("TutorialView", tutorial.gameObject).gameObject;

		// PinataMode wires the shared fields first, and Stage is set afterwards.
		PinataFreeV2 free = PinataMode(Add<PinataFreeV2>("Free", stages), "Free", manager.ga);
		free.Stage = PinataStoryManager.StoryStage.Free;
		// PinataMode gives pinata_left and pinata_right one swing object each, so the two
		// resulting FreePinataAnimationManagers refer back to the free stage.
		foreach (GameObject swing in free.pinata_left.Concat(free.pinata_right)) swing.AddComponent<FreePinataAnimationManager>().pinataFreeV2 = free;

		PinataTimerV2 timer = PinataMode(Add<PinataTimerV2>("Timer", stages), "Timer", manager.ga);
		timer.Stage = PinataStoryManager.StoryStage.Timer;
		foreach (GameObject swing in timer.pinata_left.Concat(timer.pinata_right)) swing.AddComponent<TimerPinataAnimationManager>().pinataTimerV2 = timer;
		// Only the timer mode gets a timer text and a point text.
		timer.timerText = Label("TimerText", timer.gameObject);
		timer.pointText = Label("PointText", timer.gameObject);
	}

	/// <summary>The views and sounds that burst mode and party mode both have, on fields of the same names.</summary>
	static T PinataMode<T>(T stage, string name, GoogleAnalyticsV3 ga) where T : PinataBaseStage
	{
		// A stage class lacking any of these fields throws RuntimeBinderException at that
		// assignment.
		dynamic mode = stage;
		GameObject at = stage.gameObject;
		mode.ga = ga;
		mode.descriptionView = Description(name + "DescriptionView", at);
		mode.messageText = Label(name + "MessageText", at);
		mode.debugText = Label(name + "DebugText", at);
		// Both modes use the same clip names, but each call creates new clip objects.
		mode.swingToBreadkPinata = Speaker(name + "SwingToBreak", Clip("swing_to_break_pinata", 2f));
		mode.swingYourArmToBreakPinata = Speaker(name + "SwingYourArm", Clip("swing_your_arm", 2f));
		mode.swingMissed = Speaker(name + "SwingMissed", Clip("swing_missed", 0.5f));
		mode.swingHit = Speaker(name + "SwingHit", Clip("swing_hit", 0.5f));
		mode.yeahSound = Speaker(name + "Yeah", Clip("yeah", 1f));
		// Each array holds one object; the break animation starts inactive.
		mode.pinata_left = new[] { SwingPinata(name + "PinataLeft", at) };
		mode.pinata_right = new[] { SwingPinata(name + "PinataRight", at) };
		mode.pinata_break = new[] { Add<Animator>(name + "PinataBreak", at, false).gameObject };
		mode.pinataSwingHitImage = Add<Image>(name + "SwingHitImage", at, false).gameObject;
		mode.pinataSwingMissImage = Add<Image>(name + "SwingMissImage", at, false).gameObject;
		mode.directionText = Label(name + "DirectionText", at);
		mode.view = Add<Image>(name + "View", at).gameObject;
		return stage;
	}

	/// <summary>A swinging pinata: its clip calls ChangeState 0.5 s after each trigger.</summary>
	static GameObject SwingPinata(string name, GameObject parent)
	{
		// The swing object starts inactive.
		Animator clip = Add<Animator>(name, parent, false);
		clip.events.Add(new Animator.ClipEvent { afterTrigger = "trigger", seconds = 0.5f, method = "ChangeState" });
		return clip.gameObject;
	}

	static GameObject[] Dancers(string name, int count, GameObject parent)
	{
		// Numbering starts at 0, unlike Clips and Arts: Dancers("HiphopDancer", 4, f) makes
		// HiphopDancer0 to HiphopDancer3. Each is a 24-frame looping movie that starts inactive.
		return Enumerable.Range(0, count).Select(i => Movie(name + i, 24, true, parent, false).gameObject).ToArray();
	}

	static void Dance()
	{
		DanceManager manager = Add<DanceManager>("DanceManager");
		manager.ga = Analytics();
		DanceStoryManager story = Add<DanceStoryManager>("DanceStoryManagerObject");
		GameObject stages = Story("Dance", manager, story);
		story.danceManager = manager;
		Add<DanceConnectMoffBand>("ConnectMoffBand", stages).Stage = DanceStoryManager.StoryStage.ConnectMoffBand;
		DanceSelect select = Add<DanceSelect>("Select", stages);
		select.Stage = DanceStoryManager.StoryStage.Select;
		select.ga = manager.ga;

		DanceFreeze freeze = Add<DanceFreeze>("Freeze", stages);
		freeze.Stage = DanceStoryManager.StoryStage.Freeze;
		GameObject f = freeze.gameObject;
		freeze.descriptionView = Description("FreezeDescriptionView", f);
		// The ice block and the three floors start inactive.
		freeze.iceBlock = Add<Image>("IceBlock", f, false).gameObject;
		freeze.hiphopFloor = Add<Image>("HiphopFloor", f, false).gameObject;
		freeze.discoFloor = Add<Image>("DiscoFloor", f, false).gameObject;
		freeze.countryFloor = Add<Image>("CountryFloor", f, false).gameObject;
		// Four hip-hop, five disco and four country dancers.
		freeze.hiphopAnimations = Dancers("HiphopDancer", 4, f);
		freeze.discoAnimations = Dancers("DiscoDancer", 5, f);
		freeze.countryAnimations = Dancers("CountryDancer", 4, f);
		freeze.hiphopButtonImage = Add<Image>("HiphopButton", f);
		freeze.discoButtonImage = Add<Image>("DiscoButton", f);
		freeze.cuntryButtonImage = Add<Image>("CountryButton", f);
		freeze.hiphopFloorSprite = Art("floor_hiphop");
		freeze.discoFloorSprite = Art("floor_disco");
		freeze.countryFloorSprite = Art("floor_country");
		freeze.hiphopButtonSprite = Art("button_hiphop");
		freeze.selectHiphopButtonSprite = Art("button_hiphop_selected");
		freeze.discoButtonSprite = Art("button_disco");
		freeze.selectDiscoButtonSprite = Art("button_disco_selected");
		freeze.cuntryButtonSprite = Art("button_country");
		freeze.selectCuntryButtonSprite = Art("button_country_selected");
		// The background source loops but has no clip of its own; the three 30-second style clips
		// are kept on separate fields.
		freeze.bgmAudioSource = Speaker("FreezeBgm");
		freeze.bgmAudioSource.loop = true;
		freeze.vocalAudioSource = Speaker("FreezeVocal");
		freeze.moveAudioSource = Speaker("FreezeMove");
		freeze.effectAudioSource = Speaker("FreezeEffect");
		freeze.hiphopAudioClip = Clip("hiphop", 30f);
		freeze.discoAudioClip = Clip("disco", 30f);
		freeze.countryAudioClip = Clip("country", 30f);
		freeze.letsDanceAudioClip = Clip("lets_dance");
		freeze.danceAudioClip = Clip("dance");
		freeze.freezeAudioClip = Clip("freeze");
		freeze.HipHopClapAudioClip = Clip("hiphop_clap");
		freeze.HipHopScratchAudioClip = Clip("hiphop_scratch");
		freeze.DiscoWobbleAudioClip = Clip("disco_wobble");
		freeze.DiscoLaserAudioClip = Clip("disco_laser");
		freeze.CountrySpringAudioClip = Clip("country_spring");
		freeze.CountryChickenAudioClip = Clip("country_chicken");
		freeze.iceFreezingAudioClip = Clip("ice_freezing");

		DanceFollowAlong follow = Add<DanceFollowAlong>("FollowAlong", stages);
		follow.Stage = DanceStoryManager.StoryStage.FollowAlong;
		GameObject a = follow.gameObject;
		follow.descriptionView = Description("FollowDescriptionView", a);
		// The completion view and its image start inactive.
		follow.completionView = Obj("CompletionView", a, false);
		follow.completionImage = Add<Image>("CompletionImage", follow.completionView);
		// The array holds the animations in the order Up, Down, Left, Right, Base; each loops and
		// starts inactive.
		follow.followAnimations = new[] { "Up", "Down", "Left", "Right", "Base" }.Select(d => Movie("Follow" + d + "Animation", 24, true, a, false).gameObject).ToArray();
		// The check mark plays 20 frames, does not loop and starts active.
		follow.checkMarkAnimation = Movie("CheckMarkAnimation", 20, false, a).gameObject;
		follow.followImage = Add<Image>("FollowImage", a);
		follow.arrowUpSprite = Art("arrow_up");
		follow.arrowDownSprite = Art("arrow_down");
		follow.arrowLeftSprite = Art("arrow_left");
		follow.arrowRightSprite = Art("arrow_right");
		follow.clearSprite = Art("clear");
		// Five sprites, completion_1 to completion_5.
		follow.completionSprites = Arts("completion_", 5);
		follow.bgmAudioSource = Speaker("FollowBgm");
		follow.bgmAudioSource.loop = true;
		follow.vocalAudioSource = Speaker("FollowVocal");
		follow.effectAudioSource = Speaker("FollowEffect");
		follow.bluesLoopAudioClip = Clip("blues_loop", 16f);
		follow.genericLoopAudioClip = Clip("generic_loop", 16f);
		follow.readyToDanceFollowmeAudioClip = Clip("ready_to_dance_follow_me", 1.5f);
		follow.letsGoLeftAudioClip = Clip("lets_go_left");
		follow.letsGoRightAudioClip = Clip("lets_go_right");
		follow.letsGoUpAudioClip = Clip("lets_go_up");
		follow.letsGoDownAudioClip = Clip("lets_go_down");
		follow.swipLeftAudioClip = Clip("swipe_left");
		follow.swipRightAudioClip = Clip("swipe_right");
		follow.swipUpAudioClip = Clip("swipe_up");
		follow.swipDownAudioClip = Clip("swipe_down");
		follow.herewegoAudioClip = Clip("here_we_go");
		follow.niceAudioClip = Clip("nice");
		follow.greatAudioClip = Clip("great");
		follow.soCloseAudioClip = Clip("so_close");
		follow.almostAudioClip = Clip("almost");
		follow.checkMarkDingAudioClip = Clip("check_mark_ding", 0.5f);
		follow.youDidItAudioClip = Clip("you_did_it", 1.5f);
		follow.cherringAudioClip = Clip("cherring", 1f);

		// The bar clock of the Follow Along music: 120 beats a minute, four to the bar.
		Music music = Add<Music>("Music");
		// Music gets the same AudioSource object as follow.bgmAudioSource, not a copy.
		music.source = follow.bgmAudioSource;
	}

	// ---- the bundled Trampoline library, as one of its scenes holds it ----

	static Renderer Logo(string name, float x, float y)
	{
		MeshRenderer logo = Add<MeshRenderer>(name);
		// Each logo gets its own new material named after it, which Show prints.
		logo.sharedMaterial = new Material { name = name };
		logo.transform.position = new Vector3(x, y, 0);
		return logo;
	}

	static void Trampoline()
	{
		GoogleAnalyticsV3 ga = Analytics();
		Add<VELVATIX.Trampoline.Analytics>("Analytics").googleAnalytics = ga;
		Camera main = Add<Camera>("Main Camera");
		// The main camera carries the UICamera component. TouchInput then adds a separate
		// "UICamera" camera for touches, and its return value is not kept.
		main.gameObject.AddComponent<VELVATIX.Trampoline.UICamera>();
		TouchInput();

		VELVATIX.Trampoline.ScreenFade fade = Add<VELVATIX.Trampoline.ScreenFade>("ScreenFade");
		// The fade texture is a blank 4×4 texture.
		fade.fadeTexture = new Texture2D(4, 4);
		VELVATIX.Trampoline.JSONToData json = Add<VELVATIX.Trampoline.JSONToData>("JSONToData");
		VELVATIX.Trampoline.LocalizationData localization = Add<VELVATIX.Trampoline.LocalizationData>("LocalizationData");
		VELVATIX.Trampoline.LocalizationDataDownloader downloader = Add<VELVATIX.Trampoline.LocalizationDataDownloader>("LocalizationDataDownloader");
		VELVATIX.Trampoline.SplashScreen splash = Add<VELVATIX.Trampoline.SplashScreen>("SplashScreen");
		splash.screenFade = fade;
		splash.localizationDataDownloader = downloader;
		splash.localizationData = localization;
		splash.velvatixLogo = Logo("VelvatixLogo", 0, 100).gameObject;
		splash.stationLogo = Logo("StationLogo", 0, -100).gameObject;
		downloader.jsonToData = json;
		downloader.localizationData = localization;
		// The downloader and the localization data share the splash's station logo object.
		downloader.stationLogoObject = localization.stationLogoObject = splash.stationLogo;

		VELVATIX.Trampoline.MoreAppsData moreApps = Add<VELVATIX.Trampoline.MoreAppsData>("MoreAppsData");
		moreApps.headerObject = Logo("MoreAppsHeader", 0, 300).gameObject;
		moreApps.backgroundObject = Logo("MoreAppsBackground", 0, 0).gameObject;
		moreApps.moreAppsButton = Add<VELVATIX.Trampoline.MoreAppsButton>("MoreAppsButton");
		// JSONToData receives the more-apps data and the localization data, and both downloaders
		// hold that same JSONToData.
		json.moreAppsData = moreApps;
		json.localizationData = localization;
		Add<VELVATIX.Trampoline.DataDownloader>("DataDownloader").jsonToData = json;

		TrampolineGate();
	}

	/// <summary>The library's parents gate, laid out in screen pixels like the game's.</summary>
	static void TrampolineGate()
	{
		VELVATIX.Trampoline.ParentsGate gate = Touchable(Add<VELVATIX.Trampoline.ParentsGate>("Trampoline Parents Gate"), Screen.width / 2f, Screen.height / 2f, Screen.width, Screen.height);
		gate.url = "https://apps.example/";
		// OpenURL is the chosen success action, with the url field set on the line before.
		gate.successAction = VELVATIX.Trampoline.ParentsGate.SuccessAction.OpenURL;
		gate.displayParent = Obj("TrampolineGateDisplay");
		gate.instructionText = Add<TextMesh>("TrampolineInstructionText", gate.displayParent);
		gate.instructionText.transform.localPosition = new Vector3(640, 560, 0);
		gate.lockObject = Obj("TrampolineLock", gate.displayParent);
		// The language text sits directly under the display parent. This gate gets no language or
		// pull button.
		gate.languageText = Add<TextMesh>("TrampolineLanguageText", gate.displayParent);
		Material[] shapes = { new Material { name = "circle" }, new Material { name = "square" }, new Material { name = "triangle" } };
		var positions = new[] { VELVATIX.Trampoline.ParentsGateToken.TokenPosition.Left, VELVATIX.Trampoline.ParentsGateToken.TokenPosition.Center, VELVATIX.Trampoline.ParentsGateToken.TokenPosition.Right };
		var tokens = positions.Select((position, i) =>
		{
			// i follows the Left, Center, Right order, giving x = 440, 640, 840 as in the game's
			// gate. The enum names the objects, such as "TrampolineLeftToken".
			var token = Touchable(Add<VELVATIX.Trampoline.ParentsGateToken>("Trampoline" + position + "Token"), 440 + 200 * i, 300, 120, 120);
			token.parentsGate = gate;
			token.tokenPosition = position;
			// token.name is the game object's name, so the shape child becomes
			// "TrampolineLeftTokenShape".
			token.displayObject = Add<MeshRenderer>(token.name + "Shape", token.gameObject).gameObject;
			token.circleMaterial = shapes[0];
			token.squareMaterial = shapes[1];
			token.triangleMaterial = shapes[2];
			return token;
		}).ToArray();
		// The indexes follow the order of the positions array.
		gate.leftToken = tokens[0];
		gate.centerToken = tokens[1];
		gate.rightToken = tokens[2];
	}
}
