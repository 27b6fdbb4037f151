using System;
using PriroTra;
using RMA.Rhino;
using TSConnect;

namespace tsImplementationDetails {
	/// <summary>
	/// The core's start: a utility plug-in loaded at start-up that sets up the glue, and keeps the
	/// panels following the document's selection.
	/// </summary>
	public class PriroTraPlugIn : MRhinoUtilityPlugIn {
		SelectionWatcher mWatcher = new SelectionWatcher();
		
		public override Guid PlugInID() {
			return new Guid("{5C0E3A1B-7D42-4E89-A6F3-2B9D8C41E705}");
		}
		
		public override string PlugInName() {
			return "PriroTra";
		}
		
		public override string PlugInVersion() {
			return "1.0.0.0";
		}
		
		public override int OnLoadPlugIn() {
			Glue.installAssemblyResolver();
			Glue.glueConnectOctopus();
			if (TSUIOctopus.sHUDStatusUpdatedFuncs != null)
				TSUIOctopus.sHUDStatusUpdatedFuncs.Invoke();
			mWatcher.Register();
			mWatcher.Enable(true);
			return 1;
		}
		
		class SelectionWatcher : MRhinoEventWatcher {
			public override void OnSelectionChanged(MRhinoDoc doc) {
				Glue.glueCheckSelSetChange();
				if (TSUIOctopus.sHUDStatusUpdatedFuncs != null)
					TSUIOctopus.sHUDStatusUpdatedFuncs.Invoke();
			}
		}
	}
	
	/// <summary>
	/// Toggles the edit-mode HUD on Enter; its Retopo option prints the retopology snap state.
	/// </summary>
	public class tsEditModeCommand : MRhinoCommand {
		public override string EnglishCommandName() {
			return "tsEditMode";
		}
		
		public override IRhinoCommand.result RunCommand(MRhinoDoc doc) {
			MRhinoGetOption go = new MRhinoGetOption();
			go.SetCommandPrompt("Press Enter to toggle the edit mode HUD");
			int retopo = go.AddCommandOption("Retopo");
			IRhinoGet.result r = go.GetOption();
			if (r == IRhinoGet.result.nothing) {
				Connect.toggleHUD();
				return IRhinoCommand.result.success;
			}
			if (r != IRhinoGet.result.option || go.Option() != retopo)
				return IRhinoCommand.result.cancel;
			IUIOctopus oc = Connect.octopus();
			RhUtil.RhinoApp().Print("Retopology snap: " + (oc != null && oc.HUDRetopoSnapEnabled ? "on" : "off"));
			return IRhinoCommand.result.success;
		}
	}
	
	public class tsSelectionSetsCommand : MRhinoCommand {
		public override string EnglishCommandName() {
			return "tsSelectionSets";
		}
		
		public override IRhinoCommand.result RunCommand(MRhinoDoc doc) {
			Connect.showSelSet();
			return IRhinoCommand.result.success;
		}
	}
	
	/// <summary>
	/// Shows the match dialog again while it answers Preview, Manual_Alignment or Property_Change,
	/// then prints the result (OK or Cancel) and the settings chosen.
	/// </summary>
	public class tsMatchCommand : MRhinoCommand {
		public override string EnglishCommandName() {
			return "tsMatch";
		}
		
		public override IRhinoCommand.result RunCommand(MRhinoDoc doc) {
			if (Connect.squid() == null)
				return IRhinoCommand.result.failure;
			ItsMatchUI ui = Connect.squid().getMatchUI();
			// The match takes G0 to G2; a dialog not yet offered them starts from the match's defaults.
			if (ui.c_available_match_quality == 0) {
				Util.MatchOptions d = new Util.MatchOptions();
				ui.c_available_match_quality = 2;
				ui.match_quality = d.desired_match_continuity;
				ui.tangent_scale = d.tangent_scale;
				ui.use_refinement = d.use_refinement;
				ui.refinement_tolerance = d.refinement_tolerance;
				ui.num_refinement_steps = d.num_refinement_steps;
			}
			tsMatchUIResult r;
			do
				r = ui.doGUI();
			while (r == tsMatchUIResult.Preview || r == tsMatchUIResult.Manual_Alignment ||
				r == tsMatchUIResult.Property_Change);
			bool ok = r == tsMatchUIResult.OK;
			RhUtil.RhinoApp().Print("Match: " + (ok ? "OK" : "Cancel"));
			RhUtil.RhinoApp().Print(string.Format("Match settings: quality G{0}, arc length {1}, tangent scale {2}, " +
				"curvature weight {3}, falloff {4} ({5}, function {6}), refinement {7} (tolerance {8}, " +
				"doc tolerance {9}, steps {10})",
				ui.match_quality, ui.use_arclength, ui.tangent_scale, ui.curv_param_weight, ui.use_propagation,
				ui.width_of_propagation, ui.propagation_fn, ui.use_refinement, ui.refinement_tolerance,
				ui.use_doc_tolerance, ui.num_refinement_steps));
			return ok ? IRhinoCommand.result.success : IRhinoCommand.result.cancel;
		}
	}
}
