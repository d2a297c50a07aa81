using UnityEngine;
using System.Linq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One test for each job of jobs.md, each on a fresh level driven through the stand-in's frames.
/// </summary>
public class JobTests {

	public JobTests()
	{
		PlayerPrefs.DeleteAll();
	}

	[Fact]
	public void BoardTakesTheSavedSideOnItsFirstFrame()
	{
		foreach (var side in new[] { ChessSetting.Sides.White, ChessSetting.Sides.Black })
		{
			ChessSetting.Side = side;
			Host.RegisterLevel("Board", () => {
				var rotator = new GameObject("board").AddComponent<BoardRotator>();
				rotator.whiteAngles = new Vector3(0, 0, 0);
				rotator.blackAngles = new Vector3(0, 180, 0);
			});
			Host.Load("Board");
			Host.Frame();
			var board = Host.Objects.Single();
			Assert.Equal(side == ChessSetting.Sides.White ? 0f : 180f, board.transform.localEulerAngles.y);
			Assert.Null(board.GetComponent<BoardRotator>());
		}
	}
}
