/*
 * Checks rules outside the story: HP and MP bounds, coins floored at zero, the email format check,
 * and joystick touches steering the hero.
 */
using UnityEngine;
using Xunit;

public class RuleTests : Play
{
	[Fact]
	public void HPAndMPStayWithinBoundsAndOnlyHPHasALevelMinimum()
	{
		// Saved values of 5 load as 20 HP but 5 MP, so only HP is raised to a minimum. Both clamp
		// to 0–100 when set.
		PlayerPrefs.SetInt("key_hp", 5);
		PlayerPrefs.SetInt("key_mp", 5);
		GameManager.instance.StartGame();
		Assert.Equal(new[] { 20, 5 }, new[] { HP.HP, MP.MP });
		HP.HP = MP.MP = 150;
		Assert.Equal(new[] { 100, 100 }, new[] { HP.HP, MP.MP });
		HP.HP = MP.MP = -5;
		Assert.Equal(new[] { 0, 0 }, new[] { HP.HP, MP.MP });
	}

	[Fact]
	public void CoinsNeverFallBelowZero()
	{
		NewGame();
		Coins.Coin = -5;
		Assert.Contains("Coin: 0", Game.Show());
	}

	[Theory]
	[InlineData("a.b-c@mail.example.com", true)]
	[InlineData("\"a b\"@mail.com", true)]
	[InlineData(".ab@mail.com", false)]
	[InlineData("a..b@mail.com", false)]
	[InlineData("ab.@mail.com", false)]
	[InlineData("ab@mail", false)]
	[InlineData("ab@mail.c", false)]
	public void EmailCheck(string email, bool valid)
	{
		Assert.Equal(valid, EmailSubscriber.IsValidEmail(email));
	}

	[Fact]
	public void JoystickDirectionsDriveTheHero()
	{
		NewGame();
		// Touches at (300,200) and (100,200) walk the hero about one unit right and back. At x 6,
		// (200,300) hides it and (210,100) ends hiding. (100,300) jumps while moving one unit
		// left, and (600,200) leaves x unchanged.
		Do("touch 300 200", "wait 0.5");
		Assert.InRange(Hero.transform.position.x, 0.9f, 1.2f);
		Do("touch 100 200", "wait 0.5");
		Assert.InRange(Hero.transform.position.x, -0.1f, 0.1f);
		Place("Hero", 6);
		Assert.Contains("Hidden", Do("lift", "wait 0.1", "touch 200 300"));
		Assert.DoesNotContain("Hidden", Do("touch 210 100"));
		Do("touch 100 300", "wait 0.5");
		Assert.True(Hero.GetComponent<Rigidbody2D>().velocity.y > 0);
		Assert.InRange(Hero.transform.position.x, 4.9f, 5.1f);
		Do("touch 600 200", "wait 0.5");
		Assert.InRange(Hero.transform.position.x, 4.9f, 5.1f);
	}
}
