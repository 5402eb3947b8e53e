using UnityEngine;
using Xunit;

public class SmokeTests : GameTest
{
	[Fact]
	public void CampOpens()
	{
		enterCamp();
		frames(1);
		Assert.NotNull(drawn("main/bg/0"));
	}
}
