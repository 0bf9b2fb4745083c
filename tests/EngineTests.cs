using Holoville.HOTween;
using UnityEngine;
using Xunit;

namespace GameTests
{
	public class EngineTests
	{
		[Fact]
		public void HiddenTileAppearsOnTheFrameClockAndCallsBackWhenItsTweenEnds()
		{
			using var game = new Game();
			var tile = BMPool.GetItem("Tile", null).GetComponent<Tile>();
			tile.SetTile(TILE_TYPE.HIDDEN, new Point(3, 4), false);
			bool called = false;

			tile.AppearHiddenTile(true, () => called = true);
			game.Player.Run(0.1f);
			Assert.False(called);
			Assert.Equal(TILE_STATE.NORMAL, tile.state);
			game.Player.Run(0.2f);
			Assert.True(called);
			Assert.Equal(Vector3.one, tile.transform.localScale);
		}
	}
}
