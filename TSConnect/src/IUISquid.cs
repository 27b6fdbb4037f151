/*
 * The UI side that Connect links to the octopus and forwards commands to.
 */
namespace TSConnect
{
	public interface IUISquid
	{
		void showSelSet();
		void toggleHUD();

		void refreshSelSet();
		void refreshHUDStatus();
		void onConnect();

		ItsMatchUI getMatchUI();
	}
}
