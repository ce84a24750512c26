/*
 * Checks the opening, the skip button and Escape, from the output of the game run as its own
 * process.
 */
using Xunit;

public class OpeningTests
{
	[Fact]
	public void OpeningPlaysIntroGreetingAndExplicationThenMainScreen()
	{
		string output = Game.Run("wait 12");
		Game.InOrder(output, "sound play \"0.0 presentacion App\"", "Anna shown", "Anna trigger 0", "sound play \"0.1 saludo Anna\"",
			"CameraRig trigger 0", "MainScreen canvas on", "SkipButton hidden", "sound play \"0.2 explicacion ejercicios\"");
	}

	[Fact]
	public void SkipReachesMainScreenAtOnce()
	{
		string output = Game.FromMain("wait 10");
		// FromMain clicks skip at 0.1 s of game time, so the main screen comes at exactly that
		// time and neither the greeting trigger nor the explanation follows.
		Assert.Equal(0.1, Game.At(output, "MainScreen canvas on"));
		Assert.DoesNotContain("Anna trigger 0", output);
		Assert.DoesNotContain("explicacion", output);
	}

	[Fact]
	public void EscapeInsideExerciseReturnsToMainScreen()
	{
		string output = Game.FromMain("click ContinuousFlowButton", "wait 3", "key Escape", "wait 10");
		Game.InOrder(output, "ExerciseScreen canvas on", "sound play \"1.1 respiracion\"", "ExerciseScreen canvas off",
			"MainScreen canvas on", "sound stop \"1.1 respiracion\"", "Anna hidden");
		// Escape ends continuous flow, so the second exercise never starts.
		Assert.DoesNotContain("Leer en voz alta", output);
	}

	[Fact]
	public void EscapeOnMainScreenEndsInQuit()
	{
		string output = Game.FromMain("key Escape", "wait 5");
		Game.InOrder(output, "MainScreen canvas off", "EndScreen canvas on", "SkipLabel text \"Salir\"", "SkipButton shown",
			"Anna trigger end", "CameraRig trigger end", "sound play \"9.0 Cierre App 01\"", "quit");
	}

	[Fact]
	public void SalirOrSecondEscapeQuitsAtOnce()
	{
		// Both quits come at a fixed time well inside the five-second wait, not after the closing
		// sound that the previous test waits for.
		Assert.Equal(0.14, Game.At(Game.FromMain("key Escape", "click SkipButton", "wait 5"), "quit"));
		Assert.Equal(0.18, Game.At(Game.FromMain("key Escape", "key Escape", "wait 5"), "quit"));
	}
}
