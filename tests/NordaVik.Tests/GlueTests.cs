using System;
using System.IO;
using RMA.Rhino;
using TSConnect;
using tsImplementationDetails;
using Xunit;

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

  public GlueTests() { Start.Reset(); MRhinoDoc.s_activeDoc = new MRhinoDoc(); }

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
      Assert.Null(TSUIOctopus.sHUDStatusUpdatedFuncs);
      Assert.Same(sq, Connect.provideSquid(sq));
    }
    else
    {
      Assert.Same(sq, Connect.provideSquid(sq));
      Assert.Equal(0, sq.connects);
      Connect.provideOctopus(oc);
    }
    Assert.Equal(1, sq.connects);
    oc.selectionSetSave("s");
    oc.HUDPaintEnabled = true;
    oc.HUDPaintEnabled = true; // no change: no call
    Assert.Equal(1, sq.sel);
    Assert.Equal(1, sq.hud);
  }

  [Fact]
  public void GlueDoesNothingBeforeTheResolverThenMakesTheOctopusOnce()
  {
    int calls = 0;
    TSUIOctopus.sSelectionSetsUpdatedFuncs = () => calls++;
    Module1.glueConnectOctopus();
    Module1.glueCheckSelSetChange();
    Assert.Null(Connect.s_Octopus);
    Assert.Equal(0, calls);
    Module1.installAssemblyResolver();
    Module1.glueCheckSelSetChange();
    IUIOctopus oc = Connect.s_Octopus;
    Assert.IsType<TSUIOctopus>(oc);
    Assert.Equal(1, calls);
    Module1.glueConnectOctopus();
    Module1.glueCheckSelSetChange();
    Assert.Same(oc, Connect.s_Octopus);
    Assert.Equal(2, calls);
  }

  [Fact]
  public void ASelectionChangeCallsTheListenersThroughThePlugIn()
  {
    Assert.Equal(1, new PriroTraPlugIn().OnLoadPlugIn());
    int sel = 0, hud = 0;
    Connect.octopus().selectionSetAddDelegate(() => sel++);
    Connect.octopus().HUDStatusAddDelegate(() => hud++);
    var doc = MRhinoDoc.s_activeDoc;
    doc.m_objects.Add(new MRhinoObject());
    doc.Select(doc.m_objects, false);
    doc.Select(doc.m_objects, true); // no change: not told
    Assert.Equal(1, sel);
    Assert.Equal(1, hud);
  }

  [Fact]
  public void AaeLoadsBySimpleNameFromPriroTrasFolderOrGivesNull()
  {
    var a = Module1.aae(null, new ResolveEventArgs("TSConnect, Version=9.9.9.9, Culture=neutral, PublicKeyToken=null"));
    Assert.Equal("TSConnect", a.GetName().Name);
    Assert.Equal(Path.GetDirectoryName(typeof(Module1).Assembly.Location), Path.GetDirectoryName(a.Location));
    Assert.Null(Module1.aae(null, new ResolveEventArgs("NoSuchAssembly, Version=1.0.0.0")));
  }

  [Fact]
  public void SetsKeepTheirOrderAndChangeOnlyWhenTheyDo()
  {
    var oc = new TSUIOctopus();
    int calls = 0;
    oc.selectionSetAddDelegate(() => calls++);
    var doc = MRhinoDoc.s_activeDoc;
    var box = new MRhinoObject();
    var grip = new MRhinoGripObject(box);
    doc.m_objects.AddRange(new[] { box, grip });
    doc.Select(new[] { grip }, false);
    oc.selectionSetAdd("z"); // made
    oc.selectionSetAdd("z"); // no duplicate
    oc.selectionSetSave("a");
    Assert.Equal(new[] { "z", "a" }, oc.selectionSetNames());
    Assert.Equal(1, oc.selectionSetCount("z"));
    doc.Select(new[] { box }, false);
    oc.selectionSetSave("z"); // replaced, in its place
    oc.selectionSetLoad("a");
    Assert.True(grip.m_selected && !box.m_selected);
    oc.selectionSetLoad("z");
    Assert.True(box.m_selected && !grip.m_selected);
    Assert.Equal(new[] { "z", "a" }, oc.selectionSetNames());
    calls = 0;
    oc.selectionSetDelete("none");
    oc.selectionSetRename("none", "b");
    oc.selectionSetRename("z", "a");
    Assert.Equal(0, calls);
    Assert.Equal(0, oc.selectionSetCount("b"));
  }
}
