/*
 * Drives the built game as its own process through Game.FromMain and checks its printed log.
 * Game.InOrder needs the given fragments in that order, each searched after the end of the one
 * before. Game.At reads the game time of the first line holding a fragment. Most tests enter an
 * exercise through Group. Game.Run fails on any output holding "exception" or "not on screen", so
 * each clicked button has to be there when its command runs.
 */
using Xunit;

public class ExerciseTests
{
	// From the main screen through the exercise list: the group's first exercise, outside continuous flow.
	static string[] Group(string groupId, params string[] commands) =>
		System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Concat(new[] { "click ListButton", "click GroupButton" + groupId }, commands));

	[Fact]
	public void ContinuousFlowPlaysExercisesInOrder()
	{
		string output = Game.FromMain("click ContinuousFlowButton", "wait 12");
		Game.InOrder(output, "BigTitle text \"Respirar sentados\"", "GroupTitle text \"Respiración\"", "ExerciseTitle text \"Respiración en la silla\"",
			"TransitionScreen canvas on", "sound play \"1.1 titulo\"", "ExerciseScreen canvas on", "Chair shown",
			"BigTitle text \"Leer en voz alta\"", "ExerciseTitle text \"Lectura en el atril\"", "sound play \"1.2 titulo\"");
		// Twelve seconds reach the second exercise's big title, and no repeat screen comes in
		// between, so continuous flow goes on without asking.
		Assert.DoesNotContain("RepeatScreen canvas on", output);
	}

	[Fact]
	public void ExerciseListOpensAndClosesBackAndLaunchesGroup()
	{
		string output = Game.FromMain(Group("02", "wait 2.5", "click ExerciseListButton", "click CloseListButton"));
		// Group 02 opens from the list through the transition screen. The list opened again from
		// the exercise screen then closes back onto the exercise screen, not the main screen.
		Game.InOrder(output, "MainScreen canvas off", "ExerciseListScreen canvas on", "BigTitle text \"Soltar la boca\"",
			"ExerciseListScreen canvas off", "TransitionScreen canvas on", "ExerciseScreen canvas on",
			"ExerciseScreen canvas off", "ExerciseListScreen canvas on", "ExerciseListScreen canvas off", "ExerciseScreen canvas on");
		// Opened and closed from the main screen, the list gives the main screen back.
		output = Game.FromMain("click ListButton", "click CloseListButton");
		Game.InOrder(output, "ExerciseListScreen canvas on", "ExerciseListScreen canvas off", "MainScreen canvas on");
	}

	[Fact]
	public void RepeatScreenRepeatsOrGoesOn()
	{
		string output = Game.FromMain(Group("01", "wait 8", "click RepeatButton", "wait 8", "click GoOnButton"));
		// When the first exercise ends, the repeat screen comes up. RepeatButton replays the
		// exercise from its title sound, and GoOnButton leaves for the next exercise's big title.
		Game.InOrder(output, "sound play \"1.1 respiracion\"", "RepeatScreen canvas on", "sound play \"1.1 titulo\"",
			"RepeatScreen canvas off", "sound play \"1.1 respiracion\"", "RepeatScreen canvas on",
			"RepeatScreen canvas off", "BigTitle text \"Leer en voz alta\"");
	}

	[Fact]
	public void PreviousAndNextCrossGroups()
	{
		string output = Game.FromMain(Group("02", "wait 2.5", "click PrevExerciseButton", "wait 2.5", "click NextExerciseButton"));
		// From group 02's first exercise, Prev crosses into group 01's last exercise and the group
		// title changes with it; Next crosses back.
		Game.InOrder(output, "ExerciseTitle text \"El tapón de corcho\"", "GroupTitle text \"Respiración\"",
			"ExerciseTitle text \"Lectura en el atril\"", "GroupTitle text \"Articulación\"", "ExerciseTitle text \"El tapón de corcho\"");
	}

	[Fact]
	public void PastTheLastOrBeforeTheFirstExerciseIsTheMainScreen()
	{
		string output = Game.FromMain(Group("02", "wait 2.5", "click NextExerciseButton", "wait 2.5", "click NextExerciseButton",
			"wait 2.5", "click NextExerciseButton"));
		// The second Next reaches the third exercise, and the third Next finds no later one, so
		// the main screen comes back.
		Game.InOrder(output, "ExerciseTitle text \"Describe lo que ves\"", "ExerciseScreen canvas on", "ExerciseScreen canvas off", "MainScreen canvas on");
		output = Game.FromMain(Group("01", "wait 2.5", "click PrevExerciseButton"));
		// In the same way, Prev from the very first exercise gives the main screen.
		Game.InOrder(output, "ExerciseScreen canvas on", "ExerciseScreen canvas off", "MainScreen canvas on");
	}

	[Fact]
	public void DefaultExerciseShowsPropsPlaysSoundThenEnds()
	{
		string output = Game.FromMain(Group("02", "wait 8"));
		// Eight seconds cover the whole default exercise: title sound, Anna's and the props'
		// triggers, Anna at speed 0 until the exercise screen shows, then the main sound and
		// finally the repeat screen.
		Game.InOrder(output, "sound play \"2.1 titulo\"", "Anna trigger 05", "CorkStopper trigger play", "Fragance trigger play",
			"Lectern trigger lectern", "Anna speed 0", "ExerciseScreen canvas on", "Glasses shown", "Anna speed 1",
			"sound play \"2.1 articulacion\"", "RepeatScreen canvas on");
	}

	[Fact]
	public void TextExerciseReadsPagesWithTheirSounds()
	{
		string output = Game.FromMain(Group("01", "wait 2.5", "click NextExerciseButton", "wait 5", "click ReadNextButton", "wait 4"));
		// Anna takes trigger 02 while a page's sound plays and idle after it; ReadNextButton
		// brings page 2 with its own sound.
		Game.InOrder(output, "Anna trigger 02", "Lectern shown", "Glasses shown", "ReadText text \"En un lugar", "ElementsReadText shown",
			"sound play \"1.2 lectura 1\"", "Anna trigger idle", "ReadText text \"No ha mucho", "sound play \"1.2 lectura 2\"",
			"Anna trigger 02", "Anna trigger idle");
	}

	[Fact]
	public void TongueTwisterFillsTheCircleOfItsSpeed()
	{
		string output = Game.FromMain(Group("02", "wait 2.5", "click NextExerciseButton", "wait 5", "show",
			"click SpeedButton2", "wait 2", "show", "click TwisterRepeatButton", "show", "click TwisterNextButton"));
		// Lines with a colon come from the show commands. Circle1 starts at 0.232 and Circle2 at
		// -0.5. After SpeedButton2 and two seconds, Circle1 reads 0.464 and Circle2 0.232.
		// TwisterRepeatButton sets Circle2 back to 0, matched with the newline so that 0.232
		// cannot pass for it.
		Game.InOrder(output, "CameraRig trigger idle", "TwisterText text \"Tres tristes", "sound play \"2.2 trabalenguas 1\"",
			"Circle1: material circle 1 offset 0.232", "Circle2: material circle 2 offset -0.5",
			"SpeedButton2 sprite speed 2 on", "AudioButton hidden", "Circle1: material circle 1 offset 0.464", "Circle2: material circle 2 offset 0.232",
			"Circle2: material circle 2 offset 0\n", "TwisterText text \"Pablito", "AudioButton shown", "sound play \"2.2 trabalenguas 2\"");
	}

	[Fact]
	public void ImagesShowAtTheirTimesAndEndWithTheSound()
	{
		string output = Game.FromMain(Group("02", "wait 2.5", "click NextExerciseButton", "wait 2.5", "click NextExerciseButton", "wait 10"));
		double first = Game.At(output, "Image_02_03_1 shown");
		// The third argument is a precision in decimal places, so the later images must come two
		// and four seconds after the first, rounded to two decimals.
		Assert.Equal(first + 2, Game.At(output, "Image_02_03_2 shown"), 2);
		Assert.Equal(first + 4, Game.At(output, "Image_02_03_3 shown"), 2);
		Game.InOrder(output, "Image_02_03_3 shown", "sound end \"2.3 imagenes\"", "RepeatScreen canvas on");
	}

	[Fact]
	public void PauseHoldsImagesAndEndUntilResume()
	{
		string output = Game.FromMain(Group("02", "wait 2.5", "click NextExerciseButton", "wait 2.5", "click NextExerciseButton",
			"wait 3", "click PauseButton", "wait 5", "click ResumeButton", "wait 10"));
		Game.InOrder(output, "sound pause \"2.3 imagenes\"", "CameraRig speed 0", "sound resume \"2.3 imagenes\"", "CameraRig speed 1");
		double first = Game.At(output, "Image_02_03_1 shown");
		// A five-second pause moves the second image from first + 2 to first + 7, and the sound's
		// end also waits for the resume, checked to one decimal.
		Assert.Equal(first + 7, Game.At(output, "Image_02_03_2 shown"), 2);
		Assert.Equal(first + 11, Game.At(output, "sound end \"2.3 imagenes\""), 1);
	}

	[Fact]
	public void AudioButtonMutesAndUnmutes()
	{
		string output = Game.FromMain(Group("02", "wait 2.5", "click AudioButton", "click AudioButton"));
		Game.InOrder(output, "AudioButton sprite audio off", "sound volume 0", "AudioButton sprite audio on", "sound volume 1");
	}

	[Fact]
	public void MutingWhileATextPageSpeaksTurnsAnnaIdle()
	{
		string output = Game.FromMain(Group("01", "wait 2.5", "click NextExerciseButton", "wait 2.5", "click AudioButton", "click AudioButton"));
		// Muting during a spoken page sends Anna to idle, and unmuting sends her back to trigger
		// 02.
		Game.InOrder(output, "sound play \"1.2 lectura 1\"", "sound volume 0", "Anna trigger idle", "sound volume 1", "Anna trigger 02");
	}

	[Fact]
	public void PageAndTwisterButtonsStopAtTheEnds()
	{
		string output = Game.FromMain(Group("01", "wait 2.5", "click NextExerciseButton", "wait 2.5", "click ReadNextButton", "click ReadPrevButton"));
		// With two pages, each end of the page row makes the button that would pass it not
		// interactable.
		Game.InOrder(output, "ReadPrevButton not interactable", "ElementsReadText shown", "ReadPrevButton interactable",
			"ReadNextButton not interactable", "ReadIndicator2 sprite on", "ReadPrevButton not interactable", "ReadNextButton interactable", "ReadIndicator1 sprite on");
		output = Game.FromMain(Group("02", "wait 2.5", "click NextExerciseButton", "wait 2.5", "click TwisterNextButton", "click TwisterPrevButton"));
		Game.InOrder(output, "ElementsTongueTwister shown", "TwisterNextButton not interactable", "TwisterPrevButton interactable",
			"TwisterIndicator2 sprite on", "TwisterPrevButton not interactable", "TwisterIndicator1 sprite on");
	}
}
