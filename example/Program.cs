// The host's part: builds the scene that Unity would load, then runs the game on typed commands
// read from standard input.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Every object is built before Engine.Run loads the scene. Until Load, AddComponent wakes no
/// behaviour, so Awake never runs while a script is half set up. Scripts such as ElementsReadText,
/// whose Awake adds listeners to PrevButton and NextButton, therefore find their fields already
/// assigned.
/// </summary>
static class Program
{
	/// <summary>
	/// The constructor links the parent and registers the object with Engine. Names should not
	/// repeat, since click, down and up act on the first live object with that name.
	/// </summary>
	static GameObject Make(string name, GameObject parent = null) => new GameObject(name, parent);

	static T Add<T>(string name, GameObject parent = null) where T : Component, new() => Make(name, parent).AddComponent<T>();

	static Sprite Sprite(string name) => new Sprite { name = name };

	static Text Label(string name, GameObject parent, string text)
	{
		var label = Add<Text>(name, parent);
		label.text = text;
		return label;
	}

	static LocalizableText Localized(string name, GameObject parent, string textID)
	{
		var label = Add<LocalizableText>(name, parent);
		label.TextID = textID;
		return label;
	}

	static Button MakeButton(string name, GameObject parent, UnityAction onClick = null)
	{
		var button = Add<Button>(name, parent);
		if (onClick != null)
			button.onClick.AddListener(onClick);
		return button;
	}

	/// <summary>
	/// The canvas is disabled before the screen script is added, so each screen starts out hidden:
	/// show skips it, and pointer commands report its buttons as not on screen until the canvas is
	/// enabled. Since this happens before Load, the change prints nothing.
	/// </summary>
	static T MakeScreen<T>(string name) where T : UIScreen, new()
	{
		var screen = Make(name);
		screen.AddComponent<Canvas>().enabled = false;
		return screen.AddComponent<T>();
	}

	/// <summary>
	/// Names are numbered from 1, so ReadIndicator with a count of 2 gives ReadIndicator1 and
	/// ReadIndicator2. Without a sprite argument, every image's sprite is null.
	/// </summary>
	static Image[] Images(string name, GameObject parent, int count, Sprite sprite = null)
	{
		var images = new Image[count];
		for (int i = 0; i < count; i++)
		{
			images[i] = Add<Image>(name + (i + 1), parent);
			images[i].sprite = sprite;
		}
		return images;
	}

	static void Main()
	{
		// Services
		var screenServer = Make("ScreenServer").AddComponent<ScreenServer>();
		var exerciseController = Make("ExerciseController").AddComponent<ExerciseController>();
		var audio = Make("AudioController");
		audio.AddComponent<AudioSource>();
		var audioController = audio.AddComponent<AudioController>();

		// Anna and her props; the end of her states "0" and "end" reach her scripts as animation events
		var anna = Make("Anna");
		var annaAnimator = anna.AddComponent<Animator>();
		// State "0" lasts 4 s. "end" has no length set, so it takes the animator's default of 3 s.
		annaAnimator.SetClipLength("0", 4);
		annaAnimator.AddEndEvent("0", "OnEndInitAnimation");
		annaAnimator.AddEndEvent("end", "OnEndFinalAnimation");
		var annaController = anna.AddComponent<AnnaController>();
		annaController.Glasses = Make("Glasses", anna);
		annaController.Chair = Make("Chair", anna);
		// Each prop is a child object with its own Animator; AnnaController receives only the
		// object.
		annaController.CorkStopper = Add<Animator>("CorkStopper", anna).gameObject;
		annaController.Fragance = Add<Animator>("Fragance", anna).gameObject;
		annaController.Lectern = Add<Animator>("Lectern", anna).gameObject;
		annaController.Spine = Add<Animator>("Spine", anna).gameObject;

		// The camera rig
		var cameraRig = Make("CameraRig");
		cameraRig.AddComponent<Animator>();
		var cameraController = cameraRig.AddComponent<CameraController>();
		Add<Camera>("MainCamera", cameraRig);
		cameraController.TongueTwisterPosition = Make("TongueTwisterPosition", cameraRig).transform;

		// Always on screen: the skip button and the FPS readout
		var hud = Make("Hud");
		hud.AddComponent<Canvas>();
		var skipButton = MakeButton("SkipButton", hud);
		Label("SkipLabel", skipButton.gameObject, "Saltar");
		// ExerciseController and IntroController get the same button. IntroController's EndOpening
		// removes all its listeners and deactivates it once the opening ends or is skipped.
		exerciseController.SkipButton = skipButton;
		Make("IntroController").AddComponent<IntroController>().SkipButton = skipButton;
		Label("FPS", hud, "").gameObject.AddComponent<FPSCounter>();

		// Screens
		var mainScreen = MakeScreen<MainScreen>("MainScreen").gameObject;
		Localized("MainTitle", mainScreen, "main_title");
		var continuousFlow = MakeButton("ContinuousFlowButton", mainScreen).gameObject;
		// Group "01" is also the first of the two group buttons built for the list screen.
		continuousFlow.AddComponent<ContinuousFlowButton>().FirstGroupId = "01";
		var labelColor = continuousFlow.AddComponent<ChangeColorButtonLabel>();
		labelColor.IdleColor = Color.white;
		// Orange: red 1, green 0.5, blue 0.
		labelColor.PressedColor = new Color(1, 0.5f, 0);
		Localized("ContinuousFlowLabel", continuousFlow, "continuous_flow");
		// ChangeExerciseList is bound to three buttons: this one, ExerciseListButton and
		// CloseListButton.
		MakeButton("ListButton", mainScreen, screenServer.ChangeExerciseList);
		MakeButton("VirtualCampusButton", mainScreen).gameObject.AddComponent<VirtualCampusButton>();

		var transitionScreen = MakeScreen<ExerciseTransitionScreen>("TransitionScreen");
		transitionScreen.Text = Label("BigTitle", transitionScreen.gameObject, "");

		var exerciseScreen = MakeScreen<ExerciseScreen>("ExerciseScreen");
		var exercise = exerciseScreen.gameObject;
		exerciseScreen.GroupTitle = Label("GroupTitle", exercise, "");
		exerciseScreen.ExerciseTitle = Label("ExerciseTitle", exercise, "");
		MakeButton("ExerciseListButton", exercise, screenServer.ChangeExerciseList);
		MakeButton("PrevExerciseButton", exercise, exerciseController.LaunchPreviousExercise);
		MakeButton("NextExerciseButton", exercise, exerciseController.LaunchNextExercise);
		var audioButton = MakeButton("AudioButton", exercise).gameObject;
		audioButton.AddComponent<Image>();
		// The AudioButton script shares its object with the Image and the Button, and it receives
		// both audio sprites.
		var audioToggle = audioButton.AddComponent<AudioButton>();
		audioToggle.AudioOn = Sprite("audio on");
		audioToggle.AudioOff = Sprite("audio off");

		// The exercises' elements
		Sprite on = Sprite("on"), off = Sprite("off");
		var readText = Make("ElementsReadText", exercise).AddComponent<ElementsReadText>();
		readText.PrevButton = MakeButton("ReadPrevButton", readText.gameObject);
		readText.NextButton = MakeButton("ReadNextButton", readText.gameObject);
		// Two indicators make two pages, because ElementsReadText.UpdateButtons compares the index
		// with Indicators.Length - 1. On page 0 only Next is interactable; on page 1 only Prev is.
		readText.Indicators = Images("ReadIndicator", readText.gameObject, 2);
		readText.OnIndicatorImage = on;
		readText.OffIndicatorImage = off;
		readText.Text = Label("ReadText", readText.gameObject, "");

		var twister = Make("ElementsTongueTwister", exercise).AddComponent<ElementsTongueTwister>();
		twister.PrevButton = MakeButton("TwisterPrevButton", twister.gameObject);
		twister.NextButton = MakeButton("TwisterNextButton", twister.gameObject);
		twister.RepeatButton = MakeButton("TwisterRepeatButton", twister.gameObject);
		twister.Indicators = Images("TwisterIndicator", twister.gameObject, 2);
		twister.OnIndicatorImage = on;
		twister.OffIndicatorImage = off;
		twister.Text = Label("TwisterText", twister.gameObject, "");
		twister.OffVelocityImage = Sprite("speed off");
		// Three speed buttons, each with an Image on the button's object and its own sprite, named
		// speed 1 on to speed 3 on.
		twister.VelocityButtons = new ElementsTongueTwister.VelocityButton[3];
		for (int i = 0; i < 3; i++)
		{
			var speed = MakeButton("SpeedButton" + (i + 1), twister.gameObject).gameObject.AddComponent<Image>();
			twister.VelocityButtons[i] = new ElementsTongueTwister.VelocityButton { Button = speed, OnImage = Sprite("speed " + (i + 1) + " on") };
		}

		var circles = Make("TongueTwisterCircles", exercise).AddComponent<TongueTwisterCircles>();
		// The same material instance goes into CircleMaterials and onto a Renderer child. A
		// texture offset set through the array therefore appears in that renderer's show line,
		// which prints the material's name and offset.
		circles.CircleMaterials = new Material[3];
		for (int i = 0; i < 3; i++)
		{
			circles.CircleMaterials[i] = new Material { name = "circle " + (i + 1) };
			Add<Renderer>("Circle" + (i + 1), circles.gameObject).material = circles.CircleMaterials[i];
		}

		var images = Make("ElementsImages", exercise).AddComponent<ElementsImages>();
		// A single image set, for exercise 02_03: three images, Image_02_03_1 to Image_02_03_3,
		// all using the picture sprite.
		var imageSet = Make("Images_02_03", images.gameObject);
		images.Images = new List<ElementsImages.ExerciseImages>
		{
			new ElementsImages.ExerciseImages { ExerciseId = "02_03", Images = Images("Image_02_03_", imageSet, 3, Sprite("picture")) }
		};

		// Pause and Resume act on the same four parts in the same order: audio, Anna, camera,
		// circles.
		MakeButton("PauseButton", exercise, () =>
		{
			audioController.PauseAudio();
			annaController.PauseAnimation();
			cameraController.PauseAnimation();
			circles.PauseAnimation();
		});
		MakeButton("ResumeButton", exercise, () =>
		{
			audioController.UnpauseAudio();
			annaController.UnpauseAnimation();
			cameraController.UnpauseAnimation();
			circles.UnpauseAnimation();
		});

		var listScreen = MakeScreen<ExerciseListScreen>("ExerciseListScreen").gameObject;
		Localized("ListTitle", listScreen, "exercise_list");
		MakeButton("CloseListButton", listScreen, screenServer.ChangeExerciseList);
		// One button per group, 01 and 02, each labelled with its id.
		foreach (string groupId in new[] { "01", "02" })
		{
			var groupButton = MakeButton("GroupButton" + groupId, listScreen).gameObject;
			groupButton.AddComponent<ExerciseGroupButton>().GroupId = groupId;
			Label("GroupLabel" + groupId, groupButton, groupId);
		}

		var endScreen = MakeScreen<EndScreen>("EndScreen").gameObject;
		Localized("EndTitle", endScreen, "end_title");

		var repeatScreen = MakeScreen<RepeatScreen>("RepeatScreen");
		Localized("RepeatTitle", repeatScreen.gameObject, "repeat_title");
		// Repeat relaunches the exercise, then calls ShowScreen(false) on this screen; GoOnButton
		// only launches the next exercise.
		MakeButton("RepeatButton", repeatScreen.gameObject, () =>
		{
			exerciseController.RelaunchExercise();
			repeatScreen.ShowScreen(false);
		});
		MakeButton("GoOnButton", repeatScreen.gameObject, exerciseController.LaunchNextExercise);

		Add<Animator>("AnimatorTest").gameObject.AddComponent<AnimatorTest>();

		// Loads the scene, giving each active object Awake and OnEnable root by root in creation
		// order, then plays the typed commands until the input ends or a quit line arrives.
		Engine.Run(Console.In);
	}
}
