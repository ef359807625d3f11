using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Game_42000116
{
    /// <summary>
    /// Background of the table. LoadSceneBG loads the background of a scene from its bundle
    /// ("/Image/BG/Backgroud_<i>.u3d"), ShowSceneBg shows it at once (entering the table). A scene
    /// change shows the new background under the old one and sweeps the old one away with the wave
    /// (ChangeSceneStart, about 4 s), then makes the new one current (ChangeSceneEnd). The boss fish
    /// of the new scene is loaded at the start of the change.
    /// </summary>
    public class ChangeSceneControl_42000116 : MonoBehaviour
    {
        public UITexture UITexture_CurBG;
        public UITexture UITexture_NewBG;
        public TweenPosition Tween_Wave;

        private Dictionary<int, Texture> _bgTextures = new Dictionary<int, Texture>();

        public IEnumerator LoadSceneBG(int index)
        {
            if (_bgTextures.ContainsKey(index))
            {
                yield break;
            }
            WWW www = new WWW(CommonManager.GetAssetBundleFilePath(NetWServer.Instance.CurrentRoomInfo.uNameID, true, "/Image/BG/Backgroud_" + index + ".u3d"));
            yield return www;
            AssetBundle bundle = www.assetBundle;
            if (bundle == null)
            {
                yield break;
            }
            Texture texture = bundle.Load("Backgroud_" + index) as Texture;
            // Unload(false) frees the bundle but keeps the texture.
            bundle.Unload(false);
            if (texture != null)
            {
                _bgTextures[index] = texture;
            }
        }

        public void ShowSceneBg(int index)
        {
            Texture texture;
            if (_bgTextures.TryGetValue(index, out texture))
            {
                UITexture_CurBG.mainTexture = texture;
            }
            if (HW2Loading_42000116.Instance != null)
            {
                HW2Loading_42000116.Instance.LoadBossFishByScene(index, true);
            }
        }

        public void ChangeSceneStart(int index)
        {
            StartCoroutine(ChangeSceneStartLoad(index));
        }

        private IEnumerator ChangeSceneStartLoad(int index)
        {
            yield return StartCoroutine(LoadSceneBG(index));
            Texture texture;
            if (_bgTextures.TryGetValue(index, out texture))
            {
                UITexture_NewBG.mainTexture = texture;
            }
            UITexture_NewBG.gameObject.SetActive(true);
            if (Tween_Wave != null)
            {
                Tween_Wave.ResetToBeginning();
                Tween_Wave.PlayForward();
            }
            if (HW2Loading_42000116.Instance != null)
            {
                HW2Loading_42000116.Instance.LoadBossFishByScene(index, true);
            }
        }

        public void ChangeSceneEnd(int index)
        {
            Texture texture;
            if (_bgTextures.TryGetValue(index, out texture))
            {
                UITexture_CurBG.mainTexture = texture;
            }
            UITexture_NewBG.gameObject.SetActive(false);
            //只保留当前场景的背景
            List<int> keys = new List<int>(_bgTextures.Keys);
            for (int i = 0; i < keys.Count; i++)
            {
                if (keys[i] != index)
                {
                    _bgTextures.Remove(keys[i]);
                }
            }
        }
    }
}
