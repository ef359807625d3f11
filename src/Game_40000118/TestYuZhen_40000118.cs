/*
 * Test bootstrap that plays a fish formation without a server. Start fills in fake room info and a
 * config with 33 fish kinds. Update waits until the game UI and fish assets are ready, then loads
 * formation YuZhenIndex, switches to scene SceneIndex, hides the loading screen, and does nothing
 * more after that.
 */
using UnityEngine;

namespace Game_40000118
{
	public class TestYuZhen_40000118 : MonoBehaviour {
	
		public int YuZhenIndex = 1;

		public int SceneIndex = 0;
		bool _isStarted = false;
		bool _isGameUIInit = false;
		
		// Use this for initialization
		void Start () {
			
			NetWServer.Instance.CurrentRoomInfo = new RoomInfo();
			NetWServer.Instance.CurrentRoomInfo.uNameID = 40000118;//GAMEID;
			GameManager_40000118.Instance.ConfigData = new CMD_S_CONFIG_INFO()
			{
				iClientNotOperateTipTimes = 9999,
			};
			// Marks the config as received so it is treated as if it came from the server.
			GameManager_40000118.Instance.HasReceiveConfigData = true;

			GameManager_40000118.Instance.ConfigData.fishTypeBaseMul = new Game_Fish.tagFishBaseCfgItem[33];
			// Kinds 1 to 33 go into slots 0 to 32.
			for(byte i = 1; i <= 33; i++)
			{
				Game_Fish.tagFishBaseCfgItem item = new Game_Fish.tagFishBaseCfgItem(){
					btFishKind = i,
				};
				GameManager_40000118.Instance.ConfigData.fishTypeBaseMul[i-1] = item;
			}
		}
		
		void FixUpdate()
		{
			NetWServer.IsListenSuccess = false;
		}
		
		void Update()
		{
			// Cleared every frame, even after setup has finished.
			NetWServer.IsListenSuccess = false;
			if(_isStarted)
			{
				return;
			}
			if(!_isGameUIInit && GameUIManager_40000118.Instance){
				// The first player group becomes the local one.
				GameUIManager_40000118.Instance.MyPlayerGroup = GameUIManager_40000118.Instance.PlayerGroups[0];
				_isGameUIInit = true;
			}
			// Polls each frame until the fish manager exists and its assets are loaded.
			if(!FishManager_40000118.Instance || !FishManager_40000118.Instance.IsAssetInitComplete){
				return;
			}
			GameManager_40000118.Instance.LoadFishXml2 (YuZhenIndex);
			StartCoroutine(GameUIManager_40000118.Instance.ChangeSence(SceneIndex, null));
			
			HJLPLoading_40000118.Instance.HideLoading();
			// Ensures the setup runs only once.
			_isStarted = true;
		}
	}
}
