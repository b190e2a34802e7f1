// The player loop runs the game's MonoBehaviours the way the engine does.
using UnityEngine;
using Xunit;

public class PlayerLoopTests : Play
{
	[Fact]
	public void AwakeStartUpdateCoroutineAndDestroyRunInTheEnginesOrder()
	{
		GameObject fx = new GameObject("fx");
		fx.AddComponent<SizeAdjustment>();                       // Awake at once: 4:3 against 960x640
		Assert.Equal(640 * 1.333333f / 960, fx.transform.localScale.x, 3);

		FXFloating floating = fx.AddComponent<FXFloating>();
		floating.speed = 0.5f;
		floating.height = 2;
		DestroyInTime timer = fx.AddComponent<DestroyInTime>();
		timer.timeLength = 1;

		StandIn.Frame();                                         // Start, then Update
		float y = fx.transform.position.y;
		StandIn.RunFor(0.5f);
		Assert.NotEqual(y, fx.transform.position.y);             // Update moves it with Time.time
		Assert.True(fx != null);
		StandIn.RunFor(0.6f);                                    // WaitForSeconds(1) over, Destroy at the frame's end
		Assert.True(fx == null);
	}

	[Fact]
	public void DisablingAnObjectRunsOnDisable()
	{
		GameObject fx = new GameObject("fx");
		fx.AddComponent<DestroyInTime>();
		StandIn.Frame();
		fx.SetActive(false);                                     // DestroyInTime.OnDisable destroys it
		StandIn.Frame();
		Assert.True(fx == null);
	}

	[Fact]
	public void NguiClickReachesTheHandlerThroughUIButtonMessage()
	{
		GameObject panel = new GameObject("tishi");
		panel.AddComponent<TishiPanelCenter>();
		GameObject sure = Scenes.Button("btnSure", panel, panel, "ClickSure");
		StandIn.Frame();

		Assert.True(StandIn.Click("btnSure"));
		StandIn.Frame();
		Assert.True(panel == null);
		Assert.True(sure == null);
		Assert.False(StandIn.Click("btnSure"));
	}
}
