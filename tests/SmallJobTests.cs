/*
 * Checks smaller main-screen features: label strings, the frame-rate display, the campus link, the
 * pressed label colour and the animator test keys.
 */
using Xunit;

public class SmallJobTests
{
	[Fact]
	public void LabelsShowTheirStrings()
	{
		string output = Game.FromMain("show");
		Game.InOrder(output, "MainTitle: text \"Voz y dicción\"", "ContinuousFlowLabel: text \"Empezar\"");
	}

	[Fact]
	public void F12ShowsAndHidesTheFrameRate()
	{
		string output = Game.FromMain("key F12", "wait 2", "key F12", "wait 1");
		// The bare fps fragment checks only the form of the reading in order; the exact 50 fps
		// text is checked on its own below.
		Game.InOrder(output, "FPS shown", "FPS colour (0, 1, 0, 1)", " fps\"", "FPS hidden");
		Assert.Contains("FPS text \"50 fps\"", output);
	}

	[Fact]
	public void VirtualCampusOpensThePortal()
	{
		Assert.Contains("open URL http://www.learning-portal.example/portal/", Game.FromMain("click VirtualCampusButton"));
	}

	[Fact]
	public void ContinuousFlowLabelTakesPressedColourWhileDown()
	{
		string output = Game.FromMain("down ContinuousFlowButton", "wait 0.1", "up ContinuousFlowButton");
		Game.InOrder(output, "ContinuousFlowLabel colour (1, 0.5, 0, 1)", "ContinuousFlowLabel colour (1, 1, 1, 1)");
	}

	[Fact]
	public void AnimatorTestKeysFireTheirTriggers()
	{
		string output = Game.FromMain("key A", "key Alpha3", "key I", "key A");
		Game.InOrder(output, "AnimatorTest automatic True", "AnimatorTest trigger 01", "AnimatorTest trigger 05",
			"AnimatorTest trigger 27", "AnimatorTest automatic False");
	}
}
