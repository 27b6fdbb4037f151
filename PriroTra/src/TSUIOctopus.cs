using System;
using System.Collections.Generic;
using System.Linq;
using RMA.OpenNURBS;
using RMA.Rhino;
using TSConnect;

namespace tsImplementationDetails {
	/// <summary>
	/// The core's side of TSConnect: the selection sets of the active document, the HUD's state, and
	/// the host's prompts. Glue provides one to Connect.
	/// </summary>
	public class TSUIOctopus : IUIOctopus {
		/// <summary>
		/// The selection-set listeners; Glue calls them on each selection change.
		/// </summary>
		public static SelectionSetsUpdated sSelectionSetsUpdatedFuncs = null;
		/// <summary>
		/// The HUD listeners; the plug-in calls them on each selection change.
		/// </summary>
		public static HUDStatusUpdated sHUDStatusUpdatedFuncs = null;
		
		// The sets in the order made, each the ids of document objects.
		List<KeyValuePair<string, List<Guid>>> mSets = new List<KeyValuePair<string, List<Guid>>>();
		
		List<Guid> findSet(string name) {
			foreach (var kv in mSets)
				if (kv.Key == name)
					return kv.Value;
			return null;
		}
		
		static List<Guid> selectedIds() {
			return MRhinoDoc.s_activeDoc.m_objects.Where(o => o.m_selected).Select(o => o.Attributes().m_uuid).ToList();
		}
		
		static void setsChanged() {
			if (sSelectionSetsUpdatedFuncs != null)
				sSelectionSetsUpdatedFuncs.Invoke();
		}
		
		static void hudChanged() {
			if (sHUDStatusUpdatedFuncs != null)
				sHUDStatusUpdatedFuncs.Invoke();
		}
		
		public void selectionSetSave(string name) {
			List<Guid> set = findSet(name);
			if (set == null)
				mSets.Add(new KeyValuePair<string, List<Guid>>(name, selectedIds()));
			else {
				set.Clear();
				set.AddRange(selectedIds());
			}
			setsChanged();
		}
		
		public void selectionSetAdd(string name) {
			List<Guid> set = findSet(name);
			if (set == null) {
				selectionSetSave(name);
				return;
			}
			set.AddRange(selectedIds().Where(id => !set.Contains(id)));
			setsChanged();
		}
		
		/// <summary>
		/// Selects exactly the set's objects that still exist.
		/// </summary>
		public void selectionSetLoad(string name) {
			List<Guid> set = findSet(name);
			if (set == null)
				return;
			MRhinoDoc doc = MRhinoDoc.s_activeDoc;
			doc.Select(doc.m_objects.Where(o => set.Contains(o.Attributes().m_uuid)).ToList(), false);
		}
		
		public void selectionSetDelete(string name) {
			if (mSets.RemoveAll(kv => kv.Key == name) > 0)
				setsChanged();
		}
		
		/// <summary>
		/// Does nothing when oldname is no set or newname is in use.
		/// </summary>
		public void selectionSetRename(string oldname, string newname) {
			int i = mSets.FindIndex(kv => kv.Key == oldname);
			if (i < 0 || findSet(newname) != null)
				return;
			mSets[i] = new KeyValuePair<string, List<Guid>>(newname, mSets[i].Value);
			setsChanged();
		}
		
		public List<string> selectionSetNames() {
			return mSets.Select(kv => kv.Key).ToList();
		}
		
		public int selectionSetCount(string name) {
			List<Guid> set = findSet(name);
			return set == null ? 0 : set.Count;
		}
		
		public void selectionSetAddDelegate(SelectionSetsUpdated func) {
			sSelectionSetsUpdatedFuncs += func;
		}
		
		/// <summary>
		/// No translation tables ship, so the English comes back as it is.
		/// </summary>
		public string getTranslatedString(string english) {
			return english;
		}
		
		// HUD state; a set that changes a value calls the HUD listeners.
		bool mEnabled, mPaint, mSoftManip, mRetopoSnap, mHotkeys, mShowFullHUD;
		HUDStyles mStyle;
		HUDSelModes mSelMode;
		HUDDragModes mDragMode;
		HUDSpeedSettings mSpeed;
		double mMultiplier = 1.0, mSoftRadius = 2.0;
		/// <summary>
		/// The pivot HUDInteractiveGetPivot picked last.
		/// </summary>
		public On3dPoint mPivot;
		
		void set<T>(ref T field, T value) {
			if (EqualityComparer<T>.Default.Equals(field, value))
				return;
			field = value;
			hudChanged();
		}
		
		public bool HUDEnabled { get { return mEnabled; } set { set(ref mEnabled, value); } }
		public HUDStyles HUDStyle { get { return mStyle; } set { set(ref mStyle, value); } }
		public HUDSelModes HUDSelMode { get { return mSelMode; } set { set(ref mSelMode, value); } }
		public double HUDMultiplier { get { return mMultiplier; } set { set(ref mMultiplier, value); } }
		public HUDDragModes HUDDragMode { get { return mDragMode; } set { set(ref mDragMode, value); } }
		public bool HUDPaintEnabled { get { return mPaint; } set { set(ref mPaint, value); } }
		public bool HUDSoftManipEnabled { get { return mSoftManip; } set { set(ref mSoftManip, value); } }
		public double HUDSoftManipRadius { get { return mSoftRadius; } set { set(ref mSoftRadius, value); } }
		public bool HUDRetopoSnapEnabled { get { return mRetopoSnap; } set { set(ref mRetopoSnap, value); } }
		public bool HUDHotkeysEnabled { get { return mHotkeys; } set { set(ref mHotkeys, value); } }
		public bool HUDShowFullHUD { get { return mShowFullHUD; } set { set(ref mShowFullHUD, value); } }
		public HUDSpeedSettings HUDSpeedSetting { get { return mSpeed; } set { set(ref mSpeed, value); } }
		
		public void HUDStatusAddDelegate(HUDStatusUpdated func) {
			sHUDStatusUpdatedFuncs += func;
		}
		
		/// <summary>
		/// One pair per kind of selected object, in the order first met: "Grips", "Breps" or
		/// "Objects", cut to the first letter when micro.
		/// </summary>
		public void HUDFillSelInfo(ref List<string> names, ref List<int> counts, bool micro) {
			names.Clear();
			counts.Clear();
			foreach (MRhinoObject o in MRhinoDoc.s_activeDoc.m_objects.Where(o => o.m_selected)) {
				string kind = MRhinoGripObject.Cast(o) != null ? "Grips"
					: o.m_geometry is IOnBrep ? "Breps" : "Objects";
				if (micro)
					kind = kind.Substring(0, 1);
				int i = names.IndexOf(kind);
				if (i < 0) {
					names.Add(kind);
					counts.Add(1);
				} else
					counts[i]++;
			}
		}
		
		public void HUDInteractiveGetMultiplier() {
			MRhinoGetNumber gn = new MRhinoGetNumber();
			gn.SetCommandPrompt("Multiplier");
			if (gn.GetNumber() == IRhinoGet.result.number && gn.Number() >= 0 && gn.Number() <= 100)
				HUDMultiplier = gn.Number();
		}
		
		public void HUDInteractiveGetSoftRadius() {
			MRhinoGetNumber gn = new MRhinoGetNumber();
			gn.SetCommandPrompt("Soft manipulation radius");
			if (gn.GetNumber() == IRhinoGet.result.number && gn.Number() >= 0 && gn.Number() <= 1000)
				HUDSoftManipRadius = gn.Number();
		}
		
		public void HUDInteractiveGetPivot() {
			MRhinoGetPoint gp = new MRhinoGetPoint();
			gp.SetCommandPrompt("Pivot point");
			if (gp.GetPoint() != IRhinoGet.result.point)
				return;
			mPivot = gp.Point();
			hudChanged();
		}
		
		/// <summary>
		/// No help files ship, so the topic goes to the command history.
		/// </summary>
		public void showHelpTopic(string topic) {
			RhUtil.RhinoApp().Print("Help: " + topic);
		}
		
		public void PumpMessages() {
			System.Windows.Forms.Application.DoEvents();
		}
	}
}
