/*
 * Declares the service side of the UI link: named selection-set storage, string translation, HUD
 * settings typed by enums for style, selection, drag and speed modes, and registration of two
 * parameterless callbacks that signal when selection sets or HUD status change.
 */
using System.Collections.Generic;

namespace TSConnect
{
	public enum HUDStyles
	{
		HUD_None,
		HUD_Translate,
		HUD_Rotate,
		HUD_Scale
	};
	public enum HUDSelModes
	{
		HUD_Verts,
		HUD_Edges,
		HUD_Faces,
		HUD_Surfs
	};

	public enum HUDDragModes
	{
		HUD_DragWorld,
		HUD_DragCPlane,
		HUD_DragView,
		HUD_DragNSRF
	};

	public enum HUDSpeedSettings
	{
		HUD_Compatible,
		HUD_FastClicking,
		HUD_FastestClicking
	};


	/// <summary>
	/// Has no parameters, so a handler learns only that something changed and must query the
	/// interface again.
	/// </summary>
	public delegate void SelectionSetsUpdated();


	public delegate void HUDStatusUpdated();


	public interface IUIOctopus
	{
		void selectionSetSave(string name);
		void selectionSetLoad(string name);
		void selectionSetAdd(string name);
		void selectionSetDelete(string name);
		void selectionSetRename(string oldname, string newname);
		List<string> selectionSetNames();
		int selectionSetCount(string name);
		/// <summary>
		/// Connect registers the squid's refreshSelSet here once both sides are provided.
		/// </summary>
		void selectionSetAddDelegate( SelectionSetsUpdated func );

		string getTranslatedString(string english);


		// HUD INTERFACE
		bool HUDEnabled { get; set; }
		HUDStyles HUDStyle { get; set; }
		HUDSelModes HUDSelMode { get; set; }
		double HUDMultiplier {get; set;}
		HUDDragModes HUDDragMode { get; set; }
		bool HUDPaintEnabled { get; set; }
		bool HUDSoftManipEnabled { get; set; }
		double HUDSoftManipRadius { get; set; }
		bool HUDRetopoSnapEnabled { get; set; }
		bool HUDHotkeysEnabled { get; set; }
		bool HUDShowFullHUD { get; set; }
		HUDSpeedSettings HUDSpeedSetting { get; set; }
		void HUDStatusAddDelegate( HUDStatusUpdated func );

		/// <summary>
		/// Both lists are passed by ref, so the implementation may fill or replace them.
		/// </summary>
		void HUDFillSelInfo( ref List<string> names, ref List<int> counts, bool micro );

		void HUDInteractiveGetMultiplier();
		void HUDInteractiveGetSoftRadius();
		void HUDInteractiveGetPivot();

		void showHelpTopic( string topic );


		void PumpMessages();
	}
}
