using RMA.Rhino;
using TSConnect;
using tsImplementationDetails;
using Xunit;

/// <summary>
/// Both classes share this collection because they change static state (Connect, the octopus's
/// listener lists, the active document and the profile path), so xUnit runs their tests one at a
/// time.
/// </summary>
[Collection("glue")]
public class GlueTests
{
  class CountingSquid : IUISquid
  {
    public int sel, hud, connects;
    public void showSelSet() { }
    public void toggleHUD() { }
    public void refreshSelSet() { sel++; }
    public void refreshHUDStatus() { hud++; }
    public void onConnect() { connects++; }
    public ItsMatchUI getMatchUI() { return null; }
  }

  public GlueTests()
  {
    // Each test starts from the glue state of a new process.
    Start.Reset();
    MRhinoDoc.s_activeDoc = new MRhinoDoc();
  }

  [Theory]
  [InlineData(true)]
  [InlineData(false)]
  public void PairingWiresBothSidesOnceWhicheverComesFirst(bool octopusFirst)
  {
    var oc = new TSUIOctopus();
    var sq = new CountingSquid();
    if (octopusFirst)
    {
      Connect.provideOctopus(oc);
      // Providing the octopus alone registers no HUD listener; that waits for the squid.
      Assert.Null(TSUIOctopus.sHUDStatusUpdatedFuncs);
      Assert.Same(sq, Connect.provideSquid(sq));
    }
    else
    {
      Assert.Same(sq, Connect.provideSquid(sq));
      Assert.Equal(0, sq.connects);
      Connect.provideOctopus(oc);
    }
    // onConnect runs exactly once, whichever side arrives second.
    Assert.Equal(1, sq.connects);
    oc.selectionSetSave("s");
    oc.HUDPaintEnabled = true;
    oc.HUDPaintEnabled = true; // no change: no call
    // One call from the saved set and one from the first paint change; the repeated assignment
    // adds none.
    Assert.Equal(1, sq.sel);
    Assert.Equal(1, sq.hud);
  }

  [Fact]
  public void ASelectionChangeCallsTheListenersThroughThePlugIn()
  {
    // 1 is what the host's loader needs; any other value drops the plug-in.
    Assert.Equal(1, new PriroTraPlugIn().OnLoadPlugIn());
    IUIOctopus oc = Connect.octopus();
    Assert.IsType<TSUIOctopus>(oc);
    int sel = 0, hud = 0;
    Connect.octopus().selectionSetAddDelegate(() => sel++);
    Connect.octopus().HUDStatusAddDelegate(() => hud++);
    var doc = MRhinoDoc.s_activeDoc;
    doc.m_objects.Add(new MRhinoObject());
    doc.Select(doc.m_objects, false);
    doc.Select(doc.m_objects, true); // no change: not told
    // One real selection change reaches both listeners exactly once.
    Assert.Equal(1, sel);
    Assert.Equal(1, hud);
    Assert.Same(oc, Connect.octopus()); // made once
  }

  [Fact]
  public void TheHudCanBeRefreshedBeforeThePlugInLoads()
  {
    // The plug-in is not loaded yet. The test passes as long as this call does not throw.
    NordaVik.NordaVikPlugin.thePlugin = null;
    Connect.provideOctopus(new TSUIOctopus());
    new NordaVik.CSManagedGlue().refreshHUDStatus();
  }

  [Fact]
  public void SetsCallTheirListenersOnlyWhenTheyChange()
  {
    var oc = new TSUIOctopus();
    oc.selectionSetSave("z");
    oc.selectionSetSave("a");
    int calls = 0;
    oc.selectionSetAddDelegate(() => calls++);
    oc.selectionSetDelete("none");
    oc.selectionSetRename("none", "b");
    oc.selectionSetRename("z", "a");
    // Deleting or renaming a missing set, and renaming onto a name already in use, all leave the
    // sets as they were, so no listener runs.
    Assert.Equal(0, calls);
    // The refused renames did not create "b" either.
    Assert.Equal(0, oc.selectionSetCount("b"));
  }
}
