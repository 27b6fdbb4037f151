/*
 * Keeps one octopus and one squid in static fields and links them once both exist: the provide
 * call that fills the second slot registers the squid's refresh methods as octopus callbacks, then
 * calls onConnect.
 */
namespace TSConnect
{
	public class Connect
	{
		public static IUIOctopus s_Octopus = null;
		public static IUISquid   s_Squid = null;
		

		
		public static void provideOctopus( IUIOctopus octopus )
		{
			s_Octopus = octopus;
			// Null input, or the other side still missing, only stores the value.
			if (s_Octopus == null || s_Squid == null) return;
			s_Octopus.selectionSetAddDelegate( new SelectionSetsUpdated(s_Squid.refreshSelSet) );
			s_Octopus.HUDStatusAddDelegate( new HUDStatusUpdated(s_Squid.refreshHUDStatus) );
			s_Squid.onConnect();
		}
		public static IUISquid provideSquid(IUISquid squid)
		{
			s_Squid = squid;
			if (s_Octopus == null || s_Squid == null) return s_Squid;
			s_Octopus.selectionSetAddDelegate( new SelectionSetsUpdated(s_Squid.refreshSelSet) );
			s_Octopus.HUDStatusAddDelegate( new HUDStatusUpdated(s_Squid.refreshHUDStatus) );
			s_Squid.onConnect();
			return s_Squid;
		}

		public static IUIOctopus octopus() { return s_Octopus; }
		public static IUISquid squid() { return s_Squid; }

		/// <summary>
		/// Does nothing until a squid is provided.
		/// </summary>
		public static void showSelSet() { if (squid() == null) return; squid().showSelSet();  }
		public static void toggleHUD() { if (squid() == null ) return; squid().toggleHUD();  }
	}
}
