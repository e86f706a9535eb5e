using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Jobs 6 and 19 to 21, and the hazard, shield and upgrade rules.</summary>
public class WorldTests : GameTest
{
	[Theory]
	[InlineData("Barrier", "Avoid obstacles!")]
	[InlineData("Walker", "That the robot is doing here?")]
	[InlineData("Car", "Beware of the Car!")]
	public void ObstaclesPeopleAndCarsEndTheRunWithTheirReason(string hazard, string reason)
	{
		Launch();
		Play();
		Assert.True(RideShielded(() => Ahead(hazard) != null, 120));
		SteerInto(Ahead(hazard), unshieldWithin: 1.5f);
		Assert.Null(Obj("Player"));
		Assert.Equal(reason, Text("ReasonText"));
	}

	[Theory]
	[InlineData("Barrier")]
	[InlineData("Walker")]
	[InlineData("Car")]
	[InlineData("Hatch")]
	public void AShieldKnocksHazardsAwayAndTheRunGoesOn(string hazard)
	{
		Launch();
		Play();
		Assert.True(RideShielded(() => Ahead(hazard) != null, 120));
		var target = Ahead(hazard);
		SteerInto(target);
		Assert.NotNull(Player);
		if (hazard == "Walker") Assert.NotNull(Obj("WalkerRagdoll"));
		else if (hazard != "Hatch") Assert.Equal("", target.tag);
	}

	[Fact]
	public void AShieldDoesNotSaveTheRiderFromAFence()
	{
		Launch();
		Play();
		Shield(30);
		Run("tilt 1", "wait 1.5");
		Assert.Null(Obj("Player"));
		Assert.Equal("Do not crash into fences!", Text("ReasonText"));
	}

	[Fact]
	public void PlainBlocksAreKnockedAwayWithoutEndingTheRun()
	{
		Launch();
		Play();
		Assert.True(RideShielded(() => Ahead("Boxes") != null && Ahead("Barrier") == null && Ahead("Concrete") == null, 200));
		var block = Ahead("Boxes");
		SteerInto(block, unshieldWithin: 1.5f);
		Assert.NotNull(Player);
		Assert.Equal("", block.tag);
		Run("wait 0.5");
		Assert.True(block.transform.position.z > Player.position.z);
	}

	[Fact]
	public void TheFallenRiderWearsTheSavedColoursAndKnocksThingsOver()
	{
		PlayerPrefs.SetFloat("PlayerColor0x", 0.5f);
		Launch();
		Play();
		Assert.True(RideShielded(() => Ahead("Boxes", 30) != null, 200));
		var block = Ahead("Boxes", 30);
		Run("tilt 1", "wait 1.5");
		var ragdoll = Obj("Ragdoll");
		Assert.Equal(new Color(0.5f, 0, 0), Host.objects.First(g => g.name == "Rider" && g.transform.parent == ragdoll.transform).renderer.materials[0].color);
		block.transform.position = ragdoll.transform.position + new Vector3(0, -0.5f, 1.5f);
		Run("wait 0.2");
		Assert.Equal("", block.tag);
		Assert.NotNull(block.rigidbody);
	}
}
