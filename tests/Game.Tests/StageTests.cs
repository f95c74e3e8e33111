/*
 * Checks stage binding and the loading mask. A counting stage records how often it is awakened.
 * Binding keeps the first stage for each SID. The mask stays visible until every show has been
 * matched by a hide.
 */
using System.Collections;
using Engine.Stage;
using Engine.Stage.Control;
using UnityEngine;
using Xunit;

[Collection("game")]
public class StageTests
{
    class CountingStage : BaseStage
    {
        public int Awakened;

        public override void AwakeStage()
        {
            Awakened++;
        }
    }

    [Fact]
    public void StageControlRegistersEachSidOnceAndAwakesIt()
    {
        var control = new StageControl("Canvas");
        var stage = new GameObject("stage").AddComponent<CountingStage>();

        Assert.False(control.HasStage(SID.MapController));
        control.BindStage(SID.MapController, stage);
        // A second bind for an already bound SID is ignored, so the first stage stays in place and
        // is awakened only once.
        control.BindStage(SID.MapController, new GameObject("other").AddComponent<CountingStage>());

        Assert.True(control.HasStage(SID.MapController));
        Assert.Same(stage, control.GetStage(SID.MapController));
        Assert.Equal(1, stage.Awakened);
        Assert.Null(control.GetStage(SID.CityController));
    }

    [Fact]
    public void MainControlMasksAreCounted()
    {
        GameFixture.Boot();
        var main = MainControl.Instance;

        main.ShowLoadingMask();
        main.ShowLoadingMask();
        main.HideLoadingMask();
        Assert.True(main.LoadingMask.activeSelf);
        main.HideLoadingMask();
        Assert.False(main.LoadingMask.activeSelf);
        // A hide with nothing shown is harmless, because the single show after it makes the mask
        // visible again.
        main.HideLoadingMask();
        main.ShowLoadingMask();
        Assert.True(main.LoadingMask.activeSelf);
    }
}
